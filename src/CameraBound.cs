/*
 * Clamps a position to a rectangle on the XZ plane, where bound.x and bound.z limit x and bound.w
 * and bound.y limit z.
 */
using UnityEngine;

public class CameraBound : MonoBehaviour 
{
	public Vector4 bound;
	private Transform myTransform;
	
	public float forceBackSpeed = 50;
	
	void Start () 
	{
		myTransform = transform;
	}
	
	/// <summary>
	/// Example: bound (-10, 20, 10, -5) turns (12, 0, -8) into (10, 0, -5); y is never changed.
	/// </summary>
	public Vector3 GetNewPosInBound(Vector3 pos)
	{
		if(pos.x < bound.x)
		{
			pos.x = bound.x;
		}else if(pos.x > bound.z){
			pos.x = bound.z;
		}
		
		if(pos.z > bound.y)
		{
			pos.z = bound.y;
		}else if(pos.z < bound.w){
			pos.z = bound.w;
		}
		
		return pos;
	}
}
