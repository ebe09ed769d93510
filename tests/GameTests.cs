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
}
