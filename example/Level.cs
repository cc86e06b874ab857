// The example level: what a Unity scene would hold for the game, built from the real classes of src/ and the
// stand-in's GameObjects and wired as the scene would wire them. Art and sound are blank placeholders.
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds the whole game scene in its constructor and wires each component's references. The public
/// fields expose the parts that the tests drive and read, and the private templates are the objects
/// that guns and spawners copy.
/// </summary>
public class Level
{
    public GameObject player;
    public ChargeBlast gun;
    /// <summary>
    /// Holds two heads. Powerups and the tower view receive this same array, so its length sets how
    /// many heads exist.
    /// </summary>
    public GameObject[] hydraHeads = new GameObject[2];
    public GameObject enemy;
    public GameObject boss;
    public WinLoseOrBEAM gameManager;
    public ModeCheck hud;
    /// <summary>
    /// Handed to the tower view together with cutsceneCamera. The tests expect the two cameras to
    /// swap while the boss intro runs and to swap back afterwards.
    /// </summary>
    public Camera mainCamera;
    public Camera cutsceneCamera;

    /// <summary>
    /// A single sprite object is shared by every renderer and image that needs one, so the HUD can
    /// tell it apart from the invincible sprite.
    /// </summary>
    readonly Sprite blank = new Sprite();
    /// <summary>
    /// The parent of every template. It is switched off right after it is made, so templates under
    /// it stay dormant while their copies are the ones that act.
    /// </summary>
    readonly Transform prefabs;
    readonly GameObject bulletPrefab;
    readonly GameObject blackHolePrefab;
    readonly GameObject beamPrefab;
    readonly GameObject enemyBulletPrefab;
    /// <summary>
    /// The patrol route that Enemy hands to each EnemyAI. It is built before the first Enemy call,
    /// so both the placed enemy and the spawner's template share it.
    /// </summary>
    readonly Transform enemyRoute;

