using UnityEngine;
using com.ootii.Messages;

// beside TitleControl: its "OnTriggerMessage" goes to the message dispatcher
public class TriggerMessageForwarder : MonoBehaviour
{
	void OnTriggerMessage(string msg)
	{
		MessageDispatcher.SendMessage(msg);
	}
}
