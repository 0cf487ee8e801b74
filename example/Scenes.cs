// The editor's part: the Menu and Level scenes, and the objects in them, built in code and linked as the
// inspector would link them. The tests build their scenes from the same pieces.
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>What the Level scene holds, for the player's commands and the screen.</summary>
public class Level
{
    public PureScriptLevelGenerator generator;
    public GameObject spider;
    /// <summary>
    /// A bare InputAction whose value Program sets through UnityHost.SetValue rather than through a
    /// device.
    /// </summary>
    public InputAction zoom;
    public Cinemachine3rdPersonFollow cameraBody;
    /// <summary>
    /// Soldier first, then officer; the checker receives the same order.
    /// </summary>
    public EnemyHealth[] enemies;
    public PickupHintUI hint;
    public GeneUIManager geneUI;
    public GenePanelUI genePanel;
    public GeneBuildUI hud;
    public EnemyListChecker checker;
}

public static class Scenes
{
    /// <summary>
    /// Masks elsewhere select these layers by bit: 1 &lt;&lt; EnemyLayer is 512 and 1 &lt;&lt;
    /// SpiderLayer is 256, while masks of 1 select only layer 0.
    /// </summary>
    public const int SpiderLayer = 8, EnemyLayer = 9, PickupLayer = 10;

    public static MenuButtons Menu() => new GameObject("Menu").AddComponent<MenuButtons>();

    /// <summary>
    /// The build order is required: the camera and aim come before the spider, the bullet prefab
    /// before the spider and the officer, the spider before Ranged (which needs its transform), and
    /// the spider's GeneController before the UI that links to it.
    /// </summary>
    public static Level Level(bool controllerMode)
    {
        // The fixed seed makes any UnityEngine.Random draws after it repeat from run to run.
        Random.InitState(7);
        var level = new Level();
        level.generator = new GameObject("Level Generator").AddComponent<PureScriptLevelGenerator>();
        level.generator.roomSize = new Vector2Int(16, 16);

        // Camera: fixed above the first room, its screen centre on the floor behind the officer.
        var cam = Camera(new Vector3(7.5f, 12f, -4f), new Vector3(7.5f, 0.5f, 12f));
        level.zoom = new InputAction();
        cam.gameObject.AddComponent<AlienCameraZoom>().zoomAction = InputActionReference.Create(level.zoom);
        level.cameraBody = cam.GetComponent<Cinemachine3rdPersonFollow>();
        // The starting distance is 5; Show prints this value after each command.
        level.cameraBody.CameraDistance = 5f;
        AimIndicator aim = Aim(cam);

        Bullet bullet = BulletPrefab();
        GameObject food = FoodPrefab();
        // The template has a null gene and sits at y -50, away from the room; Show leaves it out
        // because of the null gene.
        GameObject pickupTemplate = Pickup(null, new Vector3(0f, -50f, 0f));
        pickupTemplate.AddComponent<GenePickupPrefab>();

        GeneSO acid = Gene("Acid Gland", GeneType.Combat, GeneSO.GenePerk.AcidSpit);
        GeneSO wall = Gene("Wall Crawler", GeneType.Movement, GeneSO.GenePerk.WallRun);
        GeneSO dash = Gene("Sprint Legs", GeneType.Movement, GeneSO.GenePerk.Dash);
        GeneSO sense = Gene("Prey Sense", GeneType.Utility, GeneSO.GenePerk.SensePrey);
        // Both pickups sit 2 units either side of the spider's start at x 7.5: acid at 5.5, wall
        // at 9.5.
        Pickup(acid, new Vector3(5.5f, 1f, 3f));
        Pickup(wall, new Vector3(9.5f, 1f, 3f));

        level.spider = Spider(new Vector3(7.5f, 1f, 3f), cam.transform, bullet, aim, controllerMode);

        // Prey Sense drops from the soldier, so the officer still stands to be sensed; each enemy drops 3 food,
        // and both together reach Stage2.
        EnemyHealth melee = Enemy("Soldier", new Vector3(13f, 1.5f, 13f), EnemyType.Normal, Table(food, sense));
        // The soldier patrols between (13, 1.5, 13) and (3, 1.5, 13), the height Point gives.
        melee.gameObject.AddComponent<EnemyAI>().patrolPoints = new[] { Point(13f, 13f), Point(3f, 13f) };
        EnemyHealth officer = Enemy("Officer", new Vector3(7.5f, 1.5f, 9f), EnemyType.Officer, Table(food, dash));
        // The chained assignment sets minFood to 3 on two separate tables, one made by each Table
        // call.
        melee.GetComponent<EnemyDropper>().dropTable.minFood = officer.GetComponent<EnemyDropper>().dropTable.minFood = 3;
        // The turn comes before Ranged, so the View Point copies it: its local (0,0,0.6) lands at
        // world (8.1, 1.5, 9), along +X.
        officer.transform.rotation = Quaternion.LookRotation(Vector3.right);
        Ranged(officer.gameObject, level.spider.transform, bullet.gameObject);
        level.enemies = new[] { melee, officer };

        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        var genes = level.spider.GetComponent<GeneController>();
        level.hint = Hint(canvas);
        GeneCardUI card = CardPrefab(canvas);
        level.geneUI = GeneUI(canvas, card);
        level.genePanel = GenePanel(canvas, card, genes);
        level.hud = Ui("HUD", canvas).AddComponent<GeneBuildUI>();
        level.hud.genes = genes;
        level.hud.text = level.hud.gameObject.AddComponent<TMP_Text>();
        level.checker = new GameObject("Enemy List Checker").AddComponent<EnemyListChecker>();
        // The checker gets each enemy's GameObject in the same order as level.enemies.
        level.checker.enemies.AddRange(level.enemies.Select(e => e.gameObject));
        // A plain UI object; Program allows "exit" only while it is active.
        level.checker.endLevelPanel = Ui("End Panel", canvas);
        return level;
    }

