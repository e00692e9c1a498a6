/*
 * A Unity component with no state and an empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class EnemySpawnLogic_NoFollower : MonoBehaviour
{
	public void Main() {}
}
