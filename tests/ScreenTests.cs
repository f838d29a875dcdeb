/*
 * Drives the cutscene, trigger, stun, sound and link components through the shared test host, then
 * checks their visible state. Each test builds its own scene with Make and Host.Add, setting
 * fields by name. It advances whole frames with Host.Run or seconds with Host.RunFor, and presses
 * keys with Tap and Hold. Each assertion is timed against the fade, hold and typing periods that
 * the component settings produce.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class ScreenTests : EngineTest
{
    /// <summary>A cutscene slide as a scene has it: a transparent Image, its end event counted in ended[0].</summary>
    static CutSceneImg Slide(float minStay, float waitMax, int[] ended)
    {
        var go = Make("Slide");
        go.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        var end = new UnityEvent();
        // The one-element array lets this listener raise a count that the calling test reads after
        // its run.
        end.AddListener(() => ended[0]++);
        return Host.Add<CutSceneImg>(go, "Speed", 0.5f, "TimerWaitMax", waitMax, "MinStayTime", minStay, "OnEndEvent", end);
    }

    [Fact]
    public void CutsceneFadesInHoldsAndOutWhileItsCaptionTypesAndTheVideoPlaysOnTheMainCamera()
    {
        // Two cameras exist so that the check that the video targets the MainCamera-tagged camera
        // can tell it apart from the UI camera.
        Make("UICamera").AddComponent<Camera>();
        var main = Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        var video = Make("Video").AddComponent<VideoPlayer>();
        video.gameObject.AddComponent<VideoCameraFixer>();
        var ended = new int[1];
        var slide = Slide(0.5f, 2f, ended);
        var caption = Make("Caption").AddComponent<Text>();
        caption.gameObject.AddComponent<TypewriterEffect>();
        var count = caption.gameObject.AddComponent<BulletText>();
        Host.Run(1);

        // After ChangeText(5, 3) the caption is still empty one frame later, shows only "5" three
        // frames after that, and reads "5/3" within 0.3 s, so the text is revealed over time.
        count.ChangeText(5, 3);
        Host.Run(1);
        Assert.Equal("", caption.text);
        Host.Run(3);
        Assert.Equal("5", caption.text);
        Host.RunFor(0.3f);
        Assert.Equal("5/3", caption.text);
        Assert.Same(main, video.targetCamera);
        Assert.True(video.isPlaying);

        // About 0.9 s in, the slide is fully opaque and still active. The further 2.4 s covers the
        // hold and fade-out, after which the end event has fired exactly once and the slide has
        // deactivated.
        Host.RunFor(0.6f);
        Assert.True(slide.gameObject.activeSelf && slide.GetComponent<Image>().color.a >= 1f);
        Host.RunFor(2.4f);
        Assert.Equal(1, ended[0]);
        Assert.False(slide.gameObject.activeSelf);
    }

    [Fact]
    public void ASkipPressedDuringTheFadeInEndsTheHoldOnlyAfterMinStayTime()
    {
        var ended = new int[1];
        var slide = Slide(1f, 5f, ended);
        Host.Run(1);
        // A click one frame in, during the fade-in, must not cut the slide short. After 1.3 s it
        // is opaque, and it ends within the next 0.8 s, once MinStayTime of 1 s has passed and
        // well before TimerWaitMax of 5 s.
        Host.Tap(KeyCode.Mouse0);
        Host.RunFor(1.3f);
        Assert.True(slide.GetComponent<Image>().color.a >= 1f);
        Host.RunFor(0.8f);
        Assert.Equal(1, ended[0]);
    }

    [Fact]
    public void ATaggedEntryStunsThePlayerOnceAKeyFreesItAndAnimationEventsRunTheirNamedResponses()
    {
        var player = Hero();
        var keys = player.GetComponent<KeyboardController>();
        // PlayerStun starts disabled and lists the hero's scripts: enabling it turns them off,
        // disabling it turns them back on.
        var stun = Host.Add<PlayerStun>(player.gameObject, "playerScripts", new MonoBehaviour[] { player, keys }, "enabled", false);
        var zone = Make("StunZone", new Vector3(3, 0, 0));
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        var trigger = Host.Add<TriggerEvent>(zone, "TagGo", "Player");
        int starts = 0;
        trigger.OnStartEvent.AddListener(() => starts++);
        trigger.OnEnterEvent.AddListener(() => stun.enabled = true);
        zone.AddComponent<KeyPressEvent>().onKeyPress.AddListener(() => stun.enabled = false);
        Host.Run(1);
        Assert.Equal(1, starts);

        // Forty frames of D walk the hero right toward the zone at x 3. The stun stops it between
        // 1.5 and 3 with zero velocity, and ten more frames of D leave x unchanged.
        Host.Hold(KeyCode.D, 40);
        var x = player.transform.position.x;
        Assert.True(stun.enabled && !player.enabled && !keys.enabled && x > 1.5f && x < 3f);
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().linearVelocity);
        Host.Hold(KeyCode.D, 10);
        Assert.Equal(x, player.transform.position.x);

        // After F the hero's scripts are back on, and walking right and then left back under x 1
        // leaves the stun off.
        Host.Tap(KeyCode.F);
        Assert.True(!stun.enabled && player.enabled && keys.enabled);
        Host.Hold(KeyCode.D, 40);
        Host.Hold(KeyCode.A, 60);
        Assert.True(player.transform.position.x < 1f && !stun.enabled);

        var door = Make("Door").AddComponent<AnimationEventManager>();
        int opened = 0;
        var open = new UnityEvent();
        open.AddListener(() => opened++);
        // Two entries share the name "open" and the "close" entry has no response. The expected
        // count of 2 shows that every matching entry runs.
        foreach (var name in new[] { "open", "close", "open" })
            door.eventList.Add(new AnimationEventManager.AnimationEventData { eventName = name, response = name == "open" ? open : null });
        door.gameObject.SendMessage("TriggerEvent", "open");
        Assert.Equal(2, opened);
    }

    [Fact]
    public void SoundFadesWithDistanceAndIsMuffledFromAnotherFloor()
    {
        var player = Make("Player", new Vector3(6, 0, 0), "Player");
        var source = Make("Machine").AddComponent<AudioSource>();
        source.volume = 0.8f;
        source.gameObject.AddComponent<Smart2DSound>();
        // At distance 6 on the same height, the 0.8 volume is already 0.4 as soon as the component
        // is added, before any frame runs.
        Assert.Equal(0.4f, source.volume, 3);

        // Raised by 4 the player counts as on another floor, and after 2 s the volume settles at
        // 0.12. One unit away on the same floor, it is only between 0.15 and 0.25 after one frame
        // and reaches 0.8 after 2 s, so volume changes are eased.
        player.transform.position = new Vector3(0, 4, 0);
        Host.RunFor(2f);
        Assert.Equal(0.12f, source.volume, 3);
        player.transform.position = new Vector3(1, 0, 0);
        Host.Run(1);
        Assert.InRange(source.volume, 0.15f, 0.25f);
        Host.RunFor(2f);
        Assert.Equal(0.8f, source.volume, 3);
    }

    [Fact]
    public void StoreLinksOpenTheirPageThenMinimizeTheWindowOrQuit()
    {
        var link = Make("StoreLink").AddComponent<Button>();
        // The test host records the opened address in Application.LastURL.
        link.onClick.AddListener(Host.Add<WindowMinimizer>(link.gameObject, "urlToOpen", "https://example.com/a").OpenLinkAndMinimize);
        link.onClick.Invoke();
        Assert.Equal("https://example.com/a", Application.LastURL);

        // A stored Checkpoint key and a CheckpointManager make the redirect's effect on saved
        // progress visible. The redirect object is built inactive, and activating it opens its
        // address, requests quit and leaves the Checkpoint key gone.
        PlayerPrefs.SetInt("Checkpoint", 1);
        Make("Checkpoints").AddComponent<CheckpointManager>();
        var redirect = Make("Redirect");
        redirect.SetActive(false);
        Host.Add<SteamRedirectAndQuit>(redirect, "steamUrl", "https://example.com/b");
        redirect.SetActive(true);
        Assert.Equal("https://example.com/b", Application.LastURL);
        Assert.True(Application.QuitRequested);
        Assert.False(PlayerPrefs.HasKey("Checkpoint"));
    }
}
