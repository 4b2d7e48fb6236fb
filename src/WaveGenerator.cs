/*
 * Spawns a wave whenever game time passes the next scheduled moment, reusing an inactive pooled
 * wave before instantiating a new one. Each spawned wave is added to the public active-transform
 * list and given the ship transform, the starting force and this generator. It is disabled twenty
 * seconds later. DisableWave deactivates the wave, clears its force flag and drops it from the
 * active list, which returns it to the pool for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveGenerator : MonoBehaviour
{
    [SerializeField] private Transform shipTransform;

    [SerializeField] private float maxHorizontalSpawnLean = 40;
    [SerializeField] private float forwardDistanceFromShipOnSpawn = 100;
    [SerializeField] private float waveDistanceOnSpawn = 50;

    [SerializeField] private float yWavesPosition;
    [SerializeField] private float startWaveForce = 10000;
    [SerializeField] private float timeToFirstWave = 10;
    [SerializeField] private float timeBetweenWaves = 1;
    /// <summary>
    /// Game time of the next spawn; Start sets it to timeToFirstWave.
    /// </summary>
    float generateTimeHelper = 1;

    [SerializeField] private SingleWaveController WavePrefab;
    [SerializeField] private List<SingleWaveController> poolOfWaves;
    public List<Transform> transformsOfActiveWaves;


    private void Start()
    {
       
        generateTimeHelper = timeToFirstWave;
    }

    private void Update()
    {
        if (GameplayManager.Instance.GameTime > generateTimeHelper)
        {
            // The next spawn counts from the current time, so a slow frame delays later waves
            // instead of spawning a backlog.
            generateTimeHelper = GameplayManager.Instance.GameTime + timeBetweenWaves;
            SpawnAWave();
        }
    }

    void SpawnAWave()
    {
         
        SingleWaveController wave = null;
        int waveCount = poolOfWaves.Count;
        // The first inactive wave is taken; the pool grows only when all waves are active.
        for (int i = 0; i < waveCount; i++)
        {
            if (!poolOfWaves[i].gameObject.activeSelf)
            {
                wave = poolOfWaves[i];
                break;
            }
        }

        if (wave == null)
        {
            wave = Instantiate(WavePrefab);
            poolOfWaves.Add(wave);
        }

        wave.gameObject.SetActive(true);
        wave.transform.position = SpawnPointAround();
        transformsOfActiveWaves.Add(wave.transform);
        wave.OnGenerate(shipTransform, startWaveForce, this);
        StartCoroutine(DisableAfterTime(20, wave));

    }

    private IEnumerator DisableAfterTime(float time, SingleWaveController wave)
    {
        yield return new WaitForSeconds(time);
        DisableWave(wave);

    }

    Vector3 SpawnPointAround()
    {
        var ret = Vector3.zero;

        // Each axis gets an integer from -10 to 9. The loop retries on the zero vector, which
        // normalizes to zero. A result lies waveDistanceOnSpawn from the world origin.
        while (ret.magnitude < 1)
        {
            ret = new Vector3(Random.Range(-10, 10), 0, Random.Range(-10, 10)).normalized *
                  waveDistanceOnSpawn;
        }

        return ret;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
    }

    public void DisableWave(SingleWaveController wave)
    {
        wave.gameObject.SetActive(false);
        wave.forceFlag = false;
        if (transformsOfActiveWaves.Contains(wave.transform))
        {
            transformsOfActiveWaves.Remove(wave.transform);
        }
    }
}
