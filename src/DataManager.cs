/*
 * A player data singleton holding the best wave, a Facebook flag, stamina and the last used
 * character.
 */
using UnityEngine;

[System.Serializable]
public class StaminaManager
{
	public int currentStamina = 5;
	
	public void AddStamina(int n)
	{
		// Stamina is clamped at zero: AddStamina(-7) on 5 gives 0.
		currentStamina = System.Math.Max(0, currentStamina + n);
	}
}

[System.Serializable]
public class CharacterInventory
{
	public string lastUseChar = "ULTRAMAN";
}

public class DataManager : MonoSingleton<DataManager>
{
	public int maxWave = 0;
	public bool isConnectedFB = false;
	public StaminaManager staminaManager = new StaminaManager();
	public CharacterInventory charInventory = new CharacterInventory();
}
