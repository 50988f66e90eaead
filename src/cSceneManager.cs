/*
 * Scene and time controls called from UI. Start resets the time scale because the game manager
 * freezes time on win or loss, and that setting carries over a scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class cSceneManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        UnpauseGame();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GotoMainMenu ( )
    {
        SceneManager.LoadScene(0);
    }

    public void GotoLevel1()
    {
        SceneManager.LoadScene(1);
    }

    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void GotoNextLevel()
    {
        // Loads the next index in the build settings.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void UnpauseGame()
    {
        Time.timeScale = 1f;
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
    }

    public void AppExit()
    {
        Application.Quit();
    }
}
