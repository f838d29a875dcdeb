/*
 * Drives menu, mission-select, scene-loading and settings components through the shared test host
 * and checks what the player would see: which menu item is lit, which scene is active and what
 * ends up in PlayerPrefs. Small builders at the top make items, menus, fades and mission buttons,
 * setting private fields by name through Host. Each test then wires these together before
 * stepping. A highlight is read only from text colour: items are built white by default and green
 * when selected, so Lit treats green as lit. Scene tests set up each named scene with Host.Scene
 * and load scene 0, and every load is checked with Loads, which steps once before reading the
 * active scene name.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Control = MenuController.ControlType;

public class MenuTests : EngineTest
{
    /// <summary>
    /// Shared sprites compared by reference, so the mission test can tell which of the two each
    /// button shows.
    /// </summary>
    static readonly Sprite Open = new Sprite(), Closed = new Sprite();

    /// <summary>Menu items as a scene has them: a Text, a Button and a SelectedButton each.</summary>
    static SelectedButton[] Items(int count) => Enumerable.Range(0, count).Select(i =>
    {
        var go = Make("Item" + i);
        go.AddComponent<Button>();
        // Lit depends on these colours: a change to _selectedColor must be matched by the green
        // that Lit looks for.
        return Host.Add<SelectedButton>(go, "_text", go.AddComponent<Text>(), "_defaultColor", Color.white, "_selectedColor", Color.green);
    }).ToArray();

    static MenuController Menu(SelectedButton[] items, Control type) =>
        Host.Add<MenuController>(Make(type + "Menu"), "Type", type, "_menuButtons", items);

    /// <summary>The index of the one highlighted item, -1 unless exactly one is.</summary>
    static int Lit(SelectedButton[] items)
    {
        var lit = items.Where(b => b.GetComponent<Text>().color == Color.green).ToArray();
        return lit.Length == 1 ? Array.IndexOf(items, lit[0]) : -1;
    }

    /// <summary>
    /// One tap and then one step, so the menu has run an update after the key before the test reads
    /// the highlight.
    /// </summary>
    static void Step(KeyCode key)
    {
        Host.Tap(key);
        Host.Run(1);
    }

    [Fact]
    public void ArrowsMoveTheHighlightInMirroredMenusAndThePadClicksAndStepsASlider()
    {
        Make("EventSystem").AddComponent<EventSystem>();
        var slider = Make("Volume").AddComponent<Slider>();
        var list = Items(3);
        var row = Items(3);
        Host.Set(list[2], "_attachedSliderMenu", slider.gameObject.AddComponent<SliderMenu>());
        int clicks = 0;
        list[2].GetComponent<Button>().onClick.AddListener(() => clicks++);
        var vertical = Menu(list, Control.Vertical);
        var horizontal = Menu(row, Control.Horizontal);
        // Each menu lists the other as a controller it follows, which is why a single key moves
        // both highlights in the asserts below.
        Host.Set(vertical, "_otherControllers", new[] { horizontal });
        Host.Set(horizontal, "_otherControllers", new[] { vertical });
        Host.Run(1);
        Assert.Equal((0, 0), (Lit(list), Lit(row)));

        // S moves the vertical list down and D moves the horizontal row right, and because the two
        // mirror each other both highlights go 0 → 1 → 2 together.
        Step(KeyCode.S);
        Assert.Equal((1, 1), (Lit(list), Lit(row)));
        Step(KeyCode.D);
        Assert.Equal((2, 2), (Lit(list), Lit(row)));

        // With item 2 lit and a SliderMenu attached to it, five steps of held horizontal axis move
        // the slider to 0.1 instead of moving the highlight.
        Input.SetAxis("Horizontal", 1f);
        Host.Run(5);
        Assert.Equal(0.1f, slider.value, 4);
        Input.SetAxis("Horizontal", 0f);
        // The pad's first button clicks the lit item, so its onClick fires exactly once.
        Host.Tap(KeyCode.JoystickButton0);
        Assert.Equal(1, clicks);

        // Pointer enter and exit also drive the highlight, and enter makes the item the
        // EventSystem's current selection.
        list[0].OnPointerEnter(new PointerEventData(EventSystem.current));
        Assert.Equal(Color.green, list[0].GetComponent<Text>().color);
        Assert.Same(list[0].gameObject, EventSystem.current.currentSelectedGameObject);
        list[0].OnPointerExit(new PointerEventData(EventSystem.current));
        Assert.Equal(Color.white, list[0].GetComponent<Text>().color);
    }

    [Fact]
    public void AHeldStickStepsAgainAfterTenPhysicsStepsOrAReleaseAndStopsAtTheEnds()
    {
        var items = Items(3);
        Menu(items, Control.Vertical);
        Host.Run(1);
        // Axis -1 on Vertical moves down the list: the test expects one move within the first ten
        // steps and a repeat on the eleventh while the axis is still held.
        Input.SetAxis("Vertical", -1f);
        Host.Run(10);
        Assert.Equal(1, Lit(items));
        Host.Run(1);
        Assert.Equal(2, Lit(items));
        // Against the last item, thirty more held steps leave the highlight at 2 with no wrap.
        Host.Run(30);
        Assert.Equal(2, Lit(items));

        // Releasing to 0 for one step lets the next push count at once, so pushing up lands on 1
        // after a single step; forty more steps reach 0 and the highlight stays there.
        Input.SetAxis("Vertical", 0f);
        Host.Run(1);
        Input.SetAxis("Vertical", 1f);
        Host.Run(1);
        Assert.Equal(1, Lit(items));
        Host.Run(40);
        Assert.Equal(0, Lit(items));
    }

    [Fact]
    public void TheFirstMoveStartsFromTheItemTheMenuLightsFirst()
    {
        var items = Items(3);
        // _firstSelectNum 1 makes item 1 lit at the start, so the first S goes to 2 rather than
        // from item 0 to 1.
        Host.Set(Menu(items, Control.Vertical), "_firstSelectNum", 1);
        Host.Run(1);
        Assert.Equal(1, Lit(items));
        Step(KeyCode.S);
        Assert.Equal(2, Lit(items));
        Step(KeyCode.W);
        Assert.Equal(1, Lit(items));
    }

    [Fact]
    public void ComboGridMovesARowUpOrDownAndOneAlongAcrossRowEnds()
    {
        var items = Items(9);
        // Nine items with _comboPower 3 form a 3x3 grid: W and S move a whole row (±3), while A
        // and D move one place and may cross a row end.
        Host.Add<MenuController>(Make("Grid"), "Type", Control.Combo, "_menuButtons", items, "_comboPower", 3);
        Host.Run(1);
        // Trace: W at 0 stays 0 (no row above); S 0→3; A 3→2 crosses back to the end of the first
        // row; S 2→5; S 5→8; S at 8 stays (no row below); D at 8 stays (last item); W 8→5.
        foreach (var (key, at) in new[] { (KeyCode.W, 0), (KeyCode.S, 3), (KeyCode.A, 2), (KeyCode.S, 5),
                     (KeyCode.S, 8), (KeyCode.S, 8), (KeyCode.D, 8), (KeyCode.W, 5) })
        {
            Step(key);
            Assert.Equal(at, Lit(items));
        }
    }

    /// <summary>
    /// The fade starts inactive; the test expects choosing an open mission to switch it on with its
    /// Animator in "End", after which StartLevelOperation loads the scene.
    /// </summary>
    static GameObject Fade(string next)
    {
        var dark = Make("Dark");
        dark.SetActive(false);
        dark.AddComponent<Animator>();
        // In the menu the fade has a blank LoadedLevelName, and the chosen mission decides what
        // loads ("2" in the trace below).
        Host.Add<SceneLoader>(dark, "LoadedLevelName", next, "_needSave", true);
        return dark;
    }

    static levelButton Mission(int num, GameObject dark)
    {
        var go = Make("Mission" + num);
        go.AddComponent<Image>();
        // Every button shares the same fade and the two sprites, and only mission 1 has _first
        // set.
        return Host.Add<levelButton>(go, "_nameMission", num.ToString(), "_numMission", num, "_first", num == 1, "_dark", dark,
            "_imgNum", Make("Number", parent: go.transform).AddComponent<Image>(), "_openSpr", Open, "_closeSpr", Closed);
    }

    static void Loads(string scene)
    {
        Host.Run(1);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SavedProgressOpensMissionsAndTheFadeLoadsTheChosenOneAndSavesTheNext()
    {
        GameObject dark = null;
        levelButton[] missions = null;
        Host.Scene("MainMenu", () =>
        {
            dark = Fade("");
            missions = new[] { 1, 2, 3 }.Select(n => Mission(n, dark)).ToArray();
        });
        Host.Scene("1", () => { });
        Host.Scene("2", () => (dark = Fade("3")).SetActive(true));
        Host.Scene("3", () => { });
        // LastLevelNum 2 leaves missions 1 and 2 open and 3 closed, as the sprite and number-image
        // asserts check; Checkpoint is set here so the load can be seen removing it.
        PlayerPrefs.SetInt("LastLevelNum", 2);
        PlayerPrefs.SetInt("Checkpoint", 1);
        SceneManager.LoadScene(0);
        Host.Run(1);

        Loads("MainMenu");
        Assert.Equal(new[] { Open, Open, Closed }, missions.Select(m => m.GetComponent<Image>().sprite));
        Assert.Equal(new[] { true, true, false }, missions.Select(m => Host.Get<Image>(m, "_imgNum").gameObject.activeSelf));
        // Mission 3 is closed, so selecting it must not start the fade.
        missions[2].SelectLevel();
        Assert.False(dark.activeSelf);
        missions[1].SelectLevel();
        Assert.True(dark.activeSelf && dark.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("End"));

        // From the menu the fade loads the chosen "2" and saves it; scene "2" builds its own
        // active fade aimed at "3", so the second message moves on and saves 3.
        dark.SendMessage("StartLevelOperation");
        Loads("2");
        Assert.False(PlayerPrefs.HasKey("Checkpoint"));
        Assert.Equal(("2", 2), (PlayerPrefs.GetString("LastLevel"), PlayerPrefs.GetInt("LastLevelNum")));
        dark.SendMessage("StartLevelOperation");
        Loads("3");
        Assert.Equal(("3", 3), (PlayerPrefs.GetString("LastLevel"), PlayerPrefs.GetInt("LastLevelNum")));
    }

    [Fact]
    public void ContinueRestartSkipAndMenuButtonsLoadTheirScenesAndProgressNeverShrinks()
    {
        SceneLoader loader = null;
        MenuButton buttons = null;
        foreach (var name in new[] { "MainMenu", "1", "2", "3" })
            Host.Scene(name, () =>
            {
                // Every scene gets a loader aimed at "2" and a MenuButton, and both locals are
                // reassigned on each load, so after a load they refer to the new scene's objects.
                loader = Host.Add<SceneLoader>(Make("Dark"), "LoadedLevelName", "2", "_needSave", true);
                buttons = Make("Buttons").AddComponent<MenuButton>();
            });
        SceneManager.LoadScene(0);
        Host.Run(1);
        // Sets the operation number, starts the operation, then checks which scene resulted.
        void Operation(int num, string scene)
        {
            loader.ChangeOperationNum(num);
            loader.SendMessage("StartLevelOperation");
            Loads(scene);
        }

        // Trace: at this point operation 1 from the menu loads "1"; once LastLevelNum is raised to
        // 3, operation 0 loads the loader's own "2"; operation 2 reloads "2", which rebuilds the
        // scene and so yields a new loader.
        Operation(1, "1");
        PlayerPrefs.SetInt("LastLevelNum", 3);
        Operation(0, "2");
        var before = loader;
        Operation(2, "2");
        Assert.NotSame(before, loader);
        loader.ChangeLevelName("3");
        // With the loader pointed at "3", LeftControl loads "3" at once.
        Host.Tap(KeyCode.LeftControl);
        Loads("3");
        loader.ChangeLevelName("MainMenu");
        Operation(0, "MainMenu");
        // After these loads LastLevel is "2" while LastLevelNum is still 3, so the saved number
        // did not drop; operation 1 from the menu then loads that saved "2".
        Assert.Equal(("2", 3), (PlayerPrefs.GetString("LastLevel"), PlayerPrefs.GetInt("LastLevelNum")));
        Operation(1, "2");
        buttons.MainMenu();
        Loads("MainMenu");

        // NewGame removes LastLevel and LastLevelNum but keeps "lang", and DeleteAll then removes
        // "lang" too.
        PlayerPrefs.SetString("lang", "EN");
        buttons.NewGame();
        Assert.Equal((false, false, true), (PlayerPrefs.HasKey("LastLevel"), PlayerPrefs.HasKey("LastLevelNum"), PlayerPrefs.HasKey("lang")));
        buttons.DeleteAll();
        Assert.False(PlayerPrefs.HasKey("lang"));
        buttons.CloseGame();
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void ResolutionSliderListsEachModeOnceStartsAtTheCurrentOneAndAppliesSettings()
    {
        // The stored "light" string is read at start and shows up on the toggle.
        PlayerPrefs.SetString("light", "True");
        // Four modes with one duplicate leave three distinct entries, so maxValue is 2; 1920 x
        // 1080 sits at index 1, which the test expects as the starting value.
        Screen.Modes = new[] { new Resolution(1280, 720, 60), new Resolution(1920, 1080, 60), new Resolution(1920, 1080, 60), new Resolution(2560, 1440, 60) };
        var go = Make("Resolution");
        var slider = go.AddComponent<Slider>();
        var shown = Make("Label").AddComponent<Text>();
        var settings = Host.Add<resolution_slider>(go, "tht", shown, "tg", Make("Light").AddComponent<Toggle>());
        var apply = Make("Apply").AddComponent<Button>();
        apply.onClick.AddListener(settings.apply);
        Host.Run(1);
        Assert.Equal((2f, 1f, "1920 x 1080", true), (slider.maxValue, slider.value, shown.text, settings.tg.isOn));

        slider.value = 0;
        // After a step, the label follows the slider to the first mode, and vSync() leaves
        // vSyncCount at 0.
        settings.vSync();
        Host.Run(1);
        Assert.Equal(("1280 x 720", 0), (shown.text, QualitySettings.vSyncCount));
        // Apply sets the screen to the shown mode in full screen, while fullScr(false) and
        // light_(false) take effect immediately on the screen mode and the stored "light" string.
        apply.onClick.Invoke();
        Assert.Equal((1280, 720, true), (Screen.currentResolution.width, Screen.currentResolution.height, Screen.fullScreen));
        settings.fullScr(false);
        settings.light_(false);
        Assert.Equal((false, "False"), (Screen.fullScreen, PlayerPrefs.GetString("light")));
    }
}
