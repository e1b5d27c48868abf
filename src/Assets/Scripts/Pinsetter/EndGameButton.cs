/*
 * Button handlers that quit the application or reload the scene named in startScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGameButton : MonoBehaviour {

    [SerializeField]
    private string startScene;

    public void Quit()
    {
        Application.Quit();
    }

    public void Restart()
    {
        SceneManager.LoadScene(startScene);
    }
}
