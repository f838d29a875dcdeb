/*
 * Scene switching and saved progress through PlayerPrefs. LoadScene records the target level,
 * LoadLastLevel resumes it, RestartLevel reloads the active scene, and StartLevelOperation picks
 * one of these by _operationNum after clearing the saved checkpoint.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public string LoadedLevelName;

    [SerializeField] private bool _needSave;

    private int _operationNum;

    public void LoadScene()
    {
        // An empty name does nothing; MainMenu loads without being recorded as the last level.
        if (LoadedLevelName != "")
        {
            if(LoadedLevelName != "MainMenu")
            {
                PlayerPrefs.SetString("LastLevel", LoadedLevelName);
                var lastLevelNum = PlayerPrefs.GetInt("LastLevelNum");

                // The level number is the build index plus one. For example, leaving build index 2
                // stores 3, but only when higher than the stored value and _needSave is on.
                var currentLevelNum = SceneManager.GetActiveScene().buildIndex + 1;
                if (_needSave && currentLevelNum > lastLevelNum)
                    PlayerPrefs.SetInt("LastLevelNum", currentLevelNum);
            }
            SceneManager.LoadScene(LoadedLevelName);
        }
    }
    public void LoadLastLevel()
    {
        if (PlayerPrefs.HasKey("LastLevel"))
        {
            SceneManager.LoadScene(PlayerPrefs.GetString("LastLevel"));
        }
        else
        {
            // With nothing saved, the scene named "1" is loaded.
            SceneManager.LoadScene("1");
        }
    }
    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void DeleteKeys()
    {
        // Does nothing when no GameManager instance exists.
        if(GameManager.Instance != null)
        {
            GameManager.Instance.DeleteDoor();
        }
    }

    public void ChangeOperationNum(int Num)
    {
        _operationNum = Num;
    }
    public void ChangeLevelName(string newName)
    {
        LoadedLevelName = newName;
    }

    private void Update()
    {
        // LeftControl loads LoadedLevelName directly and skips the progress saving in LoadScene.
        if(Input.GetKeyDown(KeyCode.LeftControl))
        {
            SceneManager.LoadScene(LoadedLevelName);
        }
    }

    private void StartLevelOperation()
    {
        PlayerPrefs.DeleteKey("Checkpoint");
        // ChangeOperationNum sets this beforehand; values other than 0, 1 and 2 only delete the
        // checkpoint.
        switch (_operationNum)
        {
            case (0):
                LoadScene();
                break;
            case (1):
                LoadLastLevel();
                break;
            case (2):
                RestartLevel();
                break;
        }
    }

    private void NegriPidorasi()
    {
        gameObject.SetActive(false);
    }
}
