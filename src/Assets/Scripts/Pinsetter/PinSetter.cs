using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Watches the pins while the ball is in the trigger box. Once the standing count holds steady, it
/// scores the roll and triggers the pinsetter animation.
/// </summary>
public class PinSetter : MonoBehaviour {
    [SerializeField]
    private List<Pins> pins;
    [SerializeField]
    private Text ScoreText;
    [SerializeField]
    private Text pinAmountText;
    [SerializeField]
    private Text bowlText;
    [SerializeField]
    private GameObject pinsPrefab;
    [SerializeField]
    private GameObject currentPins;
    [SerializeField]
    private float raiseDistance = 40f;
    public Vector3 pinsPos = new Vector3(0f, 110f, -846.4f);

    private bool ballInBox;
    private float lastChangeTime;
    /// <summary>
    /// -1 never matches a real count, so the first check after settling always restarts the timer.
    /// </summary>
    private int lastStandingCount = -1;
    private Ball ball;
    private int bowlNum;
    public int score;
    public ActionMaster actionMaster;
    private int lastPins;
    private Animator animator;
    private DragLaunch dragLaunch;
    private AnimatorStateInfo animInfo;
    public Score scoreScript;
    private SceneLoader sceneLoader;

    private void Start()
    {
        dragLaunch = FindObjectOfType<DragLaunch>(); // Link to DragLaunch script
        animator = GetComponent<Animator>(); // Link to current animator lol
        pinAmountText.text = CountPins().ToString();
        ball = FindObjectOfType<Ball>(); // Link to Ball script
        bowlNum = 0; // Set bowl number to 0 to start game
        // Scoring state lives in this instance; SceneLoader reads its bowls at the end of the
        // game.
        actionMaster = new ActionMaster(); // Link to ActionMaster
        lastPins = CountPins(); // Check pins
        animInfo = animator.GetCurrentAnimatorStateInfo(0); // Get the pinsetter's animation info
        scoreScript = FindObjectOfType<Score>(); // Link to Score script (placed on Canvas)
        sceneLoader = new SceneLoader(); // Link to SceneLoader script
    }

    private void Update()
    {
        pinAmountText.text = CountPins().ToString();

        if (ballInBox == true)
            CheckStanding(); // Constantly checks the pins while the ball is in the box
    }

    // Raising the pins
    public void RaisePins()
    {
        // Foreach of the pins that have not fallen in the current pins list:
        // Turn off their gravity
        // Turn off their freeze rotation
        // Raise the pins the number of the raiseDistance variable
        foreach (Pins pin in FindObjectsOfType<Pins>())
        {
            // Only standing pins are lifted; fallen ones stay on the deck.
            if (pin.hasFallen == false)
            {
                pin.GetComponent<Rigidbody>().useGravity = false;
                pin.GetComponent<Rigidbody>().freezeRotation = true;
                Vector3 pinPos = pin.transform.position;
                Vector3 newPos = new Vector3(pinPos.x, pinPos.y + raiseDistance, pinPos.z);
                // A maximum step equal to the distance lands exactly on newPos.
                pin.transform.position = Vector3.MoveTowards(pinPos, newPos, raiseDistance);
            }
        }
    }

    // Lowering the pins
    public void LowerPins()
    {
        // Foreach pin in the current pins list:
        // Lower the pins the same distance they were raised
        // Turn on their gravity
        // Turn off the freeze rotation
        foreach (Pins pin in FindObjectsOfType<Pins>())
        {
            Vector3 pinPos = pin.transform.position;
            Vector3 newPos = new Vector3(pinPos.x, pinPos.y - raiseDistance, pinPos.z); 
            
            pin.transform.position = Vector3.MoveTowards(pinPos, newPos, raiseDistance);
            pin.GetComponent<Rigidbody>().useGravity = true;
            pin.GetComponent<Rigidbody>().freezeRotation = false;
        }

        // Launching is allowed again once the pins are back down.
        dragLaunch.canLaunch = true;
    }

