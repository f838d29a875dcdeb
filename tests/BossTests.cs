/*
 * Provides the scene builders the boss tests share (a boss with its hit box, projectile prefabs,
 * audio sources, an arena zone, a hit, a bounded wait) and uses them to test the base Boss, its
 * hit cooldown and the rocket boss. The builders pass field values to Host.Add and Host.Set as
 * alternating name and value pairs. The arena is laid around the object named Player, so a hero
 * must exist before Arena is called. Tests advance the engine with Host.Run and Host.RunFor and
 * assert on state between those steps, so each assertion depends on how many frames or seconds ran
 * before it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class BossTests : EngineTest
{
    /// <summary>A boss as its scene holds it: sprite, animator, body, and a child hit box tagged BossHitBox.</summary>
    internal static T Boss<T>(Vector3 position, params object[] fields) where T : Boss
    {
        var go = Make(typeof(T).Name, position);
        // The object is built inactive, so, as in the engine, the boss's Awake and OnEnable wait
        // until it is switched on below, after its fields and hit box exist.
        go.SetActive(false);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>();
        var boss = Host.Add<T>(go, fields);
        // The hit box is a trigger child at the boss's position whose MainBoss points back at the
        // boss.
        Host.Add<BossHitBox>(Trigger("HitBox", position, go.transform), "MainBoss", boss).tag = "BossHitBox";
        go.SetActive(true);
        return boss;
    }

    /// <summary>A projectile prefab: body, small trigger box, the script with its fields.</summary>
    internal static T Shot<T>(string name, params object[] fields) where T : Component
    {
        var go = Host.Prefab(name);
        go.AddComponent<Rigidbody2D>();
        // The 0.5 by 0.5 trigger box lets the shot register as an entry on whatever it touches
        // rather than as a collision.
        Host.Set(go.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(0.5f, 0.5f));
        return Host.Add<T>(go, fields);
    }

    internal static AudioSource[] Sounds(GameObject go, params float[] lengths) =>
        lengths.Select(length => Host.Set(go.AddComponent<AudioSource>(), "clip", new AudioClip { length = length })).ToArray();

    /// <summary>The arena's zone (BossConf) around the player, its view at camPos, OnStartFight wired to start.</summary>
    internal static BossConf Arena(Vector3 camPos, float wait, UnityAction start)
    {
        var player = GameObject.Find("Player");
        // The zone is a size-3 trigger centred on the hero, so the hero is inside it from the
        // first frame.
        var conf = Host.Add<BossConf>(Trigger("BossZone", player.transform.position, size: 3), "_camera",
            Object.FindObjectOfType<PlayerCamera>(), "_player", player, "_camPos", Make("View", camPos).transform, "_waitTime", wait);
        Host.Get<UnityEvent>(conf, "OnStartFight").AddListener(start);
        return conf;
    }

    /// <summary>A shot carrying DamageToBoss laid on the boss's hit box: it enters, then deals its damage.</summary>
    internal static void Hit(Boss boss, int damage, bool needWait = true)
    {
        var shot = Trigger("Shot", boss.transform.position);
        // The shot is laid straight on the boss. After two frames it has entered the hit box and
        // dealt its damage, and it is destroyed so that later hits start fresh.
        Host.Add<DamageToBoss>(shot, "_damage", damage, "_needWait", needWait);
        Host.Run(2);
        Object.Destroy(shot);
    }

    /// <summary>Runs frames until done holds, ten seconds at most.</summary>
    internal static void Until(System.Func<bool> done)
    {
        // The loop stops after 500 frames at most. The final assert fails the test if done still
        // does not hold.
        for (int i = 0; i < 500 && !done(); i++) Host.Run(1);
        Assert.True(done());
    }

    [Fact]
    public void EnteringTheArenaStartsTheFightAndTheBossIsHurtHealedKilledAndExplodes()
    {
        Hero(Vector3.zero, 10);
        var camera = Object.FindObjectOfType<PlayerCamera>();
        var tracks = Sounds(new GameObject("Music"), 100, 1, 2);
        // Track 0 is the 100-second default music that is already playing. Track 1 is the 1-second
        // boss intro at half volume, and track 2 is the looping 2-second boss music.
        tracks[0].Play();
        tracks[1].volume = tracks[2].volume = 0.5f;
        tracks[2].loop = true;
        var music = Host.Add<BossMusicController>(tracks[0].gameObject, "_defaultMusic", tracks[0], "_bossMusic", tracks[1],
            "_bossMusicLooped", tracks[2], "_rateChange", 0.1f);
        var boss = Boss<Boss>(new Vector3(6, 0, 0), "Health", 2);
        // Two hurt and heal sounds with 1-second clips are added on the boss's own object.
        var sounds = Host.Add<BossSounds>(boss.gameObject, "_audios", Sounds(boss.gameObject, 1, 1));
        boss.OnGetDamageEvent.AddListener(() => sounds.PlayAudio(0));
        boss.OnHealEvent.AddListener(() => sounds.PlayAudio(1));
        var explosion = Host.Add<BossExplosion>(boss.gameObject, "_explosion", Host.Prefab("Explosion"), "_maxExp", 3,
            "_maxTimer", 20, "_distX", 1f, "_distY", 1f);
        Host.Get<UnityEvent>(explosion, "_onEndEvents").AddListener(music.StartDecreaseBoss);
        var bar = new GameObject("BossBar").AddComponent<Slider>();
        Host.Add<BossHealthBar>(bar.gameObject, "_boss", boss, "_ValueChangeSpeed", 0.5f);
        int deaths = 0;
        boss.OnDeadEvent.AddListener(() => deaths++);
        var conf = Arena(new Vector3(6, 2, 0), 0.5f, music.StartIncreaseBoss);
        Host.Get<UnityEvent>(conf, "PreStartFight").AddListener(music.StartDecreaseDefault);

        Host.Run(1);
        // After one frame the hero is already in the zone: the camera is in its Boss state and the
        // zone's collider is switched off.
        Assert.Equal(PlayerCamera.State.Boss, camera._camState);
        Assert.False(conf.GetComponent<BoxCollider2D>().enabled);
        Assert.False(tracks[1].isPlaying);
        // The 0.5-second wait has passed, so the default music is silent and the boss intro has
        // started.
        Host.RunFor(0.52f);
        Assert.Equal(0f, tracks[0].volume);
        Assert.True(tracks[1].isPlaying);
        Host.RunFor(1.1f);
        Assert.Equal(0.5f, tracks[1].volume, 3);
        // The 1-second intro has run out and the looped boss track has taken over.
        Assert.True(!tracks[1].isPlaying && tracks[2].isPlaying);
        Assert.True(Vector2.Distance(camera.transform.position, new Vector2(6, 2)) < 0.01f);

        Hit(boss, 1);
        Assert.Equal(1, boss.Health);
        Assert.True(sounds.GetComponents<AudioSource>()[0].isPlaying);
        Host.Run(1);
        // One frame after the hit the bar is somewhere between the old 2 and the new 1. After a
        // second it settles at 1.
        Assert.InRange(bar.value, 1.01f, 1.99f);
        Host.RunFor(1f);
        Assert.Equal(1f, bar.value, 3);
        // Negative damage heals, from 1 back to 2.
        Hit(boss, -1);
        Assert.Equal(2, boss.Health);
        Assert.True(sounds.GetComponents<AudioSource>()[1].isPlaying);
        // This waits out the hit cooldown before the killing blow.
        Host.RunFor(1f);
        Hit(boss, 2);
        Assert.False(boss.Alive);
        // A further no-wait hit on the dead boss must not raise the death count above one.
        Hit(boss, 1, false);
        Assert.Equal(1, deaths);
        Host.RunFor(1.5f);
        // _maxExp of 3 gives three explosions. Their end event then starts StartDecreaseBoss,
        // which takes both boss tracks to 0.
        Assert.Equal(3, Engine.SceneObjects.Count(go => go.name == "Explosion(Clone)"));
        Assert.Equal(0f, tracks[1].volume + tracks[2].volume);
    }

    [Fact]
    public void ABossHitBlocksEveryChangeForItsCooldownUnlessItNeedsNoWait()
    {
        var boss = Boss<Boss>(Vector3.zero, "Health", 10);
        Hit(boss, 1);
        Hit(boss, 1);
        Hit(boss, -1);
        // 10 - 1 = 9: the second hit and the heal fall inside the first hit's cooldown and are
        // ignored.
        Assert.Equal(9, boss.Health);
        Host.RunFor(0.8f);
        Hit(boss, 1, false);
        Hit(boss, 1, false);
        // Hits that need no wait both count, back to back: 9 - 2 = 7.
        Assert.Equal(7, boss.Health);
    }

    [Fact]
    public void RocketBossFiresAHomingRocketThenRunsLeftAndRightAndShootsWhatItSeesDuringAWait()
    {
        var health = Hero(new Vector3(-4, 0, 0), 10).GetComponent<Health>();
        var fire = Trigger("FireZone", new Vector3(4, 0, 0));
        fire.SetActive(false); // the flame starts off, as in the scene
        Host.Add<Boss1FireZone>(fire, "_range", 3f, "_damage", 1);
        var rocket = Shot<HomingRocket>("Rocket", "_speed", 10f, "_damage", 1, "_timeForDestroy", 5f, "_explosion", Host.Prefab("Boom"));
        // _rightPos and _rocketPos both use the fire zone's transform at (4,0), where the boss
        // starts.
        var boss = Boss<BossRocket>(new Vector3(4, 0, 0), "Health", 10, "_moveSpeed", 10f, "_fireZone", fire, "_attackNum", 2,
            "_leftPos", Make("Left", new Vector3(-2, 0, 0)).transform, "_rightPos", fire.transform, "_rocketPos", fire.transform,
            "_rocket", rocket, "_AS", Sounds(new GameObject("Voice"), 1, 1, 1));
        var eye = Trigger("SeeZone", new Vector3(4, 3, 0), boss.transform);
        Host.Add<Boss1_SeeZone>(eye, "_bossMain", boss);
        var anim = boss.GetComponent<Animator>();
        Arena(Vector3.zero, 0.1f, () => boss.StartWait(1));

        // StartWait(1) holds the boss for one second, so by 1.2 seconds the rocket flag is set.
        Host.RunFor(1.2f);
        Assert.True(anim.GetBool("Rocket"));
        boss.SendMessage("Fire");
        Assert.Equal(BossRocket.State.Idle, boss._state);
        Until(() => health.HitPoints == 9);
        Until(() => boss._state == BossRocket.State.SecondAttack);
        Until(() => boss._state == BossRocket.State.ThirdAttack);
        // The third attack ends the run at the Left point, x=-2 or beyond. A frame later the boss
        // must face left.
        Assert.True(boss.transform.position.x <= -2);
        Host.Run(1);
        Assert.True(boss.transform.localScale.x < 0);
        Until(() => boss._state == BossRocket.State.Idle);
        Assert.True(boss.transform.position.x >= 4 && boss.transform.localScale.x > 0);
        // The hero is moved into the SeeZone above the boss, which must switch the boss to
        // Shooting.
        health.transform.position = eye.transform.position;
        Host.Run(2);
        Assert.Equal(BossRocket.State.Shooting, boss._state);
        // The hero is moved to (2,0): outside the SeeZone and two units from the fire zone at
        // (4,0), within its range of 3.
        health.transform.position = new Vector3(2, 0, 0);
        boss.SendMessage("StopShooting");
        Until(() => anim.GetBool("Rocket"));

        var barrel = Host.Add<Barrel>(Make("Barrel", new Vector3(5, 0, 0)), "_explosion", Host.Prefab("Boom"));
        boss.SendMessage("DeactivateFireZone");
        boss.SendMessage("ActivateFireZone");
        Host.Run(1);
        // The fire zone's damage takes the hero from 9 to 8.
        Assert.Equal(8, health.HitPoints);
        // The barrel, one unit from the fire, is destroyed; a destroyed component compares equal
        // to null. The fire zone must be inactive again afterwards.
        Assert.True(barrel == null && !fire.activeSelf);
    }
}
