/*
 * Empty component with no members or behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class stunGunTargetLineBehaviour : MonoBehaviour
{
}
