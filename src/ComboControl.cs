/*
 * Counts damage dealt by the local player and drops the count to zero once comboResetTime seconds
 * pass without another such hit.
 */
using UnityEngine;

public class ComboControl : MonoBehaviour
{
	public float comboResetTime = 2.0f;
	[System.NonSerialized] public int comboCount = 0;
	private float lastHitTime;
	
	void Update()
	{
		if(comboCount > 0 && Time.time - lastHitTime > comboResetTime)
		{
			comboCount = 0;
		}
	}
	
	void OnDamage(DamageMessage msg)
	{
		if(msg.dealer.IsLocalPlayer())
		{
			comboCount++;
			lastHitTime = Time.time;
		}
	}
}
