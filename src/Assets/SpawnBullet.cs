using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnBullet : MonoBehaviour
{
    public Vector2[] spawnPoints;
    public float spawnIntervalTime;
    public float spawnIntervalMax;
    public float spawnIntervalMin;
    public int initialSpawnDelay;
    public bool stopWhileLoop;

    public GameObject bullet;

    // Start is called before the first frame update
    void Start()
    {
        // Five fixed lanes at y 42 replace any Inspector values.
        spawnPoints = new Vector2[5];

        spawnPoints[0] = new Vector2(-13, 42);
        spawnPoints[1] = new Vector2(-5.5f, 42);
        spawnPoints[2] = new Vector2(1.5f, 42);
        spawnPoints[3] = new Vector2(7.5f, 42);
        spawnPoints[4] = new Vector2(16, 42);

        StartCoroutine(spawnInterval());

    }

    // Update is called once per frame
    void Update()
    {
        // Rerolled every frame, so each wait uses a fresh value between the minimum and maximum.
        spawnIntervalTime = Random.Range(spawnIntervalMin, spawnIntervalMax); // sets spawn interval to a random numver between minimum and maximum values
    }

    IEnumerator spawnInterval() // a method to initialise enumerator coroutine.
    {
        // The delay is in whole seconds of scaled time, so pausing also holds back spawning.
        yield return new WaitForSeconds(initialSpawnDelay);

        while (!stopWhileLoop)
        {
            // The integer Random.Range excludes its maximum, so indices 0 to 4 reach all five
            // points.
            Vector2 randomSpawn = spawnPoints[Random.Range(0, spawnPoints.Length)]; // picks a random spawn point

            Instantiate(bullet, randomSpawn, Quaternion.identity); // spawns bullet at random spawn point

            print(randomSpawn); // prints the spawn point to the console


            yield return new WaitForSeconds(spawnIntervalTime); // delay between spawns
        }
    }
}
