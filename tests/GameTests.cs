using UnityEngine;
using Xunit;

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
        Time.timeScale = 1f;
        PlayerLoop.LoadScene(2);
        Object.FindFirstObjectByType<SpawnWall>().stopWhileLoop = !spawning;
        Object.FindFirstObjectByType<SpawnEnvelope>().stopWhileLoop = !spawning;
        Object.FindFirstObjectByType<SpawnBullet>().stopWhileLoop = !spawning;
    }

    static GameObject Place(GameObject prefab, float x, float y)
    {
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
        GameObject lower = Place(envelope, 16, -19.5f);
        GameObject higher = Place(envelope, -13, -19);
        GameObject projectile = Place(Object.FindFirstObjectByType<FireBullet>().projectile, -13, 44);

        Play(1);
        Assert.Equal(30 - wall.GetComponent<ScrollObject>().scrollSpeed * 0.02f, wall.transform.position.y, 3);
        Assert.Equal(44 + projectile.GetComponent<ScrollProjectile>().scrollSpeed * 0.02f, projectile.transform.position.y, 3);
        Assert.DoesNotContain(lower, PlayerLoop.Objects);
        Assert.Contains(higher, PlayerLoop.Objects);

        Play(1);
        Assert.DoesNotContain(higher, PlayerLoop.Objects);
        Assert.DoesNotContain(projectile, PlayerLoop.Objects);
        Assert.Contains(wall, PlayerLoop.Objects);
    }
}
