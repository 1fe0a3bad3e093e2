/*
 * Holds a per-character stat bonus. Prefabs sets it to level 1, Hp 5 and one point of each damage.
 */
using UnityEngine;

public class CharacterAdditionalStat : MonoBehaviour
{
	public CharacterStat addStat;
}
