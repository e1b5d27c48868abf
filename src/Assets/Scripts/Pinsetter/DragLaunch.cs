using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Ball))]
public class DragLaunch : MonoBehaviour {
	// Refs
	private Ball ball;
	private Vector3 mouseStart;
	private Vector3 mouseEnd;

	// Scale vars
	private float startTime;
	private float endTime;

    // Public var
    public bool start;
    public bool canLaunch;

    // UI
    [SerializeField]
    public Text pinAmountText;

	// Use this for initialization
	void Start (){
        canLaunch = true;
		ball = GetComponent<Ball>();
	}

	// Starts at touch down
	public void DragStart(){
        if (start == false && canLaunch == true)
        {
            // 1. Mouse position
            mouseStart = Input.mousePosition;
            // 2. Time start
            startTime = Time.time;
        }
	}

	// Ends at touch release
	public void DragEnd(){
        if (start == false && canLaunch == true)
        {
            // 1. Mouse end and start
            mouseEnd = Input.mousePosition;
            // 2. Time end
            endTime = Time.time;
            // 3. Total time for input
            float totalTime = endTime - startTime;
            // 4. x & z-axes velocity
            float x = (mouseEnd.x - mouseStart.x) / totalTime;
            // Swipe speed in screen pixels per second; upward movement becomes forward speed. For
            // example, 300 pixels up in 0.5 s gives z = 600.
            float z = (mouseEnd.y - mouseStart.y) / totalTime;

            // 5. Velocity check
            if (x > 800 && Mathf.Abs(x) + x > 1)
                x = 800;
            else if (x < -800 && Mathf.Abs(x) + x < 1)
                x = -800;
            else if (z > 1500)
                z = 1500;
            else if (z < 100)
                z = 100;

            // The lane runs along negative z, so both axes are negated. Dividing x by 5 turns the
            // 800 cap into 160.
            Vector3 velocity = new Vector3(-x / 5.0f, -100, -z); // Assign new velocity to each axes

            pinAmountText.color = new Color32(50, 50, 50, 255);
            ball.LaunchBall(velocity); // Send it to the Ball script
            // start stays true until Ball.Reset clears it, which blocks further swipes.
            start = true;
        }
	}
}
