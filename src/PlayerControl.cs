/*
 * Drives a networked fighting character that moves, attacks, takes hits, dies and respawns. On the
 * owning client, input methods broadcast Photon RPCs that set flags. Update feeds those flags and
 * a ground probe into the Animator, then clears the one-shot triggers. OnAnimatorMoveRoot reacts
 * to the current animator state: it moves the body, spawns effects, runs the hit test and steps
 * through the pop-up, catch, death and respawn sequences. A hit goes from the attacker's DoDamage
 * to an OnDamage RPC on the target, where the master client computes the new HP and broadcasts
 * OnSetHp, which may raise OnDie. Game-level events go by SendMessage to the object tagged "main".
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerControl : Photon.MonoBehaviour
{

	/// <summary>
	/// Players whose team values differ are enemies, and team -1 is treated as an enemy of
	/// everyone, including other -1 players (see GetOtherTeamPlayer and IsSameTeam).
	/// </summary>
	public int team = 0;
	// Public Vars
	public string nameID = string.Empty;
	private float radius = 1;
	/// <summary>
	/// SyncStat overwrites MaxHp, Hp, MaxMp and Mp from charStat. OnSetHp keeps Hp within 0..MaxHp,
	/// and the owner's OnSetMp keeps Mp within 0..MaxMp.
	/// </summary>
	[NonSerialized]
	public float MaxHp = 10;
	[NonSerialized]
	public float Hp = 10;
	[NonSerialized]
	public float MaxMp = 10;
	[NonSerialized]
	public float Mp = 10;
	public bool canControl = true;
	/// <summary>
	/// Set from charStat.Speed in SyncStat. Move multiplies it by movementDirection and its factor
	/// to get the wanted velocity.
	/// </summary>
	private float walkingSpeed = 5;
	/// <summary>
	/// Gain on the gap between wanted and current velocity in Move; a larger value reaches the
	/// wanted speed sooner.
	/// </summary>
	public float walkingSnappyness = 50;
	/// <summary>
	/// Scales the signed turn angle, in degrees, into an angular velocity about Y, both in Move and
	/// during Special2.
	/// </summary>
	public float turningSmoothing = .3f;
	public float jumpForce = 7;
	/// <summary>
	/// Move factor used in Attack-tagged states; with 0.3 the character steers at 30% of walking
	/// speed while attacking.
	/// </summary>
	public float moveFactorWhenAttack = 0.3f;
	/// <summary>
	/// Radius of the OverlapSphere centred on attackFx.spawnTarget that finds what an attack hits.
	/// </summary>
	public float attckRadius = 1;
	private float chargeRange = 10f;
	public float cameraSmoothing = 0.01f;
	[NonSerialized]
	private GameObject gameLogicObject;

	[NonSerialized]
	public Transform myTransform;
	[NonSerialized]
	public Animator animator;
	/// <summary>
	/// Seconds spent in the current animator state. It is reset on each state entry and sent to the
	/// Animator as "StateTime". The pop-up finish waits on it for popedTime, and the death sequence
	/// acts at 2 and at 5 seconds.
	/// </summary>
	[NonSerialized]
	public float stateTime = 0;
	/// <summary>
	/// When true, the master client skips sending OnSetHp from OnDamage, so hits never lower this
	/// player's HP.
	/// </summary>
	public bool isCantDie = false;

	public CharacterStat charStat;
	public PlayerArmor armor;

	/// <summary>
	/// Last force received in OnDamage. It is applied as a velocity change when a Hit state or the
	/// Die state is entered.
	/// </summary>
	private Vector3 damageForce = Vector3.zero;
	public bool isMoving = false;

	/// <summary>
	/// Pop-up progress flags, set by the Poped state and its RPCs. A follower in PopFollow reads
	/// popedPlayer's flags to decide where to tween.
	/// </summary>
	private bool isPopedStart = false;
	private bool isPopedFinish = false;
	private bool isPopedUpFinish = false;
	private bool isCanPopFollow = false;
	private bool isPopFollowFinish = false;
	private bool isPopFollowUpFinish = false;
	/// <summary>
	/// Seconds the Poped and PopFollow states wait after their rise before the finish RPC, and the
	/// height of that rise in units.
	/// </summary>
	public static float popedTime = 1.5f;
	public static float popedHeight = 3f;
	[NonSerialized]
	public Vector3 popedPosition = Vector3.zero;
	/// <summary>
	/// Read only on entry to PopFollow to choose the tween target, and set back to null right
	/// after.
	/// </summary>
	private PlayerControl popedPlayer = null;
	// Private memebers
	private Vector3 movementDirection = Vector3.zero;
	public Vector3 movementTarget = Vector3.zero;
	public Vector3 facingDirection = Vector3.zero;

	/// <summary>
	/// Largest absolute input axis, from DoMoveInput on the owner and from the stream on remote
	/// copies. It drives the Animator "Speed" parameter and tells the Roll branch whether any stick
	/// input is present.
	/// </summary>
	float msg_speed = 0;	// Network Message 

	public int charIndex = 0;

	Vector3 cameraVelocity = Vector3.zero;
	Vector3 cameraOffset = Vector3.zero;

	// Attack Seq
	private bool isAttackCharge = false;
	private Transform chargeTarget = null;
	/// <summary>
	/// Count of queued attacks. Each OnAttack RPC adds one, each entry into an Attack state takes
	/// one, and entering any other state resets it to 0.
	/// </summary>
	private int attackSeq = 0;
	/// <summary>
	/// 1 for a light attack (DoAttackL) and 2 for a heavy one (DoAttackH), passed to the Animator
	/// as "InputAttackType".
	/// </summary>
	private int inputAttackType = 0;
	private bool isAttackFxSpawn = false;
	public SpecialFx attackFx;
	public SpecialFx hitFx;
	public SpecialFx hitFxHard;
	[NonSerialized]
	public bool isDeadFxSpawn = false;
	public SpecialFx deadFx;
	private bool isAttackHitTarget = false;
	/// <summary>
	/// Pending hit-stun count. OnDamage raises it once armor is gone, each new Hit state lowers it
	/// (never below 0), and it is zeroed when the animator leaves toward a non-Hit state.
	/// </summary>
	private int hitCount = 0;
	private int oldHit = 0;
	
	private bool isJump = false;
	private bool isJumping = false;
	private bool isFall = false;
	private bool isRoll = false;
	public bool isDie = false;
	public bool isDown = false;


	[NonSerialized]
	public bool isHit = false;
	[NonSerialized]
	public bool isAttack = false;
	
	/// <summary>
	/// While true, FixedUpdate zeroes the velocity every physics step so the character hangs in the
	/// air. The owner clears it 0.3 seconds after it starts, or on landing.
	/// </summary>
	private bool isAirAttack = false;
	private float airAttackTimeStamp = 0;

	/// <summary>
	/// Becomes true 5 seconds into the Die state. DestroyWhenReadyToSpawn waits on it and OnReSpawn
	/// clears it. The matching Send flag makes sure "OnPlayerReadyToSpawn" goes out once per death.
	/// </summary>
	public bool isReadyToSpawn = false;
	private bool isReadyToSpawnSend = false;

	/// <summary>
	/// Knockdown kind from the last OnDamage: 1 or 2 depending on facing, 3 for a heavy hit. Update
	/// passes it to the Animator, mirrors it into isDown and then resets it to 0, so it acts for a
	/// single frame.
	/// </summary>
	private int downType = 0;

	/// <summary>
	/// True while knocked down, dead or waiting to respawn.
	/// </summary>
	public bool isSick { get { return isDown || isDie || isReadyToSpawn; } }

	/// <summary>
	/// Last state seen by OnAnimatorMoveRoot, compared against the current state to detect entry
	/// into a new one.
	/// </summary>
	private AnimatorStateInfo oldState;

	// Skill
	public SpecialFx[] list_specialFx = null;
	
	/// <summary>
	/// Slot chosen by OnSpecial. The Special1 state uses it to stamp the cooldown, charge Mp and
	/// spawn the matching effect.
	/// </summary>
	int castingSpecialIndex = 0;
	
	/// <summary>
	/// Time.time of each skill's last cast, indexed in parallel with list_specialFx. Starting at
	/// -10 means that at time 0 a skill counts as cooled down if its cooldown is 10 seconds or
	/// less.
	/// </summary>
	private float[] list_skillTimeStamp;

	private bool isSpecial = false;
	private bool isSpecial2 = false;
	private bool isRingPrison = false;
	private bool isAlreadyRingPrison = false;
	private bool isCrossCatch = false;
	private bool isFatherCatchSuccess = false;
	private bool isCatchedByFather = false;
	private bool isAlreadyFatherCatch = false;
	/// <summary>
	/// Filled in by OnCatchedByFather. The FatherCatched state moves from startCatchPos to the
	/// catch point and syncs its animation progress to the thrower's Animator.
	/// </summary>
	private Transform fatherCatchPoint = null;
	private Animator fatherCatchAnimator = null;
	private Vector3 startCatchPos = Vector3.zero;

	// cast variables
	
	public Transform groundDustTarget;
	public GameObject groundDustFx;
	GameObject groundDustObject;
	ParticleEmitter groundDustEmit;
	public SpecialFx fx_groundImpact;
	
	
	/// <summary>
	/// Ground flag from the previous frame. Together with isReachHeightLimitToCauseImpct it detects
	/// the first grounded frame after a drop that was high enough to spawn the impact effect.
	/// </summary>
	private bool isEverOnGround = false;
	private bool isReachHeightLimitToCauseImpct = false;
	
	
	/// <summary>
	/// Latest pose read from the stream. Remote copies ease toward it, and a value of Vector3.zero
	/// means nothing has arrived yet, so no easing happens.
	/// </summary>
	private Vector3 correctPlayerPos;
	private Quaternion correctPlayerRot;
	
	/// <summary>
	/// Movement basis built once in Awake from the camera's yaw, so pushing the stick forward moves
	/// the character along the camera's forward on the ground plane. Yaw changes made after Awake
	/// are not picked up.
	/// </summary>
	private Quaternion screenMovementSpace;
	private Vector3 screenMovementForward;
	private Vector3 screenMovementRight;

	/// <summary>
	/// Set by the OnDoubleDamage RPC. While true, DoDamage doubles outgoing damage.
	/// </summary>
	private bool isDoubleDamage;

	private Camera mainCamera;
	private CameraBound mainCameraBound;
	private Transform mainCameraTransform;
	private Vector3 initOffsetToPlayer;
	
	// Logic Function
	void Awake()
	{
		movementDirection = Vector3.zero;
		damageForce = Vector3.zero;
		
		// Sized from list_specialFx so both arrays index the same skills; list_specialFx must
		// already be assigned when Awake runs.
		list_skillTimeStamp = new float[list_specialFx.Length];
		for(int i = 0; i<list_skillTimeStamp.Length; i++) {
			list_skillTimeStamp[i] = -10;
		}
		myTransform = transform;
		// The Animator must sit on the same child object as the BaseOnAnimateMove component.
		animator = GetComponentInChildren<BaseOnAnimateMove>().GetComponent<Animator>();
		animator.SetInteger("CharIndex", charIndex);
		
		correctPlayerPos = Vector3.zero;
		correctPlayerRot = Quaternion.identity;
		
		mainCamera = Camera.main;
		// Uses the root of the camera hierarchy for the start offset and for the movement yaw.
		mainCameraTransform = mainCamera.transform.root;
		initOffsetToPlayer = mainCameraTransform.position - myTransform.position;
		screenMovementSpace = Quaternion.Euler(0, mainCameraTransform.eulerAngles.y, 0);
		screenMovementForward = screenMovementSpace * Vector3.forward;
		screenMovementRight = screenMovementSpace * Vector3.right;
		
		// One dust effect is created per character and parented under groundDustTarget. If it has
		// no ParticleEmitter, groundDustEmit stays null and Update skips the dust toggling.
		groundDustObject = Instantiate(groundDustFx) as GameObject;
		if(groundDustObject != null) {
			groundDustObject.transform.parent = groundDustTarget;
			groundDustObject.transform.localPosition = Vector3.zero;
			groundDustObject.transform.localRotation = Quaternion.identity;
			groundDustEmit = groundDustObject.GetComponentInChildren<ParticleEmitter>();
		}
		
		// Object tagged "main" that receives game events. Each SendMessage to it below is skipped
		// when no such object exists.
		gameLogicObject = GameObject.FindGameObjectWithTag("main");
		
	}
	
	void Start()
	{
	}

	/// <summary>
	/// Replaces the stats, then SyncStat refills HP and MP to the new maxima.
	/// </summary>
	public void SetStat(CharacterStat stat) {
		charStat.SetStat(stat);
		Debug.Log("add stat " + charStat.characterLevel);
		SyncStat();
	}
	
	public void AddStat(CharacterStat stat) {
		charStat.AddStat(stat);
		SyncStat();
	}
	
	/// <summary>
	/// Copies the stat maxima into the live fields, refilling Hp and Mp to full, and grows the
	/// scale linearly up to 1.5 at the database's maximum level. For example, with a maximum level
	/// of 10, scalePerLv is 0.05, so a level 4 character gets a localScale of 1.2.
	/// </summary>
	private void SyncStat() {
		MaxHp = charStat.Hp;
		Hp = MaxHp;
		MaxMp = charStat.Mp;
		Mp = MaxMp;
		walkingSpeed = charStat.Speed;
		
		
		// scale table
		float maxScale = 0.5f;
		float scalePerLv = maxScale / CharacterDB.instance.maxStat.characterLevel;
		
		myTransform.localScale = Vector3.one + Vector3.one * scalePerLv * charStat.characterLevel;
	}

	/// <summary>
	/// A skill is ready when its cooldown has passed since the last cast and Mp covers its cost.
	/// With a cooldown of 5 and a cast at time 12, it is not ready at 16.9 but ready at 17.
	/// </summary>
	public bool IsSkillReady(int index) {
		if (index < 0 || index >= list_specialFx.Length) {
			return false;
		}

		BaseSkill skill = list_specialFx[index].fxObject.GetComponent<BaseSkill>();
		if (Time.time - list_skillTimeStamp[index] >= skill.cooldown && Mp >= skill.useMp) {
			return true;
		}
		return false;
	}

	// Update is called once per frame
	void Update()
	{
		// net iterpolation
		GetComponent<Rigidbody>().WakeUp();
		
		// The owner does nothing here. Remote copies close a share of the gap to the networked
		// pose each frame equal to deltaTime*5, which at 60 fps is about 8%.
		if(photonView.isMine){
		}
		else {
			if(correctPlayerPos != Vector3.zero) {
				myTransform.position = Vector3.Lerp(myTransform.position, correctPlayerPos, Time.deltaTime * 5);
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, correctPlayerRot, Time.deltaTime * 5);
			}
		}
		
		// Ground probe: a sphere of half the collider's width is cast down from one collider
		// height above the pivot. With a 2-unit-tall collider, a hit 2.4 units away counts as
		// airborne, and also as falling if velocity.y is below -0.1. A hit more than 3 units away
		// also arms the landing impact.
		isFall = false;
		bool isOnGround = true;
		RaycastHit outHit;
		Vector3 size = GetComponent<Collider>().bounds.size;
		int groundLayer = -1;
		if(Physics.SphereCast(transform.position + Vector3.up * size.y, size.x/2, Vector3.down, out outHit)) {
			if(outHit.distance > size.y) {
				isOnGround = false;
				if(GetComponent<Rigidbody>().velocity.y < -0.1f) {
					isFall = true;
				}
				if(outHit.distance > size.y + 1.0f) {
					isReachHeightLimitToCauseImpct = true;
				}
			}
			
			groundLayer = outHit.collider.gameObject.layer;
		}
		else {
			isOnGround = false;
		}
		
		// Airborne but not falling means velocity.y is above -0.1. If it is also 0 or less, the
		// character is treated as grounded, so a slow sink between -0.1 and 0 still counts as
		// standing.
		if(!isOnGround && !isFall) {
			if(GetComponent<Rigidbody>().velocity.y <= 0.0f) {
				isOnGround = true;
			}
		}
		
		// While in the Jump state, any upward speed forces the airborne flag.
		if(isJumping) {
			if(GetComponent<Rigidbody>().velocity.y > 0) {
				isOnGround = false;
			}
		}
		
		// While grounded, ground dust shows only when the body moves at 1 unit per second or
		// faster.
		if(isOnGround && groundDustEmit != null) {
			if(GetComponent<Rigidbody>().velocity.magnitude >= 1.0f) {
				groundDustEmit.emit = true;
			}
			else {
				groundDustEmit.emit = false;
			}
		}
		
		// Clears the layer when airborne, so the impact check below only ever sees a surface that
		// is actually being stood on.
		if(!isOnGround) {
			groundLayer = -1;
		}
		
		// Spawns the ground impact once, on the first grounded frame after an armed drop, and only
		// on the "Ground" layer. The arm flag is cleared even when the layer does not match.
		if(!isEverOnGround && isOnGround && isReachHeightLimitToCauseImpct) {
			isReachHeightLimitToCauseImpct = false;
			
			if(LayerMask.LayerToName(groundLayer) == "Ground") {
				StartCoroutine(fx_groundImpact.Spawn());
			}
		}
		
		isEverOnGround = isOnGround;
		
		if(hitCount != oldHit) {
			oldHit = hitCount;
		}
		
		if(downType > 0) { isDown = true; }
		else { isDown = false; }
		
		// Every gameplay flag is copied to the Animator each frame, and the controller's
		// transitions read these parameters.
		animator.SetInteger("AttackSeq", attackSeq);
		animator.SetFloat("Speed", msg_speed);
		animator.SetInteger("HitCount", hitCount);
		animator.SetBool("IsJump", isJump);
		animator.SetBool("IsRoll", isRoll);
		animator.SetBool("IsSpecial", isSpecial);
		animator.SetBool("IsSpecial2", isSpecial2);
		animator.SetBool("IsAttackCharge", isAttackCharge);
		animator.SetBool("IsFall", isFall);
		animator.SetBool("IsRingPrison", isRingPrison);
		animator.SetBool("IsCrossCatch", isCrossCatch);
		animator.SetBool("IsCatchedByFather", isCatchedByFather);
		
		animator.SetInteger("DownType", downType);
		animator.SetInteger("InputAttackType", inputAttackType);
		animator.SetBool("IsFatherCatchSuccess", isFatherCatchSuccess);
		
		animator.SetBool("IsOnGround", isOnGround);
		animator.SetBool("IsDie", isDie);
		
		animator.SetBool("IsPopedFinish", isPopedFinish);
		animator.SetBool("IsPopFollowFinish", isPopFollowFinish);
		animator.SetBool("IsPopFollowUpFinish", isPopFollowUpFinish);
		
		animator.SetFloat("StateTime", stateTime);
		
		// One-shot triggers are cleared right after being handed to the Animator, so each RPC can
		// start at most one transition. downType is cleared the same way.
		if(isJump) { isJump = false; }
		if(isRoll) { isRoll = false; }
		if(isSpecial) { isSpecial = false; }
		if(isSpecial2) { isSpecial2 = false; }
		
		downType = 0;
		
		// The owner ends the air hang by RPC, so every client stops freezing the body at the same
		// time.
		if(photonView.isMine && isAirAttack) {
			if(Time.time - airAttackTimeStamp >= 0.3f || isOnGround) {
				photonView.RPC("OnUnAirAttack", PhotonTargets.All);
			}
		}
	}
	
	/// <summary>
	/// Overrides gravity and all other motion each physics step during the air attack.
	/// </summary>
	void FixedUpdate() {
		if(isAirAttack) {
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}
	
	// Event function handler of Animator
	public void OnAnimatorMoveRoot() 
	{
		// These per-frame flags are rebuilt from the current state on every call.
		isMoving = false;
		isAttack = false;
		isHit = false;
		isJumping = false;
		
		bool isNewState = false;
		bool isNewStateAndOther = false;
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		AnimatorStateInfo nextState = animator.GetNextAnimatorStateInfo(0);
		
		// These two flags stay true only while the matching catched state is playing.
		isAlreadyRingPrison = false;
		isAlreadyFatherCatch = false;
		
		// A state counts as new when its hash changes, or when the next state has the same hash (a
		// transition into itself). Either case resets stateTime; otherwise time accumulates.
		if(oldState.nameHash != state.nameHash || (state.nameHash == nextState.nameHash)) {
			if(oldState.nameHash != state.nameHash) { isNewStateAndOther = true; }
			oldState = state;
			isNewState = true;
			stateTime = 0f;
		}
		else {
			stateTime += Time.deltaTime;
		}
		
		// Attack states steer at the reduced factor. On entry, an attack consumes one queued
		// attack and re-arms the effect and hit flags.
		if(state.IsTag("Attack"))
		{
			isAttack = true;
			Move(moveFactorWhenAttack);
			// On entry the owner keeps only vertical velocity, stops spinning, and snaps to face
			// the closest enemy if it is within about 1.41 units (squared distance 2 or less).
			if(isNewState) {
				attackSeq--;
				isAttackFxSpawn = false;
				isAttackHitTarget = false;
				if(photonView.isMine) {
					float vy = GetComponent<Rigidbody>().velocity.y;
					GetComponent<Rigidbody>().velocity = Vector3.zero + Vector3.up * vy;
					GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
					
					
					Transform tEnemy = LookAtMyEnemy.GetEnemyTarget(this, LookAtFlag.CLOSET);
					if(tEnemy != null && Vector3.SqrMagnitude(tEnemy.transform.position - myTransform.position) <= 2.0f) {
						LookAtPlayer(tEnemy, 180);
					}
				}
			}
			
			// The animation curve "AttackDoDamage" reaching 1 marks the active frames. The attack
			// effect spawns once per entry.
			float attackDoDamage = animator.GetFloat("AttackDoDamage");

			if(attackDoDamage >= 1.0f) {
				if(isAttackFxSpawn == false) {
					isAttackFxSpawn = true;
					StartCoroutine(attackFx.Spawn());
				}
				
				if(photonView.isMine) {
					// The first active frame starts the air hang for all clients, unless a hang is
					// already running.
					if(isAirAttack == false) {
						photonView.RPC("OnAirAttack", PhotonTargets.All);
					}
					
					// The hit test runs until something is hit. It only finds objects on this
					// object's own layer. Every collider other than itself in that overlap is hit
					// in the same frame, and isAttackHitTarget then blocks later frames.
					if(isAttackHitTarget == false) {
						
						Collider[] colliders = Physics.OverlapSphere(attackFx.spawnTarget.position, attckRadius, 1 << gameObject.layer);
						
						if(colliders.Length > 0) {
							foreach(Collider cl in colliders) {
								GameObject go = cl.gameObject;
								if(go != gameObject) {
									
									isAttackHitTarget = true;
									Vector3 dirToTarget = (go.transform.position - myTransform.position).normalized;
									// Turns to face each target before the injury is computed, so
									// the knockback points at that target.
									float angle = AngleAroundAxis(myTransform.forward, dirToTarget, Vector3.up);
									myTransform.Rotate(Vector3.up, angle);
									
									PhotonView pv = cl.GetComponent<PhotonView>();
									
									// The knockback vector comes from animation curves: forward
									// scaled by "AttackForceZ" plus up scaled by "AttackForceY".
									// "AttackDamage" picks the tier: 1 is punch, 2 is kick, 3 is
									// uppercut, and any other value deals no damage.
									Vector3 injury = myTransform.forward * animator.GetFloat("AttackForceZ") + Vector3.up * animator.GetFloat("AttackForceY");
									float damage = animator.GetFloat("AttackDamage");
									
									// With "AttackDoDown" active, a tier of 2 or more gives
									// knockdown type 3. Otherwise the attacker-to-target direction
									// is compared with the target's facing. A target facing the
									// attacker is 180° apart and gets 1; a target with its back
									// turned is 0° apart and gets 2.
									int downTypeOfTarget = 0;
									if(animator.GetFloat("AttackDoDown") >= 1.0f) {
										if(damage >= 2) {
											downTypeOfTarget = 3;
										}
										else {
											float oppositeAngleToTarget = AngleAroundAxis(dirToTarget, pv.transform.forward, Vector3.up);
											oppositeAngleToTarget = Mathf.Abs(oppositeAngleToTarget);
											
											if(oppositeAngleToTarget > 140) {
												downTypeOfTarget = 1;
											}
											else {
												downTypeOfTarget = 2;
											}
										}
									}
									
									if(damage == 1) {
										DoDamage(pv, charStat.PunchDamage, injury, downTypeOfTarget);
									}
									else if(damage == 2) {
										DoDamage(pv, charStat.KickDamage, injury, downTypeOfTarget);
									}
									else if(damage == 3) {
										DoDamage(pv, charStat.UpperCutDamage, injury, downTypeOfTarget);
									}
									
									
									// The light hit effect plays when there is no knockdown and
									// the hard one otherwise; both are aimed back along the injury
									// vector.
									if(downTypeOfTarget == 0) {
										StartCoroutine(hitFx.Spawn());
										hitFx.instance.transform.LookAt(myTransform.position - injury);
									}
									else {
										StartCoroutine(hitFxHard.Spawn());
										hitFxHard.instance.transform.LookAt(myTransform.position - injury);
									}
								}
							}
						}
					}
				}
			}
			
			if(photonView.isMine && state.IsName("Attack.AttackRelease")) {
			}
		}
		else if(state.IsTag("MoveAble"))
		{
			// In movable states the owner steers normally. For the first 70% of Roll it moves at
			// 3x speed, rolling straight ahead when there is no stick input.
			if(photonView.isMine) {
				if(state.IsName("Base Layer.Roll") && state.normalizedTime <= 0.7f) {
					if(msg_speed < 0.1f) {
						movementDirection = myTransform.forward;
					}
					Move(3.0f);
				}
				else {
					Move();
				}
			}
		}
		else if(state.IsTag("Charge")) {
			// The Charge state locks onto the closest enemy on entry and keeps facing it while
			// standing still.
			if(isNewState) {
				chargeTarget = LookAtMyEnemy.GetEnemyTarget(this, LookAtFlag.CLOSET);
			}
			if(chargeTarget != null) {
				LookAtPlayer(chargeTarget, 180);
			}
			
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
		else if(state.IsTag("Special1")) {
			// On entry to Special1, every client stamps the skill's cooldown, the owner broadcasts
			// its reduced Mp, and the game logic is notified.
			if(isNewState) {
				isAttackFxSpawn = false;
				
				list_skillTimeStamp[castingSpecialIndex] = Time.time;
				
				if(photonView.isMine) {
					BaseSkill skill = list_specialFx[castingSpecialIndex].fxObject.GetComponent<BaseSkill>();
					photonView.RPC("OnSetMp", PhotonTargets.All, Mp - skill.useMp);
				}
				
				if(gameLogicObject != null) {
					gameLogicObject.SendMessage("OnSpecial", this);
				}
			}
			
			// The skill effect spawns once, when "SpecialDoDamage" reaches 1, and is handed this
			// controller as its caster.
			if(isAttackFxSpawn == false) {
				float attackDoDamage = animator.GetFloat("SpecialDoDamage");
				

				if(attackDoDamage >= 1.0f) {
					isAttackFxSpawn = true;
					
					StartCoroutine(list_specialFx[castingSpecialIndex].Spawn(photonView));
					
					GameObject go = list_specialFx[castingSpecialIndex].instance;
					BaseSkill wt = go.GetComponent<BaseSkill>();
					wt.myControl = this;
				}
			}
			
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
		
		// On entry to a Hit state, one pending hit is consumed, the velocity is cleared and
		// damageForce is applied as a velocity change.
		if(state.IsTag("Hit"))
		{
			isHit = true;
			
			if(isNewState) {
				downType = 0;
				hitCount--;
				if(hitCount < 0) {
					hitCount = 0;
				}
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				
				GetComponent<Rigidbody>().AddForce(damageForce, ForceMode.VelocityChange);
			}
			
			// A next-state hash of 0 means no transition is in progress. Leaving toward a non-Hit
			// state drops the remaining pending hits.
			if(nextState.nameHash != 0 && !nextState.IsTag("Hit")) {
				hitCount = 0;
			}
		}
		
		
		// Entering any state not tagged Attack discards queued attacks.
		if(state.IsTag("Attack") == false && isNewState) {
			attackSeq = 0;
		}
		
		
		
		// Clears the charge flag on entering an Attack-tagged state that is neither tagged Charge
		// nor the Idle state.
		if(state.IsTag("Charge") == false && state.IsTag("Attack") == true && !state.IsName("Base Layer.Idle") && isNewState) {
			isAttackCharge = false;
		}
		
		if(state.IsName("Base Layer.Idle")) {
			
		}
		else if(state.IsName("Base Layer.FatherSpecial")) {
			// Each entry into FatherSpecial needs a new OnFatherCatch before the success flag is
			// set again.
			if(isNewState) {
				isFatherCatchSuccess = false;
			}
		}
		else if(state.IsName("Base Layer.Special2")) {
			// On entry to Special2, the owner keeps only vertical velocity. The effect in slot 1
			// spawns once, when "SpecialDoDamage" reaches 1.
			if(isNewState) {
				isAttackFxSpawn = false;
						
					if(photonView.isMine) {
						float vy = GetComponent<Rigidbody>().velocity.y;
						GetComponent<Rigidbody>().velocity = Vector3.zero + Vector3.up * vy;
						GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
					}
			}
			
			if(isAttackFxSpawn == false) {
				float attackDoDamage = animator.GetFloat("SpecialDoDamage");
				if(attackDoDamage >= 1.0f) {
					isAttackFxSpawn = true;
					
					StartCoroutine(list_specialFx[1].Spawn(photonView));
					
					GameObject go = list_specialFx[1].instance;
					BaseSkill wt = go.GetComponent<BaseSkill>();
					wt.myControl = this;
				}
			}
			
			// The turning rule is the same as in Move: face facingDirection if it is set,
			// otherwise movementDirection, otherwise stop spinning.
			Vector3 lookTarget = facingDirection;
			if(lookTarget == Vector3.zero) {
				lookTarget = movementDirection;
			}
			
			if(lookTarget == Vector3.zero) {
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
			else {
				float angle = AngleAroundAxis (myTransform.forward, lookTarget, Vector3.up);
				GetComponent<Rigidbody>().angularVelocity = Vector3.up * angle * turningSmoothing;
			}
		}
		else if(state.IsName("Base Layer.Jump")) {
			// The jump impulse is added once, by the owner, on entry. isJumping stays true for
			// every frame of the state so Update can treat rising as airborne.
			if(isNewState) {
				if(photonView.isMine) {
					GetComponent<Rigidbody>().AddForce(Vector3.up * jumpForce, ForceMode.VelocityChange);
				}
			}
			isJumping = true;
		}
		else if(state.IsName("Base Layer.PopFollow")) {
			// The owner tweens for 0.3 seconds. If the popped player has started but not finished,
			// it goes to that player's apex; if that player has finished, only to their height;
			// otherwise straight up by popedHeight. Completion is broadcast by RPC.
			if(isNewState) {
				isPopFollowFinish = false;
				isPopFollowUpFinish = false;
				
				if(photonView.isMine) {
					GoTween tw = null;
					
					if(popedPlayer != null) {
						if(popedPlayer.isPopedStart) {
							
							
							if(popedPlayer.isPopedFinish) {
								Vector3 newPos = myTransform.position;
								newPos.y = popedPlayer.myTransform.position.y;
								tw = Go.to(myTransform, 0.3f, new GoTweenConfig().position(newPos).setEaseType(GoEaseType.QuadInOut));
							}
							else {
								tw = Go.to(myTransform, 0.3f, new GoTweenConfig().position(popedPlayer.popedPosition).setEaseType(GoEaseType.QuadInOut));
							}
						}
						else {
							tw = Go.to(myTransform, 0.3f, new GoTweenConfig().position(myTransform.position + Vector3.up * popedHeight).setEaseType(GoEaseType.QuadInOut));
						}
					}
					else {
						tw = Go.to(myTransform, 0.3f, new GoTweenConfig().position(myTransform.position + Vector3.up * popedHeight).setEaseType(GoEaseType.QuadInOut));
					}
						
					tw.setOnCompleteHandler(
						(c) => {
							photonView.RPC("OnPopFollowUpFinish", PhotonTargets.All);
						}
					);
				}
				
				isCanPopFollow = false;
				popedPlayer = null;
			}
			
			// The character is held in place. Once the rise is done and popedTime has passed in
			// the state, the owner broadcasts the finish once.
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			if(photonView.isMine && isPopFollowUpFinish && stateTime >= popedTime && isPopFollowFinish == false) {
				photonView.RPC("OnPopFollowFinish", PhotonTargets.All);
			}
		}
		else if(state.IsName("BeHit.Poped")) {
			// On entry the owner rises popedHeight in 0.3 seconds and records the apex in
			// popedPosition so a follower can meet it there.
			if(isNewState) {
				if(photonView.isMine) {
					popedPosition = myTransform.position + Vector3.up * popedHeight;
					var tw = Go.to(myTransform, 0.3f, new GoTweenConfig().position(popedPosition).setEaseType(GoEaseType.QuadInOut));
					
					tw.setOnCompleteHandler(
						(c) => {
							photonView.RPC("OnPopedUpFinish", PhotonTargets.All);
						}
					);
				}
				
				isPopedStart = true;
				isPopedFinish = false;
				isPopedUpFinish = false;
				
			}
			
			// Velocity is held at zero only when no hits are pending, so further hits can still
			// push the character.
			if(hitCount == 0) {
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
			if(photonView.isMine && isPopedUpFinish && stateTime >= popedTime && isPopedFinish == false) {
				photonView.RPC("OnPopedFinish", PhotonTargets.All);
			}
		}
		else if(state.IsName("Base Layer.RingCatched")) {
			isAlreadyRingPrison = true;
		}
		else if(state.IsName("Base Layer.FatherCatched")) {
			// Locks this character's animation progress to the thrower's.
			isAlreadyFatherCatch = true;
			
			animator.ForceStateNormalizedTime(fatherCatchAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime);
			
			if(photonView.isMine && isCatchedByFather) {
				if(animator.GetFloat("SpecialDoDamage") >= 1.0f) {
					// While "SpecialDoDamage" is active, the owner moves toward the catch point
					// and reaches it at 49% of the state, for example halfway at a normalizedTime
					// of 0.245. Lerp clamps, so after that the character stays on the point.
					myTransform.position = Vector3.Lerp(startCatchPos, fatherCatchPoint.position, (state.normalizedTime / 0.49f));
					Debug.DrawLine(myTransform.position, fatherCatchPoint.position);
				}
			}
			
			
			// After release, collision and gravity return at 90% of the state. While held, all
			// motion is zeroed.
			if(isCatchedByFather == false) {
				if(state.normalizedTime >= 0.9) {
					GetComponent<Collider>().isTrigger = false;
					GetComponent<Rigidbody>().useGravity = true;
				}
			}
			else {
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
			
			
		}
		
		
		else if(state.IsName("Base Layer.Die")) {
			// On entry to Die, the body is pushed by damageForce. At 2 seconds the dead effect
			// spawns, the game is notified and the owner freezes the player.
			if(isNewState) {
				isDeadFxSpawn = false;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().AddForce(damageForce, ForceMode.VelocityChange);
			}
			
			if(isDie) {
				if(isDeadFxSpawn == false && stateTime >= 2) {
					isDeadFxSpawn = true;
					StartCoroutine(deadFx.Spawn());
					
					if(gameLogicObject != null) {
						gameLogicObject.SendMessage("OnPlayerExplode", this);
					}
					
					if(photonView.isMine) {
						DoFreezePlayer();
					}
				}
				else if(isDeadFxSpawn == true && stateTime >= 5) {
					// At 5 seconds every client marks the player ready to spawn, and only the
					// owner notifies the game, once.
					if(photonView.isMine) {
						if(isReadyToSpawnSend == false) {
							isReadyToSpawnSend = true;
							if(gameLogicObject != null) {
								gameLogicObject.SendMessage("OnPlayerReadyToSpawn", this);
							}
						}
					}
					isReadyToSpawn = true;
				}
				else {
					
				}
			}
		}
		
		// While the "MovebyAnimation" curve is active, the animation's root motion is added to the
		// position.
		if(animator.GetFloat("MovebyAnimation") >= 1.0f) {
			myTransform.position += animator.deltaPosition;
		}
	}
	
	/// <summary>
	/// Polls once per frame, then removes the networked object through Photon once the death
	/// sequence reaches ready-to-spawn.
	/// </summary>
	public IEnumerator DestroyWhenReadyToSpawn() {
		while(!isReadyToSpawn) { yield return null; }
		PhotonNetwork.Destroy(gameObject);
	}
	
	/// <summary>
	/// True only on the owning client, and only for the controller whose transform is
	/// GameManager.localPlayer.
	/// </summary>
	public bool IsLocalPlayer() {
		return photonView.isMine && myTransform == GameManager.localPlayer;
	}

	/// <summary>
	/// Collects living players other than this one whose team differs or is -1. They are found by
	/// the "Player" tag on every call.
	/// </summary>
	public List<PlayerControl> GetOtherTeamPlayer() {
		List<PlayerControl> lsPlayer = new List<PlayerControl>();
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject go in gos) {
			PlayerControl ctl = go.GetComponent<PlayerControl>();
			if(ctl != this && ctl.isDie == false) {
				if(ctl.team != team || ctl.team == -1) {
					lsPlayer.Add(ctl);
				}
			}
		}
		return lsPlayer;
	}

	/// <summary>
	/// Turns instantly toward the target if the turn is within limitAngle. The default of 180
	/// always passes, because AngleAroundAxis stays within ±180.
	/// </summary>
	public void LookAtPlayer(Transform targetPlayer, float limitAngle = 180) {
		Vector3 dirToTarget = (targetPlayer.position - myTransform.position).normalized;
		float angle = AngleAroundAxis(myTransform.forward, dirToTarget, Vector3.up);
		
		if(Mathf.Abs(angle) <= limitAngle) {
			myTransform.Rotate(Vector3.up, angle);
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		}
	}

	/// <summary>
	/// Uses the same facing rule as the inline hit test: more than 140° between the approach
	/// direction and the target's forward gives 1, anything else 2. It never returns 3.
	/// </summary>
	public int GetDownTypeOfTarget(Transform targetTransform) {
		Vector3 dirToTarget = (targetTransform.position - myTransform.position).normalized;
		float oppositeAngleToTarget = AngleAroundAxis(dirToTarget, targetTransform.forward, Vector3.up);
		oppositeAngleToTarget = Mathf.Abs(oppositeAngleToTarget);
		
		int downTypeOfTarget = 0;
		if(oppositeAngleToTarget > 140) {
			downTypeOfTarget = 1;
		}
		else {
			downTypeOfTarget = 2;
		}
		
		return downTypeOfTarget;
	}

	/// <summary>
	/// Fraction of the cooldown that has elapsed, clamped to 0..1. With a cooldown of 4 and 1
	/// second since the cast, it returns 0.25.
	/// </summary>
	public float GetSkillCooldownPercent(int index) {
		if (list_specialFx.Length == 0) {
			return 0.0f;
		}
		BaseSkill skill = list_specialFx[index].fxObject.GetComponent<BaseSkill>();
		
		float currentCooldown = Time.time - list_skillTimeStamp[index];
		return Mathf.Clamp(currentCooldown / skill.cooldown, 0.0f, 1.0f);
	}
	
	/// <summary>
	/// Signed angle in degrees from dirA to dirB about the axis, with the sign taken from the cross
	/// product. Forward to right about up gives +90.
	/// </summary>
	public static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) {
		// Project A and B onto the plane orthogonal target axis
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);
		
		// Find (positive) angle between A and B
		float angle = Vector3.Angle(dirA, dirB);
		
		// Return angle multiplied with 1 or -1
		return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
	}


	// Perform Logic Object Method Here

	void Move(float factor = 1.0f)
	{
		// A factor of 0 or less, or a knockdown, skips both moving and turning, so isMoving stays
		// false.
		if(factor <= 0.0f || isDown) {
			return;
		}
		
		// Force
		Vector3 targetVelocity = movementDirection * walkingSpeed * factor;	
		// Accelerates in proportion to the velocity gap. Wanting 5 while moving at 2, with a
		// snappiness of 50, gives 150 units/s²; the vertical part is ignored while gravity is on.
		Vector3 deltaVelocity = targetVelocity - GetComponent<Rigidbody>().velocity;
		
		
		if (GetComponent<Rigidbody>().useGravity) {
			deltaVelocity.y = 0;
		}
		GetComponent<Rigidbody>().AddForce(deltaVelocity * walkingSnappyness, ForceMode.Acceleration);
		
		// Simple turning
		
		Vector3 lookTarget = facingDirection;
		if(lookTarget == Vector3.zero) {
			lookTarget = movementDirection;
		}

		if(lookTarget == Vector3.zero) {
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		}
		else {
			// The angle in degrees times turningSmoothing becomes the angular velocity, so being
			// 90° off with 0.3 sets it to 27.
			float angle = AngleAroundAxis (myTransform.forward, lookTarget, Vector3.up);
			GetComponent<Rigidbody>().angularVelocity = Vector3.up * angle * turningSmoothing;
		}


		isMoving = true;
	}


	// Network Related function

	

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// The owner writes position, rotation and speed, and readers must read them back in
		// exactly that order.
		if (stream.isWriting)
		{
			stream.SendNext(myTransform.position);
			stream.SendNext(myTransform.rotation);

			stream.SendNext(msg_speed );
		}
		else
		{
			correctPlayerPos = (Vector3)stream.ReceiveNext();
			correctPlayerRot = (Quaternion)stream.ReceiveNext();
			msg_speed = (float)stream.ReceiveNext();
		}
	}

	// Function receiver will take keyboard input and call public method for network to process with my own object
	public void DoMoveInput(float h, float v)
	{
		// Using camera as a movement direction.
		if(photonView.isMine && canControl) {
			// Caps the stick length at 1, so (1,1) becomes about (0.707,0.707) and diagonal
			// movement is no faster than straight movement.
			Vector2 inputVector = new Vector2(h, v);
			if (inputVector.magnitude > 1)  {
				inputVector.Normalize();
			}
			
			movementDirection = screenMovementRight * inputVector.x + screenMovementForward * inputVector.y;
		}
		else {
			// Without ownership or control the character does not steer, but msg_speed is still
			// taken from the raw input below.
			movementDirection = Vector3.zero; 
		}
		
		// set speed
		if( Mathf.Abs(h) > Mathf.Abs(v) ) {
			msg_speed = Mathf.Abs(h);
		}
		else {
			msg_speed = Mathf.Abs(v);
		}
	}

	/// <summary>
	/// Like the other input methods, this acts only on the owning client with control enabled, and
	/// broadcasts an RPC so every copy sets the same animator trigger.
	/// </summary>
	public void DoJump() {
		if(photonView.isMine && canControl)
			photonView.RPC("OnJump", PhotonTargets.All);
	}

	public void DoRoll() {
		if(photonView.isMine && canControl)
			photonView.RPC("OnRoll", PhotonTargets.All);
	}

	public void DoAttackL() {
		if(photonView.isMine && canControl)
			photonView.RPC("OnAttack", PhotonTargets.All, 1);
	}

	public void DoAttackH() {
		if(photonView.isMine && canControl)
			photonView.RPC("OnAttack", PhotonTargets.All, 2);
	}

	/// <summary>
	/// Casts only when the slot exists and IsSkillReady passes on this client.
	/// </summary>
	public void DoSpecial(int index) {
		if(photonView.isMine && canControl) {
			if(index >= list_specialFx.Length) {
				return;
			}
			
			if(IsSkillReady(index)) { 
				photonView.RPC("OnSpecial", PhotonTargets.All, index);	
			}
		}
	}

	public void DoCharge() {
		if(photonView.isMine && canControl)
			photonView.RPC("OnAttackCharge", PhotonTargets.All);
	}

	public void DoReleaseCharge() {
		if(photonView.isMine && canControl)
			photonView.RPC("OnAttackRelease", PhotonTargets.All);
	}
	
	/// <summary>
	/// Runs only on the owner. A target on the same team is skipped unless it is this player
	/// itself. Damage is doubled if that is active, and OnDamage is then sent through the target's
	/// own view to all clients.
	/// </summary>
	public void DoDamage(PhotonView in_targetView, float damage, Vector3 in_attackForce, int _downType) {
		if(photonView.isMine) {
			if(in_targetView != photonView && IsSameTeam(in_targetView.GetComponent<PlayerControl>())) {
				return;
			}
			else {
				if(isDoubleDamage) {
					damage = damage * 2.0f;
				}
					
				in_targetView.RPC("OnDamage",
						PhotonTargets.All,
						this,
						damage,
						in_attackForce,
						_downType);
			}
		}
	}

	public void DoSetArmor(PlayerArmor pa) {
		photonView.RPC("OnSetArmor", PhotonTargets.All, pa);
	}

	/// <summary>
	/// Clamps to 0..MaxHp before broadcasting.
	/// </summary>
	public void DoSetHp(PlayerControl dealer, float newHp) {
		newHp = Mathf.Clamp(newHp, 0, MaxHp);
		photonView.RPC("OnSetHp", PhotonTargets.All, dealer, newHp);
	}
	
	public void DoSetMp(PlayerControl dealer, float newMp) {
		newMp = Mathf.Clamp(newMp, 0, MaxMp);
		photonView.RPC("OnSetMp", PhotonTargets.All, newMp);
	}

	public void DoRingPrison() {
		if(photonView.isMine)
			photonView.RPC("OnRingPrison", PhotonTargets.All);
	}
	public void DoCrossCatch() {
		if(photonView.isMine)
			photonView.RPC("OnCrossCatch", PhotonTargets.All);
	}

	/// <summary>
	/// Computes the turn needed to face the caught player and broadcasts the angle, so every copy
	/// rotates by the same amount.
	/// </summary>
	public void DoFatherCatch(PlayerControl catchedPlayer) {
		if(photonView.isMine) {
			Vector3 dirToTarget = (catchedPlayer.myTransform.position - myTransform.position).normalized;
			float angle = AngleAroundAxis(myTransform.forward, dirToTarget, Vector3.up);
			
			photonView.RPC("OnFatherCatch", PhotonTargets.All, angle);
		}
	}
	
	/// <summary>
	/// Sends the direction toward the thrower so that every copy faces the same way.
	/// </summary>
	public void DoCatchedByFather(Transform thrower) {
		if(photonView.isMine) {
			Vector3 dirToTarget = (thrower.position - myTransform.position).normalized;
			
			photonView.RPC("OnCatchedByFather", PhotonTargets.All, thrower, dirToTarget);
		}
	}

	public void DoFatherThrowed(Vector3 force) {
		if(photonView.isMine) {
			photonView.RPC("OnFatherThrowed", PhotonTargets.All, force);
		}
	}

	public void DoUnPrison() {
		if(photonView.isMine)
			photonView.RPC("OnUnPrison", PhotonTargets.All);	
	}
	public void DoUnCrossCatch() {
		if(photonView.isMine)
			photonView.RPC("OnUnCrossCatch", PhotonTargets.All);	
	}
	
	/// <summary>
	/// Reactivates the object, broadcasts the state reset, and then moves the owner to a spawn
	/// point; remote copies follow through the stream.
	/// </summary>
	public void DoReSpawn() {
		if(photonView.isMine) {
			gameObject.SetActive(true);
			photonView.RPC("OnReSpawn", PhotonTargets.All);
			
			Transform tf = SpawnPointManager.GetSpawnPoint();
			
			myTransform.position = tf.position;
		}
		
	}
	
	public void DoFreezePlayer() {
		if(photonView.isMine) {
			photonView.RPC("OnFreezePlayer", PhotonTargets.All);
		}
	}
	
	public void DoDoubleDamage() {
		if (photonView.isMine) {
			photonView.RPC("OnDoubleDamage", PhotonTargets.All, true);
		}
	}

	public void DoUnDoubleDamage() {
		if (photonView.isMine) {
			photonView.RPC("OnDoubleDamage", PhotonTargets.All, false);
		}
	}

	/// <summary>
	/// Team -1 never counts as the same team, even against another -1 player.
	/// </summary>
	public bool IsSameTeam(PlayerControl p) {
		if (team != p.team || team == -1) {
			return false;
		}
		return true;
	}
	
	// RPC

	[RPC]
	void OnDoubleDamage(bool e) {
		isDoubleDamage = e;
	}
	
	[RPC]
	void OnUnPrison() {
		hitCount = 0;
		isRingPrison = false;
	}
	[RPC]
	void OnUnCrossCatch() {
		hitCount = 0;
		isCrossCatch = false;
	}

	/// <summary>
	/// Queues one more attack. Repeated presses chain as long as Attack states keep consuming them.
	/// </summary>
	[RPC]
	void OnAttack(int type) {
		attackSeq++;
		inputAttackType = type;
	}

	[RPC]
	void OnSpecial(int index) {
		// Out-of-range slots are ignored on every receiving client.
		if(index < 0 || index >= list_specialFx.Length || index >= list_skillTimeStamp.Length) {
			return;
		}
		
		isSpecial = true;
		
		castingSpecialIndex = index;
	}

	[RPC]
	void OnSpecial2() {
		isSpecial2 = true;
	}

	[RPC]
	void OnAttackCharge() {
		isAttackCharge = true;
	}
	
	[RPC]
	void OnAttackRelease() {
		isAttackCharge = false;
	}

	[RPC]
	void OnJump() {
		isJump = true;
	}

	[RPC]
	void OnRoll() {
		isRoll = true;
	}
	
	[RPC]
	void OnDamage(PlayerControl dealer, float damage, Vector3 force, int d) {
		
		// Hits on a dead player are ignored entirely.
		if(isDie) {
			return;
		}
		
		// Stored for one frame, to be picked up by Update.
		downType = d;
		
		// A knockdown hit breaks breakable armor at once, and other hits remove one point. For
		// example, armor of 3 is at 1 after two light hits, or at 0 after one knockdown.
		if(armor.type == PlayerArmor.PlayerArmorType.BREAKABLE) {
			if(d > 0) {
				armor.armorValue = 0;
			}
			else {
				armor.armorValue--;
			}
		}
		else if(armor.type == PlayerArmor.PlayerArmorType.UNBREAKABLE) {
			
		}
		
		// Only with no armor left does a hit add hit-stun. Unbreakable armor that reaches 0 is
		// turned into breakable armor.
		if(armor.armorValue <= 0) {
			if(armor.type == PlayerArmor.PlayerArmorType.UNBREAKABLE) {
				armor.type = PlayerArmor.PlayerArmorType.BREAKABLE;
			}
			armor.armorValue = 0;
			hitCount++;
		}
		else {
			
		}
		
		
		// restHp is the HP as it would be after this hit, computed before any change is applied.
		DamageMessage msg = new DamageMessage(dealer, this, d, Hp - damage, force);
		
		damageForce = force;
		// A lethal hit with a weak force is boosted to magnitude 7, and lifted first if it is
		// flat. For example, (3,0,0) becomes (3,1,0) and then about (6.64,2.21,0).
		if(msg.restHp <= 0 && force.magnitude < 7) {
			if(damageForce.y == 0) {
				damageForce.y = 1;
			}
			damageForce = damageForce.normalized * 7;
		}
		
		// Self-damage is not reported to the game logic.
		if(dealer != this && gameLogicObject != null) {
			gameLogicObject.SendMessage("OnDamage", msg);
		}
	
		// Send damage to every body
		if(PhotonNetwork.isMasterClient) {
	
			// Only the master client computes and broadcasts the new HP, which gives a single
			// authority for HP. The broadcast is skipped for isCantDie or unbreakable armor.
			float newHp = Hp - damage;
			
			if(isCantDie == false && isDie == false && armor.type != PlayerArmor.PlayerArmorType.UNBREAKABLE) {
				photonView.RPC("OnSetHp", PhotonTargets.All, dealer, newHp);
			}
		}
		
	}

	[RPC]
	void OnRingPrison() {
		isRingPrison = true;
	}
	
	[RPC]
	void OnCrossCatch() {
		isCrossCatch = true;
	}

	[RPC]
	void OnFatherCatch(float angle) {
		isFatherCatchSuccess = true;
		myTransform.Rotate(Vector3.up, angle);
	}
	
	[RPC]
	void OnCatchedByFather(Transform father, Vector3 lookAtFW) {
		// Faces the thrower, then becomes a trigger without gravity so it can be carried without
		// colliding. The catch point is the thrower's RefferenceTransform child.
		myTransform.LookAt(myTransform.position + lookAtFW);
		
		isCatchedByFather = true;
		GetComponent<Collider>().isTrigger = true;
		GetComponent<Rigidbody>().useGravity = false;
		
		
		fatherCatchPoint = father.GetComponentInChildren<RefferenceTransform>().transform;
		fatherCatchAnimator = father.GetComponentInChildren<Animator>();
		startCatchPos = myTransform.position;
	}

	[RPC]
	void OnFatherThrowed(Vector3 force) {
		// Applies the throw impulse and releases the hold. The FatherCatched state later restores
		// collision and gravity.
		Debug.Log(force);
		GetComponent<Rigidbody>().AddForce(force, ForceMode.VelocityChange);
		isCatchedByFather = false;
	}

	[RPC]
	void OnSetArmor(PlayerArmor pa) {
		armor = pa;
	}

	[RPC]
	void OnSetHp(PlayerControl dealer, float newHp) {
		
		// Every call notifies the game. The master client also raises OnDie when HP reaches 0.
		Hp = newHp;
		Hp = Mathf.Clamp(Hp, 0, MaxHp);
		
		if(PhotonNetwork.isMasterClient && Hp <= 0) {
			photonView.RPC("OnDie", PhotonTargets.All, dealer);
		}
		
		if(gameLogicObject != null) {
			gameLogicObject.SendMessage("OnSetHp", this);
		}
	}
	
	[RPC]
	void OnSetMp(float newMp) {
		
		// Only the owning copy stores the new Mp; the other copies keep their value but still
		// notify the game.
		if (photonView.isMine) {
			Mp = newMp;
			Mp = Mathf.Clamp(Mp, 0, MaxMp);
		}
		
		if(gameLogicObject != null) {
			gameLogicObject.SendMessage("OnSetMp", this);
		}
	}

	[RPC]	
	void OnDie(PlayerControl killer) {
		// The killer is reported separately, unless the player killed themselves.
		isDie = true;
		
		if(killer != this && gameLogicObject != null) {
			gameLogicObject.SendMessage("OnKill", killer);
		}
		
		if(gameLogicObject != null) {
			gameLogicObject.SendMessage("OnDie", this);
		}
	}
	
	[RPC]
	void OnFreezePlayer() {
		// Parks the player at the rest zone and blocks input until OnReSpawn.
		myTransform.position = RestZone.staticTransform.position;
		canControl = false;
	}
	
	[RPC]	
	void OnReSpawn() {
		// Resets every combat, catch, pop-up and death flag on each client.
		movementDirection = Vector3.zero;
		
		// These are called directly on each client, not sent as RPCs, so the refill happens
		// wherever this RPC runs.
		OnSetHp(this, MaxHp);
		OnSetMp(MaxMp);
		
		isReadyToSpawn = false;
		isEverOnGround = false;
		isFall = true;
		attackSeq = 0;
		hitCount = 0;
		isJump = false;
		isSpecial = false;
		isSpecial2 = false;
		isAttackCharge = false;
		isRingPrison = false;
		isCrossCatch = false;
		isCatchedByFather = false;
		isFatherCatchSuccess = false;
		isDie = false;
		isDeadFxSpawn = false;
		isDown = false;
		downType = 0;
		
		popedPlayer = null;
		isCanPopFollow = false;
		isPopedStart = false;
		isPopedFinish = false;
		isPopedUpFinish = false;
		isPopFollowFinish = false;
		isPopFollowUpFinish = false;
		
		isAirAttack = false;
		
		isReadyToSpawnSend = false;
		
		canControl = true;
		// Check velocity when idle not trigger OnAnimationUpdate function
		myTransform.GetComponent<Rigidbody>().velocity = Vector3.zero;
		myTransform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		
		if(gameLogicObject != null) {
			gameLogicObject.SendMessage("OnPlayerReSpawn", this);
		}

		// Reapplies the stat maxima, the refill and the scale.
		SyncStat();
	}

	[RPC]
	void OnPopedUpFinish() { isPopedUpFinish = true; }
	[RPC]
	void OnPopedFinish() { isPopedFinish = true; }

	[RPC]
	void OnPopFollowUpFinish() {
		isPopFollowUpFinish = true;
	}
	[RPC]
	void OnPopFollowFinish() { isPopFollowFinish = true; }

	[RPC]
	void OnAirAttack() {
		// The start time is recorded on every client, while only the owner checks the 0.3-second
		// limit in Update.
		airAttackTimeStamp = Time.time;
		isAirAttack = true;
	}

	[RPC]
	void OnUnAirAttack() {
		isAirAttack = false;
	}
	
}
