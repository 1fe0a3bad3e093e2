/*
 * Empty handlers for gameplay messages, so a SendMessage with any of these names finds a receiver
 * here and does nothing.
 */
using UnityEngine;

public class TitleMessage : MonoBehaviour 
{
	void OnSetHp(PlayerControl pc)
  	{}
  
  	void OnSetMp(PlayerControl pc)
  	{}
  
  	void OnPlayerReSpawn(PlayerControl pc)
  	{}
  
  	void OnDamage(DamageMessage msg)
  	{}
  
  	void OnSpecial(PlayerControl pc)
  	{}
  
  	void OnDie(PlayerControl pc)
  	{}
  
  	void OnKill(PlayerControl pc)
  	{}
  
  	void OnPlayerReadyToSpawn(PlayerControl pc)
  	{}
  
  	void OnPlayerExplode(PlayerControl pc)
  	{}
}
