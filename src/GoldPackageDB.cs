/*
 * A singleton holding an array of gold packages, each pairing productIdentify with price_diamon.
 */
using UnityEngine;

[System.Serializable]
public class GoldPackage
{
	public string productIdentify = string.Empty;
	public string price_diamon = string.Empty;
}

public class GoldPackageDB : MonoSingleton<GoldPackageDB>
{
	public GoldPackage[] list_goldPackage;
}