    // ================= PIECES =================

    public static Camera Camera(Vector3 position, Vector3 lookAt)
    {
        var cam = new GameObject("Camera", typeof(Camera), typeof(CinemachineVirtualCamera), typeof(Cinemachine3rdPersonFollow));
        cam.transform.position = position;
        // The camera faces the look target: from (7.5,12,-4) toward (7.5,0.5,12) the direction is
        // (0,-11.5,16), about 36 degrees below horizontal.
        cam.transform.rotation = Quaternion.LookRotation(lookAt - position);
        return cam.GetComponent<Camera>();
    }

    public static AimIndicator Aim(Camera cam)
    {
        var aim = new GameObject("Aim Indicator").AddComponent<AimIndicator>();
        aim.cam = cam;
        // A mask of 1 is layer 0 only, so the spider, enemy and pickup layers are never aimed at.
        aim.groundMask = 1;
        return aim;
    }

    public static Bullet BulletPrefab()
    {
        // The bullet gets a trigger sphere scaled to 0.2 on the pickup layer, so
        // Bullet.OnTriggerEnter can see what it touches.
        var bullet = Trigger("Bullet", Vector3.zero, 0.2f).AddComponent<Bullet>();
        UnityHost.MakePrefab(bullet.gameObject);
        return bullet;
    }

    public static GameObject FoodPrefab()
    {
        GameObject food = Trigger("Food", Vector3.zero, 0.5f);
        food.AddComponent<FoodPickup>();
        UnityHost.MakePrefab(food);
        return food;
    }

    public static GameObject Pickup(GeneSO gene, Vector3 position)
    {
        // gene may be null, as for the template in Level.
        GameObject pickup = Trigger("Gene Pickup", position, 1f);
        pickup.AddComponent<GenePickup>().gene = gene;
        return pickup;
    }

    /// <summary>A trigger sphere, on a layer outside the masks that the spider clings to and aims at.</summary>
    static GameObject Trigger(string name, Vector3 position, float size)
    {
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        go.name = name;
        go.layer = PickupLayer;
        go.transform.position = position;
        // Uniform scale: size 0.5 gives (0.5, 0.5, 0.5).
        go.transform.localScale = Vector3.one * size;
        go.GetComponent<Collider>().isTrigger = true;
        return go;
    }

    public static GeneSO Gene(string name, GeneType type, GeneSO.GenePerk perk)
    {
        var gene = ScriptableObject.CreateInstance<GeneSO>();
        // Name and geneName match, and the description is the perk's enum name, such as
        // "AcidSpit"; each gene costs 0.1 hunger.
        gene.name = gene.geneName = name;
        gene.description = perk.ToString();
        gene.type = type;
        gene.perk = perk;
        gene.hungerCost = 0.1f;
        return gene;
    }

    public static EnemyDropTable Table(GameObject food, GeneSO gene)
    {
        var table = ScriptableObject.CreateInstance<EnemyDropTable>();
        table.foodPrefab = food;
        // Chance 1 with a single entry, so possibleGenes holds only the gene passed in.
        table.geneDropChance = 1f;
        table.possibleGenes = new[] { gene };
        return table;
    }

