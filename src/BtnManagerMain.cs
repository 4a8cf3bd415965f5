/*
 * UI button handlers that pause and resume play through the shared GameControll instance, loading
 * the pause menu additively on top of the running scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BtnManagerMain : MonoBehaviour
{
    public void Pause()
    {
        GameControll.instance.pause();
        SceneManager.LoadScene("pauseMenu",LoadSceneMode.Additive);
    }
    public void Resume()
    {
        SceneManager.UnloadSceneAsync("pauseMenu");
        GameControll.instance.resume();
    }
    public void resetHighScore()
    {
        // Clears only the in-memory high score; nothing is written to the save file here.
        GameControll.instance.currentHighScore = 0;
    }
    public void Menu()
    {
        GameControll.instance.resume();
        GameControll.instance.PlayerDied();
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
