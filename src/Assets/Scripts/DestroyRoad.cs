using UnityEngine;

public class DestroyRoad : MonoBehaviour
{
    public GameObject road;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The name must match "Road" exactly, so an instantiated copy named "Road(Clone)" is not
        // destroyed here.
        if (other.name == "Road")
        {
            Destroy(other.gameObject);
        }
    }

    void FindRoad()
    {
        road = GameObject.Find("road");
    }
}
