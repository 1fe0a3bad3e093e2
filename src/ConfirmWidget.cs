using UnityEngine;

// NativeSingleton's confirm: clicked, it sends okMessage to target and closes
public class ConfirmWidget : MonoBehaviour
{
	[System.NonSerialized] public GameObject target;
	[System.NonSerialized] public string okMessage;
	
	void OnClick()
	{
		if(target != null && !string.IsNullOrEmpty(okMessage))
		{
			target.SendMessage(okMessage);
		}
		Destroy(gameObject);
	}
}
