/*
 * Exercises the puzzle managers: levers that must be turned on in a set order, pipes turned to
 * right angles, a timed penalty box and a bouncing-handle strike. The lever, pipe and penalty
 * setups build their objects under an inactive parent, set fields by name and then activate it, so
 * each manager starts with everything in place. Press focuses an object through the EventSystem
 * and taps a key, which is how the tests choose the lever or pipe a key acts on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : EngineTest
{
    /// <summary>
    /// Sprites compared by reference to tell on from off.
    /// </summary>
    readonly Sprite off = new Sprite(), on = new Sprite();

    /// <summary>Three levers (IDs 0, 1, 2) whose right order is 0, 2, 1; the first one starts focused.</summary>
    LeverManager Levers(out Lever[] levers)
    {
        Make("EventSystem").AddComponent<EventSystem>();
        var puzzle = Make("Levers");
        puzzle.SetActive(false);
        levers = new Lever[3];
        for (int i = 0; i < 3; i++)
        {
            var go = Make("Lever" + i, parent: puzzle.transform);
            go.AddComponent<Image>();
            // Each lever plays a 0.5 s clip when turned, which the test checks is playing.
            go.AddComponent<AudioSource>().clip = new AudioClip { length = 0.5f };
            levers[i] = Host.Add<Lever>(go, "leverID", i, "offSprite", off, "onSprite", on);
        }
        var win = puzzle.AddComponent<AudioSource>();
        win.clip = new AudioClip { length = 2f };
        var manager = Host.Add<LeverManager>(puzzle, "firstSelectedLever", levers[0].gameObject,
            "correctOrder", new[] { 0, 2, 1 }, "allLevers", levers, "winAudioSource", win);
        puzzle.SetActive(true);
        return manager;
    }

    static void Press(Component selected, KeyCode key)
    {
        EventSystem.current.SetSelectedGameObject(selected.gameObject);
        Host.Tap(key);
    }

    [Fact]
    public void LeversTurnedOnInTheRightOrderWinThePuzzle()
    {
        var manager = Levers(out var levers);
        int wins = 0;
        manager.onWin.AddListener(() => wins++);

        Assert.Same(levers[0].gameObject, EventSystem.current.currentSelectedGameObject);
        // E on the focused lever 0 turns it on; F and Return act the same way, so lever 2 and then
        // lever 1 complete 0, 2, 1, fire onWin once, play the win clip and disable the manager.
        Host.Tap(KeyCode.E);
        Assert.True(levers[0].isOn && levers[0].GetComponent<AudioSource>().isPlaying);
        Assert.Same(on, levers[0].GetComponent<Image>().sprite);
        Assert.Same(off, levers[2].GetComponent<Image>().sprite);
        Press(levers[2], KeyCode.F);
        Assert.Equal(0, wins);
        Press(levers[1], KeyCode.Return);
        Assert.Equal(1, wins);
        Assert.True(manager.winAudioSource.isPlaying);
        Assert.False(manager.enabled);
    }

    [Fact]
    public void AWrongLeverResetsEveryLeverAndTheOrderAndFocusesTheFirst()
    {
        var manager = Levers(out var levers);
        int resets = 0;
        manager.onReset.AddListener(() => resets++);
        Host.Tap(KeyCode.E);
        // Lever 1 right after lever 0 breaks the order 0, 2, 1, so every lever goes off, the first
        // is focused again and onReset fires once; the next E starts the order afresh without
        // another reset.
        Press(levers[1], KeyCode.E);

        Assert.Equal(1, resets);
        Assert.All(levers, l => Assert.False(l.isOn));
        Assert.All(levers, l => Assert.Same(off, l.GetComponent<Image>().sprite));
        Assert.Same(levers[0].gameObject, EventSystem.current.currentSelectedGameObject);
        Host.Tap(KeyCode.E);
        Assert.True(levers[0].isOn);
        Assert.Equal(1, resets);
    }

    [Fact]
    public void TurningEveryPipeRightWinsAndBringsTheHiddenUnitsBackThreeSecondsLater()
    {
        Make("EventSystem").AddComponent<EventSystem>();
        var player = Make("Player", tag: "Player");
        var body = Make("Body", tag: "InfGo");
        var puzzle = Make("Pipes");
        puzzle.SetActive(false);
        // Bent is right only at 90, and Straight at either 0 or 180.
        var bent = Host.Add<PipeSegment>(Make("Bent", parent: puzzle.transform), "_correctAngles", new[] { 90f });
        var straight = Host.Add<PipeSegment>(Make("Straight", parent: puzzle.transform), "_correctAngles", new[] { 0f, 180f });
        // Straight starts at 90, one turn away from each of its right angles.
        straight.transform.rotation = Quaternion.Euler(0, 0, 90);
        var manager = Host.Add<PipeGameManager>(puzzle, "allPipes", new[] { bent, straight }, "firstSelectedPipe", bent.gameObject);
        int wins = 0;
        manager.onWin.AddListener(() => wins++);

        puzzle.SetActive(true);
        // Enabling the puzzle hides the Player and InfGo units.
        Assert.False(player.activeSelf || body.activeSelf);
        Assert.Same(bent.gameObject, EventSystem.current.currentSelectedGameObject);
        // One E turns Bent from 0 to 90, which is right, but Straight is still wrong, so there is
        // no win.
        Host.Tap(KeyCode.E);
        Assert.Equal(90f, bent.transform.eulerAngles.z, 2);
        Assert.Equal(0, wins);
        // One turn of Straight reaches a right angle and fires onWin once.
        Press(straight, KeyCode.E);
        Assert.Equal(1, wins);
        // The units are still hidden at 2.9 s and back by 3.05 s, by which time the puzzle object
        // has been destroyed.
        Host.RunFor(2.9f);
        Assert.False(player.activeSelf);
        Host.RunFor(0.15f);
        Assert.True(player.activeSelf && body.activeSelf);
        Assert.True(puzzle == null);
    }

    static GameObject Body(string tag, float x)
    {
        var go = Make("Body", new Vector3(x, 0, 0), tag);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    /// <summary>A 2x2 penalty box at the origin, waiting 1 s.</summary>
    static ButtonPenalty Penalty(out int[] fired)
    {
        var box = Make("Penalty");
        box.transform.localScale = new Vector3(2, 2, 1);
        box.AddComponent<BoxCollider2D>().isTrigger = true;
        box.SetActive(false);
        var penalty = Host.Add<ButtonPenalty>(box, "damageAmount", 2, "timeout", 1f);
        // An out parameter cannot be used inside a lambda, so the listener captures the local
        // count, which refers to the same array.
        var count = fired = new int[1];
        penalty.onDamageApplied.AddListener(() => count[0]++);
        box.SetActive(true);
        return penalty;
    }

    [Fact]
    public void PenaltyDamagesTheInfGoThatEntersWithinTheTimeout()
    {
        // The body starts at x 5, outside the 2x2 box, and stays untouched for half the timeout.
        var body = Host.Add<Health>(Body("InfGo", 5), "HitPoints", 5);
        var penalty = Penalty(out var fired);
        Host.RunFor(0.5f);
        Assert.Equal(5, body.HitPoints);

        // Moved into the box, it takes damageAmount 2 (5 → 3); onDamageApplied fires once and the
        // penalty is destroyed.
        body.transform.position = Vector3.zero;
        Host.Run(1);
        Assert.Equal(3, body.HitPoints);
        Assert.Equal(1, fired[0]);
        Assert.True(penalty == null);
    }

    [Fact]
    public void PenaltyFindingNoInfGoWithHealthRemovesItselfAfterTheTimeout()
    {
        // One body has Health but no InfGo tag and the other has the tag but no Health, so neither
        // qualifies.
        var other = Host.Add<Health>(Body("Untagged", 0), "HitPoints", 5);
        Body("InfGo", 0);
        var penalty = Penalty(out var fired);
        // The penalty is still present at 0.9 s and gone by 1.1 s, after its 1 s timeout, having
        // fired nothing.
        Host.RunFor(0.9f);
        Assert.True(penalty != null);
        Host.RunFor(0.2f);

        Assert.True(penalty == null);
        Assert.Equal(0, fired[0]);
        Assert.Equal(5, other.HitPoints);
    }

    /// <summary>The handle runs from x -400 to 400 at 400 px/s (8 px a frame); the zone is 100 px wide at 0, tolerance 10.</summary>
    static CustomSliderAttack Strike()
    {
        RectTransform Rect(string name, float x, float width = 20)
        {
            var rect = Make(name).AddComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(x, 0);
            rect.sizeDelta = new Vector2(width, 20);
            return rect;
        }
        var go = Make("Strike");
        // Handle and A start at -400 and B sits at 400, the ends the handle bounces between; two
        // hits are needed unless a test lowers neededHits.
        return Host.Add<CustomSliderAttack>(go, "handle", Rect("Handle", -400), "point1", Rect("A", -400),
            "point2", Rect("B", 400), "targetZone", Rect("Zone", 0, 100), "neededHits", 2,
            "characterAnimator", Make("Hero").AddComponent<Animator>(), "audioSource", go.AddComponent<AudioSource>(),
            "hitSound", new AudioClip { length = 0.3f }, "missSound", new AudioClip { length = 0.3f });
    }

    [Fact]
    public void AHitOnTheBouncingHandleStrikesAndFinishes()
    {
        var strike = Strike();
        strike.neededHits = 1;
        int finished = 0;
        strike.onFinish.AddListener(() => finished++);

        // 110 steps of 8 px make 880: 800 to reach 400, then 80 back to 320, inside the asserted
        // 300–340.
        Host.Run(110);
        Assert.InRange(strike.handle.anchoredPosition.x, 300f, 340f);
        // 39 more steps take the handle 312 px further back, to 8, inside the zone at 0, so Return
        // lands a hit.
        Host.Run(39);
        Host.Tap(KeyCode.Return);
        Assert.True(strike.characterAnimator.GetBool("Attack") && strike.audioSource.isPlaying);
        // The test expects onFinish between 0.75 s and 0.85 s after the hit, not before.
        Host.RunFor(0.75f);
        Assert.Equal(0, finished);
        Host.RunFor(0.1f);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void APressJustOutsideTheZoneAndToleranceMissesAndJustInsideHits()
    {
        var strike = Strike();
        // 41 steps take the handle from -400 to -72, beyond the zone's -50 edge even with the
        // tolerance of 10; that press plays a sound but starts no attack and counts no hit.
        Host.Run(41);
        Host.Tap(KeyCode.E);
        Assert.True(strike.audioSource.isPlaying);
        Assert.False(strike.characterAnimator.GetBool("Attack"));
        Assert.Equal(0, Host.Get<int>(strike, "currentHits"));

        // The next press comes a little later, with the handle nearer the zone, and it hits.
        Host.Tap(KeyCode.E);
        Assert.True(strike.characterAnimator.GetBool("Attack"));
    }
}
