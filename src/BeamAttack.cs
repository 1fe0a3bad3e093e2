using UnityEngine;

public class BeamAttack : MonoBehaviour
{
}
