using UnityEngine;

// as PlayerControl computes it: hit facing the dealer, hit from behind or aside, popped up by a hard hit
public enum DownType { None = 0, Front = 1, Back = 2, PopUp = 3 }

public class DamageMessage
{
	public PlayerControl dealer;
	public PlayerControl receiver;
	public DownType downType;
	public float restHp;
	public Vector3 force;
	
	public DamageMessage(PlayerControl dealer, PlayerControl receiver, int downType, float restHp, Vector3 force)
	{
		this.dealer = dealer;
		this.receiver = receiver;
		this.downType = (DownType)downType;
		this.restHp = restHp;
		this.force = force;
	}
}
