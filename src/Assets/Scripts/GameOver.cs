/*
 * Collects per-run statistics that other components increment, shows the game-over menu, and
 * reports the stats as a single Player_Stats custom event through AnalyticsManager. EndGame pauses
 * the game and then sends the stats, and ExitGame goes through GameManager, which also sends them
 * before quitting. The writers take the times from Time.realtimeSinceStartup, so they are seconds
 * since the application started, and each stays 0 if its event never happened.
 */
using System.Collections.Generic;
using Abertay.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

public class GameOver : MonoBehaviour
{
    public GameObject gameOverMenu;
    public GameManager gameManager;
    public CollisionManager collisionManager;
    public WallCollision wallCollision;
    public int numWallsDestroyed = 0;
    public int numEnvelopesCollected = 0;
    public int numBulletsFired = 0;
    public int numPowerupsCollected = 0;
    public float timeOfFirstFireKeypress = 0f;
    public float timeOfFirstBulletPickupCollected = 0f;
    public float timeOfFirstMovementKeypress = 0f;
    public float timeOfDeath = 0f;
    public float timeOfGameStart = 0f;

    // Start is called before the first frame update
    public void Start()
    {
        AnalyticsManager.Initialise("Robin");
        gameOverMenu.SetActive(false);
        timeOfGameStart = Time.time;
    }
    public void EndGame()
    {
        Debug.Log("Game Over");
        PauseGame();
        SendPlayerStats();
    }

    public void SendPlayerStats()
    {
        Dictionary<string, object> customEventParameters = new Dictionary<string, object>();
        customEventParameters.Add("WallsDestroyed", numWallsDestroyed);
        customEventParameters.Add("EnvelopesCollected", numEnvelopesCollected);
        customEventParameters.Add("BulletsFired", numBulletsFired);
        customEventParameters.Add("PowerupsCollected", numPowerupsCollected);
        // gameManager is never set in this class, so it must be assigned in the inspector for the
        // score to be read at send time.
        customEventParameters.Add("Score", gameManager.Score);
        customEventParameters.Add("FirstKeypressFire", timeOfFirstFireKeypress);
        customEventParameters.Add("FirstBulletPickupCollected", timeOfFirstBulletPickupCollected);
        customEventParameters.Add("FirstMovementDetected", timeOfFirstMovementKeypress);
        customEventParameters.Add("TimeOfDeath", timeOfDeath);
        AnalyticsManager.SendCustomEvent("Player_Stats", customEventParameters);
    }

    public void PauseGame()
    {
        gameOverMenu.SetActive(true);
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        gameOverMenu.SetActive(false);
        Time.timeScale = 1f;
    }

    public void ExitGame()
    {
        FindFirstObjectByType<GameManager>().ExitGame();
    }

    public void RestartGame()
    {
        // timeScale is global and survives scene loads, so it is set back to 1 before reloading;
        // otherwise the new run would start frozen after EndGame paused it.
        Time.timeScale = 1f;
        SceneManager.LoadScene("SampleScene");
    }


}
