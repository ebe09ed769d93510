/*
 * Exercises the game through the stub engine. Each test loads a scene, places prefab clones with
 * Instantiate and runs fixed 0.02 s frames with chosen keys held. It then checks positions,
 * membership of PlayerLoop.Objects, scores, the score text and the analytics log. Engine state is
 * static and shared between tests, so each test first loads its scene, which clears the objects,
 * and reads any time it needs during the test. A value read from Time.realtimeSinceStartup between
 * frames equals the time stamped during the next frame, because Frame advances the clock only
 * after its work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// the engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static GameTests()
    {
        Program.RegisterScenes();
    }

    static void Play(int frames, string keys = "")
    {
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.Frame(keys);
        }
    }

    // SampleScene as the game loads it, its spawners stopped unless a test wants them
    static void LoadSampleScene(bool spawning = false)
    {
        // A crash or pause in an earlier test leaves timeScale at 0, which would freeze scaled
        // time, WaitForSeconds and deltaTime.
        Time.timeScale = 1f;
        PlayerLoop.LoadScene(2);
        // LoadScene builds the scene at once and no Start has run yet, so these flags are in place
        // before the spawners' first frame.
        Object.FindFirstObjectByType<SpawnWall>().stopWhileLoop = !spawning;
        Object.FindFirstObjectByType<SpawnEnvelope>().stopWhileLoop = !spawning;
        Object.FindFirstObjectByType<SpawnBullet>().stopWhileLoop = !spawning;
    }

    static GameObject Place(GameObject prefab, float x, float y)
    {
        // A clone placed between frames starts at the beginning of the next frame and can already
        // touch other boxes in that frame's contact pass.
        return Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    }

    [Fact]
    public void StartButtonLoadsSampleSceneOnlyWhenTicked()
    {
        PlayerLoop.LoadScene(0);
        MainMenu mainMenu = Object.FindFirstObjectByType<MainMenu>();
        mainMenu.startButton = false;
        mainMenu.StartButton();
        PlayerLoop.Frame("");
        Assert.Null(GameObject.Find("Player"));

        mainMenu.startButton = true;
        mainMenu.StartButton();
        PlayerLoop.Frame("");
        Assert.Null(GameObject.Find("MainMenu"));
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void ScrollingObjectsAreRemovedPastTheirLineEachByItsOwnDestroyObject()
    {
        LoadSampleScene();
        GameObject envelope = Object.FindFirstObjectByType<SpawnEnvelope>().envelope;
        GameObject wall = Place(Object.FindFirstObjectByType<SpawnWall>().brickWall, -11.4f, 30);
        // The two envelopes stand either side of the line where they are removed: the one at -19.5
        // is expected gone after the first frame, the one at -19 after the second.
        GameObject lower = Place(envelope, 16, -19.5f);
        GameObject higher = Place(envelope, -13, -19);
        GameObject projectile = Place(Object.FindFirstObjectByType<FireBullet>().projectile, -13, 44);

        Play(1);
        // Scripts start and update in the same frame, so one frame moves the wall down and the
        // projectile up by one 0.02 s step of their speeds, checked to 3 decimals.
        Assert.Equal(30 - wall.GetComponent<ScrollObject>().scrollSpeed * 0.02f, wall.transform.position.y, 3);
        Assert.Equal(44 + projectile.GetComponent<ScrollProjectile>().scrollSpeed * 0.02f, projectile.transform.position.y, 3);
        Assert.DoesNotContain(lower, PlayerLoop.Objects);
        Assert.Contains(higher, PlayerLoop.Objects);

        Play(1);
        Assert.DoesNotContain(higher, PlayerLoop.Objects);
        Assert.DoesNotContain(projectile, PlayerLoop.Objects);
        Assert.Contains(wall, PlayerLoop.Objects);
    }

    [Fact]
    public void DrivingMovesTheCarAndRecordsTheFirstMovementOnce()
    {
        LoadSampleScene();
        // One frame first lets the car's scripts start; firstMove is then the time stamped during
        // the first D frame.
        Play(1);
        Transform car = GameObject.Find("Player").transform;
        Vector3 start = car.position;
        float step = Object.FindFirstObjectByType<MoveVehicle>().carSpeed * 0.02f;
        float firstMove = Time.realtimeSinceStartup;
        Play(10, "d");
        Play(5, "w");
        Play(3, "a");
        Play(2, "s");
        // Traced: 10 D frames and 3 A frames net 7 steps right, 5 W and 2 S frames net 3 steps up.
        Assert.Equal(start.x + 7 * step, car.position.x, 3);
        Assert.Equal(start.y + 3 * step, car.position.y, 3);
        Assert.Equal(firstMove, Object.FindFirstObjectByType<GameOver>().timeOfFirstMovementKeypress);
    }

    [Fact]
    public void RoadScrollsDownUntilTheRoadEndRemovesIt()
    {
        LoadSampleScene();
        GameObject road = GameObject.Find("Road");
        Play(10);
        Assert.Equal(-10 * road.GetComponent<ScrollingRoad>().roadSpeed * 0.02f, road.transform.position.y, 3);
        // The road is expected to pass below y -29, where its 40 by 20 box first meets RoadEnd's,
        // and to be destroyed there.
        Play(500);
        Assert.DoesNotContain(road, PlayerLoop.Objects);
    }

    [Fact]
    public void SpawnersPlaceTheirPrefabsOnTheirLanesAfterTheirDelays()
    {
        LoadSampleScene(spawning: true);
        // The car is moved far off every lane so no spawned object hits it and ends the game
        // during the 1000 frames, which are 20 s of game time.
        GameObject.Find("Player").transform.position = new Vector3(100, -10, 0);
        SpawnWall walls = Object.FindFirstObjectByType<SpawnWall>();
        Dictionary<string, float> delays = new Dictionary<string, float>
        {
            ["BrickWall(Clone)"] = walls.initialSpawnDelay,
            ["ThickWall(Clone)"] = walls.initialSpawnDelay + walls.thickWallCooldownPeriod,
            ["Envelope(Clone)"] = Object.FindFirstObjectByType<SpawnEnvelope>().initialSpawnDelay,
            ["BulletPickup(Clone)"] = Object.FindFirstObjectByType<SpawnBullet>().initialSpawnDelay,
        };
        List<GameObject> spawned = new List<GameObject>();
        for (int frame = 0; frame < 1000; frame++)
        {
            Play(1);
            foreach (GameObject clone in PlayerLoop.Objects.Where(o => o.name.EndsWith("(Clone)")).Except(spawned).ToList())
            {
                bool wall = clone.tag == "obstacle";
                // A new clone's ScrollObject has not started yet, so it still stands where its
                // spawner put it: walls on three lanes at y 44, the rest on five lanes at y 42.
                Assert.Contains(clone.transform.position.x, wall ? new[] { -11.4f, 1.54f, 14.4f } : new[] { -13, -5.5f, 1.5f, 7.5f, 16 });
                Assert.Equal(wall ? 44 : 42, clone.transform.position.y);
                // Time.time is read after the spawning frame, one 0.02 s step past it.
                Assert.True(Time.time > delays[clone.name], clone.name + " came early");
                spawned.Add(clone);
            }
        }
        Assert.Equal(delays.Keys.OrderBy(n => n), spawned.Select(o => o.name).Distinct().OrderBy(n => n));
    }

    [Fact]
    public void EnvelopeReachedByTheCarAddsToTheScore()
    {
        LoadSampleScene();
        // The envelope's centre is 4 above the car's, while their half heights add to 1 + 2.5 =
        // 3.5, so it must scroll 0.5 further down before it touches.
        GameObject envelope = Place(Object.FindFirstObjectByType<SpawnEnvelope>().envelope, 1.5f, -6);
        Play(2);
        Assert.DoesNotContain(envelope, PlayerLoop.Objects);
        Assert.Equal(5, Object.FindFirstObjectByType<GameManager>().Score);
        Assert.Equal("Score: 5", Object.FindFirstObjectByType<UIManager>().scoreText.text);
        Assert.Equal(1, Object.FindFirstObjectByType<GameOver>().numEnvelopesCollected);
    }

    [Fact]
    public void BulletPickupLetsTheCarFireForItsDurationWithACooldown()
    {
        LoadSampleScene();
        Play(1);
        CollisionManager car = Object.FindFirstObjectByType<CollisionManager>();
        GameOver gameOver = Object.FindFirstObjectByType<GameOver>();
        Play(1, "e");
        Assert.Equal(0, gameOver.numBulletsFired);

        GameObject pickup = Place(Object.FindFirstObjectByType<SpawnBullet>().bullet, 1.5f, -6);
        float pickupTime = Time.realtimeSinceStartup;
        Play(1);
        Assert.DoesNotContain(pickup, PlayerLoop.Objects);
        Assert.Same(car.newSprite, car.spriteRenderer.sprite);
        Assert.Equal(pickupTime, gameOver.timeOfFirstBulletPickupCollected);
        Assert.Equal(1, gameOver.numPowerupsCollected);

        float fireTime = Time.realtimeSinceStartup;
        // The previous frame held no keys, so E here counts as a new press for GetKeyDown.
        Play(1, "e");
        Vector3 expected = car.transform.position + car.fireBullet.spawnOffset;
        Vector3 shot = PlayerLoop.Objects.Single(o => o.name == "Projectile(Clone)").transform.position;
        // The new projectile has not started yet, so it is still at the car's position plus the
        // spawn offset; only x and y are compared.
        Assert.Equal((expected.x, expected.y), (shot.x, shot.y));
        Play(5);
        Play(1, "e");
        Assert.Single(PlayerLoop.Objects, o => o.name == "Projectile(Clone)");
        Assert.Equal(1, gameOver.numBulletsFired);
        Assert.Equal(fireTime, gameOver.timeOfFirstFireKeypress);

        // a second pickup lasts its full duration, past the first one's end
        Place(Object.FindFirstObjectByType<SpawnBullet>().bullet, 1.5f, -6);
        // At 50 frames a second, a powerDuration of 5 gives 246 frames here, just short of the
        // second pickup's own duration but past the first one's, so the car must still be powered.
        Play(car.powerDuration * 50 - 4);
        Assert.Same(car.newSprite, car.spriteRenderer.sprite);
        Play(car.powerDuration * 50);
        Assert.Same(car.originalSprite, car.spriteRenderer.sprite);
        Play(1, "e");
        Assert.Equal(1, gameOver.numBulletsFired);
    }

    [Fact]
    public void ProjectilesBreakWallsByTheirHealthAndTheBoundaryRemovesThemUnscored()
    {
        LoadSampleScene();
        SpawnWall walls = Object.FindFirstObjectByType<SpawnWall>();
        GameObject projectile = Object.FindFirstObjectByType<FireBullet>().projectile;
        GameManager gameManager = Object.FindFirstObjectByType<GameManager>();
        GameOver gameOver = Object.FindFirstObjectByType<GameOver>();
        GameObject brick = Place(walls.brickWall, -11.4f, 10);
        // The shot starts 3 below the brick's centre, with half heights adding to 1 + 0.5 = 1.5,
        // so the wall moving down and the shot moving up are expected to meet within two frames.
        GameObject shot = Place(projectile, -11.4f, 7);
        Play(2);
        Assert.DoesNotContain(brick, PlayerLoop.Objects);
        Assert.DoesNotContain(shot, PlayerLoop.Objects);
        int score = brick.GetComponent<WallCollision>().wallGiveScore;
        Assert.Equal(score, gameManager.Score);
        Assert.Equal("Score: " + score, Object.FindFirstObjectByType<UIManager>().scoreText.text);
        Assert.Equal(1, gameOver.numWallsDestroyed);

        GameObject thick = Place(walls.thickWall, 14.4f, 20);
        WallCollision thickWall = thick.GetComponent<WallCollision>();
        score += thickWall.wallGiveScore;
        for (int hit = thickWall.wallHealth; hit > 0; hit--)
        {
            Assert.Contains(thick, PlayerLoop.Objects);
            // Each shot is placed 2 below the thick wall's current centre, where half heights add
            // to 1.5 + 0.5 = 2, so one hit is expected every two frames until its health runs out.
            Place(projectile, 14.4f, thick.transform.position.y - 2);
            Play(2);
        }
        Assert.DoesNotContain(thick, PlayerLoop.Objects);
        Assert.Equal(score, gameManager.Score);

        // A brick placed 3 above the boundary at y -18 falls onto it; their half heights add to 1
        // + 0.5 = 1.5.
        GameObject falling = Place(walls.brickWall, -11.4f, -15);
        Play(3);
        Assert.DoesNotContain(falling, PlayerLoop.Objects);
        Assert.Equal(score, gameManager.Score);
        Assert.Equal(2, gameOver.numWallsDestroyed);
    }

    [Fact]
    public void CrashEndsTheGameAndSendsThePlayersStats()
    {
        LoadSampleScene();
        File.Delete("analytics.log");
        Place(Object.FindFirstObjectByType<SpawnWall>().brickWall, 1.5f, -6);
        float crashTime = Time.realtimeSinceStartup;
        Play(1);
        Assert.Equal(crashTime, Object.FindFirstObjectByType<GameOver>().timeOfDeath);
        Assert.NotNull(GameObject.Find("GameOverMenu"));
        Assert.Equal(0f, Time.timeScale);
        // Every counter is 0 because nothing else happened since the scene loaded, and the time is
        // written in invariant culture, as the log line is.
        Assert.Equal(FormattableString.Invariant($"user=Robin event=Player_Stats WallsDestroyed=0 EnvelopesCollected=0 BulletsFired=0 PowerupsCollected=0 Score=0 FirstKeypressFire=0 FirstBulletPickupCollected=0 FirstMovementDetected=0 TimeOfDeath={crashTime}"), Assert.Single(File.ReadAllLines("analytics.log")));
    }

    [Fact]
    public void MenuButtonsPauseResumeRestartAndExit()
    {
        LoadSampleScene();
        Play(1);
        GameManager gameManager = Object.FindFirstObjectByType<GameManager>();
        gameManager.PauseGame();
        Assert.NotNull(GameObject.Find("GameOverMenu"));
        Assert.Equal(0f, Time.timeScale);
        gameManager.ResumeGame();
        Assert.Null(GameObject.Find("GameOverMenu"));
        Assert.Equal(1f, Time.timeScale);

        gameManager.Score = 5;
        gameManager.PauseGame();
        Object.FindFirstObjectByType<GameOver>().RestartGame();
        // RestartGame asks for a scene load, which happens at the end of this frame and replaces
        // every object, so the GameManager found afterwards is a new one.
        Play(1);
        GameManager restarted = Object.FindFirstObjectByType<GameManager>();
        Assert.NotSame(gameManager, restarted);
        Assert.Equal(0, restarted.Score);
        Assert.Equal(1f, Time.timeScale);

        File.Delete("analytics.log");
        Object.FindFirstObjectByType<GameOver>().ExitGame();
        Assert.Contains("event=Player_Stats", File.ReadAllText("analytics.log"));
        Assert.True(PlayerLoop.hasQuit);
    }
}
