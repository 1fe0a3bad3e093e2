/*
 * Each private select handler writes one fixed hero name into the saved character inventory's
 * last-used slot through selectChar, so the choice lives in DataManager rather than in this
 * component.
 */
using UnityEngine;

public class PlayerSelecterManager : MonoBehaviour {

	public string selectChar { get { return MonoSingleton<DataManager>.instance.charInventory.lastUseChar; } set { MonoSingleton<DataManager>.instance.charInventory.lastUseChar = value; } }
	
	// Use this for initialization
	void Start () {
		
	}
	
	private void OnUltramanSelect()
	{
		selectChar = "ULTRAMAN";
	}
	
	private void OnSevenSelect()
	{
		selectChar = "SEVEN";
	}
	
	private void OnAceSelect()
	{
		selectChar = "ACE";
	}
	
	private void OnTaroSelect()
	{
		selectChar = "TARO";
	}
	
	private void OnFatherSelect()
	{
		selectChar = "FATHER";
	}
	
	private void OnMotherSelect()
	{
		selectChar = "MOTHER";
	}
}
