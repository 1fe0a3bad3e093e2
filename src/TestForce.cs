/*
 * On any key press, adds force to rigid's x velocity, ignoring its mass.
 */
using UnityEngine;

public class TestForce : MonoBehaviour 
{
	public Rigidbody rigid;
	public float force = 10;

	void Start () 
	{
		
	}
	
	void Update () 
	{
		if (Input.anyKeyDown)
		{
			rigid.AddForce(new Vector3(1,0,0) * force,ForceMode.VelocityChange);
		}
	}
}
