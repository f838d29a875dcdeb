/*
 * Backs a settings screen: the slider picks one of the display's distinct resolutions, whose label
 * is written into tht every frame, and apply switches to it while keeping the current fullscreen
 * state. It also flips vsync, sets fullscreen, and stores and restores the light toggle as a
 * PlayerPrefs string.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class resolution_slider : MonoBehaviour
{
    bool vSyncOn = true;
    public Toggle tg;
    public GameObject go;
    Slider sl;
    public Text tht;
    int num;
    string[] resStr;
    Resolution[] resol;
    Resolution[] res;

    void Start()
    {
        sl = GetComponent<Slider>();
        resol = Screen.resolutions;
        // Repeated sizes are dropped whatever their refresh rate, so the slider has one step for
        // each different resolution.
        res = resol.GroupBy(r => (r.width, r.height)).Select(g => g.First()).ToArray();
        resStr = new string[res.Length];
        
        for(int i = 0; i < res.Length; i++)
        {
            resStr[i] = res[i].width.ToString() + " x " + res[i].height.ToString();
            print(resStr[i]);
        }
        
        // The slider value is used directly as an index, truncated by the int cast, so its range
        // is 0 to the count minus one.
        sl.maxValue = resStr.Length - 1;
        for(int i = 0; i <= sl.maxValue; i++)
        {
            tht.text = resStr[i];
            // The slider moves to the current resolution only when its label plus " @ 60Hz" equals
            // Screen.currentResolution.ToString(); otherwise it keeps its value, and tht is
            // overwritten in Update anyway.
            if (tht.text + " @ 60Hz" == Screen.currentResolution.ToString())
            {
                sl.value = i;
                break;
            }
        }
        print(Screen.currentResolution.ToString());

        // light_ stores bool.ToString(), so "True" turns the toggle on, and any other stored
        // value, or none, turns it off.
        if (PlayerPrefs.GetString("light") == "True")
        {
            tg.isOn = true;
        }
        else
        {
            tg.isOn = false;
        }
        print(PlayerPrefs.GetString("light"));
    }

    // Update is called once per frame
    void Update()
    {
        tht.text = resStr[(int)sl.value];
        // Vsync is written every frame from vSyncOn, so other changes to vSyncCount are lost.
        if(vSyncOn == false)
        {
            QualitySettings.vSyncCount = 0;
        }
        else
        {
            QualitySettings.vSyncCount = 1;
        }
    }
    public void apply()
    {
        // Indexes the deduplicated res array, matching the labels in resStr.
        Screen.SetResolution(res[(int)sl.value].width, res[(int)sl.value].height, Screen.fullScreen);
        print(res[(int)sl.value].width);
    }
    /// <summary>
    /// Only flips the flag; Update applies it to QualitySettings.vSyncCount.
    /// </summary>
    public void vSync()
    {
        if(vSyncOn == false)
        {
            vSyncOn = true;
        }
        else 
        { 
            vSyncOn = false;
        }
    }
    public void fullScr(bool fullScreen)
    {
        Screen.fullScreen = fullScreen;
    }
    public void light_(bool active)
    {
        PlayerPrefs.SetString("light", active.ToString());
    }
}
