using UnityEngine;

// on every character: walks a character that is not the local player to its closest enemy and attacks in reach
public class EnemyControl : MonoBehaviour
{
	public float attackInterval = 2.0f;
	private PlayerControl pc;
	private float lastAttackTime;
	private bool isVersus;
	
	void Awake()
	{
		pc = GetComponent<PlayerControl>();
		isVersus = FindObjectOfType<PlayerSpawnManager>() != null;
	}
	
	void Update()
	{
		// a remote copy follows its owner; a gameplay enemy waits for the game (versus has no game start)
		if(pc.IsLocalPlayer() || !pc.photonView.isMine || !pc.canControl || pc.isSick || (!GameplayLogic.gameStart && !isVersus))
		{
			return;
		}
		Transform target = LookAtMyEnemy.GetEnemyTarget(pc, LookAtFlag.CLOSET);
		if(target == null)
		{
			pc.DoMoveInput(0, 0);
			return;
		}
		Vector3 dir = target.position - transform.position;
		dir.y = 0;
		if(dir.magnitude > pc.attckRadius + 1)
		{
			// DoMoveInput takes the camera's axes
			dir = Quaternion.Euler(0, -Camera.main.transform.root.eulerAngles.y, 0) * dir.normalized;
			pc.DoMoveInput(dir.x, dir.z);
		}
		else
		{
			pc.DoMoveInput(0, 0);
			if(Time.time - lastAttackTime >= attackInterval)
			{
				lastAttackTime = Time.time;
				pc.DoAttackL();
			}
		}
	}
}
