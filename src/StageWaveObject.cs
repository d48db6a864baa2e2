/*
 * Holds a stage's waves as parallel arrays indexed by currentWave: the enemy count in
 * waveCountAndSize, the level in waveLevels and the prefab pool in waveCollection.
 */
using UnityEngine;

public class StageWaveObject : MonoBehaviour
{
	int currentWave = 0;

	public bool endOfTier;

	public int[] waveCountAndSize;

	public float[] waveLevels;

	public EnemyWaveCollection[] waveCollection;

	public int CurrentWave ()
	{
		return currentWave;
	}

	public int WaveCount ()
	{
		return waveCountAndSize.Length - 1;
	}

	public void IncrementCurrentWave ()
	{
		currentWave++;
	}

	public void DefeatEnemy ()
	{
		// The same entry serves as both the spawn count and the remaining count, so
		// StageController sees zero after as many calls as there were enemies.
		waveCountAndSize [currentWave]--;
	}

	public int NumberOfEnemiesToSpawn ()
	{
		return waveCountAndSize [currentWave];
	}

	public GameObject Enemy ()
	{
		return waveCollection[currentWave].enemies [Random.Range (0, waveCollection [currentWave].enemies.Length)];
	}

	public float EnemyLevel ()
	{
		return waveLevels [currentWave];
	}
}
