using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{

    public bool startButton;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartButton()
    {
        // Loads scene build index 2 only when startButton is ticked in the Inspector.
        if (startButton)
        {
            SceneManager.LoadScene(2);
        }
    }
}
