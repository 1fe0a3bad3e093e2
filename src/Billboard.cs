/*
 * Turns this object every frame to face the main camera.
 */
using UnityEngine;

public class Billboard : MonoBehaviour 
{
	private Transform mainCamTransform;
	
	void Start () 
	{
		mainCamTransform = Camera.main.transform;
	}
	
	void Update () 
	{
		transform.LookAt(mainCamTransform);
	}
}
