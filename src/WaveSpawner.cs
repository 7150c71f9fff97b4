/*
 * Defines waves as lists of enemy groups and spawns one wave on request. SpawnWave starts a
 * coroutine that takes each group in order and draws Amount enemies by the group's pool key from
 * ObjectPooler, one every SecondsBetweenSpawns. Each enemy is sent from the spawn point to the end
 * point and added to SpawnManager's current enemies. IsSpawning is true from the call until the
 * coroutine ends.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WaveGroup
{
    [SerializeField] private string enemyKey;//pool key of the enemy
    [SerializeField] private int amount;
    [SerializeField] private float secondsBetweenSpawns = 1f;

    public string EnemyKey => enemyKey;
    public int Amount => amount;
    public float SecondsBetweenSpawns => secondsBetweenSpawns;
}

[Serializable]
public class Wave
{
    [SerializeField] private WaveGroup[] waveGroups;

    public WaveGroup[] WaveGroups => waveGroups;
}

/// <summary>
/// Spawns a wave's groups one after the other from the ObjectPooler and sends each enemy from the
/// spawn point to the end point.
/// </summary>
public class WaveSpawner : MonoBehaviour
{
    [SerializeField] private Wave[] waves;
    [SerializeField] private Transform spawnPoint;
    [SerializeField] private Transform endPoint;

    public Wave[] Waves => waves;
    public bool IsSpawning { get; private set; }

    public void SpawnWave(int index)
    {
        IsSpawning = true;
        // The index must lie within waves, or the array access throws.
        StartCoroutine(SpawnGroups(waves[index]));
    }

    private IEnumerator SpawnGroups(Wave wave)
    {
        foreach (WaveGroup group in wave.WaveGroups)
        {
            for (int i = 0; i < group.Amount; i++)
            {
                SpawnEnemy(group.EnemyKey);
                // The wait follows every enemy, including the last, so IsSpawning clears only
                // SecondsBetweenSpawns after the final spawn. A group with Amount 0 spawns nothing
                // and adds no wait.
                yield return new WaitForSeconds(group.SecondsBetweenSpawns);
            }
        }

        IsSpawning = false;
    }

    private void SpawnEnemy(string key)
    {
        GameObject enemyObject = ObjectPooler.Instance.GetPoolObject(key);
        Enemy enemy = enemyObject.GetComponent<Enemy>();
        enemy.PoolKey = key;
        enemyObject.GetComponent<EnemyMovement>().Walk(spawnPoint.position, endPoint.position);
        SpawnManager.Instance.CurrentEnemies.Add(enemy);
    }
}
