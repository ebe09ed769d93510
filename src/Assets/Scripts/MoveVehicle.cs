/*
 * Moves the vehicle from the Horizontal and Vertical input axes and records in GameOver the time
 * of the first W, A, S or D press.
 */
using Abertay.Analytics;
using UnityEngine;

public class MoveVehicle : MonoBehaviour
{
    public float carSpeed = 15;
    public bool firstMovementKeypress = true;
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
        float horizontalInput = Input.GetAxis("Horizontal");

        // Movement does not depend on frame rate: with full input, carSpeed 15 and a 0.02 s frame,
        // the car moves 0.3 units.
        transform.Translate(Vector2.right * horizontalInput * carSpeed * Time.deltaTime);

        float verticalInput = Input.GetAxis("Vertical");

        transform.Translate(Vector2.up * verticalInput * carSpeed * Time.deltaTime);


    }

    void OnGUI()
    {
        // OnGUI can run several times a frame, and the flag keeps any later call from overwriting
        // the first recorded time.
        if (firstMovementKeypress == true)
        {
            if (Input.GetKeyDown("w") || Input.GetKeyDown("s") || Input.GetKeyDown("a") || Input.GetKeyDown("d"))
            {
                firstMovementKeypress = false;
                gameOver.timeOfFirstMovementKeypress = Time.realtimeSinceStartup;
                Debug.Log("First movement detected at time " + gameOver.timeOfFirstMovementKeypress);
            }
        }
    }

}
