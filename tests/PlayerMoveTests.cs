/*
 * Checks the hero's walking, turning, jumping, web shot and Q mutation on a ground strip. Grounded
 * builds the ground, makes the hero and steps twice so it is standing before any input. The
 * shooting and mutation tests add their prefab and components by name, then drive the hero with
 * keys, by setting MutationNum and by sending Fire directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerMoveTests : EngineTest
{
    /// <summary>The hero standing on the ground.</summary>
    static PlayerController Grounded()
    {
        Level.Ground(0, -0.5f, 40);
        var player = Hero();
        Host.Run(2);
        return player;
    }

    /// <summary>
    /// Reads the current state of Animator layer 0 by name.
    /// </summary>
    static bool Plays(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    [Fact]
    public void DThenAWalksAndTurnsEachWayAndSpaceJumpsOnlyFromAPlatform()
    {
        var player = Grounded();
        var body = player.GetComponent<Rigidbody2D>();
        var sounds = player.GetComponents<AudioSource>();

        // Holding D walks right with the walk state and sounds[0] playing, and rotation.y stays 0
        // while facing right.
        Host.Hold(KeyCode.D, 10);
        Assert.True(player.transform.position.x > 0.5f && Plays(player, "walk") && sounds[0].isPlaying);
        Assert.Equal(0f, player.transform.rotation.y);
        // Holding A walks left and turns the hero: a quaternion y near 1 is a half turn about Y.
        // One tap of D turns it straight back.
        Host.Hold(KeyCode.A, 20);
        Assert.True(player.transform.position.x < 0 && player.transform.rotation.y > 0.99f);
        Host.Tap(KeyCode.D);
        Assert.Equal(0f, player.transform.rotation.y);
        Host.Run(1);
        Assert.True(Plays(player, "Stay") && !sounds[0].isPlaying);

        // Space from the ground gives an upward speed over 4, the jump state and sounds[1].
        Host.Tap(KeyCode.Space);
        Host.Run(1);
        Assert.True(body.linearVelocity.y > 4 && Plays(player, "jump") && sounds[1].isPlaying);
        body.linearVelocity = Vector2.zero; // the top of the jump
        // At the top of the jump a second Space does nothing; only after falling back onto the
        // ground does Space jump again.
        Host.Tap(KeyCode.Space);
        Host.Run(1);
        Assert.Equal(0f, body.linearVelocity.y);
        body.linearVelocity = new Vector2(0, -6); // falling back onto the ground
        Host.Run(3);
        Host.Tap(KeyCode.Space);
        Host.Run(1);
        Assert.True(body.linearVelocity.y > 4);
    }

    [Fact]
    public void Form1ShootsAWebThatFreezesTheEnemyItReachesForTimerFreezStepsAndStopsOnAWall()
    {
        var player = Grounded();
        var web = Host.Prefab("Web");
        web.AddComponent<Rigidbody2D>();
        Host.Set(web.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(0.8f, 0.2f));
        Host.Add<Pautina>(web, "_speed", 10f);
        Host.Set(player, "BulletGo", web);
        var enemy = Make("Enemy", new Vector3(3, 0, 0));
        enemy.layer = 9;
        enemy.SetActive(false);
        enemy.AddComponent<Rigidbody2D>().linearVelocity = new Vector2(-1, 0);
        enemy.AddComponent<BoxCollider2D>();
        enemy.AddComponent<Animator>();
        var ai = enemy.AddComponent<EnemyBasik>();
        var caught = Make("Pautinka", parent: enemy.transform);
        caught.SetActive(false);
        var freez = Make("Freez", new Vector3(3, 0, 0), parent: enemy.transform);
        Host.Set(freez.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(0.5f, 0.5f));
        Host.Add<FreezGo>(freez, "TimerFreez", 10, "Pautinka", caught);
        enemy.SetActive(true);

        // In the starting form Mouse0 does not shoot; form 2 plays the shoot state but Fire spawns
        // no web, and only form 1 spawns one.
        Host.Tap(KeyCode.Mouse0);
        Assert.False(Plays(player, "shoot"));
        player.MutationNum = 2;
        Host.Tap(KeyCode.Mouse0);
        Assert.True(Plays(player, "shoot"));
        player.SendMessage("Fire");
        Assert.Null(Object.FindObjectOfType<Pautina>());

        player.MutationNum = 1;
        Host.Tap(KeyCode.Mouse0);
        // While shooting, holding D does not move the hero.
        Host.Hold(KeyCode.D, 5);
        Assert.True(Plays(player, "shoot") && player.transform.position.x == 0);
        // Fire spawns the BulletGo web; within 12 steps it reaches the enemy's Freez trigger,
        // which disables EnemyBasik, shows Pautinka, plays Freez and stops the enemy.
        player.SendMessage("Fire");
        Host.Run(12);
        Assert.True(!ai.enabled && caught.activeSelf && Plays(ai, "Freez"));
        Assert.Equal(0f, enemy.GetComponent<Rigidbody2D>().linearVelocity.x);
        // TimerFreez is 10, and ten more steps bring the AI back and hide Pautinka.
        Host.Run(10);
        Assert.True(ai.enabled && !caught.activeSelf);

        // Tapping A faces the hero left and zeroing its velocity stops the step, so the next web
        // flies left toward the wall at x -3 and is gone within ten more steps.
        Make("Wall", new Vector3(-3, 0, 0)).AddComponent<BoxCollider2D>();
        Host.Tap(KeyCode.A);
        player.GetComponent<Rigidbody2D>().linearVelocity = Vector2.zero;
        Host.Tap(KeyCode.Mouse0);
        player.SendMessage("Fire");
        var shot = Object.FindObjectOfType<Pautina>();
        Host.Run(5);
        Assert.True(shot.transform.position.x < -1);
        Host.Run(10);
        Assert.True(shot == null);
    }

    static (MutationPresset[], GameObject) Mutable(PlayerController player)
    {
        // Kokon starts inactive under the hero, and the presets grow with i so each form's sizes
        // differ and the asserts can tell them apart.
        var cocoon = Make("Kokon", parent: player.transform);
        cocoon.AddComponent<Animator>();
        cocoon.SetActive(false);
        var presets = Enumerable.Range(0, 3).Select(i => Host.Set(ScriptableObject.CreateInstance<MutationPresset>(),
            "Anim", new RuntimeAnimatorController(), "Size", new Vector3(1 + i, 1 + i, 1), "SizeCollider", new Vector2(1, 1 + i),
            "SizeFeet", new Vector2(0.5f + i, 0.2f), "SizeCapsule", new Vector2(1, 2 + i))).ToArray();
        // TimeToMutation of 0.5 s is the cocoon time waited below, and the KeyboardController is
        // pointed at the same PlayerMutation.
        var mutation = Host.Add<PlayerMutation>(player.gameObject, "TimeToMutation", 0.5f, "Kokon", cocoon,
            "Feet", GameObject.Find("Foot").GetComponent<BoxCollider2D>(), "Presset", presets);
        Host.Set(player.GetComponent<KeyboardController>(), "PlayerMut", mutation);
        return (presets, cocoon);
    }

    [Fact]
    public void QCocoonsThePlayerWithoutControlThenGivesItTheNextFormsBodyCyclingOneTwoZero()
    {
        var player = Grounded();
        var (presets, cocoon) = Mutable(player);
        // Starting from form 0, each Q moves on to the next form: 1, 2, then back to 0.
        foreach (var form in new[] { 1, 2, 0 })
        {
            Host.Tap(KeyCode.Q);
            Host.Hold(KeyCode.D, 5);
            // During the cocoon the hero is disabled and D does not move it, but MutationNum
            // already holds the new form.
            Assert.True(cocoon.activeSelf && !player.enabled && player.MutationNum == form && player.transform.position.x == 0);
            // After TimeToMutation the cocoon closes, and the scale, all three collider sizes and
            // the Animator controller come from the new preset.
            Host.RunFor(0.5f);
            Assert.True(!cocoon.activeSelf && player.enabled);
            Assert.Equal(presets[form].Size, player.transform.localScale);
            Assert.Equal((presets[form].SizeCollider, presets[form].SizeFeet, presets[form].SizeCapsule),
                (player.GetComponent<BoxCollider2D>().size, GameObject.Find("Foot").GetComponent<BoxCollider2D>().size, player.GetComponent<CapsuleCollider2D>().size));
            Assert.Same(presets[form].Anim, player.GetComponent<Animator>().runtimeAnimatorController);
        }
        Host.Hold(KeyCode.D, 5);
        Assert.True(player.transform.position.x > 0);
    }
}