    // Raising and placing new pins from the pinPrefab
    public void RenewPins()
    {
        // Ten standing pins are the reference for the next roll's count.
        lastPins = 10; // Set it to 10 just in case the ball rolls slowly past the boundary pins

        // Putting the pins back where they should be
        Instantiate(pinsPrefab, pinsPos, Quaternion.identity);

        // Resetting back to the normal status
        foreach (Pins pin in FindObjectsOfType<Pins>())
        {
            // New pins start frozen and without gravity until LowerPins releases them.
            pin.GetComponent<Rigidbody>().useGravity = false;
            pin.GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    // Checking the standing pins
    private void CheckStanding()
    {
        int currentStanding = CountPins(); // Constantly checking the pin count while the ball is in the lane box

        // If current standing pin count is not the same as the last the lastChange time is updated
        if (currentStanding != lastStandingCount)
        {
            lastChangeTime = Time.time; // Set last change time to the moving ball
            lastStandingCount = currentStanding;
            return;
        }

        // Just a standard delay before checking the standing pins
        float settleTime = 3f;
        // The roll is scored once the count has been unchanged for 3 s. For example, if the count
        // drops to 4 at t = 10 s and stays there, scoring happens after t = 13 s.
        if (Time.time - lastChangeTime > settleTime)
        {
            // Count the pins 
            CountScore(lastPins - lastStandingCount);
            ball.Reset("PinSetterReset"); // Reset the ball back to the starting position
            PinsHaveSettled(); // Bool to reset back to the start of the calculations
            // Must run after CountScore, which needs the count from before this roll.
            lastPins = CountPins(); // Get the new pin count after every score so it's up to date

            UpdateBowlText();
        }
    }

    // Reset the settling state once the pins have stopped moving
    private void PinsHaveSettled()
    {
        lastStandingCount = -1; // When the pin count changes again the timer will start over
        pinAmountText.color = Color.green; // When the pins have not changed, they are deemed to be done moving
        ballInBox = false; // Ball has returned to starting location
    }

    // Calculate the score based on the pins that have fallen
    public void CountScore(int pins)
    {
        // Bowl must run before ScoreCalc so this roll is already in the array.
        ActionMaster.Action action = actionMaster.Bowl(pins); // Go calculate the next action
        score = ActionMaster.ScoreCalc(actionMaster.bowls);
        ScoreText.text = "Score: " + score; // Update the score text:

        if (action == ActionMaster.Action.Tidy) // Tidy it up if there is a spare
        {
            animator.SetTrigger("tidyTrigger");
        }
        else if (action == ActionMaster.Action.Reset || action == ActionMaster.Action.EndTurn) // Reset if there is strike
        {
            animator.SetTrigger("resetTrigger");
        }
        else if (action == ActionMaster.Action.EndGame)
        {
            sceneLoader.LoadEndScene();
        }
        else if (action == ActionMaster.Action.Nothing) // Nothing to clear after a gutter ball, so bowl again
        {
            // No animation runs for this action, so launching is re-enabled here. The other
            // actions leave canLaunch false.
            dragLaunch.canLaunch = true;
        }
    }

    // Count the pins
    public int CountPins()
    {
        int totalStanding = 0;
        foreach (Pins pin in FindObjectsOfType<Pins>())
        {
            // hasFallen latches, so a pin that tipped once is never counted again, even if it
            // rights itself.
            if (pin.IsStanding() == true && pin.hasFallen == false) // If standing and fallen = false, add 1 to the total
            {
                totalStanding++;
            }
            else if(pin.IsStanding() == false)
            {
                pin.hasFallen = true; // If not standing, set has fallen to true so it's not counted again
            }
        }
        return totalStanding;
    }

    // Check if ball in the box
    private void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<Ball>())
        {
            ballInBox = true;
            dragLaunch.canLaunch = false;
            pinAmountText.color = Color.red; // Ball in box turn red number so the user knows to wait
        }
    }

    // Destroy pins when they leave the pinsetter
    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Pin")
        {
            // The tag is on a child collider, so the parent object is destroyed, after a 2 s
            // delay.
            Destroy(other.transform.parent.gameObject, 2f);
        }
    }

    // Update bowl text
    public void UpdateBowlText()
    {
        // bowlText must hold an integer, or int.Parse throws.
        int number = int.Parse(bowlText.text) + 1;
        bowlText.text = number.ToString();
    }

    // Change the animation speed of the pinsetter animations
    public void ChangeAnimSpeed(float speed)
    {
        // Speed changes only between rolls, and only within 1 to 10.
        if(dragLaunch.canLaunch == true)
        {
            if (1 <= speed && 10 >= speed)
            {
                animator.speed = speed;
            }
        }
    }
}
