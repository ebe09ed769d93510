using UnityEngine;

public class ScrollObject : MonoBehaviour
{
    public float scrollSpeed = 40;
    public DestroyObject m_DestroyObject;

    // Start is called before the first frame update
    void Start()
    {
        // GetComponent returns null if this object has no DestroyObject, and the call below then
        // throws.
        m_DestroyObject = GetComponent<DestroyObject>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.down * scrollSpeed * Time.deltaTime);

        // The check uses world Y. Anything scrolled to -20 or lower is handed to DestroyObject.
        if (transform.position.y <= -20f) // once y position reaches -20 on the y axis, destroy the object
        {
            if (gameObject != null)
            {
                m_DestroyObject.DestroyThisObject();
            }
        }
    }
}
