/*
 * ShowScore only activates this object; it shows or loads nothing else.
 */
using UnityEngine;

public class LeaderboardUIControl : MonoBehaviour
{
	public void ShowScore()
	{
		gameObject.SetActive(true);
	}
}
