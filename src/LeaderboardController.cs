/*
 * An empty component with no members and no behaviour of its own.
 */
using UnityEngine;

public class LeaderboardController : MonoBehaviour
{
}
