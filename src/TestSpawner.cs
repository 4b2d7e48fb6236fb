/*
 * After a four-second delay, repeatedly spawns the sphere prefab at a randomly chosen transform
 * and destroys each copy after destroyAfter seconds.
 */
using UnityEngine;

public class TestSpawner : MonoBehaviour
{
    public Transform[] transforms;
    public GameObject speher;
    public float spawnInterval;
    public float destroyAfter;
    void Start()
    {
        // InvokeRepeating finds SpawnCor by its name string, so renaming that method stops the
        // spawning.
        InvokeRepeating("SpawnCor", 4, spawnInterval);
    }

    void Update()
    {
        
    }

    void SpawnCor ()
    {
        // Integer Random.Range excludes its upper bound, so a non-empty array always yields a
        // valid index.
        int spawnIndex = Random.Range(0, transforms.Length);
        GameObject sphereObject = GameObject.Instantiate(speher, transforms[spawnIndex].position, Quaternion.identity);
       Destroy(sphereObject, destroyAfter);
    }
}
