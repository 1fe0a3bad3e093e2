/*
 * Runs endless enemy waves. Update watches the current wave's controls, and once all of them are
 * dead it raises OnWaveClear, advances the counters and starts SpawnWave. SpawnWave waits, shows
 * the wave number, raises OnSpawnWave, creates every member frozen, then respawns them one by one
 * after their delays. After the last entry of list_wave the index wraps to 0 and the enemy level
 * rises, stacking extra stats on later spawns; isSpawningNewWave keeps Update from clearing a wave
 * again while one is being spawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PlayerWaveMember
{
	public int 	prefPlayerIndex;
	public float bornDelay;
}

[System.Serializable]
public class PlayerWave
{
	public PlayerWaveMember[] list_waveMember;
	/// <summary>
	/// Not serialized, so it stays false unless set at runtime; when true, members get team -1
	/// instead of the wave index.
	/// </summary>
	[System.NonSerialized] public bool isFreeForAll;
}

public class PlayerWaveSpawn : MonoBehaviour
{
	public string[]			list_prefPlayer;
	public PlayerWave[]		list_wave;
	
	public float			waveDelay = 3.0f;
	/// <summary>
	/// With no controls yet, the all-dead check passes on the first started frame, moving waveIndex
	/// to 0 and totalWave to 1 before the first wave spawns.
	/// </summary>
	[System.NonSerialized] public int		waveIndex = -1;
	[HideInInspector] public int	totalWave = 0;
	private List<PlayerControl> 	list_playerControl;
	private bool			isSpawningNewWave = false;
	
	
	public MyTweenConfig	waveTweenConfig;
	public GameObject		wavePanel;
	private GoTween			tweenWave;
	
	public GameObject		waveNum10;
	private UISprite		sprite10;
	public GameObject		waveNum0;
	private UISprite		sprite0;
	public GameObject		waveClearWord;
	private GoTween			tweenWaveClear;
	
	public MyTweenConfig	newRecordTweenConfig;
	public GameObject		newRecord;
	private GoTween			tweenNewRecord;
	private bool			isNewRecord = false;
	
	public int				maxEnemyLevel = 3;
	private int				curEnemyLevel = 0;
	public string 			clearWaveSound;
	public string 			monsterComeSound;
	
	public UISprite 		waveMini_10;
	public UISprite 		waveMini_0;
	
	private void Awake()
	{
		// isNewRecord starts true when no max wave is saved, so the new-record banner is skipped
		// on a first play.
		isNewRecord = false;
		if(MonoSingleton<DataManager>.instance.maxWave == 0)
		{
			isNewRecord = true;
		}
		list_playerControl	= new List<PlayerControl>();
		tweenWave = waveTweenConfig.GetTween(wavePanel.transform);
		sprite10 = waveNum10.GetComponentInChildren<UISprite>();
		sprite0 = waveNum0.GetComponentInChildren<UISprite>();
		wavePanel.SetActive(false);
		tweenNewRecord = newRecordTweenConfig.GetTween(newRecord.transform);
		newRecord.SetActive(false);
	}
	
	private IEnumerator SpawnWave(int index)
	{
		isSpawningNewWave = true;
		yield return new WaitForSeconds(waveDelay);
		ShowWave(totalWave);
		// SendMessage reaches OnSpawnWave on every component of this GameObject, such as the score
		// manager.
		this.SendMessage("OnSpawnWave", totalWave);
		list_playerControl.Clear();
		foreach(PlayerWaveMember mem in list_wave[index].list_waveMember)
		{
			int prefIndex = mem.prefPlayerIndex;
			GameObject player = PhotonNetwork.InstantiateSceneObject(list_prefPlayer[prefIndex], RestZone.staticTransform.position, Quaternion.identity, 0, null);
			PlayerControl pc = player.GetComponent<PlayerControl>();
			// Members are frozen when created and only come alive in the second loop, so each
			// one's bornDelay staggers its entry.
			pc.DoFreezePlayer();
			// assign enemy level
			if(curEnemyLevel > 0)
			{
				CharacterAdditionalStat charAddStat = player.GetComponent<CharacterAdditionalStat>();
				if(charAddStat != null)
				{
					// Each enemy level applies addStat once more; at level 2 it is applied twice.
					for(int i = 0; i < curEnemyLevel; i++)
					{
						pc.AddStat(charAddStat.addStat);
					}
				}
			}
			
			
			if(list_wave[index].isFreeForAll)
			{
				pc.team = -1;
			}
			else
			{
				pc.team = waveIndex;
			}
			list_playerControl.Add(pc);
		}
		// list_playerControl[i] matches list_waveMember[i] because the first loop added one
		// control per member in the same order.
		for(int i = 0; i < list_wave[index].list_waveMember.Length; i++)
		{
			PlayerWaveMember mem = list_wave[index].list_waveMember[i];
			PlayerControl pc = list_playerControl[i];
			if(mem.bornDelay > 0)
			{
				// Delays add up: bornDelay values 0, 1 and 2 bring members in at 0, 1 and 3
				// seconds.
				yield return new WaitForSeconds(mem.bornDelay);
			}
			MasterAudio.PlaySound(monsterComeSound);
			pc.DoReSpawn();
		}
		// Update skips its all-dead check until here, so a wave cannot be cleared while it is
		// still spawning.
		isSpawningNewWave = false;
		// A new best wave is saved at once, but the banner shows at most once per scene because
		// isNewRecord then stays true.
		if(totalWave > MonoSingleton<DataManager>.instance.maxWave)
		{
			MonoSingleton<DataManager>.instance.maxWave = totalWave;
			if(!isNewRecord)
			{
				isNewRecord = true;
				yield return new WaitForSeconds(waveDelay);
				ShowNewRecord();
			}
		}
	}
	
	private void Update()
	{
		if(!GameplayLogic.gameStart)
			return;
		if(!isSpawningNewWave)
		{
			bool allDie = true;
			foreach(PlayerControl pc in list_playerControl)
			{
				if(!pc.isDie)
				{
					allDie = false;
					break;
				}
			}
			if(allDie)
			{
				this.SendMessage("OnWaveClear");
				// Example with three waves: clearing the third makes waveIndex 3, which wraps to 0
				// and lifts curEnemyLevel to 1, while totalWave keeps counting up.
				waveIndex++;
				totalWave++;
				if(waveIndex >= list_wave.Length)
				{
					waveIndex = 0;
					curEnemyLevel++;
					curEnemyLevel = Mathf.Clamp(curEnemyLevel, 0, maxEnemyLevel);
					Debug.LogWarning("clear all wave enemy level up " + curEnemyLevel);
				}
				StartCoroutine(SpawnWave(waveIndex));
			}
		}
	}
	
	/// <summary>
	/// True only when lastPc is the single control in the wave with Hp above 0; with none alive,
	/// lastOne stays null and the result is false for any non-null lastPc.
	/// </summary>
	public bool IsLastOfWave(PlayerControl lastPc)
	{
		bool isLastOne = true;
		PlayerControl lastOne = null;
		int count = 0;
		foreach(PlayerControl pc in list_playerControl)
		{
			if(pc.Hp > 0)
			{
				count++;
				lastOne = pc;
			}
			// Stops at the second living member, since the answer is then false.
			if(count >= 2)
			{
				isLastOne = false;
				break;
			}
		}
		if(isLastOne)
		{
			if(lastOne != lastPc)
			{
				isLastOne = false;
			}
		}
		return isLastOne;
	}
	
	private void ShowWave(int index)
	{
		SetNumber(index);
		wavePanel.SetActive(true);
		tweenWave.restart();
		StartCoroutine(HideObject(wavePanel, waveDelay));
	}
	
	private void ShowNewRecord()
	{
		newRecord.SetActive(true);
		tweenNewRecord.restart();
		StartCoroutine(HideObject(newRecord, 1.2f));
	}
	
	private void OnWaveClear()
	{
		// OnWaveClear arrives from Update before totalWave is incremented, so on the very first
		// call totalWave is 0 and no clear sound plays.
		if(totalWave > 0)
		{
			MasterAudio.PlaySound(clearWaveSound);
		}
		for(int i = 0; i < list_playerControl.Count; i++)
		{
			// Runs for the cleared wave's members, because SpawnWave only clears the list after
			// its opening delay.
			StartCoroutine(list_playerControl[i].DestroyWhenReadyToSpawn());
		}
	}
	
	private IEnumerator HideObject(GameObject obj, float t)
	{
		yield return new WaitForSeconds(t);
		obj.SetActive(false);
	}
	
	private void SetNumber(int num)
	{
		// num / 10 is integer division, so wave 37 gives a tens digit of 3 and a units digit of 7.
		int firstCol = Mathf.RoundToInt(num / 10);
		// Caps the tens digit at 9, so wave 123 displays as 93.
		firstCol = Mathf.Clamp(firstCol, firstCol, 9);
		int secCol = num % 10;
		sprite0.spriteName = secCol.ToString();
		sprite10.spriteName = firstCol.ToString();
		waveMini_0.spriteName = secCol.ToString();
		waveMini_10.spriteName = firstCol.ToString();
	}
}
