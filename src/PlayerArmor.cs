/// <summary>
/// Serializable armor, a type and an amount, which ClearArmor resets to BREAKABLE and 0.
/// </summary>
[System.Serializable]
public class PlayerArmor
{
	public enum PlayerArmorType { BREAKABLE, UNBREAKABLE }
	
	public PlayerArmorType type = PlayerArmorType.BREAKABLE;
	public int armorValue = 0;
	
	public void ClearArmor()
	{
		type = PlayerArmorType.BREAKABLE;
		armorValue = 0;
	}
}
