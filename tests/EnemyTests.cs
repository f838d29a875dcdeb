/*
 * Builds enemies, spawners and barrels from components in code, then steps the engine to check how
 * they behave in play. Helpers assemble a ranged enemy the way its scene holds it, with trigger
 * zones whose detectors share one layer mask. Each test moves the hero in and out of those zones,
 * runs a number of steps and checks position, facing, animator state and hit points. Objects whose
 * scripts read their fields on waking are built inactive, so every field is in place first.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class EnemyTests : EngineTest
{
    /// <summary>
    /// A bare transform at (x, 0), used as a patrol or spawn point.
    /// </summary>
    private static Transform Point(float x) => Make("Point", new Vector3(x, 0, 0)).transform;

    /// <summary>A trigger zone child of width w; its detector sees through layers 8 (player) and 6 (walls).</summary>
    private static EnemyDetector Detector(GameObject enemy, float w, params object[] flags)
    {
        // The zone is centred on the enemy, so a detector of width w reaches w/2 to each side: the
        // sight zone of 12 covers x − 6 to x + 6.
        var zone = Make("Zone", enemy.transform.position, parent: enemy.transform);
        Host.Set(zone.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(w, 2f));
        // Host.Add and Host.Set take field names and values in pairs. The mask (1 << 8) | (1 << 6)
        // is 256 + 64 = 320, so a hero moved to layer 0 falls outside it. The caller's flags, such
        // as See or AttackEnter, are set last.
        return Host.Set(Host.Add<EnemyDetector>(zone, "RayPos", enemy.transform, "MainScr", enemy.GetComponent<EnemyBasik>(),
            "SeeLayers", (1 << 8) | (1 << 6)), flags);
    }

    /// <summary>The ranged enemy as its scene (or prefab) holds it: body, sight zone (12 wide), attack zone
    /// (5 wide), fire zone (6 wide), warning popup with its animation's script.</summary>
    private static EnemyRange Ranged(GameObject go, params Transform[] patrol)
    {
        go.layer = 9;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        var fire = Make("Fire", go.transform.position, parent: go.transform);
        var warning = Make("Warning", go.transform.position, parent: go.transform);
        // The popup starts hidden, and the tests read its activeSelf as the sign that the enemy
        // has spotted the hero.
        warning.SetActive(false);
        var enemy = Host.Add<EnemyRange>(go, "Speed", 2f, "PatrolSpeed", 1f, "NeedWait", true, "PatrolPos", patrol);
        // A fire zone 6 wide reaches 3 to each side, which is the distance the walk-up test
        // expects between enemy and hero.
        Host.Set(fire.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(6f, 2f));
        // The 12-wide detector is flagged See and the 5-wide one is flagged for attack enter and
        // exit. A hero 5 away is therefore seen but stays outside the attack zone, which reaches
        // only 2.5.
        Host.Set(enemy, "FireZone", Host.Add<ShootZone>(fire, "_damage", 1), "DetectionZones", new[] {
            Detector(go, 12, "See", true), Detector(go, 5, "AttackEnter", true, "AttackExit", true) });
        Host.Add<EnemyWarning>(warning, "_enemyMain", enemy);
        // The controller on the enemy root holds the popup, and the tests read it back through
        // _warning.
        Host.Add<EnemyWarningController>(go, "_enemy", enemy, "_warning", warning);
        return enemy;
    }

    /// <summary>Builds an enemy inactive, then lets the scene wake it.</summary>
    private static T InScene<T>(float x, System.Func<GameObject, T> build) where T : Component
    {
        var go = Make("Enemy", new Vector3(x, 0, 0));
        // Unity holds back Awake and OnEnable on an inactive object, so the scripts that build
        // adds first run with every field set. Reactivating the object afterwards wakes them.
        go.SetActive(false);
        var enemy = build(go);
        go.SetActive(true);
        return enemy;
    }

    /// <summary>
    /// A 180° turn about Y gives a quaternion y of 1, and no turn gives 0. The tests read the 180°
    /// turn as facing right.
    /// </summary>
    private static bool FacesRight(Component c) => c.transform.rotation.y > 0.9f;

    [Fact]
    public void RangedEnemyPatrolsThenWarnsWalksUpAndShootsThePlayerInItsFireZone()
    {
        // The hero starts at x = 30, far beyond the sight zone, so at first the enemy only
        // patrols.
        var player = Hero(new Vector3(30, 0, 0));
        var enemy = InScene(0, go => Ranged(go, Point(2), Point(-2)));
        var warning = Host.Get<GameObject>(enemy.GetComponent<EnemyWarningController>(), "_warning");
        Host.Run(25);
        // After 25 steps the enemy has left 0 toward the point at +2 and faces right. After 125
        // more it has turned back and is heading left, below 1.9.
        Assert.True(enemy.transform.position.x > 0.3f && FacesRight(enemy));
        Host.Run(125);
        Assert.True(enemy.transform.position.x < 1.9f && !FacesRight(enemy));

        // Placing the hero 5 to the right puts it inside the sight zone (±6) but outside the
        // attack zone (±2.5), so the enemy should stop, warn and wait.
        player.transform.position = enemy.transform.position + new Vector3(5, 0, 0);
        Host.Run(5);
        // x is read a few steps after the hero arrives, and it must not change while the warning
        // plays.
        float x = enemy.transform.position.x;
        Host.Run(30);
        Assert.True(warning.activeSelf && enemy.anim.GetCurrentAnimatorStateInfo(0).IsName("Stay"));
        Assert.Equal(x, enemy.transform.position.x);

        // Calling StartAttakc on the warning lets the enemy go on: it walks up until the hero is
        // at the fire zone's edge, about 3 away, and plays attack.
        warning.SendMessage("StartAttakc");
        Host.Run(100);
        Assert.True(enemy.anim.GetCurrentAnimatorStateInfo(0).IsName("attack") && FacesRight(enemy));
        Assert.InRange(player.transform.position.x - enemy.transform.position.x, 2.9f, 3.1f);

        // FIIIIRE deals the fire zone's damage of 1, which takes the hero from 3 hit points to 2.
        enemy.SendMessage("FIIIIRE");
        Assert.Equal(2, player.GetComponent<Health>().HitPoints);
    }

    [Fact]
    public void DetectorAggroesOnlyOnAClearLineAndTheWarningClearsWhenThePlayerLeaves()
    {
        // The hero at 4 is inside the sight zone, and the wall at 2 on layer 6 stands between it
        // and the enemy.
        var player = Hero(new Vector3(4, 0, 0));
        var enemy = InScene(0, go => Ranged(go));
        var warning = Host.Get<GameObject>(enemy.GetComponent<EnemyWarningController>(), "_warning");
        var wall = Make("Wall", new Vector3(2, 0, 0));
        wall.layer = 6;
        wall.AddComponent<BoxCollider2D>();
        Host.Run(10);
        // With the wall in the way nothing aggroes, so being inside the zone is not enough.
        Assert.False(enemy.Agred || warning.activeSelf);

        // Once the wall is gone, the line is clear and aggro and the warning follow within 3
        // steps.
        wall.SetActive(false);
        Host.Run(3);
        Assert.True(enemy.Agred && warning.activeSelf);

        // x = 20 is beyond the sight zone's reach of 6. Leaving clears aggro, ShotDistance and the
        // popup together.
        player.transform.position = new Vector3(20, 0, 0);
        Host.Run(3);
        Assert.False(enemy.Agred || enemy.ShotDistance || warning.activeSelf);
        // Layer 0 is not in mask 320, so back at x = 4 on a clear line the hero goes unseen.
        player.gameObject.layer = 0;
        player.transform.position = new Vector3(4, 0, 0);
        Host.Run(3);
        Assert.False(enemy.Agred);
    }

    [Fact]
    public void MouseAndProfessorPatrolAndTurnTheProfessorCowersWhileAggroedPatrolMovementWaitsAtEachEnd()
    {
        // The hero starts far outside the professor's 6-wide zone.
        var player = Hero(new Vector3(30, 0, 0));
        var mouse = InScene(0, go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody2D>();
            return Host.Add<EnemyMouse>(go, "PatrolSpeed", 1f, "PatrolPos", new[] { Point(1), Point(-1) });
        });
        var professor = InScene(10, go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody2D>();
            var scr = Host.Add<EnemyProfessor>(go, "PatrolSpeed", 1f, "PatrolPos", new[] { Point(11), Point(9) });
            scr.DetectionZones = new[] { Detector(go, 6, "See", true) };
            return scr;
        });
        var walker = Make("Walker", new Vector3(20, 0, 0));
        var walkerAnim = walker.AddComponent<Animator>();
        var walkerSprite = walker.AddComponent<SpriteRenderer>();
        // The walker moves at speed 2 between 21 and 19 and pauses 0.5 at each end.
        Host.Add<PatrolMovement>(walker, "speed", 2f, "waitTime", 0.5f, "point1", Point(21), "point2", Point(19));
        Host.Run(20);
        // After 20 steps the mouse has moved right, both enemies face right, and the walker heads
        // for 21 with its sprite unflipped.
        Assert.True(mouse.transform.position.x > 0.2f && FacesRight(mouse) && FacesRight(professor));
        Assert.True(walkerAnim.GetBool("isMoving") && !walkerSprite.flipX);
        Host.Run(10);
        // Ten steps later the walker is waiting at an end, so isMoving is off.
        Assert.False(walkerAnim.GetBool("isMoving"));
        Host.Run(45);
        Assert.True(mouse.transform.position.x < 0.9f && !FacesRight(mouse));
        // After the pause the walker heads back left with flipX set and is already below 20.9.
        Assert.True(walkerAnim.GetBool("isMoving") && walkerSprite.flipX && walker.transform.position.x < 20.9f);

        // Placing the hero 2 to the right puts it inside the professor's zone, which reaches 3.
        player.transform.position = professor.transform.position + new Vector3(2, 0, 0);
        Host.Run(3);
        // The professor must hold this x through the scare and after the hero leaves. It moves
        // again only once EndScary is called.
        float x = professor.transform.position.x;
        Host.Run(10);
        Assert.True(professor.anim.GetBool("Scary"));
        player.transform.position = new Vector3(30, 0, 0);
        Host.Run(10);
        Assert.False(professor.anim.GetBool("Scary"));
        Assert.Equal(x, professor.transform.position.x);
        professor.SendMessage("EndScary");
        Host.Run(2);
        Assert.NotEqual(x, professor.transform.position.x);
    }

    [Fact]
    public void SpawnerRespawnsItsEnemyAfterDeathAndBarrelSpawnerKeepsOneBarrelThatFireExplodes()
    {
        // The hero at 3 lies inside the sight zone of an enemy spawned at 0, so each spawn
        // aggroes.
        var player = Hero(new Vector3(3, 0, 0));
        var prefab = Host.Prefab("Enemy");
        // The prefab carries the full ranged enemy with its controller off. Its single hit point
        // runs InfectionGo.Dead on death.
        var ranged = Ranged(prefab);
        Host.Add<EnemyFromSpawner>(prefab, "_enemy", ranged);
        Host.Add<EnemyController>(prefab, "enabled", false);
        Host.Get<UnityEvent>(Host.Add<Health>(prefab, "HitPoints", 1), "_onDeadEvent").AddListener(prefab.AddComponent<InfectionGo>().Dead);
        var spawner = Host.Add<EnemySpawner>(Make("Spawner"), "_enemy", prefab.GetComponent<EnemyFromSpawner>(),
            "_spawnPos", Point(0), "_spawnTimerMax", 50);
        // The end-of-timer event is wired to SpawnEnemy, so each timer that runs out spawns an
        // enemy.
        Host.Get<UnityEvent>(spawner, "EndTimerEvents").AddListener(spawner.SpawnEnemy);
        spawner.Begin();
        Host.Run(60);
        var first = Object.FindObjectOfType<EnemyRange>();
        Assert.True(first.Agred);
        // One point of damage kills the enemy: it disables itself and its Dead parameter becomes
        // nonzero.
        first.GetComponent<Health>().ApplyDamage(1);
        Assert.True(!first.enabled && first.GetComponent<Animator>().GetInteger("Dead") != 0);
        // Forty-five steps after the death there is still one spawner enemy. Ten steps later
        // exactly one enabled ranged enemy exists, it is a new one, and within 5 more steps it
        // aggroes.
        Host.Run(45);
        Assert.Single(Object.FindObjectsOfType<EnemyFromSpawner>());
        Host.Run(10);
        var spawned = Assert.Single(Object.FindObjectsOfType<EnemyRange>(), e => e.enabled);
        Host.Run(5);
        Assert.True(spawned != first && spawned.Agred);
        // A spawner on from the start, with no enemy of its own yet, spawns when its timer ends.
        var onStart = Host.Add<EnemySpawner>(Make("Spawner"), "_enemy", prefab.GetComponent<EnemyFromSpawner>(),
            "_spawnPos", Point(-8), "_spawnTimerMax", 5, "_spawnOnStart", true);
        Host.Get<UnityEvent>(onStart, "EndTimerEvents").AddListener(onStart.SpawnEnemy);
        Host.Run(7);
        // The spawn point at −8 tells this spawn apart from the first spawner's spawns at 0.
        Assert.Contains(Object.FindObjectsOfType<EnemyFromSpawner>(), e => e.transform.position.x == -8);

        var blast = Host.Prefab("Blast");
        var barrelPrefab = Host.Prefab("Barrel");
        barrelPrefab.AddComponent<BoxCollider2D>();
        Host.Add<Barrel>(barrelPrefab, "_explosion", blast);
        // The barrel spawner places barrels at −20. The barrel at 10 is linked to it through
        // Spawner.
        var barrels = Host.Add<BarrelSpawner>(Make("Barrels"), "_barrel", barrelPrefab.GetComponent<Barrel>(), "_spawnPos", Point(-20));
        var placed = Object.Instantiate(barrelPrefab, new Vector3(10, 0, 0), Quaternion.identity);
        placed.GetComponent<Barrel>().Spawner = barrels;
        var fire = Make("FireZone", new Vector3(10, 0, 0));
        // The trigger named FireZone sits on the barrel and stays inactive until the spawn call
        // has been checked.
        fire.SetActive(false);
        fire.AddComponent<BoxCollider2D>().isTrigger = true;
        // While the linked barrel still stands, SpawnBarrel adds no other.
        barrels.SpawnBarrel();
        Host.Run(2);
        Assert.Single(Object.FindObjectsOfType<Barrel>());
        // Enabling the fire trigger over the barrel destroys it, leaves a Blast clone and lets the
        // spawner spawn again.
        fire.SetActive(true);
        Host.Run(2);
        Assert.True(placed == null && GameObject.Find("Blast(Clone)") && barrels.CanSpawn);
        // Two calls in a row still give a single barrel, at −20.
        barrels.SpawnBarrel();
        barrels.SpawnBarrel();
        Host.Run(2);
        Assert.Equal(-20, Assert.Single(Object.FindObjectsOfType<Barrel>()).transform.position.x);
    }
}
