/*
 * Gives a wall hit points that projectiles wear down; when the wall is destroyed it awards
 * wallGiveScore, refreshes the score text and counts the wall in the stats.
 */
using UnityEngine;

public class WallCollision : MonoBehaviour
{
    public int wallGiveScore = 1;
    public int wallHealth = 1;
    public UIManager uIManager;
    public GameOver gameOver;
    private GameObject gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.Find("GameManager");
        gameOver = gm.GetComponent<GameOver>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "projectile")
        {
                
            wallHealth--;
            Destroy(collision.gameObject);

            // Only the hit that brings wallHealth to exactly 0 scores, so with the default of 1 a
            // single projectile destroys the wall.
            if (wallHealth == 0)
            {
                FindFirstObjectByType<GameManager>().IncreaseScore(wallGiveScore);
                FindFirstObjectByType<UIManager>().UpdateScore();

                Destroy(gameObject);
                gameOver.numWallsDestroyed++;
            }


        }

        // Reaching the map boundary removes the wall without adding score or stats.
        if (collision.gameObject.tag == "mapBoundary")
        {
            Destroy(gameObject);
        }
    }
}
