/*
 * Start picks the character prefab from the local player's "Character" custom property, or the
 * inventory's last used character when that is empty. It spawns the prefab through Photon at a
 * spawn point, gives it localTeam, respawns it and then sets the static gameStart flag. Update
 * turns keys into PlayerControl calls each frame, but only while gameStart holds and a hero
 * exists.
 */
using UnityEngine;

// on the gameplay "main" object: spawns the local hero and hands the keyboard to it
public class GameManager : MonoBehaviour
{
	public static Transform localPlayer;
	public int localTeam = 100;
	private PlayerControl hero;
	
	void Start()
	{
		string charName = PhotonNetwork.player.customProperties["Character"] as string;
		if(string.IsNullOrEmpty(charName))
		{
			charName = MonoSingleton<DataManager>.instance.charInventory.lastUseChar;
		}
		Transform point = SpawnPointManager.GetSpawnPoint();
		GameObject go = PhotonNetwork.Instantiate(charName, point.position, point.rotation, 0);
		localPlayer = go.transform;
		hero = go.GetComponent<PlayerControl>();
		hero.team = localTeam;
		hero.DoReSpawn();
		GameplayLogic.gameStart = true;
	}
	
	void Update()
	{
		if(hero == null || !GameplayLogic.gameStart)
		{
			return;
		}
		// Opposite keys cancel: D with A gives 1 - 1 = 0, and A alone gives -1.
		float h = (Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0);
		float v = (Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0);
		hero.DoMoveInput(h, v);
		if(Input.GetKeyDown(KeyCode.Space)) { hero.DoJump(); }
		if(Input.GetKeyDown(KeyCode.LeftShift)) { hero.DoRoll(); }
		if(Input.GetKeyDown(KeyCode.J)) { hero.DoAttackL(); }
		if(Input.GetKeyDown(KeyCode.K)) { hero.DoAttackH(); }
		if(Input.GetKeyDown(KeyCode.L)) { hero.DoCharge(); }
		if(Input.GetKeyUp(KeyCode.L)) { hero.DoReleaseCharge(); }
		if(Input.GetKeyDown(KeyCode.U)) { hero.DoSpecial(0); }
	}
}
