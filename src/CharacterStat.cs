/// <summary>
/// A serializable block of a level and eight values. SetStat overwrites all nine fields from
/// another stat and AddStat adds each one, so base Hp 10 plus a bonus Hp 5 gives 15.
/// </summary>
[System.Serializable]
public class CharacterStat
{
	public int characterLevel;
	public float Hp;
	public float Mp;
	public float Speed;
	public float PunchDamage;
	public float KickDamage;
	public float UpperCutDamage;
	public float HpOrb;
	public float MpOrb;
	
	public void SetStat(CharacterStat s)
	{
		characterLevel = s.characterLevel;
		Hp = s.Hp;
		Mp = s.Mp;
		Speed = s.Speed;
		PunchDamage = s.PunchDamage;
		KickDamage = s.KickDamage;
		UpperCutDamage = s.UpperCutDamage;
		HpOrb = s.HpOrb;
		MpOrb = s.MpOrb;
	}
	
	public void AddStat(CharacterStat s)
	{
		characterLevel += s.characterLevel;
		Hp += s.Hp;
		Mp += s.Mp;
		Speed += s.Speed;
		PunchDamage += s.PunchDamage;
		KickDamage += s.KickDamage;
		UpperCutDamage += s.UpperCutDamage;
		HpOrb += s.HpOrb;
		MpOrb += s.MpOrb;
	}
}
