/*
 * An empty component with no members; it does nothing by itself.
 */
using UnityEngine;

public class RefferenceTransform : MonoBehaviour
{
}
