using UnityEngine;

// on orbs: a living player touching it gets its message ("OnGetCoin", "OnGetHelth", "OnGetMana") sent to the "main" object
public class PowerUpPickup : MonoBehaviour
{
	public string message = "OnGetCoin";
	
	void OnTriggerEnter(Collider c)
	{
		PlayerControl pc = c.GetComponent<PlayerControl>();
		if(pc != null && !pc.isDie)
		{
			GameObject.FindGameObjectWithTag("main").SendMessage(message, c.transform);
			Destroy(gameObject);
		}
	}
}
