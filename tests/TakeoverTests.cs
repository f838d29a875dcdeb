/*
 * Exercises the hero's takeover of enemy bodies and items: seeing a target, pressing E, the
 * animation events that complete the switch, controlling the body, and every way control returns.
 * SeeingHero builds ground, the hero and its camera. Body builds an enemy wired as in a level, and
 * TakeOver runs the whole entry sequence. Tests read the camera's private Target and the prompt
 * object to tell who is in control.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class TakeoverTests : EngineTest
{
    /// <summary>
    /// Set by SeeingHero, which each test calls first.
    /// </summary>
    PlayerController player;
    GameObject prompt;
    PlayerCamera camera;

    // The hero on its own layer, which its sight (_seeLayers) leaves out, as in the game's scenes.
    void SeeingHero()
    {
        Level.Ground(0, -0.5f, 40);
        player = Hero();
        camera = Object.FindObjectOfType<PlayerCamera>();
        foreach (var name in new[] { "Foot", "Sensor" }) GameObject.Find(name).layer = 8;
        var sensor = GameObject.Find("Sensor").GetComponent<PlayerInfection>();
        // ~(1 << 8) is every layer except 8. Without it, the sensor's line could meet the hero's
        // own Foot and Sensor colliders.
        Host.Set(sensor, "_seeLayers", ~(1 << 8));
        prompt = Host.Get<GameObject>(sensor, "HelperGo");
    }

    // A body as a scene holds one: AI on, control off until CompliteInfection, the end event wired to
    // EndInfection, a timer circle, a foot, and a gun in front of its left-facing art (so its shots
    // fly along -right).
    static InfectionGo Body(float x)
    {
        // Built inactive so every component and field is in place before Awake and OnEnable run on
        // activation at the end.
        var go = Make("Enemy", new Vector3(x, 0, 0), "InfGo");
        go.layer = 9;
        go.SetActive(false);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Animator>();
        go.AddComponent<EnemyBasik>();
        var circle = Make("Circle", parent: go.transform);
        circle.SetActive(false);
        // The shot moves at Speed -10, along -right, matching the gun placed 0.8 to the left of
        // the body. Its damage of 1 takes one of the guard's three hit points.
        var shot = Host.Prefab("Shot");
        shot.AddComponent<Rigidbody2D>();
        Host.Set(shot.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(0.2f, 0.2f));
        Host.Add<BulletFC>(shot, "Speed", -10f, "Damage", 1);
        var controller = Host.Add<EnemyController>(go, "enabled", false, "TimerInf", 100, "Speed", 4, "JumpForce", 300,
            "_canShoot", true, "Bullet", shot, "FirePos", Make("Gun", new Vector3(x - 0.8f, 0, 0), parent: go.transform).transform,
            "_circle", circle.AddComponent<Image>());
        var foot = Make("Foot", new Vector3(x, -0.5f, 0), parent: go.transform);
        Host.Set(foot.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(0.8f, 0.2f));
        Host.Add<EnemyFoot>(foot, "_mainScr", controller);
        var body = Host.Add<InfectionGo>(go, "_canvasCircle", circle, "StartPos", Make("Start").transform);
        // The controller's end event calls EndInfection, so ending control from the controller
        // side goes through the body's own teardown.
        Host.Get<UnityEvent>(controller, "OnEndEvent").AddListener(body.EndInfection);
        go.SetActive(true);
        return body;
    }

    // E near the body, then the animation events of the hero's and the body's takeover clips.
    void TakeOver(InfectionGo body)
    {
        // Two frames let the sensor notice the body before E. The two messages are the ones the
        // hero's and the body's takeover clips send.
        Host.Run(2);
        Host.Tap(KeyCode.E);
        player.SendMessage("StartInf");
        body.SendMessage("CompliteInfection");
    }

    [Fact]
    public void EOnASeenBodyHandsItControlUntilEPutsThePlayerBackAboveIt()
    {
        SeeingHero();
        var body = Body(1.5f);
        var controller = body.GetComponent<EnemyController>();
        var rb = body.GetComponent<Rigidbody2D>();
        var guard = Make("Guard", new Vector3(7, 0, 0));
        guard.AddComponent<BoxCollider2D>();
        var health = Host.Add<Health>(guard, "HitPoints", 3);
        // The guard has three hit points and no detection zones, so only being shot turns it
        // toward the body.
        var enemy = Host.Add<EnemyBasik>(guard, "DetectionZones", new EnemyDetector[0]);
        Host.Run(2);
        Assert.True(prompt.activeSelf);

        Host.Tap(KeyCode.E);
        Assert.True(player.infecting && !body.GetComponent<EnemyBasik>().enabled);
        player.SendMessage("StartInf");
        body.SendMessage("CompliteInfection");
        Assert.True(!player.gameObject.activeSelf && controller.enabled);
        Assert.Same(body.transform, Host.Get<Transform>(camera, "Target"));

        // Ten frames of D move the body past x 2 and turn it about Y (rotation.y near 1 is a 180°
        // turn). The inactive hero follows 0.3 above the body.
        Host.Hold(KeyCode.D, 10);
        Assert.True(body.transform.position.x > 2 && body.transform.rotation.y > 0.99f);
        Assert.True(Vector3.Distance(body.transform.position + new Vector3(0, 0.3f, 0), player.transform.position) < 0.1f);
        // Mouse0 plus the Shot animation message fire from the turned gun. Twenty frames later the
        // guard has lost one hit point and targets the body.
        Host.Hold(KeyCode.Mouse0, 2);
        body.SendMessage("Shot");
        Host.Run(20);
        Assert.True(health.HitPoints == 2 && enemy.Agred && enemy.TargetGo == body.gameObject);
        Assert.InRange(Host.Get<Image>(controller, "_circle").fillAmount, 0.5f, 0.9f);

        // Space gives upward speed above 4 and clears _onEart. Once the velocity is forced
        // downward, the foot trigger sets _onEart again within two frames.
        Host.Tap(KeyCode.Space);
        Host.Run(1);
        Assert.True(rb.linearVelocity.y > 4 && !controller._onEart);
        rb.linearVelocity = new Vector2(0, -6); // falling back onto the ground
        Host.Run(2);
        Assert.True(controller._onEart);

        // E releases the body: the hero reappears 0.5 above it, the body's controller is disabled,
        // its InfGo tag is dropped and the camera follows the hero again.
        Host.Tap(KeyCode.E);
        Assert.True(player.gameObject.activeSelf && !controller.enabled && body.tag == "Untagged");
        Assert.Equal(body.transform.position + new Vector3(0, 0.5f, 0), player.transform.position);
        Assert.Same(player.transform, Host.Get<Transform>(camera, "Target"));
    }

    [Fact]
    public void AfterLeavingOneBodyTheHeroTakesOverASecondBodyOfTheLevel()
    {
        SeeingHero();
        var first = Body(1.5f);
        var second = Body(6f);
        TakeOver(first);
        Host.Tap(KeyCode.E);
        // Placing the hero next to the second body at x 6 and waiting two frames shows the first
        // takeover left nothing that blocks the next.
        player.transform.position = new Vector3(5, 0, 0);
        Host.Run(2);
        Assert.True(prompt.activeSelf);
        Host.Tap(KeyCode.E);
        Assert.True(player.infecting && !second.GetComponent<EnemyBasik>().enabled);
    }

    [Fact]
    public void NoTakeoverWithoutASightLineOrInTheThirdForm()
    {
        SeeingHero();
        var ai = Body(1.5f).GetComponent<EnemyBasik>();
        // A thin wall between the hero and the body blocks the sight line, so no prompt appears
        // and E does nothing.
        var wall = Make("Wall", new Vector3(0.8f, 0, 0));
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 2);
        Host.Run(2);
        Host.Tap(KeyCode.E);
        Assert.False(prompt.activeSelf || player.infecting);

        Object.Destroy(wall);
        // With the wall gone but MutationNum 2, the prompt shows, yet E starts nothing and the AI
        // stays on. Back at 0, the same E works.
        player.MutationNum = 2;
        Host.Run(1);
        Host.Tap(KeyCode.E);
        Assert.True(prompt.activeSelf && !player.infecting && ai.enabled);
        player.MutationNum = 0;
        Host.Tap(KeyCode.E);
        Assert.True(player.infecting && !ai.enabled);
    }

    [Fact]
    public void AKillTriggerEndsTheTakeoverAtOnce()
    {
        SeeingHero();
        var body = Body(1.5f);
        var spikes = Make("Spikes", new Vector3(5, 0, 0));
        spikes.AddComponent<BoxCollider2D>().isTrigger = true;
        spikes.AddComponent<EnemyKillTrigger>();
        TakeOver(body);
        // Moving the controlled body onto the kill trigger ends control within one frame, with the
        // hero placed 0.5 above that point.
        body.transform.position = new Vector3(5, 0, 0);
        Host.Run(1);
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(new Vector3(5, 0.5f, 0), player.transform.position);
    }

    [Fact]
    public void ADeadBodyKeepsThePlayerUntilRespawnPutsTheBodyBackAtItsStartUnderItsAI()
    {
        SeeingHero();
        var body = Body(-1.5f);
        var health = Host.Add<Health>(body.gameObject, "HitPoints", 1);
        Host.Get<UnityEvent>(health, "_onDeadEvent").AddListener(body.Dead);
        TakeOver(body);
        // Walking left moves the body off its start, so the respawn check can see it return to x
        // -1.5.
        Host.Hold(KeyCode.A, 10);
        // Death sets Dead to a nonzero value, hides the timer circle (child 0, created first in
        // Body) and keeps the hero inactive. Respawn restores the hero, the AI, Dead 0, the start
        // position and the camera.
        health.ApplyDamage(1);
        var anim = body.GetComponent<Animator>();
        Assert.InRange(anim.GetInteger("Dead"), 1, 99);
        Assert.False(player.gameObject.activeSelf || body.GetComponent<EnemyController>().enabled || body.transform.GetChild(0).gameObject.activeSelf);
        body.SendMessage("Respawn");
        Assert.True(player.gameObject.activeSelf && body.GetComponent<EnemyBasik>().enabled && anim.GetInteger("Dead") == 0);
        Assert.Equal(new Vector3(-1.5f, 0, 0), body.transform.position);
        Assert.Same(player.transform, Host.Get<Transform>(camera, "Target"));
    }

    [Fact]
    public void EOnAnItemEntersItWithoutSightAndEAgainLeavesItThroughOnEndInfection()
    {
        SeeingHero();
        var item = Make("Valve", new Vector3(1.5f, 0, 0), "InfGo");
        item.layer = 8; // off the sensor's sight layers, so the line to it meets nothing
        item.AddComponent<BoxCollider2D>();
        var anim = item.AddComponent<Animator>();
        // Three listeners on the item's end event reactivate the hero, call EndInf and count the
        // calls.
        var end = Host.Get<UnityEvent>(item.AddComponent<InfectionItem>(), "OnEndInfection");
        end.AddListener(() => player.gameObject.SetActive(true));
        end.AddListener(player.EndInf);
        int ends = 0;
        end.AddListener(() => ends++);
        Host.Run(2);
        Assert.True(prompt.activeSelf);

        // E sets Vselenie on the item's animator, and StartInf hides the hero and hands the camera
        // to the item. The second E sets Dead, clears Vselenie and brings the hero back. A later E
        // from x -9 leaves the count at 1.
        Host.Tap(KeyCode.E);
        Assert.True(player.infecting && anim.GetBool("Vselenie") && !anim.GetBool("Dead"));
        player.SendMessage("StartInf");
        Assert.False(player.gameObject.activeSelf);
        Assert.Same(item.transform, Host.Get<Transform>(camera, "Target"));
        Host.Tap(KeyCode.E);
        Assert.True(player.gameObject.activeSelf && anim.GetBool("Dead") && !anim.GetBool("Vselenie"));
        Assert.Same(player.transform, Host.Get<Transform>(camera, "Target"));
        player.transform.position = new Vector3(-9, 0, 0);
        Host.Tap(KeyCode.E);
        Assert.Equal(1, ends);
    }
}
