/*
 * Drives two boss fights through their attack cycles with the builders imported from BossTests:
 * each test makes a hero with 10 hit points, a boss with its projectile prefabs and points, and an
 * arena whose start event calls StartFight. Progress is read from the boss's Animator flags and
 * states. The test then sends the message the boss is waiting for (a shot, EndJump, KogtiShot,
 * SpawnElectricity, BulletShot) and waits for the next phase. Each step relies on the state the
 * previous one left, so the order of calls inside a test matters.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static BossTests;

public class BossCycleTests : EngineTest
{
    /// <summary>The four claw anchors one unit diagonally around a point.</summary>
    static ProjectileSpawnPositions Anchors(Vector3 at)
    {
        var a = new Transform[4];
        // The offsets come from the index bits: i=0 gives (-1,-1), 1 gives (1,-1), 2 gives (-1,1),
        // 3 gives (1,1), matching the down-left, down-right, top-left and top-right fields below.
        for (int i = 0; i < 4; i++) a[i] = Make("Anchor", at + new Vector3(i % 2 * 2 - 1, i / 2 * 2 - 1, 0)).transform;
        return Host.Add<ProjectileSpawnPositions>(Make("Anchors"), "_downLeftPos", a[0], "_downRightPos", a[1], "_topLeftPos", a[2], "_topRightPos", a[3]);
    }

    /// <summary>
    /// Claw volleys are measured as the change in this count, not as an absolute number.
    /// </summary>
    static int Claws => Object.FindObjectsOfType<EnemyBullet>().Length;

    /// <summary>Three homing shots, each sent when the boss asks for it, each landing on the player.</summary>
    static void ThreeHomingShots(Boss boss, string shot, Health player)
    {
        var anim = boss.GetComponent<Animator>();
        // hits runs 1 to 3 against a hero built with 10 hit points, so the waits expect 9, 8, then
        // 7.
        for (int hits = 1; hits <= 3; hits++)
        {
            // Waiting for Attack1 before each message lets the boss reach its shooting phase
            // before the shot is asked for.
            Until(() => anim.GetBool("Attack1"));
            boss.SendMessage(shot);
            Until(() => player.HitPoints == 10 - hits);
        }
    }

    /// <summary>A homing shot sent while the hero is away and an item shares the InfGo tag flies on.</summary>
    static void ShotWithTheHeroAway<T>(Boss boss, string shot, Health player) where T : Component
    {
        // Placed at the origin (default position) with the InfGo tag, present while the hero is
        // switched off.
        Make("Valve", default, "InfGo");
        player.gameObject.SetActive(false);
        boss.SendMessage(shot);
        Host.Run(2);
        // Two frames after the message, the shot found by type must have a negative x velocity,
        // that is, it must be moving left.
        Assert.True(Object.FindObjectOfType<T>().GetComponent<Rigidbody2D>().linearVelocity.x < 0);
    }

    /// <summary>Five claw volleys of two, the sixth call ends the attack.</summary>
    static void ClawVolleys(Boss boss)
    {
        int before = Claws;
        for (int i = 0; i < 6; i++) boss.SendMessage("KogtiShot");
        // Six calls but ten more claws: five volleys of two, and the sixth call adds none.
        Assert.Equal(before + 10, Claws);
    }

    [Fact]
    public void RatFiresThreeHomingShotsThenClawsAndTheSecondRatJumpsTurnsClawsAndLeavesItsBody()
    {
        var player = Hero(new Vector3(-4, 0, 0), 10).GetComponent<Health>();
        var claw = Shot<EnemyBullet>("Claw");
        var rat = Boss<BossRat>(new Vector3(4, 0, 0), "Health", 10, "_timeBtwAttacks", 5, "_rvotaPos", Make("Mouth", new Vector3(3, 0, 0)).transform,
            "_kogtiHor", Anchors(new Vector3(4, 0, 0)), "_rvota", Shot<Rvota>("Rvota", "_speed", 10f, "_damage", 1, "_timeForDestroy", 5f),
            "_claw", claw, "_AS", Sounds(new GameObject("Voice"), 1, 1, 1));
        var anim = rat.GetComponent<Animator>();
        Arena(Vector3.zero, 0.1f, rat.StartFight);

        ThreeHomingShots(rat, "RvotaShot", player);
        Until(() => anim.GetBool("Attack2"));
        ClawVolleys(rat);
        Until(() => anim.GetBool("Attack1"));
        // Ten damage on ten health kills the rat; one second later neither attack flag may still
        // be set.
        Hit(rat, 10);
        Host.RunFor(1);
        Assert.False(anim.GetBool("Attack1") || anim.GetBool("Attack2"));

        // The second rat has 1 health and shares the first rat's claw prefab.
        var second = Boss<BossRatSecond>(new Vector3(4, 4, 0), "Health", 1, "_timeBtwAttacks", 5, "_kogtiHor", Anchors(new Vector3(4, 4, 0)),
            "_claw", claw, "_deadRat", Host.Prefab("DeadRat"), "_waitAttack", true);
        // Wired here so that its death spawns the DeadRat prefab, which is looked up below by its
        // (Clone) name.
        second.OnDeadEvent.AddListener(second.SpawnDeadRat);
        anim = second.GetComponent<Animator>();
        Until(() => anim.GetCurrentAnimatorStateInfo(0).IsName("Attack2"));
        second.SendMessage("EndJump");
        // After EndJump the second rat's sprite must be flipped.
        Assert.True(second.spr.flipX);
        Until(() => anim.GetBool("Attack1"));
        ClawVolleys(second);
        Until(() => anim.GetCurrentAnimatorStateInfo(0).IsName("Attack2-2"));
        // One damage on one health kills it.
        Hit(second, 1);
        Assert.NotNull(GameObject.Find("DeadRat(Clone)"));
        // This reuses the first, already beaten rat and the same hero.
        ShotWithTheHeroAway<Rvota>(rat, "RvotaShot", player);
    }

    [Fact]
    public void ProfessorFiresThreePlasmasThenElectricityBulletsARunAndClawsBelowHalfHealth()
    {
        var player = Hero(new Vector3(-4, 0, 0), 10).GetComponent<Health>();
        var field = Make("Electricity", player.transform.position);
        // The field sits on the hero and stays off until the professor's SpawnElectricity message.
        field.SetActive(false);
        var arms = new Electricity[2];
        for (int i = 0; i < 2; i++)
        {
            // Each arm is a trigger child of the field with a sprite, a DamageZone of 1 and an
            // Electricity script.
            var arm = Trigger("Arm", field.transform.position, field.transform);
            arm.AddComponent<SpriteRenderer>();
            Host.Add<DamageZone>(arm, "_damage", 1);
            arms[i] = arm.AddComponent<Electricity>();
        }
        var electricity = Host.Add<ElectricityMain>(field, "_electricity", arms, "_changeAlphaSpeed", 0.25f, "_rotationSpeed", 180f);
        var prof = Boss<BossProfessor>(new Vector3(4, 0, 0), "Health", 10, "_timeBtwAttacks", 5, "_moveSpeed", 10f, "_electricity", field,
            "_plasma", Shot<Plasma>("Plasma", "_speed", 10f, "_damage", 1, "_timeForDestroy", 5f), "_claw", Shot<EnemyBullet>("Claw"),
            "_bulletsLeft", Host.Prefab("BulletsLeft"), "_bulletsRight", Host.Prefab("BulletsRight"), "_plasmaPos", Make("Gun", new Vector3(3, 0, 0)).transform,
            "_leftPos", Make("Left", new Vector3(-2, 0, 0)).transform, "_rightPos", Make("Right", new Vector3(4, 0, 0)).transform,
            "_bulletsPos", new[] { Make("Muzzle", new Vector3(4, 1, 0)).transform }, "_kogtiHor", Anchors(new Vector3(4, 0, 0)),
            "_AS", Sounds(new GameObject("Voice"), 1, 1, 1));
        var end = Host.Get<UnityEvent>(electricity, "_onEndAttack");
        end.AddListener(prof.OnElectricityEnd);
        int ends = 0;
        // Counts how often the end event fires, alongside the professor's own listener.
        end.AddListener(() => ends++);
        var anim = prof.GetComponent<Animator>();
        Arena(Vector3.zero, 0.1f, prof.StartFight);

        ThreeHomingShots(prof, "PlasmaShot", player);
        Until(() => anim.GetBool("Attack3"));
        prof.SendMessage("SpawnElectricity");
        Host.Run(1);
        // One frame after spawning, the first arm is still fading in and its collider is off, so
        // it cannot hurt yet.
        Assert.True(arms[0].Sprite.color.a < 1 && !arms[0].Collider.enabled);
        Until(() => arms[0].Collider.enabled);
        Assert.True(arms[1].Sprite.color.a >= 1);
        Until(() => ends > 0);
        Host.Run(2);
        // Two frames after the first end the count is still 1, so the event fires once per attack.
        Assert.Equal(1, ends);
        field.SetActive(false);
        // Switching the field off must leave the arm fully transparent, to three decimals.
        Assert.Equal(0f, arms[0].Sprite.color.a, 3);
        // The three shots left the hero at 7, so fewer hit points means an arm also dealt damage.
        Assert.True(player.HitPoints < 7);

        Until(() => anim.GetBool("Attack4"));
        prof.SendMessage("BulletShot", 0);
        Assert.NotNull(GameObject.Find("BulletsLeft(Clone)"));
        // Six damage takes the professor from 10 to 4, below half of its health; the run and the
        // claws are expected after this.
        Hit(prof, 6);
        Until(() => anim.GetBool("Run"));
        Until(() => !anim.GetBool("Run"));
        // The run must end at or past the Left point (x=-2) with the professor facing the other
        // way.
        Assert.True(prof.transform.position.x <= -2 && prof.transform.localScale.x < 0);
        Until(() => anim.GetBool("Attack2"));
        ClawVolleys(prof);
        ShotWithTheHeroAway<Plasma>(prof, "PlasmaShot", player);
    }
}
