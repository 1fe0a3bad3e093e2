using UnityEngine;

public class RestZone : MonoBehaviour {

	public static Transform staticTransform;
	
	// Use this for initialization
	void Start () {
		// Set in Start, so it stays null for Start methods that run earlier in the same frame.
		// When several RestZones exist, the last one to start wins.
		staticTransform = this.transform;
	}
}
