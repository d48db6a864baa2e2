/*
 * Holds the enemy prefabs for one wave; StageWaveObject.Enemy picks one of them at random.
 */
using UnityEngine;

public class EnemyWaveCollection : MonoBehaviour
{
	public GameObject[] enemies;
}
