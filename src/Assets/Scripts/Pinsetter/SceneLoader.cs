using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {
    ActionMaster actionMaster = new ActionMaster();

    private void Start()
    {

    }

    public void LoadGameScene()
    {
        // Scene names must match scenes added to the build.
        SceneManager.LoadScene("GameScene");
    }

    public void LoadEndScene()
    {
        PinSetter pinSetter = FindObjectOfType<PinSetter>(); // Link to pin setter to access it's variables
        ActionMaster maths = pinSetter.actionMaster; // Link to the calculations script so the score is known
        // The final score is recomputed from the pinsetter's bowls before the scene changes.
        pinSetter.scoreScript.score = ActionMaster.ScoreCalc(maths.bowls); // Pass the current score to the score script
        // Keeps the Score alive into EndScene, where ScoreText reads it.
        DontDestroyOnLoad(pinSetter.scoreScript); // Keep it alive
        SceneManager.LoadScene("EndScene"); // Move on
    }
}
