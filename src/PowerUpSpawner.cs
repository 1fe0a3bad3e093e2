/*
 * Scatters pooled coin, health and mana pickups around characters. OnDamage drops coins and health
 * when the local player lands a hit, using the critical counts when the hit causes a down, and
 * OnPlayerExplode drops all three kinds when a non-local character dies. Spawn handles placement
 * and physics for each pickup.
 */
using UnityEngine;

public class PowerUpSpawner : MonoBehaviour {
	
	public GameObject 		prefCoin;
	public int 				coinNumWhenDoDamage = 1;
	public int 				coinNumWhenDoDamageRand;
	public int 				coinNumWhenDoCriticalDamage = 3;
	public int 				coinNumWhenKill = 1;
	public int 				coinNumWhenKillRand;
	public GameObject 		prefHealth;
	public int 				healthNumWhenDoDamage;
	public int 				healthNumWhenDoDamageRand;
	public int 				healthNumWhenDoCriticalDamage;
	public int 				healthNumWhenKill;
	public int 				healthNumWhenKillRand;
	public GameObject 		prefMana;
	public int 				manaNumWhenKill;
	public int 				manaNumWhenKillRand;
	
	private void Spawn(GameObject pref, Vector3 spawnPos, int num, int numr, Collider spawnerCollider)
	{
		// Count is the base plus a random extra from AbUtilRand.RandRange(0, numr); with num 3 the
		// result is at least 3.
		int num2Spawn = num + AbUtilRand.RandRange(0, numr);
		for(int i = 0; i < num2Spawn; i++)
		{
			Vector3 rnd3d = UnityEngine.Random.insideUnitSphere;
			// Folding y to its absolute value keeps each start point in the upper half of the unit
			// sphere, which is then lifted 1.2 units above spawnPos.
			rnd3d.y = Mathf.Abs(rnd3d.y);
			rnd3d = spawnPos + rnd3d + Vector3.up * 1.2f;
			GameObject obj = PoolManager.Pools["FX"].Spawn(pref.transform, rnd3d, Quaternion.identity).gameObject;
			// Pooled objects are reused, so their velocities are reset before new forces are
			// applied.
			obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
			obj.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			// VelocityChange makes the push from spawnPos independent of the pickup's mass.
			obj.GetComponent<Rigidbody>().AddExplosionForce(5f, spawnPos, 0, 0, ForceMode.VelocityChange);
			obj.GetComponent<Rigidbody>().AddTorque(Vector3.up * AbUtilRand.RandRange(10, 20));
			obj.GetComponent<Rigidbody>().useGravity = true;
			Collider objCollider = obj.GetComponent<Collider>();
			if(objCollider != null)
			{
				// Ignoring the dropping character's collider keeps the pickup from colliding with
				// that body.
				Physics.IgnoreCollision(objCollider, spawnerCollider);
			}
			MagnetChildObject magnetChild = obj.GetComponent<MagnetChildObject>();
			if(magnetChild != null)
			{
				Destroy(magnetChild);
			}
		}
	}
	
	private void OnDamage(DamageMessage msg)
	{
		if(msg.dealer.IsLocalPlayer())
		{
			// Any down type above None takes the critical counts, while the random extra still
			// comes from the normal-damage rand fields.
			if(msg.downType > DownType.None)
			{
				Spawn(prefCoin, msg.receiver.myTransform.position, coinNumWhenDoCriticalDamage, coinNumWhenDoDamageRand, msg.receiver.GetComponent<Collider>());
				Spawn(prefHealth, msg.receiver.myTransform.position, healthNumWhenDoCriticalDamage, healthNumWhenDoDamageRand, msg.receiver.GetComponent<Collider>());
			}
			else
			{
				Spawn(prefCoin, msg.receiver.myTransform.position, coinNumWhenDoDamage, coinNumWhenDoDamageRand, msg.receiver.GetComponent<Collider>());
				Spawn(prefHealth, msg.receiver.myTransform.position, healthNumWhenDoDamage, healthNumWhenDoDamageRand, msg.receiver.GetComponent<Collider>());
			}
		}
	}
	
	private void OnPlayerExplode(PlayerControl p)
	{
		// Drops only for characters other than the local player, at their position, ignoring their
		// own collider.
		if(!p.IsLocalPlayer())
		{
			Spawn(prefCoin, p.myTransform.position, coinNumWhenKill, coinNumWhenKillRand, p.GetComponent<Collider>());
			Spawn(prefHealth, p.myTransform.position, healthNumWhenKill, healthNumWhenKillRand, p.GetComponent<Collider>());
			Spawn(prefMana, p.myTransform.position, manaNumWhenKill, manaNumWhenKillRand, p.GetComponent<Collider>());
		}
	}
	
} // class
