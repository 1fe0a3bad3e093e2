/*
 * Sets the scale to from on start, then tweens it to to over duration seconds with Go.
 */
using UnityEngine;

public class ScaleOverTime : MonoBehaviour {
	
	public Vector3 from;
	public Vector3 to;
	public float duration = 1.0f;
	
	// Use this for initialization
	void Start () {
		transform.localScale = from;
		Go.to(transform, duration, new GoTweenConfig()
		                    .scale(to));
	}

} // class
