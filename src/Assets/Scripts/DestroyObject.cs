using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the object still exists for the rest of
    /// this Update.
    /// </summary>
    public void DestroyThisObject()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}
