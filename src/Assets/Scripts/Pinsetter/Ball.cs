using UnityEngine;

public class Ball : MonoBehaviour 
{
	// Private or Scale vars
	bool gameStart; // To know when the ball has been rolled or not
	float moveStart; // To be used for launching the ball after pressing remove pins
	Vector3 startPos; // Use to reset the ball for the next turn
	Quaternion startRotation; // So the ball is not moving when it reset back

	// Ref
	DragLaunch dragLaunch;

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<Light> ().enabled = false; // Turn off dirt light on the ball
		// Gravity stays off until LaunchBall so the ball holds its start position.
		gameObject.GetComponent<Rigidbody>().useGravity = false; // Stop the ball from falling before it is rolled

		moveStart = 0;
		gameStart = false; // To validate the ball has been rolled

		startPos = gameObject.transform.position; // Set ball reset start position
		startRotation = gameObject.transform.rotation; // ... and rotation

		dragLaunch = GameObject.FindObjectOfType<DragLaunch> (); // Link to DragLaunch script
	}

	// Launching the ball
	public void LaunchBall(Vector3 velocity)
	{
		// Only one limit applies per launch: z when above 1500, otherwise x above 400. Negative
		// values are not limited here.
		if (velocity.z > 1500)
			velocity.z = 1500;
		else if (velocity.x > 400)
			velocity.x = 400;

		gameObject.GetComponent<Rigidbody> ().useGravity = true; // Let the ball fall onto the boards
		gameObject.GetComponent<Rigidbody> ().velocity = velocity; // Set the velocity of the ball to the one from the input
		gameObject.GetComponent<AudioSource> ().Play (); // Make a flying sound

		gameStart = true;
	}

	// Moving the ball left before launching it
	public void MoveStartLeft()
	{
		// Aiming moves in steps of 5, stays within 40 either side, and only works before a launch.
		if (gameStart == false && gameObject.transform.position.x < 40)
		{
			gameObject.transform.Translate (5.0f, 0, 0);
		}
	}

	// Moving the ball right before launching it
	public void MoveStartRight()
	{
		if (gameStart == false && gameObject.transform.position.x > -40)
		{			
			gameObject.transform.Translate (-5.0f, 0, 0);
		}
	}

	// Resetting the ball when it doesn't roll properly or doesn't make it to the front boards
	public void Reset(string pass)
	{
		// A manual reset only works after a launch while launching is still allowed; passing
		// "PinSetterReset" forces it.
		if ((dragLaunch.start == true && dragLaunch.canLaunch == true) || pass == "PinSetterReset")
		{
			// Reset the ball to the back with no angular velocity
			gameObject.GetComponent<Rigidbody> ().useGravity = false;
			gameObject.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			gameObject.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, 0, 0);
			gameObject.transform.position = startPos;
			gameObject.transform.rotation = startRotation;

			gameStart = false;
			// Clearing start lets DragLaunch accept the next swipe.
			dragLaunch.start = false;
		}
	}

	// Changing the ball's material, lighting it up for the sun
	public void ChangeTexture(Material texture)
	{
		gameObject.GetComponent<MeshRenderer> ().material = texture;

		// The light comes on only for a material named "Sun".
		if (texture.name == "Sun")
		{
			gameObject.GetComponent<Light> ().enabled = true;
		}
		else
		{
			gameObject.GetComponent<Light> ().enabled = false;
		}
	}
}
