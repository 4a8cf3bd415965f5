/*
 * Loads the scene named by the button's argument, replacing every currently loaded scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BtnManagerScript : MonoBehaviour
{

    public void StartBtnPressed(string SceneToLoad)
    {
        SceneManager.LoadScene(SceneToLoad, LoadSceneMode.Single);
    }
}
