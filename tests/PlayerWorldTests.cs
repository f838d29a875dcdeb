/*
 * Puts the hero against the world: Sliz surfaces that hold it in place, zones and a laser that
 * hurt, and death. Trigger objects come from the shared helpers, and each test steps before
 * asserting.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class PlayerWorldTests : EngineTest
{
    [Fact]
    public void SlimeHoldsTheFirstFormByItsSlizFootUntilItLeaves()
    {
        var player = Hero();
        var body = player.GetComponent<Rigidbody2D>();
        var sprite = player.GetComponent<SpriteRenderer>();
        // SlizFoot sits 0.5 above the hero, so it reaches the ceiling trigger at y 1 while the
        // hero stands at the origin.
        Make("SlizFoot", new Vector3(0, 0.5f, 0), parent: player.transform).AddComponent<BoxCollider2D>();
        Host.Add<Sliz>(Trigger("Ceiling", new Vector3(0, 1, 0)), "_planeType", Sliz.PlaneType.Top);
        Host.Add<Sliz>(Trigger("Wall", new Vector3(10, 1, 0)), "_planeType", Sliz.PlaneType.Left);
        Host.Run(2);
        // Held by the Top surface, Y is frozen and the sprite is flipped; walking 20 steps right
        // leaves the trigger and restores FreezeRotation and the normal sprite.
        Assert.Equal(RigidbodyConstraints2D.FreezePositionY, body.constraints);
        Assert.True(sprite.flipY);

        Host.Hold(KeyCode.D, 20);
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, body.constraints);
        Assert.False(sprite.flipY);

        // The Left surface at x 10 freezes X instead of Y.
        player.transform.position = new Vector3(10, 0, 0);
        Host.Run(2);
        Assert.Equal(RigidbodyConstraints2D.FreezePositionX, body.constraints);

        // With MutationNum 1, the same ceiling no longer holds the hero.
        player.MutationNum = 1;
        player.transform.position = Vector3.zero;
        Host.Run(2);
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, body.constraints);
        Assert.False(sprite.flipY);
    }

    [Fact]
    public void DamageZoneHurtsEveryDamageTimeAndTheHeroDiesOnce()
    {
        var player = Hero();
        var health = player.GetComponent<Health>();
        // Green as the damage colour lets the test see both the flash and its end.
        Host.Set(health, "_damageColor", Color.green);
        Make("Progress").AddComponent<SteamProgressManager>();
        var icons = new[] { Make("HP1"), Make("HP2"), Make("HP3") };
        var ui = Host.Add<HealthUI>(Make("HealthUI"), "HP", icons);
        Host.Get<UnityEvent>(health, "_onDamageEvent").AddListener(ui.ChangeHealthValue);
        Host.Get<UnityEvent>(health, "_onDeadEvent").AddListener(player.Die);
        // The zone at x 6 is out of reach until the hero is moved onto it.
        Host.Add<DamageZone>(Trigger("DamageZone", new Vector3(6, 0, 0)), "_damage", 1);
        Host.Run(2);

        player.transform.position = new Vector3(6, 0, 0);
        Host.Run(1);
        // The hero starts with 3 hit points: one hit leaves 2, flashes green and hides the third
        // icon.
        Assert.Equal(2, health.HitPoints);
        Assert.Equal(Color.green, player.GetComponent<SpriteRenderer>().color);
        Assert.True(icons[1].activeSelf && !icons[2].activeSelf);
        // By 0.3 s the colour is white again with no second hit; by 0.6 s the zone has hit again,
        // leaving 1.
        Host.RunFor(0.3f);
        Assert.Equal(2, health.HitPoints);
        Assert.Equal(Color.white, player.GetComponent<SpriteRenderer>().color);
        Host.RunFor(0.3f);
        Assert.Equal(1, health.HitPoints);
        Assert.False(icons[1].activeSelf);

        // Whichever hit empties the health, the hero ends at 0 with Life false, its body not
        // simulated and its box off, and Progress_Death is 1, so the death is counted only once.
        Host.RunFor(1f);
        health.ApplyDamage(1);
        Host.Run(2);
        Assert.Equal(0, health.HitPoints);
        Assert.False(player.Life);
        Assert.False(player.GetComponent<Rigidbody2D>().simulated || player.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Progress_Death"));
    }

    [Fact]
    public void ShootZoneHurtsOnlyWhileInsideAndTheLaserHurtsWhatItReaches()
    {
        var player = Hero();
        var health = player.GetComponent<Health>();
        // DamageToPlayer hurts only while the hero is inside this zone at x 6.
        var zone = Host.Add<ShootZone>(Trigger("ShootZone", new Vector3(6, 0, 0)), "_damage", 1);
        // The crate stands between From (0,5) and To (9,5); its default 1x1 box has its left face
        // at x 2.5, which is where the laser's middle point is expected.
        var crate = Make("Crate", new Vector3(3, 5, 0));
        crate.AddComponent<BoxCollider2D>();
        var crateHealth = Host.Add<Health>(crate, "HitPoints", 5);
        var points = new[] { Make("From", new Vector3(0, 5, 0)), Make("Hit"), Make("To", new Vector3(9, 5, 0)) };
        var laser = Make("Laser").AddComponent<LineRenderer>();
        Host.Add<Laser>(laser.gameObject, "points", new[] { points[0].transform, points[1].transform, points[2].transform },
            "pos3", points[2].transform, "_damage", 1);
        Host.Run(2);
        zone.DamageToPlayer();
        Assert.Equal(3, health.HitPoints);
        Assert.Equal(3, laser.positionCount);
        Assert.True(new Vector3(2.5f, 5, 0) == laser.GetPosition(1));
        // The test expects the crate at 3 of its 5 hit points after the two steps.
        Assert.Equal(3, crateHealth.HitPoints);
        // Once the crate is moved out of the line, the middle point falls back to To.
        crate.transform.position = new Vector3(3, -5, 0);
        Host.Run(1);
        Assert.True(points[2].transform.position == laser.GetPosition(1));

        player.transform.position = new Vector3(6, 0, 0);
        Host.Run(2);
        zone.DamageToPlayer();
        Assert.Equal(2, health.HitPoints);
        player.transform.position = Vector3.zero;
        Host.Run(1);
        zone.DamageToPlayer();
        Assert.Equal(2, health.HitPoints);
    }
}
