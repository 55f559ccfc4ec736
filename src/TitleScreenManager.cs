/*
 * Title menu handlers: load the game scene by name, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class TitleScreenManager : MonoBehaviour
{
    public void LoadGame()
    {
        SceneManager.LoadScene("DanceBattle(GameDesign)");
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
