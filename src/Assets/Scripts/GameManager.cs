/*
 * Keeps the score and pauses, resumes or quits the game; quitting first sends the run stats
 * through gg.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int Score = 0;
    public GameObject gameOverMenu;
    public GameOver gg;

    public void Start()
    {

    }

    public void ExitGame() {
        gg.SendPlayerStats();
        Debug.Log("Exit Game");
        Application.Quit();
    }

    public void PauseGame()
    {
        gameOverMenu.SetActive(true);
        // A timeScale of 0 freezes movement that depends on deltaTime and stops scaled waits such
        // as the spawn and cooldown timers.
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        gameOverMenu.SetActive(false);
        Time.timeScale = 1f;
    }

    public void IncreaseScore(int n)
    {
        Score += n;
    }

}
