/*
 * On click, sends functionName to reciever with syncObject as the argument, or logs a warning
 * instead when reciever or syncObject is null.
 */
using UnityEngine;

public class BuyButtonMessage : MonoBehaviour 
{
	public GameObject reciever;
	public string functionName = "OnBuy";
	[System.NonSerialized]
	public object syncObject;
	
	void OnClick()
	{
		if(reciever!=null)
		{
			if(syncObject == null)
			{
				Debug.LogWarning("ERROR:: no owner or owner's syncObject = null in : " + gameObject);
			}else{
				reciever.SendMessage(functionName, syncObject);
			}
		}else{
			Debug.LogWarning("WORNING:: no reciver in BuyButtonMessage of Object :" + gameObject);
		}
	}
}
