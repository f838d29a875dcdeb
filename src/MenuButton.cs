/*
 * Menu actions for UI buttons: quit, load the MainMenu scene, clear the saved last-level keys for
 * a new game, or wipe all PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuButton : MonoBehaviour
{
    //Закрыть игру
    public void CloseGame()
    {
        Application.Quit();
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void NewGame()
    {
        PlayerPrefs.DeleteKey("LastLevel");
        PlayerPrefs.DeleteKey("LastLevelNum");
    }

    public void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
}
