/*
 * A level-select button that opens when its mission number is at most the saved LastLevelNum or
 * when marked _first. An open level shows the open sprite and number image; a closed one shows the
 * closed sprite. Selecting an open level activates _dark, plays its End animation and passes the
 * mission name to its SceneLoader.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelButton : MonoBehaviour
{
    [SerializeField]
    private string _nameMission;

    [SerializeField]
    private int _numMission;

    [SerializeField]
    private Image _imgNum;

    [SerializeField]
    private Sprite _openSpr;

    [SerializeField]
    private Sprite _closeSpr;

    [SerializeField]
    private bool _first;

    [SerializeField]
    private GameObject _dark;

    private Image _myImg;

    private int _lastMissionNum;

    private bool _isOpen;

    private Animator _darkAnim;

    private SceneLoader _darkLoader;

    public void SelectLevel()
    {
        if (_isOpen)
        {
            _dark.gameObject.SetActive(true);
            _darkAnim.Play("End");
            _darkLoader.ChangeLevelName(_nameMission);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        _myImg = GetComponent<Image>();

        // GetInt returns 0 when the key is missing, as after MenuButton.NewGame deletes it, so
        // then only missions numbered 0 or below, or marked _first, open.
        _lastMissionNum = PlayerPrefs.GetInt("LastLevelNum");


        if(_numMission <= _lastMissionNum || _first == true)
        {
            OpenLevel();
        }
        else
        {
            CloseLevel();
        }

        _darkAnim = _dark.GetComponent<Animator>();
        _darkLoader = _dark.GetComponent<SceneLoader>();

    }

    void OpenLevel()
    {
        _isOpen = true;
        _myImg.sprite = _openSpr;
        _imgNum.gameObject.SetActive(true);
    }

    void CloseLevel()
    {
        _isOpen = false;
        _myImg.sprite = _closeSpr;
        _imgNum.gameObject.SetActive(false);
    }

}
