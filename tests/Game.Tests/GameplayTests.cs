/*
 * Drives the gameplay and versus scenes through Host and Play's commands, then checks fighters,
 * HUD widgets, the log and scene objects. Most fights start from Duel, which stops the first
 * wave's drivers and sets the hero and one foe face to face, so that a key press lands a known
 * hit. The small helpers find objects by name, tag or distance. Timing is done by counting
 * Play.Wait calls: an assert just short of a moment finds the state absent, and one a few waits
 * later finds it present. Every test starts again through Host, since the engine and server are
 * static.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The gameplay and versus scenes, played through play's commands.
public class GameplayTests
{
	/// <summary>
	/// The local player's PlayerControl, read again on each use so it follows the hero of the
	/// current scene.
	/// </summary>
	static PlayerControl Hero => GameManager.localPlayer.GetComponent<PlayerControl>();
	/// <summary>
	/// Counts transforms by exact name; spawned copies carry Unity's "(Clone)" suffix, so callers
	/// pass names with it.
	/// </summary>
	static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
	static bool Shown(string name) => GameObject.Find(name) != null;
	/// <summary>
	/// True when the fighter stands within 0.2 of any object tagged spawnPoint.
	/// </summary>
	static bool AtSpawnPoint(PlayerControl p) => GameObject.FindGameObjectsWithTag("spawnPoint").Any(s => Vector3.Distance(s.transform.position, p.transform.position) < 0.2f);
	/// <summary>
	/// Places a fighter on the z axis at the given yaw (0 faces +z, 180 faces back) and clears its
	/// velocity so no earlier push carries over.
	/// </summary>
	static void Put(PlayerControl p, float z, float yaw)
	{
		p.transform.position = new Vector3(0, 0, z); p.transform.rotation = Quaternion.Euler(0, yaw, 0);
		p.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
	/// <summary>
	/// Sets Hp to 0 with the hero as the source of the change.
	/// </summary>
	static void Kill(PlayerControl p) => p.DoSetHp(Hero, 0);
	/// <summary>
	/// A dead fighter waits at RestZone; being within 0.2 of it counts as resting.
	/// </summary>
	static bool Resting(PlayerControl p) => Vector3.Distance(p.transform.position, RestZone.staticTransform.position) < 0.2f;

	// wave 1 is out; its enemies stand still, BALTON facing the hero within reach, ELECKING far off
	static (PlayerControl, PlayerControl) Duel()
	{
		// Waves finds wave 1 up after 185 waits, so 250 leaves a margin before the enemies are
		// stopped.
		Host.Gameplay(); Play.Wait(250);
		// Disabling EnemyControl stops the driver, and a zero move input stops any walk it had
		// already begun.
		foreach (var e in Object.FindObjectsOfType<EnemyControl>()) { e.enabled = false; e.GetComponent<PlayerControl>().DoMoveInput(0, 0); }
		Host.Player("ELECKING").transform.position = new Vector3(12, 0, 12);
		var (h, f) = (Hero, Host.Player("BALTON"));
		// Hero at z 0 facing +z and BALTON at z 1.6 facing back: 1.6 apart, which is inside punch
		// reach, as Fight shows.
		Put(h, 0, 0); Put(f, 1.6f, 180);
		// Lets the new placement and zeroed velocities settle before the test acts.
		Play.Wait(60);
		return (h, f);
	}

	[Fact]
	public void HeroSpawnsAndMoves()
	{
		Host.Title();
		// The Character property picks the hero that 4_Gameplay spawns; TARO here, checked by the
		// name.
		PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Character", "TARO" } });
		Play.Command("load 4_Gameplay"); Play.Wait(2);
		var h = Hero;
		Assert.StartsWith("TARO", h.name);
		// The local hero is on team 100; the enemies in Waves are on teams 0 and 1.
		Assert.Equal(100, h.team);
		Assert.True(h.IsLocalPlayer() && GameplayLogic.gameStart && AtSpawnPoint(h));
		var p = h.transform.position;
		// Holding D for 30 must carry the hero more than 2 along x; W does the same along z.
		Play.Command("key D 30");
		Assert.True(h.transform.position.x - p.x > 2);
		Play.Command("key W 30");
		Assert.True(h.transform.position.z - p.z > 2);
		// Fifteen waits after Space the hero is mid-jump above y 1, and 90 more bring it back to
		// Idle.
		Play.Command("key Space 1"); Play.Wait(15);
		Assert.Equal("Base Layer.Jump", h.animator.stateName);
		Assert.True(h.transform.position.y > 1);
		Play.Wait(90);
		Assert.Equal("Base Layer.Idle", h.animator.stateName);
		p = h.transform.position;
		// LeftShift starts a roll that carries the hero more than 1 from where it stood.
		Play.Command("key LeftShift 1"); Play.Wait(10);
		Assert.Equal("Base Layer.Roll", h.animator.stateName);
		Assert.True(Vector3.Distance(h.transform.position, p) > 1);
	}

	[Theory] // each attack takes its damage from the hero's stat, knocks down as it should and shows its hit fx
	[InlineData("key J 1", 1.5f, "BeHit.Hit1", "FX_Hit")]
	[InlineData("key K 1", 2.5f, "BeHit.Poped", "FX_HitHard")]
	[InlineData("key L 60", 3.5f, "BeHit.Poped", "FX_HitHard")]
	[InlineData("key J 1,wait 20,key J 1,wait 20,key J 1", 4.5f, "BeHit.DownFront", "FX_HitHard")]
	public void Fight(string keys, float lost, string state, string fx)
	{
		var (h, f) = Duel();
		// Each attack gets its own damage, so the Hp lost shows which one landed: the foe starts
		// at 10, a punch leaves 8.5, and the three-punch combo leaves 10 - 3 × 1.5 = 5.5.
		h.charStat.PunchDamage = 1.5f; h.charStat.KickDamage = 2.5f; h.charStat.UpperCutDamage = 3.5f;
		// Several commands are split on commas and run in order; the waits between punches give
		// each one time to land.
		foreach (var k in keys.Split(',')) Play.Command(k);
		Play.Wait(25);
		Assert.Equal(10 - lost, f.Hp);
		Assert.Equal(state, f.animator.stateName);
		Assert.True(Shown(fx + "(Clone)"));
	}

	[Theory] // the rules a hit rests on: the same team is spared, armor kinds, double damage
	[InlineData("J", 100, 100, 0, 0, false, 10, 0, false)]
	[InlineData("J", -1, -1, 0, 0, false, 9, 0, true)]
	[InlineData("J", 100, 0, 0, 2, false, 9, 1, false)]
	[InlineData("K", 100, 0, 0, 2, false, 8, 0, true)]
	[InlineData("J", 100, 0, 1, 1, false, 10, 1, false)]
	[InlineData("J", 100, 0, 0, 0, true, 8, 0, true)]
	public void HitRules(string key, int heroTeam, int foeTeam, int armorType, int armor, bool doubled, float hp, int armorLeft, bool flinch)
	{
		var (h, f) = Duel();
		// Row by row, from 10 Hp with a default punch of 1: equal teams 100 spare the foe, but
		// equal teams -1 still hurt (Hp 9); armor type 0 with 2 points takes a punch for 1 point
		// and stops the flinch, yet a kick breaks both points and flinches; type 1 with 1 point
		// blocks the punch and keeps its point; a doubled punch takes 2.
		h.team = heroTeam; f.team = foeTeam;
		f.armor = new PlayerArmor { type = (PlayerArmor.PlayerArmorType)armorType, armorValue = armor };
		if (doubled) h.DoDoubleDamage();
		Play.Command("key " + key + " 1"); Play.Wait(25);
		Assert.Equal(hp, f.Hp);
		Assert.Equal(armorLeft, f.armor.armorValue);
		Assert.Equal(flinch, f.animator.stateName.StartsWith("BeHit"));
	}

	[Fact] // the master keeps the Hp of a fighter that another client owns: hits add up and kill
	public void HitsOnAnotherClientsFighterAddUp()
	{
		var (h, f) = Duel();
		// ownerId 2 makes the foe another client's; with a punch of 6 the first hit leaves 10 - 6
		// = 4 and the second goes below zero and kills.
		f.photonView.ownerId = 2; h.charStat.PunchDamage = 6;
		Play.Command("key J 1"); Play.Wait(60);
		Assert.Equal(4, f.Hp);
		Play.Command("key J 1"); Play.Wait(25);
		Assert.True(f.isDie);
	}

	[Fact] // dead fx and the rest zone at 2 s, ready to spawn at 5 s
	public void DeathAndRespawn()
	{
		var (h, f) = Duel();
		// Hp 1, so a single punch kills.
		f.Hp = 1;
		Play.Command("key J 1");
		// Steps one frame at a time, up to 60, until death, so the later waits count from the
		// death itself.
		for (int i = 0; i < 60 && !f.isDie; i++) Play.Wait(1);
		Play.Wait(1);
		Assert.Equal("Base Layer.Die", f.animator.stateName);
		// Coins are counted before the dead fx so the drop at that moment shows as a rise.
		int coins = Count("Coin(Clone)");
		// 116 and then 126 waits after death bracket the 2 s mark (120 at 60 a second): nothing
		// before it, then the dead fx, lost control and the rest zone.
		Play.Wait(115);
		Assert.False(Shown("FX_Dead(Clone)") || Resting(f));
		Play.Wait(10);
		Assert.True(Shown("FX_Dead(Clone)") && !f.canControl && Resting(f));
		Assert.True(Count("Coin(Clone)") > coins);
		// 296 and then 306 waits after death bracket 5 s (300) for isReadyToSpawn.
		Play.Wait(170);
		Assert.False(f.isReadyToSpawn);
		Play.Wait(10);
		Assert.True(f.isReadyToSpawn);
		// Mp is zeroed to show that respawning refills it along with Hp, both to 10.
		f.Mp = 0;
		f.DoReSpawn(); Play.Wait(2);
		Assert.Equal((10f, 10f, false), (f.Hp, f.Mp, f.isDie));
		Assert.Equal("Base Layer.Idle", f.animator.stateName);
		Assert.True(AtSpawnPoint(f) && f.canControl);
	}

	[Fact]
	public void SkillGate()
	{
		var (h, f) = Duel();
		// SpecialFill shows the skill gate: it is full and white while the skill is ready.
		var fill = GameObject.Find("SpecialFill").GetComponent<UISprite>();
		Assert.Equal((1f, Color.white), (fill.fillAmount, fill.color));
		// U casts Special1 and Mp drops to 5, leaving the fill nearly empty and gray while it
		// recharges.
		Play.Command("key U 1"); Play.Wait(5);
		Assert.Equal("Base Layer.Special1", h.animator.stateName);
		Assert.Equal(5, h.Mp);
		Assert.True(fill.fillAmount < 0.1f && fill.color.Equals(Color.gray));
		// Mp 5 is still enough to cast, as the later check at 4 shows, so this refusal comes from
		// the recharge, which is over by 305 waits.
		Play.Wait(150);
		Play.Command("key U 1"); Play.Wait(5);
		Assert.Equal(5, h.Mp);
		Play.Wait(150);
		Assert.Equal((1f, Color.white), (fill.fillAmount, fill.color));
		// At Mp 4 the gate turns gray again, and U leaves the hero in Idle with Mp unchanged.
		h.Mp = 4;
		Play.Wait(1);
		Assert.Equal(Color.gray, fill.color);
		Play.Command("key U 1"); Play.Wait(5);
		Assert.Equal((4f, "Base Layer.Idle"), (h.Mp, h.animator.stateName));
	}

	[Fact]
	public void Waves()
	{
		Host.Title();
		// maxWave 1 makes reaching wave 2 a new record, which is checked at the end.
		MonoSingleton<DataManager>.instance.maxWave = 1;
		Play.Command("load 4_Gameplay"); Play.Wait(185);
		// The tens and units sprites of the main and the mini wave counters, reading "0 1" for
		// wave 1.
		var sprites = new[] { "WaveNum10", "WaveNum0", "WaveMini10", "WaveMini0" }.Select(n => GameObject.Find(n).GetComponent<UISprite>()).ToArray();
		Assert.Equal("0 1 0 1", string.Join(" ", sprites.Select(x => x.spriteName)));
		var (b, e) = (Host.Player("BALTON"), Host.Player("ELECKING"));
		// BALTON enters at once while ELECKING waits in the rest zone, leaving it within 60 waits;
		// both are on team 0.
		Assert.True(!Resting(b) && Resting(e) && b.team == 0 && e.team == 0);
		Play.Wait(60);
		Assert.False(Resting(e));
		// Clearing the wave plays Sfx_wave_clear within one frame of the last kill.
		Assert.False(Host.Logged("Sfx_wave_clear"));
		Kill(b); Kill(e); Play.Wait(1);
		Assert.True(Host.Logged("Sfx_wave_clear"));
		Play.Wait(185);
		Assert.Equal("0 2 0 2", string.Join(" ", sprites.Select(x => x.spriteName)));
		// Wave 2 brings team 1 (ACEKILLER) and the WavePanel; NewRecord shows only 270 waits
		// later, with maxWave raised to 2.
		Assert.True(Host.Player("ACEKILLER").team == 1 && Shown("WavePanel"));
		Assert.False(Shown("NewRecord"));
		Play.Wait(270);
		Assert.True(Shown("NewRecord") && MonoSingleton<DataManager>.instance.maxWave == 2);
	}

	[Fact] // after the last wave the enemies come back a level higher, up to maxEnemyLevel
	public void WaveLevelUp()
	{
		Host.Gameplay();
		var w = Object.FindObjectOfType<PlayerWaveSpawn>();
		// One wave with one default member, so each kill ends the list and the next round must
		// come back a level higher.
		w.list_wave = new[] { new PlayerWave { list_waveMember = new[] { new PlayerWaveMember() } } };
		w.maxEnemyLevel = 2;
		// Expected MaxHp per round; level is (hp - 10) / 5 and punch 1 + level, so 10, 15, 20, 20
		// give levels 0, 1, 2, 2 and punches 1, 2, 3, 3: the last round stays at maxEnemyLevel 2.
		foreach (var hp in new[] { 10, 15, 20, 20 })
		{
			Play.Wait(185);
			// The BALTON killed in the last round may still be there, so only the living one is
			// taken.
			var b = Object.FindObjectsOfType<PlayerControl>().Single(p => p.name.StartsWith("BALTON") && !p.isDie);
			Assert.Equal((hp, (hp - 10) / 5, 1 + (hp - 10) / 5), (b.MaxHp, b.charStat.characterLevel, b.charStat.PunchDamage));
			Kill(b); Play.Wait(1);
		}
	}

	[Fact]
	public void ScoreAndOrbs()
	{
		var (h, f) = Duel();
		// A picked-up orb turns into its collect fx, so adding the two counts follows a drop
		// whether or not it was collected.
		int Drops(string orb, string fx) => Count(orb + "(Clone)") + Count("FX_Collect" + fx + "(Clone)");
		var score = Object.FindObjectOfType<ScoreManager>();
		// A punch drops one coin; the kick that follows adds three coins and one health orb.
		Play.Command("key J 1"); Play.Wait(25);
		Assert.Equal((1, 0), (Drops("Coin", "Coin"), Drops("Health", "Heal")));
		Play.Command("key K 1"); Play.Wait(25);
		Assert.Equal((4, 1), (Drops("Coin", "Coin"), Drops("Health", "Heal")));
		Play.Wait(150);
		// The foe is put back in reach at Hp 1 so the next punch kills.
		Put(f, 1.6f, 180); f.Hp = 1;
		Play.Command("key J 1"); Play.Wait(25);
		Assert.True(f.isDie);
		// The score reads 77 plus 33 for each gold collected so far.
		Assert.Equal((77 + 33 * score.collectGold).ToString(), GameObject.Find("Score").GetComponent<UILabel>().text);
		Play.Wait(120);
		// With the kill's drops, coins reach 7 or 8, health orbs 2 and mana orbs 1.
		Assert.InRange(Drops("Coin", "Coin"), 7, 8);
		Assert.Equal((2, 1), (Drops("Health", "Heal"), Drops("Mana", "Mana")));
		int gold = score.collectGold, points = int.Parse(GameObject.Find("Score").GetComponent<UILabel>().text);
		// Hp and Mp at 5 make the +2 each orb gives visible; the three orbs spawn just above the
		// hero and are all picked up within two frames.
		h.Hp = 5; h.Mp = 5;
		var orbs = new[] { "Coin", "Health", "Mana" }.Select(n => Object.Instantiate(Engine.prefabs[n], h.transform.position + Vector3.up, Quaternion.identity)).ToArray();
		Play.Wait(2);
		// A picked-up orb is destroyed, and a destroyed Unity object compares equal to null.
		Assert.All(orbs, orb => Assert.True(orb == null));
		Assert.Equal(gold + 1, score.collectGold);
		Assert.Equal((gold + 1).ToString(), GameObject.Find("CollectGold").GetComponent<UILabel>().text);
		// One coin raises collectGold by 1 and the score by 33.
		Assert.Equal((points + 33).ToString(), GameObject.Find("Score").GetComponent<UILabel>().text);
		Assert.Equal((7f, 7f), (h.Hp, h.Mp));
		// Killing ELECKING ends wave 1; TotalMoney shows 185 waits on, and 120 later TotalGold
		// reads the collected gold while CollectGold reads 0.
		Kill(Host.Player("ELECKING"));
		h.transform.position = new Vector3(-15, 0, -15); // away from the coins left, for wave 2 to come to
		Play.Wait(185);
		Assert.True(Shown("TotalMoney"));
		Play.Wait(120);
		Assert.Equal(((gold + 1).ToString(), "0"), (GameObject.Find("TotalGold").GetComponent<UILabel>().text, GameObject.Find("CollectGold").GetComponent<UILabel>().text));
	}

	[Fact] // fighters respawn after the delay
	public void Versus()
	{
		Host.Title();
		Play.Command("load 5_Versus"); Play.Wait(3);
		var all = Object.FindObjectsOfType<PlayerControl>();
		// Three fighters must bear the names of PlayerSpawnManager's prefabs.
		var names = Object.FindObjectOfType<PlayerSpawnManager>().list_prefPlayer.Select(n => n + "(Clone)");
		Assert.Equal(3, all.Select(p => p.name).Intersect(names).Count());
		// Every versus fighter is on team -1 and starts outside the rest zone.
		Assert.All(all, p => Assert.True(p.team == -1 && !Resting(p)));
		// Only all[0] can die; the others cannot, so a stray hit during the long wait ends no
		// other life.
		foreach (var p in all) p.isCantDie = true;
		all[0].isCantDie = false;
		// It is its own source of the Hp change.
		all[0].DoSetHp(all[0], 0);
		Play.Wait(301 + 235);
		Assert.True(all[0].isDie && Resting(all[0]));
		// Up to 12 single waits absorb the exact frame of the respawn before Hp 10 at a spawn
		// point is checked.
		for (int i = 0; i < 12 && all[0].isDie; i++) Play.Wait(1);
		Assert.True(!all[0].isDie && all[0].Hp == 10 && AtSpawnPoint(all[0]));
	}

	[Fact] // a start scene given to play is reached through the begin scene's room, where the master client hurts
	public void StartSceneFightsInTheRoom()
	{
		// 600 waits cover the begin scene, the room and loading 5_Versus; by then at least one
		// fighter must have lost Hp.
		Host.Start("5_Versus"); Play.Wait(600);
		Assert.Equal("5_Versus", Engine.scene);
		Assert.Contains(Object.FindObjectsOfType<PlayerControl>(), p => p.Hp < p.MaxHp);
	}

	[Fact]
	public void Quests()
	{
		Host.Gameplay(); Play.Wait(250);
		var q = Object.FindObjectOfType<QuestManager>();
		// Three kills in wave 1, the hero's among them, move the first two counters to 1/2 and
		// leave the third at 0/1.
		Kill(Host.Player("BALTON")); Kill(Host.Player("ELECKING")); Kill(Hero);
		Play.Wait(1);
		Assert.Equal(new[] { "1/2", "1/2", "0/1" }, Engine.guiBoxes);
		Assert.False(q.AllQuestClear());
		Play.Wait(280);
		// After 280 waits wave 2 is in; killing every team-1 fighter completes all three counters.
		foreach (var p in Object.FindObjectsOfType<PlayerControl>()) if (p.team == 1) Kill(p);
		Play.Wait(1);
		Assert.Equal(new[] { "2/2", "2/2", "1/1" }, Engine.guiBoxes);
		Assert.True(q.AllQuestClear());
	}

	[Fact] // a versus played before leaves the enemies still at the result
	public void Result()
	{
		Host.Title();
		Play.Command("load 5_Versus"); Play.Wait(3);
		Play.Command("load 4_Gameplay"); Play.Wait(250);
		var (h, b) = (Hero, Host.Player("BALTON"));
		// The hero dies with BALTON as the source; the result appears between 295 and 305 waits
		// later.
		h.DoSetHp(b, 0);
		Play.Wait(295);
		Assert.False(Shown("ResultUI"));
		Play.Wait(10);
		Assert.False(GameplayLogic.gameStart || Shown("HUD"));
		// At the result play has stopped, the HUD is gone and the hero is back at Hp 10.
		Assert.True(Shown("ResultArea") && Shown("ResultUI") && h.Hp == 10);
		Assert.Contains("label ResultTitle: RESULT", Play.Look());
		var at = b.transform.position;
		Play.Wait(60);
		// 60 waits on, the hero stands at ResultStand in Idle, while BALTON has moved less than
		// 0.1.
		Assert.True(Vector3.Distance(GameObject.Find("ResultStand").transform.position, h.transform.position) < 0.2f);
		Assert.Equal("Base Layer.Idle", h.animator.stateName);
		Assert.True(Vector3.Distance(at, b.transform.position) < 0.1f);
	}

	[Fact]
	public void SceneParts()
	{
		// -1 is set first, so the 60 read after Duel shows that the scene set the frame rate.
		Application.targetFrameRate = -1;
		var (h, f) = Duel();
		Assert.Equal(60, Application.targetFrameRate);
		var bound = Camera.main.GetComponent<CameraBound>();
		// CameraBound clamps x and z to ±20 and leaves y: (30, 1, -25) gives (20, 1, -20), (-21,
		// 1, 22) gives (-20, 1, 20), and a point inside comes back unchanged.
		Assert.Equal(new Vector3(20, 1, -20), bound.GetNewPosInBound(new Vector3(30, 1, -25)));
		Assert.Equal(new Vector3(-20, 1, 20), bound.GetNewPosInBound(new Vector3(-21, 1, 22)));
		Assert.Equal(new Vector3(3, 1, 4), bound.GetNewPosInBound(new Vector3(3, 1, 4)));
		var sky = GameObject.Find("Sky").GetComponent<Renderer>().sharedMaterial;
		// The sky texture scrolls 0.05 along x over 60 waits, compared to 3 decimals.
		var x = sky.mainTextureOffset.x;
		Play.Wait(60);
		Assert.Equal(x + 0.05f, sky.mainTextureOffset.x, 3);
		f.Hp = 1;
		Play.Command("key J 1"); Play.Wait(30);
		var fx = GameObject.Find("FX_Hit(Clone)").transform;
		// The hit fx faces the camera: its forward is within about 2.6 degrees of the direction to
		// it.
		Assert.True(Vector3.Dot(fx.forward, (Camera.main.transform.position - fx.position).normalized) > 0.999f);
		// The foe at Hp 1 dies from that punch, and Sfx_explode plays within 155 waits of it.
		Play.Wait(125);
		Assert.Contains(Engine.log, l => l.StartsWith("AudioSource: play Sfx_explode"));
		// Lifted to y 5, the hero falls and lands; the ground impact fx starts below scale 1 and
		// reaches 2 after 30 waits.
		h.transform.position = new Vector3(0, 5, 0);
		for (int i = 0; i < 120 && !Shown("FX_GroundImpact(Clone)"); i++) Play.Wait(1);
		var impact = GameObject.Find("FX_GroundImpact(Clone)").transform;
		Assert.True(impact.localScale.x < 1);
		Play.Wait(30);
		Assert.Equal(2, impact.localScale.x);
		// In 5_Versus the crate stands at x 0 until a Space press moves it past x 1.
		Play.Command("load 5_Versus");
		var crate = GameObject.Find("Crate");
		Play.Wait(10);
		Assert.Equal(0, crate.transform.position.x, 3);
		Play.Command("key Space 1"); Play.Wait(10);
		Assert.True(crate.transform.position.x > 1);
	}

	[Fact] // SpawnPointManager never gives the last point again, and gives every point
	public void SpawnPointNotRepeated()
	{
		Host.Gameplay();
		// 101 draws in all: no two in a row may match, and all four points must appear.
		var seen = new List<Transform> { SpawnPointManager.GetSpawnPoint() };
		for (int i = 0; i < 100; i++) seen.Add(SpawnPointManager.GetSpawnPoint());
		Assert.DoesNotContain(seen.Zip(seen.Skip(1)), p => p.First == p.Second);
		Assert.Equal(4, seen.Distinct().Count());
	}

	[Fact] // PlayerControl and PrototypeSyncPosition write where they are; a remote copy eases toward what it reads
	public void NetworkSync()
	{
		var (h, f) = Duel();
		// The first projectile and the hero are owned here and write; the BALTON copy and the
		// second projectile get ownerId 2 and read.
		var ball = (GameObject)Object.Instantiate(Engine.prefabs["Skill_RingPrisonProjectile"], new Vector3(50, 5, 50), Quaternion.identity);
		var copy = (GameObject)Object.Instantiate(Engine.prefabs["BALTON"], new Vector3(-5, 0, -5), Quaternion.identity);
		var remote = (GameObject)Object.Instantiate(Engine.prefabs["Skill_RingPrisonProjectile"], new Vector3(-50, 5, -50), Quaternion.identity);
		foreach (var go in new[] { copy, remote }) go.GetComponent<PhotonView>().ownerId = 2;
		// Calls OnPhotonSerializeView on the object with a writing (true) or reading (false)
		// stream and returns what the stream holds afterward.
		object[] Sync(GameObject go, PhotonStream s) { Engine.Call(go, "OnPhotonSerializeView", new object[] { s, new PhotonMessageInfo() }, true); return s.ToArray(); }
		h.DoMoveInput(0, 1);
		// A moving hero writes position, rotation and its move speed, 1 after DoMoveInput(0, 1);
		// the projectile writes position and rotation only.
		Assert.Equal(new object[] { h.transform.position, h.transform.rotation, 1f }, Sync(h.gameObject, new PhotonStream(true)));
		Assert.Equal(new object[] { ball.transform.position, ball.transform.rotation }, Sync(ball, new PhotonStream(true)));
		Vector3 to = new Vector3(5, 0, 5); Quaternion turn = Quaternion.Euler(0, 90, 0);
		// The remote objects read a target 5 along x and z (the projectile's 5 higher) and a 90
		// degree turn, which faces +x; the copy also reads speed 0.5.
		Sync(copy, new PhotonStream(false, new object[] { to, turn, 0.5f }));
		Sync(remote, new PhotonStream(false, new object[] { to + Vector3.up * 5, turn }));
		float d = Vector3.Distance(copy.transform.position, to);
		Play.Wait(1);
		// After one frame the copy has closed between 1 and 20 percent of the gap, so it eases
		// toward the target rather than jumping.
		Assert.InRange(Vector3.Distance(copy.transform.position, to), d * 0.8f, d * 0.99f);
		Play.Wait(90);
		Assert.True(Vector3.Distance(copy.transform.position, to) < 0.5f && Vector3.Distance(remote.transform.position, to + Vector3.up * 5) < 0.5f);
		Assert.True(Vector3.Angle(copy.transform.forward, Vector3.right) < 5 && Vector3.Angle(remote.transform.forward, Vector3.right) < 5);
		var anim = copy.GetComponent<PlayerControl>().animator;
		// The speed that was read drives the copy's animator: Run, with Speed 0.5.
		Assert.Equal(("Base Layer.Run", 0.5f), (anim.stateName, anim.GetFloat("Speed")));
	}
}
