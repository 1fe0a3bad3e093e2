// play: the gameplay and versus scenes as code.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Shorthand for Comp: a new child object of parent carrying a T.
	/// </summary>
	static T Ui<T>(string name, GameObject parent) where T : Component => Comp<T>(name, parent);

	// What every fighting scene holds: the camera, the ground, the rest zone and the spawn points.
	static void Arena()
	{
		Databases();
		// Placed 12 up and 12 back and pitched 45 degrees down, the camera's view axis passes
		// through the origin.
		var cam = Obj("Main Camera", null, 0, 12, -12);
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(45, 0, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraBound>().bound = new Vector4(-20, 20, 20, -20);
		// Both grounds are 40 by 40 boxes one unit thick, centred half a unit down so their top is
		// at y 0. RestGround sits with RestZone at (100, 0, 100), away from the arena.
		foreach (var g in new[] { Obj("Ground"), Obj("RestGround", null, 100, 0, 100) })
		{
			g.layer = GroundLayer;
			var box = g.AddComponent<BoxCollider>(); box.size = new Vector3(40, 1, 40); box.center = new Vector3(0, -0.5f, 0);
		}
		Obj("RestZone", null, 100, 0, 100).AddComponent<RestZone>();
		var points = Obj("SpawnPoints");
		points.AddComponent<SpawnPointManager>();
		for (int i = 0; i < 4; i++)
		{
			// For i from 0 to 3 this gives (-6, -6), (6, -6), (-6, 6) and (6, 6) on x and z, 0.1
			// above the ground.
			var p = Obj("SpawnPoint" + i, points, i % 2 == 0 ? -6 : 6, 0.1f, i < 2 ? -6 : 6);
			p.tag = "spawnPoint";
			p.AddComponent<Renderer>();
		}
	}

	static void Gameplay()
	{
		Arena();
		var main = Obj("main");
		main.tag = "main";
		main.AddComponent<GameManager>();
		main.AddComponent<GameplayLogic>();
		main.AddComponent<TargetFPS>();
		var hud = Obj("HUD");
		var waves = main.AddComponent<PlayerWaveSpawn>();
		waves.list_prefPlayer = new[] { "BALTON", "ELECKING", "ACEKILLER" };
		PlayerWaveMember M(int index, float delay) => new PlayerWaveMember { prefPlayerIndex = index, bornDelay = delay };
		// prefPlayerIndex indexes list_prefPlayer. Wave one brings BALTON at delay 0 and ELECKING
		// at 1. Wave two brings ACEKILLER at 0, BALTON at 0.5 and ELECKING at 1.
		waves.list_wave = new[] { new PlayerWave { list_waveMember = new[] { M(0, 0), M(1, 1) } }, new PlayerWave { list_waveMember = new[] { M(2, 0), M(0, 0.5f), M(1, 1) } } };
		waves.wavePanel = Obj("WavePanel", hud);
		waves.waveNum10 = Ui<UISprite>("WaveNum10", waves.wavePanel).gameObject;
		waves.waveNum0 = Ui<UISprite>("WaveNum0", waves.wavePanel).gameObject;
		waves.waveClearWord = Obj("WaveClear", hud);
		waves.newRecord = Ui<UILabel>("NewRecord", hud).gameObject;
		waves.newRecord.GetComponent<UILabel>().text = "New Record!";
		waves.waveMini_10 = Ui<UISprite>("WaveMini10", hud);
		waves.waveMini_0 = Ui<UISprite>("WaveMini0", hud);
		waves.clearWaveSound = "Sfx_wave_clear";
		waves.monsterComeSound = "Sfx_monster_come";
		var score = main.AddComponent<ScoreManager>();
		// KO scores are keyed by the same names as the wave list.
		score.list_koScore = new[] { new PlayerScore { playerName = "BALTON", koScore = 100 }, new PlayerScore { playerName = "ELECKING", koScore = 150 }, new PlayerScore { playerName = "ACEKILLER", koScore = 200 } };
		score.label_score = Ui<UILabel>("Score", hud);
		score.label_collectGold = Ui<UILabel>("CollectGold", hud);
		score.panel_totalMoney = Inactive(Obj("TotalMoney", hud)).AddComponent<TweenInAndOut>();
		score.label_totalGold = Ui<UILabel>("TotalGold", score.panel_totalMoney.gameObject);
		score.label_totalDiamon = Ui<UILabel>("TotalDiamond", score.panel_totalMoney.gameObject);
		main.AddComponent<ComboControl>();
		var orbs = main.AddComponent<PowerUpSpawner>();
		// These prefabs come from the orb loop in Prefabs, which Register builds before Start
		// loads any scene.
		orbs.prefCoin = Engine.prefabs["Coin"]; orbs.prefHealth = Engine.prefabs["Health"]; orbs.prefMana = Engine.prefabs["Mana"];
		orbs.coinNumWhenDoDamage = 1; orbs.coinNumWhenDoCriticalDamage = 3; orbs.coinNumWhenKill = 2; orbs.coinNumWhenKillRand = 2;
		orbs.healthNumWhenDoCriticalDamage = 1; orbs.healthNumWhenKill = 1; orbs.manaNumWhenKill = 1;
		var collect = main.AddComponent<PowerUpCollectorManager>();
		collect.fx_collectCoin = new SpecialFx { fxObject = Engine.prefabs["FX_CollectCoin"] };
		collect.fx_collectHeal = new SpecialFx { fxObject = Engine.prefabs["FX_CollectHeal"] };
		collect.fx_collectMana = new SpecialFx { fxObject = Engine.prefabs["FX_CollectMana"] };
		var quest = main.AddComponent<QuestManager>();
		// Kill goals are two BALTON, two ELECKING and one ACEKILLER.
		quest.baltonToKill.goal = 2; quest.eleckingToKill.goal = 2; quest.aceKillerToKill.goal = 1;
		var result = main.AddComponent<ResultMananger>();
		// The result area starts inactive, 30 behind the arena on z, with its own stand and floor.
		result.resultArea = Inactive(Obj("ResultArea", null, 0, 0, -30));
		result.resultPlayerStand = Obj("ResultStand", result.resultArea).transform;
		var floor = Comp<BoxCollider>("ResultGround", result.resultArea); // the result area's own floor, off the arena
		floor.gameObject.layer = GroundLayer; floor.size = new Vector3(10, 1, 10); floor.center = new Vector3(0, -0.5f, 0);
		result.resultUI = Inactive(Obj("ResultUI"));
		Ui<UILabel>("ResultTitle", result.resultUI).text = "RESULT";
		result.list_disableObject = new[] { hud };
		var cooldown = Comp<SpecialCooldown>("SpecialCooldown", hud);
		cooldown.fillSprite = Ui<UISprite>("SpecialFill", cooldown.gameObject);
		// The sky sits 5 below the ground and scrolls its material offset at 0.05 along x.
		var sky = Obj("Sky", null, 0, -5, 0);
		sky.AddComponent<Renderer>().sharedMaterial = new Material { name = "Clouds" };
		sky.AddComponent<AnimateMaterialOffset>().offsetSpeed = new Vector2(0.05f, 0);
	}

	static void Versus()
	{
		Arena();
		var spawn = Comp<PlayerSpawnManager>("PlayerSpawnManager");
		// These are characters 1 to 6. BALTON, ELECKING and ACEKILLER appear only in the gameplay
		// waves.
		spawn.list_prefPlayer = new[] { "ULTRAMAN", "SEVEN", "ACE", "TARO", "FATHER", "MOTHER" };
		spawn.numberOfplayer = 3;
		var crate = Obj("Crate", null, 0, 0.5f, 10);
		// The crate's Rigidbody is added here and handed to TestForce.
		var test = crate.AddComponent<TestForce>();
		test.rigid = crate.AddComponent<Rigidbody>();
		crate.AddComponent<BoxCollider>();
	}
}