    public static GameObject Spider(Vector3 position, Transform cam, Bullet bullet, AimIndicator aim, bool controllerMode)
    {
        // The Player tag and layer 8 are what Ranged's playerMask of 256 selects.
        var spider = new GameObject("Alien Spider", typeof(Rigidbody), typeof(SphereCollider)) { tag = "Player", layer = SpiderLayer };
        spider.transform.position = position;
        // The ground checker sits at the centre, and the forward checker 0.2 ahead along local z.
        Transform ground = Child(spider, "Ground Checker", Vector3.zero);
        Transform forward = Child(spider, "Forward Checker", new Vector3(0f, 0f, 0.2f));

        var stats = spider.AddComponent<PlayerStats>();
        var health = spider.AddComponent<Health>();
        var hunger = spider.AddComponent<PlayerHunger>();
        var evolution = spider.AddComponent<EvolutionSystem>();
        var genes = spider.AddComponent<GeneController>();
        var degradation = spider.AddComponent<GeneDegradationSystem>();
        var consumer = spider.AddComponent<PlayerFoodConsumer>();
        var sense = spider.AddComponent<SensePreyGene>();
        sense.stats = stats;
        // 512 selects the enemy layer only.
        sense.enemyLayer = 1 << EnemyLayer;
        // Starts disabled; Program's "night" command flips it.
        spider.AddComponent<NightVisionGene>().enabled = false;
        health.stats = stats;
        hunger.genes = genes;
        evolution.genes = genes;
        // GeneController and EvolutionSystem refer to each other, so both links are set here.
        genes.evolution = evolution;
        genes.hunger = hunger;
        genes.stats = stats;
        genes.health = health;
        degradation.hunger = hunger;
        degradation.genes = genes;
        consumer.hunger = hunger;
        consumer.evolution = evolution;

        var dash = spider.AddComponent<AlienSpiderDash>();
        dash.stats = stats;
        var shoot = spider.AddComponent<AlienSpiderShoot>();
        shoot.shootPoint = Child(spider, "Muzzle", new Vector3(0f, 0.3f, 0.6f));
        shoot.bulletPrefab = bullet;
        shoot.aimIndicator = aim;
        shoot.stats = stats;
        shoot.hunger = hunger;
        // Added in both modes, so dash and shoot are wired whichever movement set follows.
        var input = spider.AddComponent<AlienSpiderInput>();
        input.dash = dash;
        input.shot = shoot;

        // Controller mode returns early with AlienSpiderController and AlienInput, so none of the
        // surface, brain or movement parts below are added.
        if (controllerMode)
        {
            var controller = spider.AddComponent<AlienSpiderController>();
            controller.input = spider.AddComponent<AlienInput>();
            controller.groundChecker = ground;
            controller.forwardChecker = forward;
            controller.cameraTransform = cam;
            controller.surfaceMask = 1;
            return spider;
        }

        var surface = spider.AddComponent<AlienSpiderSurface>();
        surface.groundChecker = ground;
        surface.forwardChecker = forward;
        // Layer 0 only, so the spider never clings to enemies, pickups or its own layer.
        surface.surfaceMask = 1;
        surface.stats = stats;
        // The brain holds each part; movement, rotation and jump share one surface, and jump and
        // rotation read the move direction from the same movement.
        var brain = spider.AddComponent<AlienSpiderBrain>();
        brain.input = input;
        brain.surface = surface;
        brain.movement = spider.AddComponent<AlienSpiderMovement>();
        brain.movement.input = input;
        brain.movement.surface = surface;
        brain.movement.stats = stats;
        brain.movement.cameraTransform = cam;
        brain.rotation = spider.AddComponent<AlienSpiderRotation>();
        brain.rotation.surface = surface;
        brain.rotation.movement = brain.movement;
        brain.jump = spider.AddComponent<AlienSpiderJump>();
        brain.jump.input = input;
        brain.jump.surface = surface;
        brain.jump.movement = brain.movement;
        brain.jump.stats = stats;
        brain.stick = spider.AddComponent<AlienSpiderStick>();
        brain.stick.surface = surface;
        return spider;
    }

    public static EnemyHealth Enemy(string name, Vector3 position, EnemyType type, EnemyDropTable table)
    {
        // Enemies use layer 9 with a 1x2x1 box.
        var enemy = new GameObject(name, typeof(BoxCollider), typeof(MeshRenderer)) { layer = EnemyLayer };
        enemy.transform.position = position;
        enemy.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
        var health = enemy.AddComponent<EnemyHealth>();
        var icons = enemy.AddComponent<EnemyHealthIcons>();
        icons.enemyHealth = health;
        // One Image per health point is created from maxHealth at build time, all at 1.5 above the
        // enemy; Show counts the enabled ones.
        icons.healthIcons = Enumerable.Range(0, health.maxHealth)
            .Select(i => Child(enemy, "Health Icon", Vector3.up * 1.5f).gameObject.AddComponent<Image>()).ToArray();
        enemy.AddComponent<EnemyDeath>();
        enemy.AddComponent<EnemyDropper>().dropTable = table;
        enemy.AddComponent<EnemyTag>().type = type;
        enemy.AddComponent<EnemyHighlight>();
        enemy.AddComponent<EnemyVisionTarget>();
        return health;
    }

