/*
 * Scrolls the renderer's shared material texture offset each frame by offsetSpeed per second.
 */
using UnityEngine;

public class AnimateMaterialOffset : MonoBehaviour 
{
	public Vector2 offsetSpeed;
	private Material myMaterial;

	void Awake () 
	{
		myMaterial = GetComponent<Renderer>().sharedMaterial;
	}
	
	void Update () 
	{
		myMaterial.mainTextureOffset += offsetSpeed * Time.deltaTime;
	}
}
