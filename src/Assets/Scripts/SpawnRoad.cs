using UnityEngine;

/// <summary>
/// Only stores a newRoad reference and spawns nothing itself.
/// </summary>
public class SpawnRoad : MonoBehaviour
{
    public GameObject newRoad;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
