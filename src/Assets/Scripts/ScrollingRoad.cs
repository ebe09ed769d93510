using UnityEngine;

public class ScrollingRoad : MonoBehaviour
{
   public float roadSpeed = 5.0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves roadSpeed units per second along local down. It stops while timeScale is 0.
        transform.Translate(Vector2.down * roadSpeed * Time.deltaTime); // scrolls down the viewport
    }
}
