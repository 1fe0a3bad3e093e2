/*
 * Each frame, moves this object onto the position of the transform given to SetTarget; rotation is
 * left alone.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
	private Transform target;
	
	public void SetTarget(Transform t)
	{
		target = t;
	}
	
	void Update()
	{
		if(target != null)
		{
			transform.position = target.position;
		}
	}
}
