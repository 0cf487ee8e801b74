/*
 * Drives enemy scripts through the stub player loop and checks what they do: melee patrol and
 * chase, ranged sight and firing, health limits and death, drops, tints from the spider's genes,
 * and the end of a level. Each test builds its scene through the Scenes helpers and the SceneTest
 * members (Floor, Cube, Spider, Gene), advances it with UnityHost.Frame, and moves the player's
 * transform directly between frames to change what an enemy sees.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// Each call builds a fresh drop table holding a food prefab and only the given genes, so
    /// changing one enemy's table never affects another enemy.
    /// </summary>
    static EnemyHealth Enemy(Vector3 position, EnemyType type = EnemyType.Normal, params GeneSO[] genes)
    {
        EnemyDropTable table = Scenes.Table(Scenes.FoodPrefab(), null);
        table.possibleGenes = genes;
        return Scenes.Enemy(type.ToString(), position, type, table);
    }

    /// <summary>
    /// A bare sphere tagged Player with no Rigidbody, so Physics.Step never moves it and the tests
    /// place it only by setting its position.
    /// </summary>
    static GameObject Player(Vector3 position)
    {
        var player = new GameObject("Player", typeof(SphereCollider)) { tag = "Player", layer = Scenes.SpiderLayer };
        player.transform.position = position;
        return player;
    }

    [Fact]
    public void MeleePatrolsThenChasesForGood()
    {
        Floor();
        GameObject player = Player(new Vector3(-5f, 1f, 5f));
        EnemyHealth enemy = Enemy(new Vector3(5f, 1.5f, 5f));
        // The first point sits 0.2 below the enemy's path at y 0, so the asserts after 20 frames
        // (0.4 s) expect it counted as reached: the enemy is then heading for z -5 and lies
        // between z 3 and 4.5, with x still near 5.
        Transform low = Scenes.Point(5f, 4.8f);
        low.position = new Vector3(5f, 0f, 4.8f);
        enemy.gameObject.AddComponent<EnemyAI>().patrolPoints = new[] { low, Scenes.Point(5f, -5f) };
        UnityHost.Frame(20);
        Assert.InRange(enemy.transform.position.z, 3f, 4.5f);
        Assert.InRange(enemy.transform.position.x, 4.9f, 5.1f);

        // The player now stands about 7 units from the enemy, and the enemy is expected to leave x
        // 5 toward it.
        player.transform.position = new Vector3(0f, 1f, 0f);
        UnityHost.Frame(20);
        Assert.True(enemy.transform.position.x < 4.5f);
        // Moving the player far away again must not stop the chase: x keeps falling by more than
        // 0.5 over another 20 frames.
        player.transform.position = new Vector3(-6f, 1f, 6f);
        float x = enemy.transform.position.x;
        UnityHost.Frame(20);
        Assert.True(enemy.transform.position.x < x - 0.5f);
        // A player high above must not lift the chasing enemy; its height stays near the 1.5 it
        // started at.
        player.transform.position = new Vector3(-6f, 8f, 6f);
        UnityHost.Frame(20);
        Assert.InRange(enemy.transform.position.y, 1.4f, 1.6f);
    }

    [Fact]
    public void MeleeWithoutPointsSwaysInPlace()
    {
        Floor();
        Player(new Vector3(-5f, 1f, -5f));
        EnemyHealth enemy = Enemy(new Vector3(5f, 1.5f, 5f));
        enemy.gameObject.AddComponent<EnemyAI>();
        UnityHost.Frame(20);
        // With no patrol points the enemy only turns: after 20 frames it faces 5 to 31 degrees off
        // forward but has moved less than 0.05.
        Assert.InRange(Vector3.Angle(enemy.transform.forward, Vector3.forward), 5f, 31f);
        Assert.InRange(Vector3.Distance(enemy.transform.position, new Vector3(5f, 1.5f, 5f)), 0f, 0.05f);
    }

    [Fact]
    public void RangedTurnsToAPlayerInSightAndShootsEveryFireRate()
    {
        Floor();
        GameObject player = Player(new Vector3(1f, 1f, 5f));
        EnemyHealth officer = Enemy(new Vector3(0f, 1.5f, 0f), EnemyType.Officer);
        var ranged = Scenes.Ranged(officer.gameObject, player.transform, Scenes.BulletPrefab().gameObject);
        // One frame is enough for the officer to see the player 5 units ahead, enter Attack and
        // fire its first bullet.
        UnityHost.Frame();

        Assert.Equal(EnemyAI_Ranged.State.Attack, ranged.currentState);
        Assert.Single(Object.FindObjectsOfType<Bullet>());
        // Counting from the first shot, 49 frames (0.98 s) bring no second bullet and 51 frames
        // (1.02 s) bring one.
        UnityHost.Frame(49);
        Assert.Single(Object.FindObjectsOfType<Bullet>());
        Assert.True(Vector3.Angle(officer.transform.forward, player.transform.position - officer.transform.position) < 5f);
        UnityHost.Frame(2);
        Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
    }

    [Fact]
    public void RangedSightEndsAtRangeConeAndObstacles()
    {
        Floor();
        // The player starts 12 units straight ahead, which the officer is expected to treat as out
        // of range and stay Idle.
        GameObject player = Player(new Vector3(0f, 1f, 12f));
        EnemyHealth officer = Enemy(new Vector3(0f, 1.5f, 0f), EnemyType.Officer);
        var ranged = Scenes.Ranged(officer.gameObject, player.transform, null);
        UnityHost.Frame();
        Assert.Equal(EnemyAI_Ranged.State.Idle, ranged.currentState);

        // With idle look off, a player 5 to the side and 1 ahead is outside the view cone.
        ranged.enableIdleLook = false;
        player.transform.position = new Vector3(5f, 1f, 1f);
        UnityHost.Frame();
        Assert.Equal(EnemyAI_Ranged.State.Idle, ranged.currentState);

        player.transform.position = new Vector3(0f, 1f, 5f);
        // A cube between officer and player, at half the 5 units' distance, blocks the sight line.
        Cube(0f, 1.5f, 2.5f);
        UnityHost.Frame();
        Assert.Equal(EnemyAI_Ranged.State.Idle, ranged.currentState);

        // With sight still blocked, one patrol point at x -4 makes the officer patrol and leave x
        // 0 toward it within 20 frames.
        ranged.patrolPoints = new[] { Scenes.Point(-4f, 0f) };
        UnityHost.Frame(20);
        Assert.Equal(EnemyAI_Ranged.State.Patrol, ranged.currentState);
        Assert.True(officer.transform.position.x < -0.5f);
    }

    [Fact]
    public void HealthStaysInRangeShowsIconsAndDiesOnce()
    {
        EnemyHealth enemy = Enemy(Vector3.zero);
        var icons = enemy.GetComponent<EnemyHealthIcons>();
        int deaths = 0;
        UnityHost.Frame();
        enemy.OnDeath += () => deaths++;

        // Taking 2 from the starting 5 leaves 3, and exactly three icons stay enabled.
        enemy.TakeDamage(2);
        Assert.Equal(3, enemy.currentHealth);
        Assert.Equal(3, icons.healthIcons.Count(i => i.enabled));
        // Negative damage heals, but not above the 5 it started with.
        enemy.TakeDamage(-9);
        Assert.Equal(5, enemy.currentHealth);
        // Damage beyond zero stops at 0, and a hit on a dead enemy must not raise OnDeath a second
        // time.
        enemy.TakeDamage(9);
        enemy.TakeDamage(1);
        Assert.Equal(0, enemy.currentHealth);
        Assert.Equal(1, deaths);
        // The dead enemy is destroyed by the next frame, so the Unity-style null comparison
        // becomes true.
        UnityHost.Frame();
        Assert.True(enemy == null);
    }

    [Fact]
    public void DeathDropsFoodAndAGeneEvenAfterADropWasTaken()
    {
        // A pickup parked far below the floor carries the gene pickup component with no gene; the
        // Single filters on p.gene leave it out.
        Scenes.Pickup(null, new Vector3(0f, -50f, 0f)).AddComponent<GenePickupPrefab>();
        GeneSO gene = Gene(GeneType.Utility);
        EnemyHealth first = Enemy(new Vector3(0f, 1.5f, 0f), EnemyType.Normal, gene);
        EnemyHealth second = Enemy(new Vector3(5f, 1.5f, 0f), EnemyType.Normal, gene);
        EnemyDropTable table = first.GetComponent<EnemyDropper>().dropTable;
        // Equal minimum and maximum pin the food drop to exactly 2.
        table.minFood = table.maxFood = 2;
        UnityHost.Frame();

        first.TakeDamage(5);
        FoodPickup food = Assert.Single(Object.FindObjectsOfType<FoodPickup>());
        Assert.Equal(2, food.evolutionAmount);
        Assert.Equal(20f, food.hungerRestore);
        GenePickup dropped = Object.FindObjectsOfType<GenePickup>().Single(p => p.gene);
        Assert.Same(gene, dropped.gene);
        UnityHost.Frame();
        // The first gene pickup is taken away before the second death, and the second enemy must
        // still drop its own gene.
        Object.Destroy(dropped.gameObject);
        UnityHost.Frame();

        second.TakeDamage(5);
        Assert.Single(Object.FindObjectsOfType<GenePickup>(), p => p.gene);
        // A third enemy with a gene drop chance of 0 adds no gene pickup, so exactly one stays.
        Enemy(Vector3.zero, EnemyType.Normal, gene).GetComponent<EnemyDropper>().dropTable.geneDropChance = 0f;
        UnityHost.Frame();
        Object.FindObjectsOfType<EnemyHealth>().Single().TakeDamage(5);
        Assert.Single(Object.FindObjectsOfType<GenePickup>(), p => p.gene);
    }

    [Fact]
    public void FoodAmountsCoverMinToMaxInclusive()
    {
        // Forty kills, each followed by destroying the food and a frame that removes it, so Single
        // always finds only the latest drop.
        var amounts = Enumerable.Range(0, 40).Select(i =>
        {
            EnemyHealth enemy = Enemy(Vector3.zero);
            UnityHost.Frame();
            enemy.TakeDamage(5);
            FoodPickup food = Object.FindObjectsOfType<FoodPickup>().Single();
            Object.Destroy(food.gameObject);
            UnityHost.Frame();
            // The field is still readable after Object.Destroy, since the C# object itself lives
            // on.
            return food.evolutionAmount;
        }).Distinct().OrderBy(a => a);
        Assert.Equal(new[] { 1, 2, 3 }, amounts);
    }

    [Fact]
    public void NightVisionAndSensePreyTintEnemies()
    {
        GameObject spider = Spider();
        EnemyHealth soldier = Enemy(new Vector3(3f, 1.5f, 0f)), officer = Enemy(new Vector3(-3f, 1.5f, 0f), EnemyType.Officer);
        Color Tint(EnemyHealth e) => e.GetComponent<Renderer>().material.color;
        var night = spider.GetComponent<NightVisionGene>();
        UnityHost.Frame();

        // Both flags are set, so the gene counts as active and enabled.
        night.active = night.enabled = true;
        UnityHost.Frame();
        Assert.Equal(Color.green, Tint(soldier));
        // Disabling the gene clears the green tint at once, with no frame in between.
        night.enabled = false;
        Assert.Equal(Color.white, Tint(soldier));

        // Sense prey tints only the officer red; the nearby normal enemy keeps white, and moving
        // the officer 30 away clears its tint.
        spider.GetComponent<PlayerStats>().hasSensePrey = true;
        UnityHost.Frame();
        Assert.Equal(Color.red, Tint(officer));
        Assert.Equal(Color.white, Tint(soldier));
        officer.transform.position = new Vector3(-30f, 1.5f, 0f);
        UnityHost.Frame();
        Assert.Equal(Color.white, Tint(officer));
        officer.transform.position = new Vector3(-3f, 1.5f, 0f);
        UnityHost.Frame();
        Assert.Equal(Color.red, Tint(officer));
        spider.GetComponent<PlayerStats>().hasSensePrey = false;
        UnityHost.Frame();
        Assert.Equal(Color.white, Tint(officer));
    }

    [Fact]
    public void LevelEndsOnceEveryListedEnemyIsGone()
    {
        EnemyHealth a = Enemy(Vector3.zero), b = Enemy(new Vector3(3f, 0f, 0f));
        var checker = new GameObject("Checker").AddComponent<EnemyListChecker>();
        checker.enemies.AddRange(new[] { a.gameObject, b.gameObject });
        checker.endLevelPanel = new GameObject("End Panel");
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // The cursor starts locked and hidden so the asserts can see the checker release it.
        UnityHost.Frame();

        a.TakeDamage(5);
        // Two frames after only one listed enemy dies, the end panel is still expected hidden.
        UnityHost.Frame(2);
        Assert.False(checker.endLevelPanel.activeSelf);
        b.TakeDamage(5);
        UnityHost.Frame(2);
        // Once both are gone the panel shows and the cursor is freed and visible.
        Assert.True(checker.endLevelPanel.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        // ExitGame is expected to call Application.Quit, which the host records as QuitRequested.
        checker.ExitGame();
        Assert.True(UnityHost.QuitRequested);
    }
}
