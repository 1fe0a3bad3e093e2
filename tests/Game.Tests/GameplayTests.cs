using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 10-13 and 18-24: the gameplay and versus scenes, played through play's commands.
public class GameplayTests
{
	readonly Xunit.Abstractions.ITestOutputHelper o;
	public GameplayTests(Xunit.Abstractions.ITestOutputHelper o) { this.o = o; }
	static PlayerControl Hero => GameManager.localPlayer.GetComponent<PlayerControl>();
	static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
	static bool Shown(string name) => GameObject.Find(name) != null;
	static bool AtSpawnPoint(PlayerControl p) => GameObject.FindGameObjectsWithTag("spawnPoint").Any(s => Vector3.Distance(s.transform.position, p.transform.position) < 0.2f);
	static void Put(PlayerControl p, float z, float yaw)
	{
		p.transform.position = new Vector3(0, 0, z); p.transform.rotation = Quaternion.Euler(0, yaw, 0);
		p.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
	static void Kill(PlayerControl p) => p.DoSetHp(Hero, 0);
	static bool Resting(PlayerControl p) => Vector3.Distance(p.transform.position, RestZone.staticTransform.position) < 0.2f;

	// wave 1 is out; its enemies stand still, BALTON facing the hero within reach, ELECKING far off
	static (PlayerControl, PlayerControl) Duel()
	{
		Host.Gameplay(); Play.Wait(250);
		foreach (var e in Object.FindObjectsOfType<EnemyControl>()) { e.enabled = false; e.GetComponent<PlayerControl>().DoMoveInput(0, 0); }
		Host.Player("ELECKING").transform.position = new Vector3(12, 0, 12);
		var (h, f) = (Hero, Host.Player("BALTON"));
		Put(h, 0, 0); Put(f, 1.6f, 180);
		Play.Wait(60);
		return (h, f);
	}

	[Fact] // job 10
	public void HeroSpawnsAndMoves()
	{
		Host.Title();
		PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Character", "TARO" } });
		Play.Command("load 4_Gameplay"); Play.Wait(2);
		var h = Hero;
		Assert.StartsWith("TARO", h.name);
		Assert.Equal(100, h.team);
		Assert.True(h.IsLocalPlayer() && GameplayLogic.gameStart && AtSpawnPoint(h));
		var p = h.transform.position;
		Play.Command("key D 30");
		Assert.True(h.transform.position.x - p.x > 2);
		Play.Command("key W 30");
		Assert.True(h.transform.position.z - p.z > 2);
		Play.Command("key Space 1"); Play.Wait(15);
		Assert.Equal("Base Layer.Jump", h.animator.stateName);
		Assert.True(h.transform.position.y > 1);
		Play.Wait(90);
		Assert.Equal("Base Layer.Idle", h.animator.stateName);
		p = h.transform.position;
		Play.Command("key LeftShift 1"); Play.Wait(10);
		Assert.Equal("Base Layer.Roll", h.animator.stateName);
		Assert.True(Vector3.Distance(h.transform.position, p) > 1);
	}

	[Theory] // job 11: each attack takes its damage from the hero's stat, knocks down as it should and shows its hit fx
	[InlineData("key J 1", 1.5f, "BeHit.Hit1", "FX_Hit")]
	[InlineData("key K 1", 2.5f, "BeHit.Poped", "FX_HitHard")]
	[InlineData("key L 60", 3.5f, "BeHit.Poped", "FX_HitHard")]
	[InlineData("key J 1,wait 20,key J 1,wait 20,key J 1", 4.5f, "BeHit.DownFront", "FX_HitHard")]
	public void Fight(string keys, float lost, string state, string fx)
	{
		var (h, f) = Duel();
		h.charStat.PunchDamage = 1.5f; h.charStat.KickDamage = 2.5f; h.charStat.UpperCutDamage = 3.5f;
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
		h.team = heroTeam; f.team = foeTeam;
		f.armor = new PlayerArmor { type = (PlayerArmor.PlayerArmorType)armorType, armorValue = armor };
		if (doubled) h.DoDoubleDamage();
		Play.Command("key " + key + " 1"); Play.Wait(25);
		Assert.Equal(hp, f.Hp);
		Assert.Equal(armorLeft, f.armor.armorValue);
		Assert.Equal(flinch, f.animator.stateName.StartsWith("BeHit"));
	}

	[Fact] // job 12, and its timing: dead fx and the rest zone at 2 s, ready to spawn at 5 s
	public void DeathAndRespawn()
	{
		var (h, f) = Duel();
		f.Hp = 1;
		Play.Command("key J 1");
		for (int i = 0; i < 60 && !f.isDie; i++) Play.Wait(1);
		Play.Wait(1);
		Assert.Equal("Base Layer.Die", f.animator.stateName);
		int coins = Count("Coin(Clone)");
		Play.Wait(115);
		Assert.False(Shown("FX_Dead(Clone)") || Resting(f));
		Play.Wait(10);
		Assert.True(Shown("FX_Dead(Clone)") && !f.canControl && Resting(f));
		Assert.True(Count("Coin(Clone)") > coins);
		Play.Wait(170);
		Assert.False(f.isReadyToSpawn);
		Play.Wait(10);
		Assert.True(f.isReadyToSpawn);
		f.Mp = 0;
		f.DoReSpawn(); Play.Wait(2);
		Assert.Equal((10f, 10f, false), (f.Hp, f.Mp, f.isDie));
		Assert.Equal("Base Layer.Idle", f.animator.stateName);
		Assert.True(AtSpawnPoint(f) && f.canControl);
	}

	[Fact] // job 13
	public void SkillGate()
	{
		var (h, f) = Duel();
		var fill = GameObject.Find("SpecialFill").GetComponent<UISprite>();
		Assert.Equal((1f, Color.white), (fill.fillAmount, fill.color));
		Play.Command("key U 1"); Play.Wait(5);
		Assert.Equal("Base Layer.Special1", h.animator.stateName);
		Assert.Equal(5, h.Mp);
		Assert.True(fill.fillAmount < 0.1f && fill.color.Equals(Color.gray));
		Play.Wait(150);
		Play.Command("key U 1"); Play.Wait(5);
		Assert.Equal(5, h.Mp);
		Play.Wait(150);
		Assert.Equal((1f, Color.white), (fill.fillAmount, fill.color));
		h.Mp = 4;
		Play.Wait(1);
		Assert.Equal(Color.gray, fill.color);
		Play.Command("key U 1"); Play.Wait(5);
		Assert.Equal((4f, "Base Layer.Idle"), (h.Mp, h.animator.stateName));
	}

	[Fact] // job 18
	public void Waves()
	{
		Host.Title();
		MonoSingleton<DataManager>.instance.maxWave = 1;
		Play.Command("load 4_Gameplay"); Play.Wait(185);
		var sprites = new[] { "WaveNum10", "WaveNum0", "WaveMini10", "WaveMini0" }.Select(n => GameObject.Find(n).GetComponent<UISprite>()).ToArray();
		Assert.Equal("0 1 0 1", string.Join(" ", sprites.Select(x => x.spriteName)));
		var (b, e) = (Host.Player("BALTON"), Host.Player("ELECKING"));
		Assert.True(!Resting(b) && Resting(e) && b.team == 0 && e.team == 0);
		o.WriteLine(Play.Look());
		Play.Wait(60);
		o.WriteLine(Play.Look());
		Assert.False(Resting(e));
		Assert.False(Host.Logged("Sfx_wave_clear"));
		Kill(b); Kill(e); Play.Wait(1);
		Assert.True(Host.Logged("Sfx_wave_clear"));
		Play.Wait(185);
		Assert.Equal("0 2 0 2", string.Join(" ", sprites.Select(x => x.spriteName)));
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
		w.list_wave = new[] { new PlayerWave { list_waveMember = new[] { new PlayerWaveMember() } } };
		w.maxEnemyLevel = 2;
		foreach (var hp in new[] { 10, 15, 20, 20 })
		{
			Play.Wait(185);
			var b = Object.FindObjectsOfType<PlayerControl>().Single(p => p.name.StartsWith("BALTON") && !p.isDie);
			Assert.Equal((hp, (hp - 10) / 5, 1 + (hp - 10) / 5), (b.MaxHp, b.charStat.characterLevel, b.charStat.PunchDamage));
			Kill(b); Play.Wait(1);
		}
	}

	[Fact] // job 19
	public void ScoreAndOrbs()
	{
		var (h, f) = Duel();
		int Drops(string orb, string fx) => Count(orb + "(Clone)") + Count("FX_Collect" + fx + "(Clone)");
		var score = Object.FindObjectOfType<ScoreManager>();
		Play.Command("key J 1"); Play.Wait(25);
		Assert.Equal((1, 0), (Drops("Coin", "Coin"), Drops("Health", "Heal")));
		Play.Command("key K 1"); Play.Wait(25);
		Assert.Equal((4, 1), (Drops("Coin", "Coin"), Drops("Health", "Heal")));
		Play.Wait(150);
		Put(f, 1.6f, 180); f.Hp = 1;
		Play.Command("key J 1"); Play.Wait(25);
		Assert.True(f.isDie);
		o.WriteLine(Play.Look() + score.collectGold + " " + string.Join("\n", Engine.log));
		Assert.Equal((77 + 33 * score.collectGold).ToString(), GameObject.Find("Score").GetComponent<UILabel>().text);
		Play.Wait(120);
		Assert.InRange(Drops("Coin", "Coin"), 7, 8);
		Assert.Equal((2, 1), (Drops("Health", "Heal"), Drops("Mana", "Mana")));
		int gold = score.collectGold, points = int.Parse(GameObject.Find("Score").GetComponent<UILabel>().text);
		h.Hp = 5; h.Mp = 5;
		foreach (var orb in new[] { "Coin(Clone)", "Health(Clone)", "Mana(Clone)" }) GameObject.Find(orb).transform.position = h.transform.position + Vector3.up;
		Play.Wait(2);
		Assert.Equal(gold + 1, score.collectGold);
		Assert.Equal((gold + 1).ToString(), GameObject.Find("CollectGold").GetComponent<UILabel>().text);
		Assert.Equal((points + 33).ToString(), GameObject.Find("Score").GetComponent<UILabel>().text);
		Assert.Equal((7f, 7f), (h.Hp, h.Mp));
		Kill(Host.Player("ELECKING"));
		Play.Wait(185);
		Assert.True(Shown("TotalMoney"));
		Play.Wait(120);
		Assert.Equal(((gold + 1).ToString(), "0"), (GameObject.Find("TotalGold").GetComponent<UILabel>().text, GameObject.Find("CollectGold").GetComponent<UILabel>().text));
	}
}
