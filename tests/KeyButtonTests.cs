/*
 * Checks a pressable button under a door, where pressing F inside its trigger fires its press
 * event. A one-time press is saved in PlayerPrefs under the parent door's name and fires a load
 * event on the next scene load. A penalty button answers only a body under control. Two counters
 * on the test instance count press and load events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

public class KeyButtonTests : EngineTest
{
    /// <summary>
    /// The listeners that each Button call adds capture this instance, so a button built again on
    /// reload counts into the same fields.
    /// </summary>
    int presses, loads;

    /// <summary>A button under the door "Door1" at the origin, with a prompt, registered with the GameManager.</summary>
    KeyButton Button(params object[] fields)
    {
        Host.Add<GameManager>(Make("GameManager"));
        // The parent is named Door1, which is the PlayerPrefs key that a one-time press is saved
        // under.
        var go = Make("Button", parent: Make("Door1").transform);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        var button = Host.Set(Host.Add<KeyButton>(go, fields), "HelperGo", Make("Prompt", parent: go.transform));
        Host.Get<UnityEvent>(button, "OnPressEvent").AddListener(() => presses++);
        Host.Get<UnityEvent>(button, "OnLoadEvent").AddListener(() => loads++);
        return button;
    }

    static GameObject Unit(string name, string tag, Vector3 position)
    {
        var go = Make(name, position, tag);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Rigidbody2D>();
        return go;
    }

    [Fact]
    public void OneTimeButtonPressedWithFIsSavedUnderItsDoorRestoredOnReloadAndClearedByDeleteKeysAndQuit()
    {
        KeyButton button = null;
        GameObject player = null;
        Host.Scene("Level", () =>
        {
            button = Button("OneTimeButton", true);
            player = Unit("Player", "Player", Vector3.zero);
        });
        SceneManager.LoadScene("Level");
        Host.Run(2);
        var prompt = button.transform.GetChild(0).gameObject;
        Assert.True(prompt.activeSelf);

        // Two taps give one press, and the prompt hides.
        Host.Tap(KeyCode.F);
        Host.Tap(KeyCode.F);
        Assert.Equal(1, presses);
        Assert.Equal(1, PlayerPrefs.GetInt("Door1"));
        Assert.False(prompt.activeSelf);

        // After the reload the saved key fires the load event, and F presses nothing.
        SceneManager.LoadScene("Level");
        Host.Run(2);
        Host.Tap(KeyCode.F);
        Assert.Equal((1, 1), (presses, loads));

        // DeleteKeys removes the key. The unit must leave and re-enter for the button to see it
        // again, and then F presses and saves once more.
        Make("Loader").AddComponent<SceneLoader>().DeleteKeys();
        Assert.False(PlayerPrefs.HasKey("Door1"));
        StepOutAndBackIn(player.transform);
        Host.Tap(KeyCode.F);
        Assert.Equal(2, presses);
        Assert.Equal(1, PlayerPrefs.GetInt("Door1"));

        // Quitting clears the saved key.
        Application.Quit();
        Assert.False(PlayerPrefs.HasKey("Door1"));
    }

    private static void StepOutAndBackIn(Transform unit)
    {
        // x = 5 is outside the button's trigger at the origin, which keeps the default 1 × 1 size.
        // Stepping out and back in makes the trigger see the unit enter again.
        unit.position = new Vector3(5, 0, 0);
        Host.Run(1);
        unit.position = Vector3.zero;
        Host.Run(1);
    }

    [Fact]
    public void OnlyABodyUnderControlPressesThePenaltyButtonAndTakesTheDamage()
    {
        Host.Add<PauseManagerCustom>(Make("Pause"));
        // The penalty button deals 2 damage.
        Button("DamageInfGoOnPress", true, "DamageAmount", 2);
        var body = Unit("Body", "InfGo", new Vector3(5, 0, 0));
        body.AddComponent<Animator>();
        var health = Host.Add<Health>(body, "HitPoints", 5);
        var control = Host.Add<EnemyController>(body, "TimerInf", 1000);
        // With its controller off, the body counts as not under control.
        control.enabled = false;

        // The body is inside the trigger but uncontrolled, so F presses nothing.
        body.transform.position = Vector3.zero;
        Host.Run(1);
        Host.Tap(KeyCode.F);
        Assert.Equal(0, presses);

        // Enabled and re-entered, the body presses the button and takes 2 damage, going from 5 hit
        // points to 3.
        control.enabled = true;
        StepOutAndBackIn(body.transform);
        Host.Tap(KeyCode.F);
        Assert.Equal(1, presses);
        Assert.Equal(3, health.HitPoints);
    }
}
