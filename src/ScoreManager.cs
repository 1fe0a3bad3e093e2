/*
 * Keeps the run score and gold counters and updates their labels. KO score comes from OnDie, coin
 * score and gold from OnGetCoin, and from the second wave on OnSpawnWave shows the money panel and
 * tweens collected gold into totalGold. isTransferGold marks that transfer so new coins wait in
 * collectGold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PlayerScore
{
	public string playerName  = string.Empty;
	public int koScore 		  = 100;
}

public class ScoreManager : MonoBehaviour {
	
	public PlayerScore[] 	list_koScore;
	public int 				scorePerCoin = 33;
	public int 				comboScore = 77;
	public UILabel 			label_score;
	private int				currentScore = 0;
	
	private PlayerWaveSpawn waveSpawn;
	private ComboControl	combo;
	
	public int				collectGold { get; set; }
	public int				displayGold { get; set; }
	private bool			isTransferGold = false;
	public UILabel			label_collectGold;
	public UILabel			label_totalGold;
	public UILabel			label_totalDiamon;
	public TweenInAndOut	panel_totalMoney;
	public int				totalGold { get; set; }
	
	private void Awake()
	{
		collectGold = 0;
		displayGold = 0;
	}
	
	void Start () {
		waveSpawn = GetComponent<PlayerWaveSpawn>();
		combo = GetComponent<ComboControl>();
	}
	
	
	void OnKill(PlayerControl killer)
	{
		if(killer.IsLocalPlayer())
		{
		}
	}
	
	void OnDie(PlayerControl dier)
	{
		if(!dier.IsLocalPlayer())
		{
			foreach(PlayerScore score in list_koScore)
			{
				// Matches on a substring of the GameObject name, and the first matching entry
				// wins.
				if(dier.name.Contains(score.playerName))
				{
					// Example: koScore 100 at waveIndex 2 with combo 3 and comboScore 77 gives
					// 100*2 + 3*77 = 431; at wave index 0 only the combo part counts.
					int scoreGot = score.koScore * waveSpawn.waveIndex + (combo.comboCount * comboScore);
					AddScore(scoreGot);
					break;
				}
			}
		}
	}
	
	private void OnGetCoin(Transform collector)
	{
		if(collector == GameManager.localPlayer)
		{
			collectGold++;
			if(!isTransferGold)
			{
				// During a transfer displayGold is being tweened, so new coins only raise
				// collectGold and show once the transfer ends.
				displayGold = collectGold;
			}
			label_collectGold.text = displayGold.ToString();
			AddScore(scorePerCoin);
		}
	}
	
	private void OnSpawnWave(int waveNum)
	{
		// waveNum is totalWave, which is 1 for the first wave, so the transfer begins from the
		// second wave.
		if(waveNum > 1)
		{
			label_totalGold.text = totalGold.ToString();
			StartCoroutine(panel_totalMoney.InAndOut(3.0f));
			// Waits for the panel's in-tween delay plus duration before moving the gold, then
			// animates over 1 second.
			StartCoroutine(collectGoldToTotalCoin(panel_totalMoney.tweenConfig_in.duration + panel_totalMoney.tweenConfig_in.delay, 1.0f));
		}
	}
	
	private IEnumerator collectGoldToTotalCoin(float delay, float duration)
	{
		yield return new WaitForSeconds(delay);
		isTransferGold = true;
		displayGold = collectGold;
		collectGold = 0;
		int realTotalGold = totalGold + displayGold;
		// intProp tweens named int properties, which is why totalGold and displayGold are settable
		// properties.
		Go.to(this, duration, new GoTweenConfig().intProp("totalGold", realTotalGold));
		Go.to(this, duration, new GoTweenConfig().intProp("displayGold", 0));
		
		// Refreshes the labels each frame until the tween drives displayGold to 0; totalGold is
		// then written to the exact target.
		while(displayGold != 0)
		{
			label_collectGold.text = displayGold.ToString();
			label_totalGold.text = totalGold.ToString();
			yield return null;
		}
		
		totalGold = realTotalGold;
		label_totalGold.text = totalGold.ToString();
		// Coins picked up during the transfer sit in collectGold and are shown here.
		displayGold = collectGold;
		label_collectGold.text = displayGold.ToString();
		isTransferGold = false;
	}
	
	private void AddScore(int s)
	{
		currentScore += s;
		label_score.text = currentScore.ToString();
	}
} // class
