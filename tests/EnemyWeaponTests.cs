/*
 * Checks enemy bullets, the turret and the claw by building each in code and stepping the engine.
 * The tests then read hit points, animator states, spawned clones and velocities. Bodies the
 * player can take over are built inactive with their controller off. Each bullet is a fresh
 * instance of a prefab set up with the chosen death type.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyWeaponTests : EngineTest
{
    /// <summary>A body the player can take over, tagged InfGo, its controller off until taken.</summary>
    private static InfectionGo Body(float x, bool infected = false)
    {
        var go = Make("Body", new Vector3(x, 0, 0), "InfGo");
        // The body is built inactive so InfectionGo wakes with _isInfected already set.
        go.SetActive(false);
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        Host.Add<Health>(go, "HitPoints", 3);
        go.AddComponent<EnemyBasik>();
        Host.Add<EnemyController>(go, "enabled", false);
        var body = go.AddComponent<InfectionGo>();
        body._isInfected = infected;
        go.SetActive(true);
        return body;
    }

    /// <summary>
    /// The bullet has speed 10 and damage 1. Unrotated, the tests expect it to travel toward +x,
    /// and a 180° turn about Y sends it the other way.
    /// </summary>
    private static GameObject Shot(float x, Bullet.DeathTypes type = Bullet.DeathTypes.Default, GameObject left = null)
    {
        var prefab = Host.Prefab("Shot");
        prefab.AddComponent<Animator>();
        prefab.AddComponent<Rigidbody2D>();
        Host.Set(prefab.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(0.2f, 0.2f));
        Host.Add<EnemyBullet>(prefab, "Damage", 1, "Speed", 10f, "DeathType", type, "DeathPrefub", left);
        return Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity);
    }

    private static int Hp(Component c) => c.GetComponent<Health>().HitPoints;

    [Fact]
    public void EnemyBulletHurtsThePlayerAndAnInfectedBodyAndPassesAnUninfectedOne()
    {
        var player = Hero(Vector3.zero);
        var passed = Body(5);
        var infected = Body(10, true);
        // A valve tagged InfGo, with only a collider, sits between the two bodies on the first
        // bullet's path.
        Make("Valve", new Vector3(7, 0, 0), "InfGo").AddComponent<BoxCollider2D>();
        var atBodies = Shot(3);
        var atPlayer = Shot(-3);
        Host.Run(40);
        Assert.True(atBodies == null && atPlayer == null);
        // The bullet passes the uninfected body at 5 and the valve at 7, then hits the infected
        // body at 10, taking it from 3 hit points to 2.
        Assert.Equal((3, 2), (Hp(passed), Hp(infected)));
        Assert.True(Hp(player) < 3); // its box and its capsule each meet the bullet, as in the engine
    }

    [Fact]
    public void BulletEndingInAnimationStopsAndPlaysDeathOneEndingInAPrefabLeavesIt()
    {
        Hero(Vector3.zero);
        var blot = Host.Prefab("Blot");
        var stopped = Shot(-3, Bullet.DeathTypes.Animation);
        // Turned 180° about Y, this bullet flies from 3 toward the hero at 0. Its blot is expected
        // between 0.5 and 1, near where it struck.
        var replaced = Shot(3, Bullet.DeathTypes.Prefub, blot);
        replaced.transform.rotation = Quaternion.Euler(0, 180, 0);
        Host.Run(40);
        var bullet = stopped.GetComponent<EnemyBullet>();
        // An Animation death keeps the object but disables the script and zeroes the velocity.
        Assert.True(stopped && !bullet.enabled && bullet.rb.linearVelocity == Vector2.zero);
        Assert.True(stopped.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Death"));
        Assert.True(replaced == null);
        Assert.InRange(GameObject.Find("Blot(Clone)").transform.position.x, 0.5f, 1f);
    }

    [Fact]
    public void TurretSweepsAimsWithinItsLimitAtAPlayerBelowInRangeAndFiresAtItsRate()
    {
        // The hero at (1, 7) is above the turret at (0, 5). Turning the turret −90° about z points
        // its +x down and carries the fire point from (1, 5) to (0, 4).
        var player = Hero(new Vector3(1, 7, 0));
        var turret = Make("Turret", new Vector3(0, 5, 0));
        var firePoint = Make("FirePoint", new Vector3(1, 5, 0), parent: turret.transform);
        turret.transform.rotation = Quaternion.Euler(0, 0, -90);
        var shot = Host.Prefab("Shot");
        shot.AddComponent<Rigidbody2D>();
        Host.Add<Turret2D>(turret, "fireRate", 2f, "bulletPrefab", shot, "firePoint", firePoint.transform,
            "shootSound", new AudioClip { length = 0.1f });
        var sound = turret.GetComponent<AudioSource>();
        Rigidbody2D[] Shots() => Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.name == "Shot(Clone)").ToArray();
        // Signed angle from the resting −90°, so 0 means straight down.
        float Aim() => Mathf.DeltaAngle(-90, turret.transform.eulerAngles.z);

        float low = 0, high = 0;
        // The hero waits 60 steps above the turret, then 60 steps far off at (20, 0), and neither
        // position draws a shot while the aim sweeps.
        foreach (var away in new[] { new Vector3(1, 7, 0), new Vector3(20, 0, 0) })
        {
            player.transform.position = away;
            for (int i = 0; i < 60; i++, Host.Run(1))
                (low, high) = (System.Math.Min(low, Aim()), System.Math.Max(high, Aim()));
            Assert.False(sound.isPlaying || Shots().Any());
        }
        // The sweep stays inside ±30° of rest and spans more than 20°.
        Assert.True(low > -30.01f && high < 30.01f && high - low > 20);

        // (5, 4) is below the turret and in range, so the first shot and its sound come in the
        // very next step.
        player.transform.position = new Vector3(5, 4, 0);
        Host.Run(1);
        Assert.True(sound.isPlaying && Shots().Length == 1);
        // Thirty-nine steps later there is a second shot. The aim offset is then about 45°,
        // putting the barrel near −45°, so the last shot moves down and right.
        Host.Run(39);
        Assert.Equal(2, Shots().Length);
        Assert.InRange(Aim(), 44f, 45f);
        var aimed = Shots().Last().linearVelocity;
        Assert.True(aimed.x > 5 && aimed.y < -5);
    }

    [Fact]
    public void ClawBreaksADestructibleWallIntoPiecesAndKillsABody()
    {
        Hero(new Vector3(30, 0, 0));
        // The wall is tagged DesWall, and its pieces prefab is placed at (0, 1).
        var wall = Make("Wall", Vector3.zero, "DesWall");
        wall.AddComponent<BoxCollider2D>();
        Host.Add<DestroyingGo>(wall, "KuskiGo", Host.Prefab("Pieces"), "Pos4Kuski", Make("PiecesPos", new Vector3(0, 1, 0)).transform);
        var body = Body(1.5f);
        var claw = Make("Claw", new Vector3(1, 0, 0));
        claw.SetActive(false);
        // A 3-wide claw centred at 1 covers −0.5 to 2.5, reaching the wall at 0 and the body at
        // 1.5 at once.
        Host.Set(claw.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(3f, 1f));
        claw.AddComponent<PlayerClaw>();
        Make("Valve", new Vector3(1, 0, 0), "InfGo").AddComponent<BoxCollider2D>();
        Host.Run(2);

        // Enabled after everything has woken, the claw destroys the wall and leaves the pieces at
        // (0, 1). The body plays DieFromBullet, has InfectionGo and EnemyBasik turned off and
        // loses its InfGo tag.
        claw.SetActive(true);
        Host.Run(2);
        Assert.True(wall == null);
        Assert.Equal(new Vector3(0, 1, 0), GameObject.Find("Pieces(Clone)").transform.position);
        Assert.True(body.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DieFromBullet"));
        Assert.False(body.enabled || body.GetComponent<EnemyBasik>().enabled || body.CompareTag("InfGo"));
    }
}
