using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour {
    [SerializeField]
    private float colorChangeSpeed = 2f;
    [SerializeField]
    private Color[] textColor;
    private Text scoreText;
    private float timer;

	// Use this for initialization
	void Start () {
        scoreText = GetComponent<Text>(); // Link to the text component
        scoreText.text = "Score: " + FindObjectOfType<Score>().score; // Update my score
    }

    private void Update()
    {
        timer += Time.deltaTime; // Track the timer manually
        // Lerp clamps its fraction at 1, so the colour rests on textColor[1] until the timer
        // resets.
        scoreText.color = Color.Lerp(textColor[0], textColor[1], timer / colorChangeSpeed); // Change the color

        if(timer > colorChangeSpeed) // If timer is greater than the speed itself, reset and swap values in array
        {
            timer = 0;
            // textColor[2] is scratch space for swapping [0] and [1], so the array needs three
            // entries. Each cycle then fades back the other way.
            textColor[2] = textColor[1];
            textColor[1] = textColor[0];
            textColor[0] = textColor[2];
        }
    }
}
