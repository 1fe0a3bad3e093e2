/*
 * Reacts to coin, health and mana pickup messages: when the collector is the local player's
 * transform it plays the matching effect on it, and for health and mana it adds the character's
 * orb amount to Hp or Mp.
 */
using UnityEngine;

public class PowerUpCollectorManager : MonoBehaviour {
	
	public SpecialFx		fx_collectCoin;
	public SpecialFx		fx_collectHeal;
	public SpecialFx		fx_collectMana;
	
	// Use this for initialization
	void Start () {
	
	}
	
	private void OnGetCoin(Transform collector)
	{
		if(collector == GameManager.localPlayer)
		{
			fx_collectCoin.spawnTarget = collector;
			StartCoroutine(fx_collectCoin.Spawn());
		}
	}
	
	private void OnGetHelth(Transform collector)
	{
		if(collector == GameManager.localPlayer)
		{
			fx_collectHeal.spawnTarget = collector;
			StartCoroutine(fx_collectHeal.Spawn());
			PlayerControl pc = collector.GetComponent<PlayerControl>();
			// Only the owning Photon view writes the new Hp, so the change is made on the client
			// that owns this player.
			if(pc.photonView.isMine)
			{
				pc.DoSetHp(pc, pc.Hp + pc.charStat.HpOrb);
			}
		}
	}
	
	private void OnGetMana(Transform collector)
	{
		if(collector == GameManager.localPlayer)
		{
			fx_collectMana.spawnTarget = collector;
			StartCoroutine(fx_collectMana.Spawn());
			PlayerControl pc = collector.GetComponent<PlayerControl>();
			if(pc.photonView.isMine)
			{
				pc.DoSetMp(pc, pc.Mp + pc.charStat.MpOrb);
			}
		}
	}
}
