using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpecialFx
{
	public GameObject fxObject;
	public Transform spawnTarget;
	[System.NonSerialized] public GameObject instance;
	
	public IEnumerator Spawn()
	{
		return Spawn(null);
	}
	
	// the instance exists when the caller's StartCoroutine returns; the owner's PlayerControl is in its BaseSkill before it is enabled
	public IEnumerator Spawn(PhotonView owner)
	{
		if(fxObject == null)
		{
			yield break;
		}
		bool active = fxObject.activeSelf;
		fxObject.SetActive(false);
		instance = Object.Instantiate(fxObject, spawnTarget.position, spawnTarget.rotation) as GameObject;
		fxObject.SetActive(active);
		BaseSkill skill = instance.GetComponent<BaseSkill>();
		if(owner != null && skill != null)
		{
			skill.myControl = owner.GetComponent<PlayerControl>();
		}
		instance.SetActive(active);
	}
}
