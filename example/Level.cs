using UnityEngine;

/// <summary>
/// Builds, as a scene would, the objects the game's scripts look up: "Player", "CameraPlayer",
/// "Pause", ground tagged Platform, checkpoints and a damage zone.
/// </summary>
public static class Level
{
    /// <summary>The hero: body, colliders, sprite, animator, two sounds, foot, takeover sensor.</summary>
    public static PlayerController Player(Vector3 position, int hitPoints = 3)
    {
        var go = new GameObject("Player") { tag = "Player" };
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<CapsuleCollider2D>();
        var shotPos = Child("ShotPos", go, new Vector3(0.6f, 0, 0));
        var helper = Child("Helper", go, Vector3.zero);
        var walk = go.AddComponent<AudioSource>();
        walk.clip = new AudioClip { length = 0.5f };
        var jump = go.AddComponent<AudioSource>();
        jump.clip = new AudioClip { length = 0.3f };
        var player = Host.Add<PlayerController>(go, "Speed", 5f, "JumpForce", 300f, "ShotPos", shotPos.transform,
            "HelperGo", helper, "AUDIO", new[] { walk, jump });
        Host.Add<Health>(go, "HitPoints", hitPoints, "_damageTime", 0.5f, "_coloredTime", 0.2f);

        var foot = Child("Foot", go, new Vector3(0, -0.5f, 0));
        Host.Set(foot.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(0.8f, 0.2f));
        Host.Add<PlayerFoot>(foot, "Player", player);

        var sensor = Child("Sensor", go, Vector3.zero);
        Host.Set(sensor.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(4f, 2f));
        sensor.AddComponent<Animator>();
        var prompt = Child("Prompt", sensor, new Vector3(0, 1, 0));
        prompt.SetActive(false);
        var infection = Host.Add<PlayerInfection>(sensor, "Player", player, "HelperGo", prompt, "_seeLayers", ~0);

        Host.Add<KeyboardController>(go, "PlayerInf", infection);
        go.SetActive(true);
        return player;
    }

    /// <summary>The follow camera the player's scripts find by name.</summary>
    public static PlayerCamera Camera(float minY = -100f) =>
        Host.Add<PlayerCamera>(new GameObject("CameraPlayer"), "Speed", 10f, "MinY", minY);

    /// <summary>The pause object the player's scripts find by name, the player set as in the inspector.</summary>
    public static PauseManagerCustom Pause(PlayerController player) =>
        Host.Add<PauseManagerCustom>(new GameObject("Pause"), "playerGo", player.gameObject);

    /// <summary>Solid ground tagged Platform, its top at y.</summary>
    public static GameObject Ground(float x, float y, float width)
    {
        var go = new GameObject("Ground") { tag = "Platform" };
        go.transform.position = new Vector3(x, y - 0.5f, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, 1f);
        return go;
    }

    /// <summary>The whole start level: ground, player, camera, pause, two checkpoints, a damage zone.</summary>
    public static void Build()
    {
        Ground(10, -1, 40);
        Camera();
        var manager = new GameObject("Checkpoints");
        manager.SetActive(false);
        var points = new Checkpoint[2];
        for (int i = 0; i < points.Length; i++)
        {
            var point = Child("Checkpoint" + i, manager, new Vector3(i * 8, 0, 0));
            Host.Set(point.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(1f, 3f));
            points[i] = Host.Add<Checkpoint>(point, "NumPoint", i);
        }
        Host.Add<CheckpointManager>(manager, "Checkpoints", points);
        var zone = new GameObject("DamageZone");
        zone.transform.position = new Vector3(14, 0, 0);
        Host.Set(zone.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(2f, 3f));
        Host.Add<DamageZone>(zone, "_damage", 1);
        Pause(Player(Vector3.zero));
        manager.SetActive(true);
    }

    private static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }
}
