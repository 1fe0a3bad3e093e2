/*
 * Picks the nearest player from GetOtherTeamPlayer by comparing squared distances, so no square
 * roots are taken.
 */
using UnityEngine;

public enum LookAtFlag { CLOSET }

public static class LookAtMyEnemy
{
	// the closest player of another team, or null
	public static Transform GetEnemyTarget(PlayerControl pc, LookAtFlag flag)
	{
		Transform target = null;
		float minSqrDistance = float.MaxValue;
		foreach(PlayerControl other in pc.GetOtherTeamPlayer())
		{
			float sqrDistance = (other.transform.position - pc.transform.position).sqrMagnitude;
			// Strict less-than keeps the first of two equally near players.
			if(sqrDistance < minSqrDistance)
			{
				minSqrDistance = sqrDistance;
				target = other.transform;
			}
		}
		return target;
	}
}
