using UnityEngine;

public class PlayerSelecterManager : MonoBehaviour {

	[System.NonSerialized] public string selectChar = string.Empty;
	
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
