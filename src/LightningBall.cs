/*
 * A projectile that, once StartMove is called, travels forward at speed units per second. It stops
 * at the first living enemy player it touches, deals the BaseSkill owner's damage with an
 * upward-forward push and sends itself MyDestroy. Clearing isMove makes every later trigger do
 * nothing.
 */
using UnityEngine;

public class LightningBall : MonoBehaviour
{
	public float speed = 20f;
	public float force = 5f;
	private bool isMove = false;
	
	public void StartMove()
	{
		isMove = true;
		// a player it already touches gets no new OnTriggerEnter: hit it now
		foreach(Collider c in Physics.OverlapSphere(transform.position, GetComponent<Collider>().bounds.extents.x))
		{
			OnTriggerEnter(c);
		}
	}
	
	void Update()
	{
		if(isMove)
		{
			transform.position += transform.forward * speed * Time.deltaTime;
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		BaseSkill skill = GetComponent<BaseSkill>();
		PlayerControl tPlayer = collider.GetComponent<PlayerControl>();
		if(!isMove || tPlayer == null || tPlayer == skill.myControl || tPlayer.isDie || skill.myControl.IsSameTeam(tPlayer))
		{
			return;
		}
		isMove = false;
		// E.g. forward (0,0,1) with force 5 gives an injury of (0,5,5).
		Vector3 injury = (transform.forward + Vector3.up) * force;
		skill.myControl.DoDamage(tPlayer.photonView, skill.Damage, injury, skill.myControl.GetDownTypeOfTarget(tPlayer.transform));
		SendMessage("MyDestroy", SendMessageOptions.DontRequireReceiver);
	}
}
