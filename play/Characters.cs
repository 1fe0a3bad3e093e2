// play: the prefabs as code -- characters with their model and animator controller, fx, skills and orbs.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	// character prefab name -> charIndex (QuestManager counts 7, 8 and 9)
	public static readonly string[] characters = { "", "ULTRAMAN", "SEVEN", "ACE", "TARO", "FATHER", "MOTHER", "BALTON", "ELECKING", "ACEKILLER" };
	/// <summary>
	/// Index of FATHER in characters. The FatherSpecial transition compares CharIndex with it, and
	/// only this character gets a CatchPoint.
	/// </summary>
	public const int FatherIndex = 5;

	/// <summary>
	/// This is a box curve: 0 until just before from, value between from and to, then 0 just after
	/// to. Step(0.4f, 0.7f) has keys 0.399 → 0, 0.4 → 1, 0.7 → 1 and 0.701 → 0.
	/// </summary>
	static AnimationCurve Step(float from, float to, float value = 1) => new AnimationCurve(new Keyframe(from - 0.001f, 0), new Keyframe(from, value), new Keyframe(to, value), new Keyframe(to + 0.001f, 0));
	/// <summary>
	/// A single key, so the curve holds value throughout.
	/// </summary>
	static AnimationCurve Flat(float value) => new AnimationCurve(new Keyframe(0, value));
	static AnimatorCondition If(string p) => new AnimatorCondition { mode = AnimatorConditionMode.If, parameter = p };
	static AnimatorCondition Not(string p) => new AnimatorCondition { mode = AnimatorConditionMode.IfNot, parameter = p };
	static AnimatorCondition Is(string p, AnimatorConditionMode m, float v) => new AnimatorCondition { mode = m, parameter = p, threshold = v };

	// The one animator controller of every character: the states, tags and curves that PlayerControl and the skills read.
	public static RuntimeAnimatorController Controller()
	{
		// Every state and transition below goes into this one controller, which Prefabs gives to
		// each character's model.
		var c = new RuntimeAnimatorController { name = "Character" };
		// Adds a state to the controller and returns it, so that curves can be set on the result.
		AnimatorState S(string name, string tag, float length, bool loop = false) { var s = new AnimatorState { name = name, tag = tag, length = length, loop = loop }; c.states.Add(s); return s; }
		void T(string from, string to, bool exit, params AnimatorCondition[] cs) => c.transitions.Add(new AnimatorStateTransition { from = from, to = to, hasExitTime = exit, conditions = cs });
		// An Attack-tagged state. AttackDoDamage is on from 0.4 to 0.7, while damage, both forces
		// and the down flag are constant for the whole state.
		AnimatorState Attack(string name, float length, float damage, float forceZ, float forceY, float down)
		{
			var s = S(name, "Attack", length);
			s.curves["AttackDoDamage"] = Step(0.4f, 0.7f); s.curves["AttackDamage"] = Flat(damage);
			s.curves["AttackForceZ"] = Flat(forceZ); s.curves["AttackForceY"] = Flat(forceY); s.curves["AttackDoDown"] = Flat(down);
			return s;
		}
		const string idle = "Base Layer.Idle", run = "Base Layer.Run", jump = "Base Layer.Jump", fall = "Base Layer.Fall";
		S(idle, "MoveAble", 1, true); S(run, "MoveAble", 0.8f, true); S(jump, "MoveAble", 0.6f); S(fall, "MoveAble", 0.5f, true); S("Base Layer.Roll", "MoveAble", 0.6f);
		S("Base Layer.Charge", "Charge", 1, true);
		// Punches deal 1 with forward force 2 and no down. Kick adds upward force 2 and down 1.
		// HeavyKick deals 2, and AttackRelease deals 3 with upward force 6.
		Attack("Attack.Punch1", 0.4f, 1, 2, 0, 0); Attack("Attack.Punch2", 0.4f, 1, 2, 0, 0); Attack("Attack.Kick", 0.6f, 1, 5, 2, 1);
		Attack("Attack.HeavyKick", 0.7f, 2, 4, 3, 1); Attack("Attack.AttackRelease", 0.7f, 3, 3, 6, 1);
		var special = S("Base Layer.Special1", "Special1", 2);
		// SpecialDoDamage climbs in steps: 0 before 0.2, 1 from 0.2, 2 from 0.5 and 3 from 0.7,
		// each rise taking 0.001.
		special.curves["SpecialDoDamage"] = new AnimationCurve(new Keyframe(0.199f, 0), new Keyframe(0.2f, 1), new Keyframe(0.499f, 1), new Keyframe(0.5f, 2), new Keyframe(0.699f, 2), new Keyframe(0.7f, 3));
		var father = S("Base Layer.FatherSpecial", "Special1", 2);
		father.curves["SpecialDoDamage"] = new AnimationCurve(new Keyframe(0.199f, 0), new Keyframe(0.2f, 1), new Keyframe(0.599f, 1), new Keyframe(0.6f, 2));
		// TryCatching is on from 0.15 to 0.55, and the state carries constant forces of 8 forward
		// and 6 up.
		father.curves["TryCatching"] = Step(0.15f, 0.55f); father.curves["AttackForceZ"] = Flat(8); father.curves["AttackForceY"] = Flat(6);
		S("Base Layer.FatherCatched", "", 2).curves["SpecialDoDamage"] = Step(0, 0.5f);
		S("Base Layer.RingCatched", "", 1, true);
		S("BeHit.Hit1", "Hit", 0.4f); S("BeHit.Hit2", "Hit", 0.4f); S("BeHit.DownFront", "Hit", 1.2f); S("BeHit.DownBack", "Hit", 1.2f);
		S("BeHit.Poped", "Hit", 1, true); S("BeHit.PopedDown", "", 0.8f);
		S("Base Layer.Die", "", 1, true);

		// Every sourceless transition below except Die's requires IsDie false, so none of them can
		// fire while IsDie is set. A null from leaves a transition without a source state.
		var alive = Not("IsDie");
		T(null, "Base Layer.Die", false, If("IsDie"));
		T(null, "Base Layer.FatherCatched", false, alive, If("IsCatchedByFather"));
		// The DownType numbers match the DownType enum: 3 PopUp, 1 Front, 2 Back.
		T(null, "BeHit.Poped", false, alive, Is("DownType", AnimatorConditionMode.Equals, 3));
		T(null, "BeHit.DownFront", false, alive, Is("DownType", AnimatorConditionMode.Equals, 1));
		T(null, "BeHit.DownBack", false, alive, Is("DownType", AnimatorConditionMode.Equals, 2));
		// Any positive HitCount enters Hit1. From Hit1, a further positive HitCount moves on to
		// Hit2.
		T(null, "BeHit.Hit1", false, alive, Is("HitCount", AnimatorConditionMode.Greater, 0));
		T(null, "Base Layer.RingCatched", false, alive, If("IsRingPrison"));
		T("BeHit.Hit1", "BeHit.Hit2", false, Is("HitCount", AnimatorConditionMode.Greater, 0));
		// These states go back to idle once their exit time passes, with no condition.
		foreach (var s in new[] { "BeHit.Hit1", "BeHit.Hit2", "BeHit.DownFront", "BeHit.DownBack", "BeHit.PopedDown", "Base Layer.Roll", "Attack.Kick", "Attack.HeavyKick", "Attack.AttackRelease", "Base Layer.Special1", "Base Layer.FatherSpecial" })
			T(s, idle, true);
		// Poped loops until IsPopedFinish is set. PopedDown then returns to idle through the loop
		// above.
		T("BeHit.Poped", "BeHit.PopedDown", false, If("IsPopedFinish"));
		T("Base Layer.Die", idle, false, alive);
		T("Base Layer.RingCatched", idle, false, Not("IsRingPrison"));
		T("Base Layer.FatherCatched", idle, true, Not("IsCatchedByFather"));
		// The punch chain needs AttackSeq positive. Light input (1) leads Punch1 to Punch2 and
		// Punch2 to Kick, heavy input (2) leads either to HeavyKick, and otherwise each falls back
		// to idle after its exit time.
		foreach (var s in new[] { "Attack.Punch1", "Attack.Punch2" })
		{
			T(s, s == "Attack.Punch1" ? "Attack.Punch2" : "Attack.Kick", true, Is("AttackSeq", AnimatorConditionMode.Greater, 0), Is("InputAttackType", AnimatorConditionMode.Equals, 1));
			T(s, "Attack.HeavyKick", true, Is("AttackSeq", AnimatorConditionMode.Greater, 0), Is("InputAttackType", AnimatorConditionMode.Equals, 2));
			T(s, idle, true);
		}
		T("Base Layer.Charge", "Attack.AttackRelease", false, Not("IsAttackCharge"));
		// All four movement states can start an attack. Jump and fall skip the rest, so they never
		// start a special, jump, roll, charge or fall.
		foreach (var s in new[] { idle, run, jump, fall })
		{
			T(s, "Attack.Punch1", false, Is("AttackSeq", AnimatorConditionMode.Greater, 0), Is("InputAttackType", AnimatorConditionMode.Equals, 1));
			T(s, "Attack.HeavyKick", false, Is("AttackSeq", AnimatorConditionMode.Greater, 0), Is("InputAttackType", AnimatorConditionMode.Equals, 2));
			if (s == jump || s == fall) continue;
			// Needs IsSpecial like the Special1 transition below, plus CharIndex equal to
			// FatherIndex, and it is added before that one.
			T(s, "Base Layer.FatherSpecial", false, If("IsSpecial"), Is("CharIndex", AnimatorConditionMode.Equals, FatherIndex));
			T(s, "Base Layer.Special1", false, If("IsSpecial"));
			T(s, jump, false, If("IsJump"));
			T(s, "Base Layer.Roll", false, If("IsRoll"));
			T(s, "Base Layer.Charge", false, If("IsAttackCharge"));
			T(s, fall, false, If("IsFall"));
		}
		// Both compare with 0.1 strictly, so a Speed of exactly 0.1 leaves idle and run where they
		// are.
		T(idle, run, false, Is("Speed", AnimatorConditionMode.Greater, 0.1f));
		T(run, idle, false, Is("Speed", AnimatorConditionMode.Less, 0.1f));
		// After its exit time, jump goes to fall when IsOnGround is false. The unconditioned
		// jump-to-idle transition after it also waits for exit time.
		T(jump, fall, true, Not("IsOnGround"));
		T(jump, idle, true);
		T(fall, idle, false, If("IsOnGround"));
		return c;
	}

	/// <summary>
	/// Builds a named effect object, with a ParticleEmitter when emitter is true, and registers it
	/// as a prefab under that name.
	/// </summary>
	static GameObject Fx(string name, bool emitter = false)
	{
		var go = Obj(name);
		if (emitter) go.AddComponent<ParticleEmitter>();
		return Prefab(name, go);
	}

	/// <summary>
	/// Builds a prefab whose BaseSkill carries cooldown, MP cost, damage and lifetime. It sits on
	/// SkillLayer, which Register sets to pass through the ground, power-up and skill layers.
	/// </summary>
	static BaseSkill Skill(string name, float cooldown, float useMp, float damage, float lifetime)
	{
		var s = Comp<BaseSkill>(name);
		s.gameObject.layer = SkillLayer;
		s.cooldown = cooldown; s.useMp = useMp; s.Damage = damage; s.lifetime = lifetime;
		Prefab(name, s.gameObject);
		return s;
	}

	static SphereCollider Trigger(GameObject go, float radius)
	{
		var c = go.AddComponent<SphereCollider>();
		c.isTrigger = true; c.radius = radius;
		return c;
	}

	/// <summary>
	/// Builds effects first, then skills that refer to them, then the characters that refer to
	/// both, and the orbs last.
	/// </summary>
	static void Prefabs()
	{
		GameObject attack = Fx("FX_Attack"), hit = Fx("FX_Hit"), hitHard = Fx("FX_HitHard"), dead = Fx("FX_Dead"), impact = Fx("FX_GroundImpact"), dust = Fx("FX_GroundDust", true);
		hit.AddComponent<Billboard>();
		var grow = impact.AddComponent<ScaleOverTime>(); grow.from = Vector3.one * 0.5f; grow.to = Vector3.one * 2; grow.duration = 0.5f;
		dead.AddComponent<AudioSource>();
		dead.AddComponent<AudioClipRandom>().list_clip = new[] { new AudioClip { name = "Sfx_explode1" }, new AudioClip { name = "Sfx_explode2" }, new AudioClip { name = "Sfx_explode3" } };
		Fx("FX_CollectCoin"); Fx("FX_CollectHeal"); Fx("FX_CollectMana");
		Fx("FX_TaroHit").AddComponent<FollowTarget>();

		var ring = Skill("Skill_RingPrison", 1, 0, 0, 3);
		ring.gameObject.AddComponent<RingPrison>();
		var ringCast = Skill("Skill_RingPrisonCast", 5, 5, 0, 2);
		var rc = ringCast.gameObject.AddComponent<RingPrisonCast>();
		rc.fxPrisonStatus = new SpecialFx { fxObject = ring.gameObject }; rc.radius = 12; rc.angle = 45;
		// The projectile has a PhotonView and a trigger of radius 1, and it is the special of two
		// characters (see skills).
		var projectile = Skill("Skill_RingPrisonProjectile", 5, 5, 0, 2);
		projectile.gameObject.AddComponent<PhotonView>();
		Trigger(projectile.gameObject, 1);
		projectile.gameObject.AddComponent<RingPrisonProjectile>().radius = 1;
		var fireball = Skill("Skill_FireBall", 1, 0, 4, 3);
		Trigger(fireball.gameObject, 0.6f);
		fireball.gameObject.AddComponent<LightningBall>();
		var fireCast = Skill("Skill_FireBallCast", 5, 5, 0, 2);
		var zc = fireCast.gameObject.AddComponent<ZtonFireBallCast>();
		zc.castArmor = new PlayerArmor { type = PlayerArmor.PlayerArmorType.UNBREAKABLE, armorValue = 1 };
		zc.fireBallFx = new SpecialFx { fxObject = fireball.gameObject };
		var explode = Skill("Skill_TaroExplode", 5, 5, 4, 2);
		var te = explode.gameObject.AddComponent<TaroExplode>();
		te.explodeObject = Obj("Explode", explode.gameObject);
		Obj("Flash", te.explodeObject).AddComponent<ParticleEmitter>();
		// Looks up FX_TaroHit by the name registered through Prefab above, so the Fx call that
		// builds it must stay earlier in this method.
		te.hitFx = new SpecialFx { fxObject = Engine.prefabs["FX_TaroHit"] }; te.radius = 3;
		var catchSkill = Skill("Skill_FatherCatch", 5, 5, 0, 2);
		catchSkill.gameObject.AddComponent<FatherCatch>().radius = 2;

		// The base stat template. Each character copies it with SetStat into its own
		// CharacterStat, so no two characters share one instance.
		var stat = new CharacterStat { Hp = 10, Mp = 10, Speed = 5, PunchDamage = 1, KickDamage = 2, UpperCutDamage = 3, HpOrb = 2, MpOrb = 2 };
		var controller = Controller();
		// Indexed by charIndex: 1 ring cast, 2 and 6 the projectile, 3 the fire ball cast, 4 the
		// explosion, 5 the father catch. Slot 0 is null.
		GameObject[] skills = { null, ringCast.gameObject, projectile.gameObject, fireCast.gameObject, explode.gameObject, catchSkill.gameObject, projectile.gameObject };
		for (int i = 1; i < characters.Length; i++)
		{
			var go = Obj(characters[i]);
			go.tag = "Player"; go.layer = PlayerLayer;
			go.AddComponent<PhotonView>();
			go.AddComponent<Rigidbody>();
			var box = go.AddComponent<BoxCollider>(); box.size = new Vector3(1, 2, 1); box.center = new Vector3(0, 1, 0);
			var model = Obj("Model", go);
			model.AddComponent<Animator>().runtimeAnimatorController = controller;
			model.AddComponent<BaseOnAnimateMove>();
			var point = Obj("AttackPoint", go, 0, 1, 1).transform;
			var feet = Obj("Feet", go).transform;
			if (i == FatherIndex) Obj("CatchPoint", go, 0, 1.5f, 1.2f).AddComponent<RefferenceTransform>();
			var pc = go.AddComponent<PlayerControl>();
			pc.team = -1; pc.charIndex = i; pc.nameID = characters[i];
			pc.charStat = new CharacterStat(); pc.charStat.SetStat(stat);
			pc.armor = new PlayerArmor();
			SpecialFx At(GameObject fx, Transform t) => new SpecialFx { fxObject = fx, spawnTarget = t };
			pc.attackFx = At(attack, point); pc.hitFx = At(hit, point); pc.hitFxHard = At(hitHard, point); pc.deadFx = At(dead, go.transform); pc.fx_groundImpact = At(impact, feet);
			pc.groundDustTarget = feet; pc.groundDustFx = dust;
			// For i of 7, 8 or 9, i is not below skills.Length (7), so BALTON, ELECKING and
			// ACEKILLER get an empty special list.
			pc.list_specialFx = i < skills.Length ? new[] { At(skills[i], point) } : new SpecialFx[0];
			go.AddComponent<CharacterAdditionalStat>().addStat = new CharacterStat { characterLevel = 1, Hp = 5, PunchDamage = 1, KickDamage = 1, UpperCutDamage = 1 };
			// Every character gets EnemyControl, whose Update returns at once for the local
			// player.
			go.AddComponent<EnemyControl>();
			Prefab(characters[i], go);
		}

		// Each entry is an object name and a message split at the colon. "Coin:OnGetCoin" gives a
		// Coin prefab whose PowerUpPickup holds OnGetCoin.
		foreach (var orb in new[] { "Coin:OnGetCoin", "Health:OnGetHelth", "Mana:OnGetMana" })
		{
			var go = Obj(orb.Split(':')[0]);
			go.layer = PowerUpLayer;
			go.AddComponent<Rigidbody>();
			Trigger(go, 0.3f);
			go.AddComponent<PowerUpPickup>().message = orb.Split(':')[1];
			go.AddComponent<MagnetChildObject>();
			Prefab(go.name, go);
		}
	}
}
