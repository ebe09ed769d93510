using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnWall : MonoBehaviour
{
    public Vector2[] spawnPoints;
    public float spawnIntervalTime;
    public float spawnIntervalMax;
    public float spawnIntervalMin;
    public int initialSpawnDelay;
    public bool stopWhileLoop;
    public bool thickWallOnCooldown = true;
    public bool thickWallInitialCooldown = true;

    public GameObject brickWall;
    public GameObject thickWall;
    public int thickWallCooldownPeriod;

    // Start is called before the first frame update
    void Start()
    {
        // Start overwrites the array, so spawnPoints set in the Inspector are discarded.
        spawnPoints = new Vector2[3];

        spawnPoints[0] = new Vector2(-11.4f, 44);
        spawnPoints[1] = new Vector2(1.54f, 44);
        spawnPoints[2] = new Vector2(14.4f, 44);

        StartCoroutine(spawnInterval());

    }

    // Update is called once per frame
    void Update()
    {
        // Rerolled every frame. The loop uses whatever value is current when it reaches its wait.
        spawnIntervalTime = Random.Range(spawnIntervalMin, spawnIntervalMax); // sets spawn interval to a random numver between minimum and maximum values
    }

    IEnumerator spawnInterval() // a method to initialise enumerator coroutine.
    {
        // Thick walls start on cooldown, so every wall is a brick wall until the first cooldown
        // ends.
        thickWallOnCooldown = true;
        yield return new WaitForSeconds(initialSpawnDelay);

        while (!stopWhileLoop)
        {
            Vector2 randomSpawn = spawnPoints[Random.Range(0, spawnPoints.Length)]; // picks a random spawn point

            if (thickWallOnCooldown == false)
            {
                // The flag is set before spawning, so at most one thick wall appears per cooldown
                // period.
                thickWallOnCooldown = true;
                Instantiate(thickWall, randomSpawn, Quaternion.identity); // spawns thick wall at random spawn point
                StartCoroutine(ThickWallCooldown());
            }
            else
            {
                Instantiate(brickWall, randomSpawn, Quaternion.identity); // spawns brick wall at random spawn point
            }

            print(randomSpawn); // prints the spawn point to the console

            // The first cooldown timer starts after the first spawn. With a 10 s period, the first
            // thick wall can appear at initialSpawnDelay + 10 s or later.
            if (thickWallInitialCooldown == true)
            {
                StartCoroutine(ThickWallCooldown());
                thickWallInitialCooldown = false;
            }

            yield return new WaitForSeconds(spawnIntervalTime); // delay between spawns
        }
    }


    void SpawnObjectAtRandomPosition()
    {
        
    }

    IEnumerator ThickWallCooldown()
    {
        yield return new WaitForSeconds(thickWallCooldownPeriod);

        thickWallOnCooldown = false;
    }
}
