/*
 * Forwards the animator's root-motion callback to the PlayerControl on this object or its nearest
 * ancestor, which is found once and then cached.
 */
using UnityEngine;

public class BaseOnAnimateMove : MonoBehaviour
{
	private PlayerControl myControl;
	
	void OnAnimatorMove()
	{
		for(Transform t = transform; myControl == null && t != null; t = t.parent)
		{
			myControl = t.GetComponent<PlayerControl>();
		}
		if(myControl != null)
		{
			myControl.OnAnimatorMoveRoot();
		}
	}
}