    public static EnemyAI_Ranged Ranged(GameObject enemy, Transform player, GameObject bullet)
    {
        var ranged = enemy.AddComponent<EnemyAI_Ranged>();
        // The view point is 0.6 ahead and the fire point 0.7 ahead, both in the enemy's facing.
        ranged.viewPoint = Child(enemy, "View Point", new Vector3(0f, 0f, 0.6f));
        ranged.firePoint = Child(enemy, "Fire Point", new Vector3(0f, 0f, 0.7f));
        ranged.player = player;
        // The player mask is 256, the spider layer, and the obstacle mask of 1 is layer 0.
        ranged.playerMask = 1 << SpiderLayer;
        ranged.obstacleMask = 1;
        ranged.bulletPrefab = bullet;
        return ranged;
    }

    public static Transform Point(float x, float z)
    {
        var point = new GameObject("Patrol Point").transform;
        point.position = new Vector3(x, 1.5f, z);
        return point;
    }

    public static Transform Child(GameObject parent, string name, Vector3 localPosition)
    {
        // Parent first, then local position, then the parent's world rotation, so the child's
        // local rotation is identity and its offset follows the parent's facing.
        var child = new GameObject(name).transform;
        child.SetParent(parent.transform);
        child.localPosition = localPosition;
        child.rotation = parent.transform.rotation;
        return child;
    }

    // ================= UI =================

    public static GameObject Ui(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        return go;
    }

    public static PickupHintUI Hint(Transform canvas)
    {
        var hint = Ui("Pickup Hint", canvas).AddComponent<PickupHintUI>();
        // The hint's panel and text are separate objects, so Show can check panel.activeSelf apart
        // from the text.
        hint.panel = Ui("Panel", hint.transform);
        hint.text = Ui("Text", hint.panel.transform).AddComponent<TMP_Text>();
        return hint;
    }

    public static GeneCardUI CardPrefab(Transform canvas)
    {
        var card = Ui("Gene Card", canvas).AddComponent<GeneCardUI>();
        card.icon = Ui("Icon", card.transform).AddComponent<Image>();
        card.title = Ui("Title", card.transform).AddComponent<TMP_Text>();
        card.description = Ui("Description", card.transform).AddComponent<TMP_Text>();
        UnityHost.MakePrefab(card.gameObject);
        return card;
    }

    public static GeneUIManager GeneUI(Transform canvas, GeneCardUI card)
    {
        var dialog = Ui("Confirm Dialog", canvas).AddComponent<ConfirmDialogUI>();
        dialog.text = dialog.gameObject.AddComponent<TMP_Text>();
        // The dialog starts hidden; "yes" and "no" act only once it is shown.
        dialog.gameObject.SetActive(false);

        var geneUI = Ui("Gene UI", canvas).AddComponent<GeneUIManager>();
        geneUI.cardPrefab = card;
        geneUI.panel = Ui("Replace Panel", geneUI.transform);
        // Range(1, 4) yields 1 through 4, giving Slot 1 to Slot 4.
        geneUI.slots = Enumerable.Range(1, 4).Select(i => Ui("Slot " + i, geneUI.panel.transform).AddComponent<GeneSlot>()).ToArray();
        geneUI.newGeneHolder = Ui("New Gene", geneUI.panel.transform).transform;
        geneUI.confirmDialog = dialog;
        geneUI.mutationFX = Ui("Mutation FX", canvas).AddComponent<GeneMutationFX>();
        geneUI.mutationFX.canvasGroup = geneUI.mutationFX.gameObject.AddComponent<CanvasGroup>();
        return geneUI;
    }

    public static GenePanelUI GenePanel(Transform canvas, GeneCardUI card, GeneController genes)
    {
        var panel = Ui("Gene Panel", canvas).AddComponent<GenePanelUI>();
        panel.geneController = genes;
        panel.content = Ui("Content", panel.transform).transform;
        panel.cardPrefab = card;
        // Starts hidden; Program's "panel" command toggles it.
        panel.gameObject.SetActive(false);
        return panel;
    }
}
