/*
 * A skill object destroys itself lifetime seconds after it starts. MyDestroy acts only once,
 * telling the object's own components through OnDestroyAfter before Destroy.
 */
using UnityEngine;
using System.Collections;

public class BaseSkill : MonoBehaviour
{
	[System.NonSerialized] public PlayerControl myControl;
	public float cooldown = 1f;
	public float useMp = 0f;
	public float Damage = 1f;
	public float lifetime = 3f;
	private bool isEnd = false;
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(lifetime);
		MyDestroy();
	}
	
	void MyDestroy()
	{
		if(isEnd)
		{
			return;
		}
		isEnd = true;
		SendMessage("OnDestroyAfter", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
