using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{
    [SerializeField]
    GameManager gameManagerScript;

    public TextMeshProUGUI scoreText;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The text changes only when this is called, so each score change must be followed by a call.
    /// </summary>
    public void UpdateScore()
    {
        scoreText.text = "Score: " + gameManagerScript.Score;
    }

}
