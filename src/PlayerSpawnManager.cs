/*
 * Spawns a random set of player prefabs over Photon at the rest zone, then tracks every object
 * tagged Player and respawns each one a fixed delay after it reports being ready to spawn. Start
 * builds the static lists and sets isInit last, so Update and GetOtherPlayerControl depend on
 * Start having finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerDeadStat
{
	public PlayerControl	playerControl;
	public float			lastDeadTime;
	public bool				waitForSpawn;
}

public class PlayerSpawnManager : Photon.MonoBehaviour {
	
	private bool 				isInit = false;
	
	public float 				playerReSpawnTime = 4.0f;
	private PlayerDeadStat[]	list_player;
	public int					numberOfplayer = 3;
	public string[] 			list_prefPlayer;
	[System.NonSerialized] public static 	GameObject[]		list_playerGameObject;
	[System.NonSerialized] public static List<PlayerControl>		list_playerControl;
	
	private IEnumerator Start()
	{
		Debug.Log("init start");
		yield return null;
		int[] list_selectPlayer = AbUtilRand.RandRangeSeq(0, list_prefPlayer.Length - 1, numberOfplayer);
		foreach(int playerIndex in list_selectPlayer)
		{
			PhotonNetwork.InstantiateSceneObject(list_prefPlayer[playerIndex], RestZone.staticTransform.position, Quaternion.identity, 0, null);
		}
		// Yields a frame before the tag search below, which collects every object tagged Player,
		// not only the ones created above.
		yield return null;
		list_playerControl	= new List<PlayerControl>();
		list_playerGameObject = GameObject.FindGameObjectsWithTag("Player");
		// list_player is indexed in step with list_playerGameObject and list_playerControl.
		list_player = new PlayerDeadStat[list_playerGameObject.Length];
		for(int i = 0; i < list_playerGameObject.Length; i++)
		{
			PlayerControl control = list_playerGameObject[i].GetComponent<PlayerControl>();
			control.DoReSpawn();
			list_playerControl.Add(control);
			
			list_player[i] = new PlayerDeadStat();
			list_player[i].playerControl = control;
			list_player[i].lastDeadTime = Time.time;
			list_player[i].waitForSpawn = false;
		}
		isInit = true;
		Debug.Log("init complete");
	}
	
	/// <summary>
	/// Builds a new list of every registered control except mine; list_playerControl stays null
	/// until Start passes its second yield.
	/// </summary>
	public static List<PlayerControl> GetOtherPlayerControl(PlayerControl mine)
	{
		List<PlayerControl> other = new List<PlayerControl>();
		foreach(PlayerControl control in list_playerControl)
		{
			if(control != mine)
			{
				other.Add(control);
			}
		}
		return other;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isInit)
			return;
		for(int i = 0; i < list_player.Length; i++)
		{
			PlayerDeadStat stat = list_player[i];
			if(stat.waitForSpawn)
			{
				// Example: with playerReSpawnTime 4 and lastDeadTime 10.0, the respawn fires on
				// the first frame at or after 14.0.
				if(Time.time - stat.lastDeadTime >= playerReSpawnTime)
				{
					stat.waitForSpawn = false;
					stat.playerControl.DoReSpawn();
				}
			}
			else
			{
				// lastDeadTime is stamped on the first frame isReadyToSpawn is seen, so the delay
				// counts from then.
				if(stat.playerControl.isReadyToSpawn)
				{
					stat.waitForSpawn = true;
					stat.lastDeadTime = Time.time;
				}
			}
		}
	}
}
