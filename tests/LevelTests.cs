/*
 * Runs level features in play: checkpoints saved to PlayerPrefs, the follow camera with its boss
 * state and shakes, teleports, guides, moving platforms and restricted areas. Each test builds
 * only the objects it needs or loads a built scene. It then drives the hero with held and tapped
 * keys and stepped time, and checks positions, flags and saved keys.
 */
using MilkShake;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : EngineTest
{
    static EnemyController Body(Vector3 position)
    {
        var body = Make("Body", position, "InfGo");
        body.AddComponent<Animator>();
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<BoxCollider2D>();
        return Host.Add<EnemyController>(body, "TimerInf", 100f);
    }

    static GameObject Area(Vector3 position, float width)
    {
        var go = Make("Area", position);
        // The area is centred on position, so it reaches width/2 to each side and is 2 high.
        Host.Set(go.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(width, 2));
        return go;
    }

    [Fact]
    public void CheckpointsSaveForwardOnlyAndTheReloadedSceneStartsOnTheSavedOne()
    {
        Host.Scene("Level", Level.Build);
        SceneManager.LoadScene("Level");
        Host.Run(2);
        // Holding D for 80 steps carries the hero past the first checkpoint, which saves 1.
        Host.Hold(KeyCode.D, 80);
        Assert.Equal(1, PlayerPrefs.GetInt("Checkpoint"));
        // Walking back left past 0 keeps the saved 1, so saves only move forward.
        Host.Hold(KeyCode.A, 90);
        Assert.True(GameObject.Find("Player").transform.position.x < 0);
        Assert.Equal(1, PlayerPrefs.GetInt("Checkpoint"));

        SceneManager.LoadScene("Level");
        Host.Run(2);
        // The reloaded level starts the hero at (8, 0, 0), the saved checkpoint's spot.
        Assert.Equal(new Vector3(8, 0, 0), GameObject.Find("Player").transform.position);
        Application.Quit();
        Assert.False(PlayerPrefs.HasKey("Checkpoint"));
    }

    [Fact]
    public void CameraFollowsEasesToTheBossArenaAndMainCameraShakes()
    {
        // minY of −2 is the lowest the camera will follow.
        var player = Hero(minY: -2f);
        var cam = Object.FindObjectOfType<PlayerCamera>();
        var view = Make("Main Camera", default, "MainCamera", cam.transform);
        view.AddComponent<Shaker>();
        var preset = ScriptableObject.CreateInstance<ShakePreset>();
        preset.Duration = 0.2f;
        var shake = Host.Add<ShakeController>(Make("Shake"), "PressetShake", new[] { preset, null });
        Host.Run(2);

        // x follows at once while y eases: after one step y is between 0.01 and 1, and after 8
        // seconds it reaches 3.
        player.transform.position = new Vector3(5, 3, 0);
        Host.Run(1);
        Assert.Equal(5, cam.transform.position.x);
        Assert.InRange(cam.transform.position.y, 0.01f, 1f);
        Host.RunFor(8);
        Assert.Equal(3, cam.transform.position.y, 0.01f);
        // With the hero at y −5, the camera stops at the −2 floor.
        player.transform.position = new Vector3(5, -5, 0);
        Host.RunFor(8);
        Assert.Equal(-2, cam.transform.position.y);

        // In the Boss state the camera eases toward the arena. Switching the target back to the
        // hero while still in Boss ends at the arena anyway, within 0.01, with z at −10.
        var arena = Make("Arena", new Vector3(20, 4, 0));
        cam.ChangeTarget(arena.transform);
        cam._camState = PlayerCamera.State.Boss;
        Host.Run(1);
        Assert.InRange(cam.transform.position.x, 5.01f, 6f);
        cam.ChangeTarget(player.transform);
        Host.RunFor(3);
        Assert.True(Vector2.Distance(arena.transform.position, cam.transform.position) <= 0.01f);
        Assert.Equal(-10, cam.transform.position.z, 0.01f);

        // Preset 0 moves the child view 0.5 to 1 away, and it returns to zero after 0.3 seconds,
        // past the preset's 0.2 duration.
        shake.StartShake(0);
        Host.Run(1);
        Assert.InRange(view.transform.localPosition.magnitude, 0.5f, 1.01f);
        Host.RunFor(0.3f);
        Assert.Equal(Vector3.zero, view.transform.localPosition);
        // Index −1, the null preset at 1 and index 2 start no shake.
        shake.StartShake(-1);
        shake.StartShake(1);
        shake.StartShake(2);
        Host.Run(1);
        Assert.Equal(Vector3.zero, view.transform.localPosition);
    }

    [Fact]
    public void FInsideTheTeleportMovesCameraAndPlayerToItsEnd()
    {
        var player = Hero();
        // The 1-wide gate at 6 spans 5.5 to 6.5, so the hero at 0 is outside it and F does
        // nothing.
        var gate = Area(new Vector3(6, 0, 0), 1);
        var prompt = Make("Prompt", new Vector3(6, 1, 0), parent: gate.transform);
        var end = Make("End", new Vector3(30, 5, 0));
        var teleport = Host.Add<Teleport>(gate, "TeleportPos", end.transform, "HelperGo", prompt);
        // The start event is wired to TeleportEnd, so one F moves the hero and the camera right
        // away.
        Host.Get<UnityEvent>(teleport, "TeleportStartEvents").AddListener(teleport.TeleportEnd);
        Host.Run(2);
        Host.Tap(KeyCode.F);
        Assert.False(prompt.activeSelf);
        Assert.Equal(Vector3.zero, player.transform.position);

        // Holding D for 60 steps brings the hero into the gate, and the prompt shows.
        Host.Hold(KeyCode.D, 60);
        Assert.True(prompt.activeSelf);
        Host.Tap(KeyCode.F);
        Assert.Equal(end.transform.position, player.transform.position);
        Assert.Equal(new Vector2(30, 5), (Vector2)GameObject.Find("CameraPlayer").transform.position);
    }

    [Fact]
    public void GuideFreezesThePlayerUntilFOnceAndNeverAgain()
    {
        var player = Hero();
        var body = player.GetComponent<Rigidbody2D>();
        Host.Run(2);
        // The hero jumps first, so the guide appears while it is in the air.
        Host.Tap(KeyCode.Space);
        Host.Run(1);
        Host.Add<Guide>(Make("Guide"), "KeyName", "GuideJump");
        Host.Run(1);
        // Holding D leaves the position unchanged while the body is kinematic.
        float x = player.transform.position.x, y = player.transform.position.y;
        Host.Hold(KeyCode.D, 10);
        Assert.Equal(new Vector2(x, y), (Vector2)player.transform.position);
        Assert.True(body.isKinematic);

        // F releases the hero: the jump carries on upward past y + 0.5, and the body is no longer
        // kinematic.
        Host.Tap(KeyCode.F);
        Host.Run(10);
        Assert.True(player.transform.position.y > y + 0.5f);
        Assert.False(body.isKinematic);

        // A second guide with the same key destroys itself at once and leaves the hero free.
        var again = Host.Add<Guide>(Make("Guide"), "KeyName", "GuideJump");
        Host.Run(1);
        Assert.True(again == null);
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void MovingPlatformLoopsItsPointsCarryingPlayerAndBodyThenMovesToOne()
    {
        // The hero and the body stand at −2.5 and 2.5 on a 6-wide deck, both at y 1.
        var player = Hero(new Vector3(-2.5f, 1, 0));
        var body = Body(new Vector3(2.5f, 1, 0));
        var foot = Make("Foot", new Vector3(2.5f, 0.5f, 0), parent: body.transform);
        foot.AddComponent<BoxCollider2D>().isTrigger = true;
        // EnemyFoot on the foot trigger lets the platform carry the body.
        Host.Add<EnemyFoot>(foot, "_mainScr", body);
        var deck = Make("Platform", default, "Platform");
        deck.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);
        var route = new[] { Vector3.zero, new Vector3(2, 0, 0), new Vector3(2, 2, 0), new Vector3(5, 5, 0) };
        var points = System.Array.ConvertAll(route, p => Make("Point", p).transform);
        // The deck loops the first three points, (0,0) to (2,0) to (2,2) and back. After 55 steps
        // it is on the last leg, where x equals y, between 0.5 and 1.5.
        var platform = Host.Add<MovingPlatform>(deck, "PatrolSpeed", 0.1f, "MoveOnStart", true, "PatrolPos", points[..3]);
        Host.Run(55);
        Vector3 at = deck.transform.position;
        Assert.InRange(at.x, 0.5f, 1.5f);
        Assert.Equal(at.x, at.y, 0.2f);
        // The exact offsets show that both riders moved with the deck.
        Assert.True(at + new Vector3(-2.5f, 1, 0) == player.transform.position);
        Assert.True(at + new Vector3(2.5f, 1, 0) == body.transform.position);

        // StartMove leaves the loop for (5, 5), and the hero is still carried.
        platform.StartMove(points[3]);
        Host.RunFor(2);
        Assert.Equal(route[3], deck.transform.position);
        Assert.True(route[3] + new Vector3(-2.5f, 1, 0) == player.transform.position);
    }

    [Fact]
    public void BodyLeavingOneOfTwoRestrictedAreasStaysUndyingInTheOther()
    {
        Make("Pause").AddComponent<PauseManagerCustom>();
        // The 4-wide areas at 0 and 3 overlap between 1 and 2, so the body at 1.5 is in both and
        // cannot die.
        Area(Vector3.zero, 4).AddComponent<RestrictedArea>();
        Area(new Vector3(3, 0, 0), 4).AddComponent<RestrictedArea>();
        var body = Body(new Vector3(1.5f, 0, 0));
        Host.Run(2);
        Assert.False(body.CanDead);

        // At 4.5 the body has left the first area (−2 to 2) but is still inside the second (1 to
        // 5). After E it stays enabled with its timer stopped.
        body.transform.position = new Vector3(4.5f, 0, 0);
        Host.Run(2);
        Host.Tap(KeyCode.E);
        Assert.True(body.enabled && body.StopTimer);
    }
}
