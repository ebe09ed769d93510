/*
 * Handles the player's contacts. Touching an obstacle records the death time and ends the game,
 * envelopes add score and are counted, and bullet pickups swap the sprite and enable firing with E
 * for powerDuration seconds. At Start it finds the GameOver component on the object named
 * GameManager and writes its counters and first-event times there, so they are filled in before
 * GameOver sends them.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class CollisionManager : MonoBehaviour
{
    public int envelopeGiveScore = 5;
    public GameOver gameOver;
    private GameObject gm;
    public UIManager uIManager;
    public GameObject envelope;
    public GameObject bullet;
    public DestroyObject destroyObject;
    public bool firstBulletPickupCollected = false;
    public bool firstEKeypress = true;
    public SpriteRenderer spriteRenderer;
    public Sprite newSprite;
    public Sprite originalSprite;
    public bool isPickupActive = false;
    public int powerDuration;
    public FireBullet fireBullet;


    // Start is called before the first frame update
    void Start()
    {
        // Start must run before any collision or key press, since every handler below writes
        // through gameOver.
        gm = GameObject.Find("GameManager");
        gameOver = gm.GetComponent<GameOver>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isPickupActive == true)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                fireBullet.FireProjectile();

                // The fire time is only recorded once a pickup has been collected, and
                // firstEKeypress limits it to the first press; later presses still fire but leave
                // the time alone.
                if (firstBulletPickupCollected == true)
                {
                    if (firstEKeypress == true)
                    {
                        gameOver.timeOfFirstFireKeypress = Time.realtimeSinceStartup;
                        firstEKeypress = false;
                        Debug.Log("E Key pressed at time " + gameOver.timeOfFirstFireKeypress + " seconds");
                    }
                }
            }
        }
    }



    void OnCollisionEnter2D(Collision2D collision)
    {
        // Obstacles come through a solid collision here, while envelopes and pickups arrive
        // through the trigger handler below.
        if (collision.gameObject.tag == "obstacle")
        {
            gameOver.timeOfDeath = Time.realtimeSinceStartup;
            Debug.Log("The player died at time " + gameOver.timeOfDeath);
            FindFirstObjectByType<GameOver>().EndGame();
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {

    }

    void OnCollisionExit2D(Collision2D collision)
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "envelope")
        {
            Destroy(collision.gameObject);
            FindFirstObjectByType<GameManager>().IncreaseScore(envelopeGiveScore);
            FindFirstObjectByType<UIManager>().UpdateScore();
            gameOver.numEnvelopesCollected++;
        }

        if (collision.gameObject.tag == "bullet")
        {
            // The pickup time is stamped only for the first bullet pickup of the run; later
            // pickups are still counted and refresh the power.
            if (firstBulletPickupCollected == false)
            {
                gameOver.timeOfFirstBulletPickupCollected = Time.realtimeSinceStartup;
                Debug.Log("Bullet Pickup collected at time " + gameOver.timeOfFirstBulletPickupCollected + " seconds");
            }

            Destroy(collision.gameObject);
            firstBulletPickupCollected = true;
            spriteRenderer.sprite = newSprite;

            isPickupActive = true;
            gameOver.numPowerupsCollected++;

            // Stopping the running timer before starting a new one makes each pickup restart the
            // full powerDuration countdown, so the power does not end at the earlier pickup's
            // deadline.
            StopAllCoroutines();
            StartCoroutine(bulletPickupActive());
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {

    }

    void OnTriggerExit2D(Collider2D collision)
    {

    }

    IEnumerator bulletPickupActive()
    {
        yield return new WaitForSeconds(powerDuration);
        {
            // The loop body clears isPickupActive, so it runs at most once, restoring the original
            // sprite and turning off firing.
            while (isPickupActive == true)
            {
                spriteRenderer.sprite = originalSprite;
                isPickupActive = false;
            }
        }
    }
}