    public Level()
    {
        // Runs before any object is made. xUnit creates a new GameTests, and so a new Level, for
        // each test.
        Host.Clear();
        // With a fixed seed, any use of Random after this point yields the same sequence on every
        // build.
        Random.InitState(1);
        // the project's collision matrix: a charging shot does not touch the player that charges it
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Charging"), LayerMask.NameToLayer("Player"), true);
        prefabs = Make("Prefabs", null, 0f, 0f).transform;
        prefabs.gameObject.SetActive(false);

        // The player's shot is tagged "projectile", which is the tag the tests use to find a fired
        // shot.
        bulletPrefab = Shot("Bullet", "projectile");
        bulletPrefab.AddComponent<Bullet>();
        // The black hole template uses the same tag as the boss's one below, but only this one
        // carries Bullet.
        blackHolePrefab = Shot("BlackHoleShot", "BlackHole");
        blackHolePrefab.AddComponent<Bullet>();
        // Pull adds a 2 by 2 trigger beside the solid 1 by 1 box from Shot, so this template has
        // two colliders.
        Pull(blackHolePrefab, 2f).gravitationalForce = 500f;
        enemyBulletPrefab = Shot("EnemyBullet", "Untagged");
        enemyBulletPrefab.AddComponent<EnemyBullet>();
        // Kept local: it is reached only through the boss attack's blackholeProjectile.
        GameObject bossBlackHole = Shot("BossBlackHole", "BlackHole");
        bossBlackHole.AddComponent<EnemyBullet>();
        BlackHole bossPull = Pull(bossBlackHole, 2f);
        bossPull.gravitationalForce = 500f;
        bossPull.boss = true;
        // BEAM is an empty root with a child named "Beam" that holds the Beam component, its
        // animator and its box.
        beamPrefab = Make("BEAM", prefabs, 0f, 0f);
        GameObject ray = Make("Beam", beamPrefab.transform, 0f, 0f);
        Beam beam = ray.AddComponent<Beam>();
        beam.BeamAnim = ray.AddComponent<Animator>();
        beam.box = Box(ray, 1.5f, true);
        // The beam's 1.5 trigger starts disabled.
        beam.box.enabled = false;
        // Each clip carries only a length in seconds.
        beam.Scream = new AudioClip(2f);
        beam.Charging = new AudioClip(1f);
        // Unlike Shot, the Nuke template gets no Rigidbody2D. Its 30 by 30 trigger covers most of
        // the 40 by 40 arena around wherever the copy is placed.
        GameObject nuke = Make("Nuke", prefabs, 0f, 0f);
        nuke.AddComponent<Animator>();
        nuke.AddComponent<Nuke>().boom = new AudioClip(3f);
        Box(nuke, 30f, true);

        gameManager = Make("GameManager", null, 0f, 0f).AddComponent<WinLoseOrBEAM>();
        Make("SFX", null, 0f, 0f).AddComponent<AudioSource>();
        // A 40 by 40 trigger centred on the origin, so its edges lie at ±20. The tests expect a
        // player who moves past x = 20 to fall and lose unless invincible.
        GameObject arena = Make("Arena", null, 0f, 0f);
        arena.tag = "Environment";
        Box(arena, 40f, true);

        GameObject cameraObject = Make("Main Camera", null, 0f, 0f);
        mainCamera = cameraObject.AddComponent<Camera>();
        // Placed at y 14, near the boss at y 16 rather than near the player.
        GameObject cutsceneObject = Make("CutsceneCamera", null, 0f, 14f);
        cutsceneCamera = cutsceneObject.AddComponent<Camera>();

        player = Make("Player", null, 0f, 0f);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        Rigidbody2D playerRb = Body(player, 1f, 2f);
        Box(player, 1f, false);
        SpriteRenderer playerSprite = player.AddComponent<SpriteRenderer>();
        playerSprite.sprite = blank;
        player.AddComponent<PlayerMovement>();
        gun = Gun(player.transform, 0f, 0f, playerRb, playerSprite);
        for (int i = 0; i < hydraHeads.Length; i++)
        {
            // Make sets the world position: for i = 0 it gives (-1, 1) and for i = 1 it gives (1,
            // 1), one unit above and to either side of the player at the origin.
            hydraHeads[i] = Make("HydraHead", player.transform, i * 2f - 1f, 1f);
            // Each head gets a full gun of its own, sharing the player's body and sprite so its
            // recoil and colour land on the player.
            Gun(hydraHeads[i].transform, i * 2f - 1f, 1f, playerRb, playerSprite);
            // Heads start hidden. The tests expect the first hydra pickup to show only head 0.
            hydraHeads[i].SetActive(false);
        }
        Powerups powerups = player.AddComponent<Powerups>();
        powerups.chargeblast = gun;
        // The mask matches the layer that Powerup gives each pickup.
        powerups.powerups = LayerMask.GetMask("Interactable");
        powerups.hydraHeads = hydraHeads;
        powerups.playerRb = playerRb;
        // The multiplier starts at (1, 1).
        powerups.multiplier = new Vector2(1f, 1f);
        DeathType_Fall death = player.AddComponent<DeathType_Fall>();
        IamINVINCIBLE invincible = player.AddComponent<IamINVINCIBLE>();
        invincible.player = playerRb;
        invincible.playerSprite = playerSprite;
        // A sprite distinct from blank, so the tests can check which one the player shows.
        invincible.InvincibleSprite = new Sprite();
        invincible.death = death;
        IcastFIREBALL fireball = player.AddComponent<IcastFIREBALL>();
        fireball.nuke = nuke;
        // This AudioSource is the player's own. The tests expect it to be playing 7.5 s after
        // "nuke" is typed, inside the 8 s priming clip.
        fireball.audio = player.AddComponent<AudioSource>();
        fireball.priming = new AudioClip(8f);
        // The camera follows the player's transform.
        cameraObject.AddComponent<PlayerTracker>().player = player.transform;

        GameObject hudObject = Make("HUD", null, 0f, 0f);
        GameObject meter = Make("BulletMeter", hudObject.transform, 0f, 0f);
        meter.AddComponent<Image>();
        // The tests expect fillAmount to track bulletMeter / 100, for example 0.8 at a meter of
        // 80.
        meter.AddComponent<BulletMeterUI>().chargeblast = gun;
        hud = hudObject.AddComponent<ModeCheck>();
        hud.chargeblast = gun;
        hud.modeIndicator = Make("ModeIndicator", hudObject.transform, 0f, 0f).AddComponent<Image>();
        hud.modeIndicator.sprite = blank;
        hud.augmentIndicator = Make("AugmentIndicator", hudObject.transform, 0f, 0f).AddComponent<Image>();
        hud.invincible = invincible;
        // This is the same object as invincible.InvincibleSprite, not a copy; the nat test asserts
        // the indicator shows it.
        hud.natvincible = invincible.InvincibleSprite;
        // The tests expect the speed as one decimal plus "m/s", for example "2.3m/s".
        gun.speedcounter = Make("SpeedCounter", hudObject.transform, 0f, 0f).AddComponent<TextMeshProUGUI>();
        GameObject resultScreen = Make("ResultScreen", hudObject.transform, 0f, 0f);
        gameManager.resultScreen = resultScreen;
        gameManager.resultText = resultScreen.AddComponent<TextMeshProUGUI>();
        gameManager.chargeblast = gun;
        // Hidden until the game manager shows a result. GameTests reads the text only while the
        // screen is active.
        resultScreen.SetActive(false);

        // The route is given as x, y pairs: (8, -6), (8, -12), (12, -9). The enemy starts on the
        // first point.
        enemyRoute = Points("EnemyRoute", 8f, -6f, 8f, -12f, 12f, -9f);
        enemy = Enemy(null, 8f, -6f);
        string[] kinds = { "hydra", "recoil", "blackhole", "giant" };
        for (int i = 0; i < kinds.Length; i++)
        {
            // Pickups go straight down at y = -4, -8, -12 and -16 in the order of kinds, so a
            // player walking down meets hydra first and giant last.
            Powerup(kinds[i], null, 0f, -4f * (i + 1));
        }

        GameObject bossRoot = Make("Boss", null, 0f, 16f);
        // Boss, BossRig and BossBody all sit at (0, 16). Only BossBody has a body and the
        // components.
        boss = Make("BossBody", Make("BossRig", bossRoot.transform, 0f, 16f).transform, 0f, 16f);
        Rigidbody2D bossRb = Body(boss, 50f, 5f);
        Box(boss, 1f, false);
        boss.AddComponent<SpriteRenderer>().sprite = blank;
        // The tests expect each hit to shrink the boss by 0.05, and never below 0.5.
        boss.AddComponent<BossShrink>();
        Transform bossSpawn = Make("Spawn", boss.transform, 0.8f, 16f).transform;
        BossAI bossAI = boss.AddComponent<BossAI>();
        bossAI.patrolRouteTransform = Points("BossRoute", -4f, 16f, 4f, 16f);
        bossAI.rb = bossRb;
        // The AI and the attack start disabled. The tests expect the cutscene started at the tower
        // to enable them later.
        bossAI.enabled = false;
        BossChargeAttack attack = boss.AddComponent<BossChargeAttack>();
        attack.projectile = enemyBulletPrefab;
        attack.blackholeProjectile = bossBlackHole;
        attack.enemy = bossRb;
        attack.projectileSpawn = bossSpawn;
        // As in Gun and Enemy, locale and projectileSpawn are the same transform.
        attack.locale = bossSpawn;
        attack.detectionLayer = LayerMask.GetMask("Player");
        attack.bossAI = bossAI;
        attack.projectilePath = Path(boss, bossSpawn);
        attack.enabled = false;
        // The AI and the attack refer to each other, so both assignments are needed.
        bossAI.bossChargeAttack = attack;
        Cutscene cutscene = bossRoot.AddComponent<Cutscene>();
        cutscene.Boss = boss;
        cutscene.bossAnim = boss.AddComponent<Animator>();
        cutscene.bossAI = bossAI;
        // The cutscene and the attack share the one ProjectilePath on the boss body.
        cutscene.projectilepath = attack.projectilePath;
        cutscene.bossChargeAttack = attack;
        // A 3 by 3 trigger at (0, 10) on the player's way up to the boss.
        GameObject tower = Make("TowerView", null, 0f, 10f);
        Box(tower, 3f, true);
        StartTowerViewCutscene view = tower.AddComponent<StartTowerViewCutscene>();
        view.MainCamera = mainCamera;
        view.CutsceneCamera = cutsceneCamera;
        view.cutsceneAnim = cutsceneObject.AddComponent<Animator>();
        view.cutscene = cutscene;
        view.player = player;
        view.hydraHeads = hydraHeads;

        // A 2 by 2 trigger at (-10, 0). Walking left at about 2.75 units a second reaches it
        // within the 3.5 s the test allows.
        GameObject exit = Make("Exit", null, -10f, 0f);
        Box(exit, 2f, true);
        exit.AddComponent<Exit>().winloseOrBeam = gameManager;

        // The id goes with the fields filled after it: 0 with the powerup fields, 1 with the enemy
        // fields and 2 with the obstacle fields. With intervals of 8, 16 and 12 s, 16.1 s gives 2,
        // 1 and 1 spawns.
        EndlessSpawn powerupSpawner = Spawner("PowerupSpawner", 0, 8f);
        powerupSpawner.powerupSpawn = Points("PowerupSpawns", -14f, -8f, -14f, 8f);
        powerupSpawner.powerupParent = Make("Powerups", null, 0f, 0f);
        foreach (string kind in kinds)
        {
            // These are separate template copies under prefabs. The four pickups placed in the
            // scene above are not reused.
            powerupSpawner.powerupPrefabs.Add(Powerup(kind, prefabs, 0f, 0f));
        }
        EndlessSpawn enemySpawner = Spawner("EnemySpawner", 1, 16f);
        enemySpawner.enemySpawn = Points("EnemySpawns", -10f, 13f, 10f, 13f);
        enemySpawner.enemyParent = Make("Enemies", null, 0f, 0f);
        // The template is built with enemyRoute, so spawned enemies patrol the same three points.
        enemySpawner.enemyPrefabs.Add(Enemy(prefabs, 0f, 0f));
        EndlessSpawn obstacleSpawner = Spawner("ObstacleSpawner", 2, 12f);
        obstacleSpawner.obstacleSpawn = Points("ObstacleSpawns", 14f, 14f, -14f, -14f);
        obstacleSpawner.obstacleParent = Make("Obstacles", null, 0f, 0f);
        GameObject obstacle = Make("Obstacle", prefabs, 0f, 0f);
        Body(obstacle, 20f, 5f);
        Box(obstacle, 2f, false);
        // A solid 2 by 2 box plus Pull's 2 by 2 trigger, with the BlackHole marked as an obstacle.
        Pull(obstacle, 2f).obstacle = true;
        obstacleSpawner.obstaclePrefabs.Add(obstacle);
    }

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates whatever the
    /// parent's position.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, 0f);
        return made;
    }

    static Rigidbody2D Body(GameObject holder, float mass, float drag)
    {
        Rigidbody2D body = holder.AddComponent<Rigidbody2D>();
        body.mass = mass;
        body.drag = drag;
        return body;
    }

    /// <summary>
    /// The size is the side length of a square box.
    /// </summary>
    static BoxCollider2D Box(GameObject holder, float size, bool trigger)
    {
        BoxCollider2D box = holder.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Adds the trigger box and then the BlackHole, which the caller configures through the return
    /// value.
    /// </summary>
    static BlackHole Pull(GameObject holder, float size)
    {
        Box(holder, size, true);
        return holder.AddComponent<BlackHole>();
    }

    /// <summary>
    /// Reads xy as x, y pairs. Each pair becomes a child named "Point", in the order given.
    /// </summary>
    static Transform Points(string name, params float[] xy)
    {
        Transform points = Make(name, null, 0f, 0f).transform;
        for (int i = 0; i < xy.Length; i += 2)
        {
            Make("Point", points, xy[i], xy[i + 1]);
        }
        return points;
    }

    static EndlessSpawn Spawner(string name, int id, float interval)
    {
        EndlessSpawn spawner = Make(name, null, 0f, 0f).AddComponent<EndlessSpawn>();
        spawner.SpawnID = id;
        spawner.spawnInterval = interval;
        return spawner;
    }

    /// <summary>
    /// The LineRenderer is added before ProjectilePath. The tests expect that line to be enabled
    /// while a gun charges and disabled after it fires.
    /// </summary>
    static ProjectilePath Path(GameObject holder, Transform spawn)
    {
        holder.AddComponent<LineRenderer>();
        ProjectilePath path = holder.AddComponent<ProjectilePath>();
        path.projectile = spawn;
        return path;
    }

    /// <summary>
    /// An instance method because it reads prefabs and blank, so it can run only after prefabs is
    /// assigned.
    /// </summary>
    GameObject Shot(string name, string tag)
    {
        GameObject shot = Make(name, prefabs, 0f, 0f);
        shot.tag = tag;
        Body(shot, 1f, 0f);
        Box(shot, 1f, false);
        shot.AddComponent<SpriteRenderer>().sprite = blank;
        return shot;
    }

    GameObject Powerup(string kind, Transform parent, float x, float y)
    {
        GameObject powerup = Make(kind, parent, x, y);
        // The pickup's kind doubles as its tag.
        powerup.tag = kind;
        powerup.layer = LayerMask.NameToLayer("Interactable");
        Box(powerup, 1f, true);
        powerup.AddComponent<SpriteRenderer>().sprite = blank;
        return powerup;
    }

    // A gun with its aim line, and a spawn whose up points where MouseLook turns the gun's right.
    ChargeBlast Gun(Transform holder, float x, float y, Rigidbody2D playerRb, SpriteRenderer playerSprite)
    {
        GameObject gunObject = Make("Gun", holder, x, y);
        // The spawn sits 0.8 to the right in world space: at x 0.8 for the main gun, -0.2 for head
        // 0 and 1.8 for head 1.
        Transform spawn = Make("Spawn", gunObject.transform, x + 0.8f, y).transform;
        // Rotating by -90 degrees about z turns the spawn's up from (0, 1) to (1, 0), along the
        // unturned gun's right.
        spawn.rotation = Quaternion.Euler(0f, 0f, -90f);
        ChargeBlast blast = gunObject.AddComponent<ChargeBlast>();
        // Every gun, the head guns included, shares the same three templates.
        blast.projectile = bulletPrefab;
        blast.blackHoleProjectile = blackHolePrefab;
        blast.BEAM = beamPrefab;
        blast.player = playerRb;
        blast.projectileSpawn = spawn;
        blast.locale = spawn;
        blast.projectilePath = Path(gunObject, spawn);
        blast.playerSprite = playerSprite;
        gunObject.AddComponent<MouseLook>().playerCamera = mainCamera;
        return blast;
    }

    /// <summary>
    /// Called twice: once for the enemy placed in the scene and once for the spawner's template
    /// under prefabs.
    /// </summary>
    GameObject Enemy(Transform parent, float x, float y)
    {
        GameObject made = Make("Enemy", parent, x, y);
        made.tag = "Enemy";
        Rigidbody2D rb = Body(made, 1f, 0.5f);
        Box(made, 1f, false);
        made.AddComponent<SpriteRenderer>().sprite = blank;
        EnemyAI ai = made.AddComponent<EnemyAI>();
        made.AddComponent<DeathType_Fall>();
        // The enemy's gun sits at the enemy's own point, with its spawn 0.8 to the right and no
        // rotation.
        GameObject enemyGun = Make("Gun", made.transform, x, y);
        Transform spawn = Make("Spawn", enemyGun.transform, x + 0.8f, y).transform;
        EnemyChargeBlast blast = enemyGun.AddComponent<EnemyChargeBlast>();
        blast.projectile = enemyBulletPrefab;
        blast.enemy = rb;
        blast.projectileSpawn = spawn;
        blast.locale = spawn;
        blast.detectionLayer = LayerMask.GetMask("Player");
        blast.enemyAi = ai;
        blast.projectilePath = Path(enemyGun, spawn);
        ai.enemyChargeBlast = blast;
        ai.patrolRouteTransform = enemyRoute;
        ai.rb = rb;
        return made;
    }
}
