/*
 * A singleton holding the in-app character entries and the maxStat block, both filled in by
 * Databases.
 */
using UnityEngine;

[System.Serializable]
public class InAppCharacter
{
	public string productIdentify = string.Empty;
	public string unlockCost = string.Empty;
}

public class CharacterDB : MonoSingleton<CharacterDB>
{
	public InAppCharacter[] list_character;
	public CharacterStat maxStat;
}
