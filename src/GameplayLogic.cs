using UnityEngine;

// on the gameplay "main" object: the players' notifications that nothing else there receives
public class GameplayLogic : MonoBehaviour
{
	public static bool gameStart = false;
	
	void Awake()
	{
		gameStart = false;
	}
	
	void OnSetHp(PlayerControl p) {}
	
	void OnSetMp(PlayerControl p) {}
	
	void OnSpecial(PlayerControl p) {}
	
	void OnPlayerReSpawn(PlayerControl p) {}
	
	void OnDie(PlayerControl p)
	{
		SendMessage("OnCharDie", p.charIndex);
	}
	
	void OnPlayerReadyToSpawn(PlayerControl p)
	{
		if(p.IsLocalPlayer())
		{
			gameStart = false;
			SendMessage("OnResult");
		}
	}
}
