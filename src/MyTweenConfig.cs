/*
 * Serializable settings that GetTween turns into a Go tween to a position and/or scale over
 * duration; callers must wait out delay themselves.
 */
using UnityEngine;

[System.Serializable]
public class MyTweenConfig
{
	public float duration = 0.5f;
	public float delay = 0f;
	public bool isPosition = false;
	public Vector3 position;
	public bool isScale = true;
	public Vector3 scale = Vector3.one;
	
	public GoTween GetTween(Transform target)
	{
		GoTweenConfig config = new GoTweenConfig();
		if(isPosition)
		{
			config.position(position);
		}
		if(isScale)
		{
			config.scale(scale);
		}
		return Go.to(target, duration, config);
	}
}
