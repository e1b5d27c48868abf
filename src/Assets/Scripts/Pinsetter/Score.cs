using UnityEngine;

public class Score : MonoBehaviour {
    public int score;

	void Awake () {
        MakeSingleton();
	}

    // Update the score
    public void UpdateScore(int newScore)
    {
        score = newScore;
    }

    // Making it a singleton object
    private void MakeSingleton()
    {
        // FindObjectsOfType includes this object, so a second Score after a reload destroys itself
        // and the first one's score is kept.
        if(FindObjectsOfType<Score>().Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject); // Keep alive
        }
    }
}
