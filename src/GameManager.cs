/*
 * Button handlers that change scenes: one loads the title scene by name, the other reloads the
 * active scene by name, which resets every object in it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public GameObject TitleScreenButton;
    public GameObject RestartButton;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void BackToTitle()
    {
        SceneManager.LoadScene("TitleScreen");
    }
    public void RestartGame()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(currentScene.name);
    }
}
