/*
 * Checks each hero's skill by casting it at the first wave's two enemies, placed at chosen spots
 * in front of a hero at the origin. Fight does the setup and presses U, storing the hero and foes
 * in static fields that each test then reads; this holds only because Host turns off parallel test
 * runs. Results are read from animator states, Hp, the log and whether the skill's objects still
 * exist after set waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The hero's skill (key U) on the first wave's enemies in play's gameplay scene.
public class SkillTests
{
	static PlayerControl hero;
	static PlayerControl[] foes;

	// The chosen hero at the origin facing +z once the first wave is in; its enemies stand at the given spots (the rest far off), driver off.
	static void Fight(string name, params Vector3[] at)
	{
		Host.Title();
		// lastUseChar picks the hero that 4_Gameplay spawns.
		MonoSingleton<DataManager>.instance.charInventory.lastUseChar = name;
		Play.Command("load 4_Gameplay");
		Play.Wait(250);
		hero = GameManager.localPlayer.GetComponent<PlayerControl>();
		foes = Object.FindObjectsOfType<PlayerControl>().Where(p => p != hero).ToArray();
		// The first wave must bring exactly two enemies, since tests index foes[0] and foes[1].
		Assert.Equal(2, foes.Length);
		hero.transform.position = Vector3.zero; hero.transform.rotation = Quaternion.identity;
		for (int i = 0; i < foes.Length; i++)
		{
			foes[i].GetComponent<EnemyControl>().enabled = false;
			foes[i].DoMoveInput(0, 0);
			foes[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
			// Foes without a given spot go to (15, 0, -15), away from the hero; all face 180,
			// toward it.
			foes[i].transform.position = i < at.Length ? at[i] : new Vector3(15, 0, -15);
			foes[i].transform.rotation = Quaternion.Euler(0, 180, 0);
		}
		// One frame so the placement holds before the cast.
		Play.Wait(1);
		Play.Command("key U 1");
	}

	static string State(PlayerControl p) => p.animator.stateName;
	static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 0.05f;

	[Fact]
	public void RingPrisonCastHoldsEnemyInFrontUntilItsStatusEnds()
	{
		// (1, 0, 8) is about 7 degrees off the hero's forward; (6, 0, 5) in the next test is about
		// 50 degrees off, and the cast misses it.
		Fight("ULTRAMAN", new Vector3(1, 0, 8));
		Play.Wait(70);
		Assert.Equal("Base Layer.RingCatched", State(foes[0]));
		Assert.NotNull(Object.FindObjectOfType<RingPrison>());
		// The ring is there at 70 waits and gone by 260, when the foe is back in Idle.
		Play.Wait(190);
		Assert.Null(Object.FindObjectOfType<RingPrison>());
		Assert.Equal("Base Layer.Idle", State(foes[0]));
	}

	[Fact]
	public void RingPrisonCastMissesEnemyOutOfAngle()
	{
		Fight("ULTRAMAN", new Vector3(6, 0, 5));
		Play.Wait(70);
		Assert.Equal("Base Layer.Idle", State(foes[0]));
		Assert.Null(Object.FindObjectOfType<RingPrison>());
	}

	[Fact]
	public void RingPrisonProjectileHoldsFirstPlayerItTouches()
	{
		// Foes at z 2 and z 6 stand in line: the projectile stops on the first and is gone, and
		// the second stays Idle.
		Fight("SEVEN", new Vector3(0, 0, 2), new Vector3(0, 0, 6));
		Play.Wait(40);
		Assert.Equal("Base Layer.RingCatched", State(foes[0]));
		Assert.Equal("Base Layer.Idle", State(foes[1]));
		Assert.Null(Object.FindObjectOfType<RingPrisonProjectile>());
	}

	[Fact]
	public void FatherCatchCarriesThenThrowsWithAnimatorForce()
	{
		// At z 2 the foe is caught and held at the hero's RefferenceTransform, then by 80 waits it
		// is thrown with velocity (0, 6, 8).
		Fight("FATHER", new Vector3(0, 0, 2));
		Play.Wait(60);
		Assert.True(Host.Logged("Catch " + foes[0].name));
		Assert.Equal("Base Layer.FatherCatched", State(foes[0]));
		Assert.True(Near(foes[0].transform.position, hero.GetComponentInChildren<RefferenceTransform>().transform.position));
		Play.Wait(20);
		Assert.True(Near(foes[0].GetComponent<Rigidbody>().velocity, new Vector3(0, 6, 8)));
		Assert.Null(Object.FindObjectOfType<FatherCatch>());
	}

	[Fact]
	public void FatherCatchWithNobodyInReachEndsBeforeItsLifetime()
	{
		// At z 5 the catch reaches nobody; its FatherCatch is still there at 40 waits and gone by
		// 70.
		Fight("FATHER", new Vector3(0, 0, 5));
		Play.Wait(40);
		Assert.NotNull(Object.FindObjectOfType<FatherCatch>());
		Play.Wait(30);
		Assert.Null(Object.FindObjectOfType<FatherCatch>());
		Assert.Equal("Base Layer.Idle", State(foes[0]));
	}

	[Fact]
	public void TaroExplodePopsEnemiesInRadiusWithFollowingHitFx()
	{
		// The foe at (2, 0, 1), about 2.24 away, loses 4 (10 to 6) and pops, while the one at z 4
		// keeps 10, so the radius lies between the two.
		Fight("TARO", new Vector3(2, 0, 1), new Vector3(0, 0, 4));
		Play.Wait(80);
		Assert.Equal(6, foes[0].Hp);
		Assert.Equal("BeHit.Poped", State(foes[0]));
		Assert.Equal(10, foes[1].Hp);
		Play.Wait(10);
		// Exactly one FollowTarget fx exists, and it stays on the popped foe in the air.
		var fx = Object.FindObjectOfType<FollowTarget>();
		Assert.Single(Object.FindObjectsOfType<FollowTarget>());
		Assert.True(foes[0].transform.position.y > 1 && Near(fx.transform.position, foes[0].transform.position));
	}

	[Fact]
	public void FireballHitsFirstOtherPlayer()
	{
		// The foe at (0.8, 0, 5) takes the fireball (Hp 6, knocked down); the one at z 9 behind it
		// keeps 10, and the ball is gone.
		Fight("ACE", new Vector3(0.8f, 0, 5), new Vector3(0, 0, 9));
		Play.Wait(100);
		Assert.Equal(6, foes[0].Hp);
		Assert.StartsWith("BeHit.Down", State(foes[0]));
		Assert.Equal(10, foes[1].Hp);
		Assert.Null(Object.FindObjectOfType<LightningBall>());
	}

	// a punch mid-cast: the cast armor keeps the hero in the skill (unbreakable: unhurt), is cleared after, and the skill lands on the puncher
	[Theory]
	[InlineData("TARO", PlayerArmor.PlayerArmorType.BREAKABLE, 9)]
	[InlineData("ACE", PlayerArmor.PlayerArmorType.UNBREAKABLE, 10)]
	public void CastArmorIsSetThenCleared(string name, PlayerArmor.PlayerArmorType type, float hp)
	{
		// The foe at z 1.4 punches 30 waits into the cast.
		Fight(name, new Vector3(0, 0, 1.4f));
		Play.Wait(30);
		Assert.Equal(type, hero.armor.type);
		Assert.True(hero.armor.armorValue > 0);
		foes[0].DoAttackL();
		Play.Wait(25);
		// The hero stays in Special1 either way; TARO's breakable armor still lets the punch take
		// 1 Hp, ACE's unbreakable armor none.
		Assert.Equal("Base Layer.Special1", State(hero));
		Assert.Equal(hp, hero.Hp);
		Play.Wait(40);
		// Once the cast ends the armor is reset to 0 and BREAKABLE, and the skill has cost the
		// puncher 4.
		Assert.Equal(0, hero.armor.armorValue);
		Assert.Equal(PlayerArmor.PlayerArmorType.BREAKABLE, hero.armor.type);
		Assert.Equal(6, foes[0].Hp);
	}
}
