// The level scenes "Level1" … "Level6", built in code from the objects, child names and field
// values their scripts look up. Flat levels: MapGenerator and Spawner; Level5 and Level6: a planet
// with SpawnerLittlePlanet and faux gravity.
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Build makes the kept managers first and the whole interface last. Between them it builds the
/// prefabs that later objects reference.
/// </summary>
public static class Levels
{
    /// <summary>
    /// The enemy, obstacle and portal prefabs are placed on these layers, and ProjectilePrefab
    /// builds its hit mask from the same three numbers.
    /// </summary>
    public const int EnemyLayer = 8, ObstacleLayer = 9, PortalLayer = 10;
    /// <summary>
    /// This table is indexed by level - 1, so Level1 gets 4 waves and Level5 and Level6 get 5. A
    /// level outside 1 to 6 fails with an index error at the spawner step, after most objects
    /// exist.
    /// </summary>
    static readonly int[] WaveCounts = { 4, 3, 3, 4, 5, 5 };

    public static void Build(int level)
    {
        // Traced per level: planet is true for 5 and 6, pads for 4 and 5, and portals for 2, 3, 5
        // and 6.
        bool planet = level >= 5;
        bool pads = level == 4 || level == 5;
        bool portals = level != 1 && level != 4;
        Kit.KeptManagers();
        Kit.Obj("Main Camera", null, new Vector3(0, 20, -10)).AddComponent<Camera>();

        // The projectile and shell prefabs come before the guns because each gun keeps references
        // to them. The two pools further down reuse the same two prefabs.
        GameObject projectile = Engine.MakePrefab("Projectile", ProjectilePrefab);
        GameObject shell = Engine.MakePrefab("Shell", ShellPrefab);
        Gun[] guns = new Gun[5];
        for (int i = 0; i < 5; i++)
        {
            // This per-iteration copy lets each callback see its own gun's index, even if it runs
            // after the loop has moved on.
            int index = i;
            guns[i] = Engine.MakePrefab("Gun" + (i + 1), g => GunPrefab(g, index, projectile, shell)).GetComponent<Gun>();
        }

        if (planet)
        {
            GameObject planetObject = Kit.Obj("Planet", null);
            planetObject.AddComponent<FauxGravityAttractor>();
            // With the uniform scale of 10, the unit-radius collider reaches 10 world units from
            // the planet's centre.
            planetObject.AddComponent<SphereCollider>().radius = 1;
            planetObject.AddComponent<MeshRenderer>().material = Kit.Material("Planet", Color.white);
            planetObject.transform.localScale = Vector3.one * 10;
        }
        else
        {
            MapGenerator map = Kit.Obj("Map", null).AddComponent<MapGenerator>();
            // The map receives the tile and obstacle prefabs as Transforms, not GameObjects.
            map.tilePrefab = Engine.MakePrefab("Tile", TilePrefab).transform;
            map.obstaclePrefab = Engine.MakePrefab("Obstacle", ObstaclePrefab).transform;
        }

        // The player is built after the ground it stands on.
        PlayerObject(level, guns);
        if (level == 6)
        {
            Kit.Obj("Player Follower", null).AddComponent<PlayerFollower>();
        }

        // The two pools hold 30 copies each, made from the prefabs the guns reference.
        PoolManager pool = Kit.Obj("Projectile Pool", null).AddComponent<PoolManager>();
        pool.prefabGO = projectile;
        pool.poolSize = 30;
        ShellPoolManager shellPool = Kit.Obj("Shell Pool", null).AddComponent<ShellPoolManager>();
        shellPool.prefabGO = shell;
        shellPool.poolSize = 30;

        // The enemy prefab depends on the level. Levels 5 and up add faux gravity, and level 6
        // adds a hidden trigger.
        GameObject enemy = Engine.MakePrefab("Enemy", e => EnemyPrefab(e, level));
        GameObject extraHealth = Engine.MakePrefab("Extra Health", ExtraHealthPrefab);
        if (planet)
        {
            SpawnerLittlePlanet spawner = Kit.Obj("Spawner", null).AddComponent<SpawnerLittlePlanet>();
            // These two private fields are set by name. If a name does not match, GetField returns
            // null and SetValue throws. A value of the wrong type makes SetValue throw as well.
            typeof(SpawnerLittlePlanet).GetField("devMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(spawner, true);
            typeof(SpawnerLittlePlanet).GetField("playerDistanceFromLittlePlanet", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(spawner, 1f);
            spawner.extraHealth = extraHealth;
            spawner.waves = new SpawnerLittlePlanet.Wave[WaveCounts[level - 1]];
            for (int i = 0; i < spawner.waves.Length; i++)
            {
                // Wave i has 3 + i enemies, so Level5's five waves have 3, 4, 5, 6 and 7. The red
                // part of the enemy colour rises by 0.2 per wave, from (0, 0.8, 0.2) to (0.8, 0.8,
                // 0.2). The planet's size grows from 10 to 14.
                spawner.waves[i] = new SpawnerLittlePlanet.Wave
                {
                    enemyCount = 3 + i,
                    timeBetweenSpawns = 1,
                    timeBetweenSpawnsEnemies = 1,
                    distanceFromLittlePlanet = 1,
                    enemy = enemy.GetComponent<Enemy>(),
                    enemyMaterial = Kit.Material("Enemy" + (i + 1), new Color(0.2f * i, 0.8f, 0.2f)),
                    moveSpeed = 5,
                    hitsToKillPlayer = 3,
                    enemyHealth = 2,
                    bloodColor = Color.red,
                    materialPlanet = Kit.Material("Planet" + (i + 1), new Color(0.5f, 0.1f * i, 0.5f)),
                    sizePlanet = 10 + i,
                    timeBetweenExtraHealth = 2
                };
            }
        }
        else
        {
            Spawner spawner = Kit.Obj("Spawner", null).AddComponent<Spawner>();
            spawner.devMode = true;
            spawner.extraHealth = extraHealth;
            spawner.tileAreaExplosion = Engine.MakePrefab("Toxic Tile", ToxicTilePrefab);
            spawner.waves = new Spawner.Wave[WaveCounts[level - 1]];
            for (int i = 0; i < spawner.waves.Length; i++)
            {
                // Flat waves use the same enemy counts and colours as planet waves. Enemies move
                // at 3 instead of 5, and toxic tiles and health pickups come every 4 seconds.
                spawner.waves[i] = new Spawner.Wave
                {
                    enemyCount = 3 + i,
                    timeBetweenSpawns = 1,
                    timeBetweenSpawnsEnemies = 1,
                    enemy = enemy.GetComponent<Enemy>(),
                    enemyMaterial = Kit.Material("Enemy" + (i + 1), new Color(0.2f * i, 0.8f, 0.2f)),
                    moveSpeed = 3,
                    hitsToKillPlayer = 3,
                    enemyHealth = 2,
                    bloodColor = Color.red,
                    timeBetweenExplosiveTiles = 4,
                    timeBetweenExtraHealth = 4
                };
            }
        }

        if (portals)
        {
            // The entry portal sits at (0, 2, 5) and the exit at (0, 2, -5), ten units apart.
            GameObject portalIn = Kit.Obj("Portal In", null, new Vector3(0, 2, 5));
            portalIn.AddComponent<SphereCollider>().isTrigger = true;
            portalIn.AddComponent<StepTroughPortalIn>().icon = Icon("Portal In Icon");
            GameObject portalOut = Kit.Obj("Portal Out", null, new Vector3(0, 2, -5));
            // Only the exit portal gets the Portal tag and PortalLayer. That layer is one of the
            // three layers in the projectile's hit mask.
            portalOut.tag = "Portal";
            portalOut.layer = PortalLayer;
            SphereCollider portalOutArea = portalOut.AddComponent<SphereCollider>();
            portalOutArea.isTrigger = true;
            // Reaches down to the height the player's gun fires at, so a shot can swap the portals.
            portalOutArea.radius = 1;
            portalOut.AddComponent<StepTroughPortalOut>().icon = Icon("Portal Out Icon");
            // The manager is created after both portals already exist.
            Kit.Obj("Portal Manager", null).AddComponent<PortalManager>();
        }

        Interface(level, pads);
    }

    /// <summary>
    /// The Image is assigned only inside the callback. The result is therefore non-null only if
    /// MakePrefab runs the callback before it returns, and what comes back is the prefab's own
    /// component.
    /// </summary>
    static Image Icon(string name)
    {
        Image icon = null;
        Engine.MakePrefab(name, g =>
        {
            icon = g.AddComponent<Image>();
            icon.sprite = new Sprite(name);
            // The icon is a 10 by 10 box centred on its position.
            Kit.Rect(g, 0, 0, 10, 10, 0.5f, 0.5f);
        });
        return icon;
    }

    /// <summary>
    /// The children are numbered from 1. For example, Effect("Blood Effect", t, 2) makes child
    /// systems "Blood Effect Part1" and "Blood Effect Part2".
    /// </summary>
    static ParticleSystem Effect(string name, Transform parent, int children)
    {
        ParticleSystem effect = Kit.Obj(name, parent).AddComponent<ParticleSystem>();
        for (int i = 0; i < children; i++)
        {
            Kit.Obj(name + " Part" + (i + 1), effect.transform).AddComponent<ParticleSystem>();
        }
        return effect;
    }

    static void ProjectilePrefab(GameObject go)
    {
        Projectile projectile = go.AddComponent<Projectile>();
        // Bits 8, 9 and 10 give the mask 256 + 512 + 1024 = 1792, so projectiles register hits
        // only on these three layers.
        projectile.collisionMask = (1 << EnemyLayer) | (1 << ObstacleLayer) | (1 << PortalLayer);
        go.AddComponent<TrailRenderer>();
    }

    static void ShellPrefab(GameObject go)
    {
        Shell shell = go.AddComponent<Shell>();
        shell.forceMin = 90;
        shell.forceMax = 120;
        go.AddComponent<Rigidbody>();
        // The box is 0.05 by 0.05 by 0.1 and lies lengthwise along z.
        go.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.1f);
    }

    static void GunPrefab(GameObject go, int index, GameObject projectile, GameObject shell)
    {
        Gun gun = go.AddComponent<Gun>();
        gun.projectile = projectile;
        gun.shell = shell;
        // Across index 0 to 4, the time between shots falls as 200, 170, 140, 110, 80 ms.
        // Magazines grow as 10, 15, 20, 25, 30, for Gun1 to Gun5.
        gun.msBetweenShots = 200 - 30 * index;
        gun.muzzleVelocity = 20;
        gun.projectilesPerMag = 10 + 5 * index;
        gun.reloadTime = 1;
        // The muzzle is placed 0.5 ahead on z and the shell ejection 0.1 to the side on x.
        gun.projectileSpawn = new[] { Kit.Obj("Muzzle", go.transform, new Vector3(0, 0, 0.5f)).transform };
        gun.shellEjection = Kit.Obj("Shell Ejection", go.transform, new Vector3(0.1f, 0, 0)).transform;
    }

    static void TilePrefab(GameObject go)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The box is 0.2 thick with its centre at -0.1, which puts its top face at y = 0.
        box.size = new Vector3(1, 0.2f, 1);
        box.center = new Vector3(0, -0.1f, 0);
        go.AddComponent<MeshRenderer>().material = Kit.Material("Tile", Color.white);
    }

    static void ObstaclePrefab(GameObject go)
    {
        go.layer = ObstacleLayer;
        // The scale of 1, 2, 1 makes obstacles two units tall, and the box collider added next
        // scales with it.
        go.transform.localScale = new Vector3(1, 2, 1);
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>().material = Kit.Material("Obstacle", Color.black);
        Obstacle obstacle = go.AddComponent<Obstacle>();
        obstacle.startingHealth = 3;
        // Each obstacle prefab holds its own explosion prefab, a trigger sphere of radius 1.5.
        obstacle.explosioGameObject = Engine.MakePrefab("Explosion", e =>
        {
            e.AddComponent<Explosion>();
            SphereCollider blast = e.AddComponent<SphereCollider>();
            blast.isTrigger = true;
            blast.radius = 1.5f;
        });
        obstacle.explosionEffect = Engine.MakePrefab("Explosion Effect", ExplosionEffectPrefab);
    }

    static void ExplosionEffectPrefab(GameObject go)
    {
        go.AddComponent<ExplosionEffect>();
        go.AddComponent<ParticleSystem>();
    }

    static void ToxicTilePrefab(GameObject go)
    {
        TileAreaExplosion toxic = go.AddComponent<TileAreaExplosion>();
        toxic.explosionEffect = Engine.MakePrefab("Toxic Explosion Effect", ExplosionEffectPrefab);
        BoxCollider area = go.AddComponent<BoxCollider>();
        area.isTrigger = true;
        area.size = new Vector3(1, 1, 0.2f);
        // Laid flat, the area sits just above the tile it is on.
        area.center = new Vector3(0, 0, -0.11f);
    }

    static void ExtraHealthPrefab(GameObject go)
    {
        go.AddComponent<MeshRenderer>().material = Kit.Material("Extra Health", Color.red);
        // The pickup's sphere is a trigger, so it detects the player without blocking movement.
        go.AddComponent<SphereCollider>().isTrigger = true;
        go.AddComponent<ExtraHealth>().imageExtraHealth = Icon("Extra Health Icon");
    }

    static void EnemyPrefab(GameObject go, int level)
    {
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        // The renderer sits on a "Body" child rather than on the enemy root.
        Kit.Obj("Body", go.transform).AddComponent<SkinnedMeshRenderer>().material = Kit.Material("Enemy", new Color(0, 1, 0));
        go.AddComponent<NavMeshAgent>();
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        // Raising the centre by 1 lifts the capsule so its centre sits one unit above the object's
        // origin.
        capsule.center = new Vector3(0, 1, 0);
        go.AddComponent<Animator>();
        // Planet levels give enemies a Rigidbody and FauxGravityBody, as the player gets there.
        if (level >= 5)
        {
            go.AddComponent<Rigidbody>();
            go.AddComponent<FauxGravityBody>();
        }
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.startingHealth = 2;
        enemy.bloodEffect = Effect("Blood Effect", go.transform, 2);
        enemy.bloodHeadEffect = Effect("Blood Head Effect", go.transform, 0);
        enemy.exploteHeadEffect = Effect("Explote Head Effect", go.transform, 0);
        enemy.bodyMesh = new Mesh("Enemy Body Without Head");
        enemy.radarImage = Icon("Enemy Icon");
        enemy.forceOutGravity = 300;
        enemy.speedRotationDeathEnemy = 50;
        if (level == 6)
        {
            // On level 6 each enemy carries a hidden trigger sphere of radius 0.7 on the enemy
            // layer, one unit up.
            GameObject auxiliar = Kit.Hidden(Kit.Obj("Auxiliar Trigger", go.transform, new Vector3(0, 1, 0)));
            auxiliar.layer = EnemyLayer;
            SphereCollider trigger = auxiliar.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 0.7f;
        }
    }

    static void PlayerObject(int level, Gun[] guns)
    {
        GameObject go = Kit.Obj("Player", null);
        go.tag = "Player";
        SkinnedMeshRenderer body = Kit.Obj("Body", go.transform).AddComponent<SkinnedMeshRenderer>();
        body.material = Kit.Material("Player", Color.white);
        Rigidbody rigidbody = go.AddComponent<Rigidbody>();
        // Frozen rotation stops physics from tipping the player over.
        rigidbody.freezeRotation = true;
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.radius = 0.1f;
        capsule.center = new Vector3(0, 1, 0);
        go.AddComponent<Animator>();
        if (level >= 5)
        {
            go.AddComponent<FauxGravityBody>();
        }
        go.AddComponent<PlayerController>();
        GunController gunController = go.AddComponent<GunController>();
        // The hand and the weapon hold are made at the same point. The hold keeps the hand, and
        // the gun controller mounts guns at the hold.
        Transform hand = Kit.Obj("Right Hand", go.transform, new Vector3(0.3f, 1.2f, 0.2f)).transform;
        WeaponHoldPosition hold = Kit.Obj("Weapon Hold", go.transform, new Vector3(0.3f, 1.2f, 0.2f)).AddComponent<WeaponHoldPosition>();
        hold.rightHand = hand;
        gunController.weaponHold = hold.transform;
        // The controller is given all five gun prefabs, in order Gun1 to Gun5.
        gunController.allGuns = guns;
        Player player = go.AddComponent<Player>();
        player.startingHealth = 3;
        player.bloodEffect = Effect("Blood Effect", go.transform, 2);
        player.bloodHeadEffect = Effect("Blood Head Effect", go.transform, 0);
        player.noHead = new Mesh("Player Without Head");
        player.completeBody = new Mesh("Player");
        player.skinMaterial = new Material[10];
        for (int i = 0; i < 10; i++)
        {
            // Ten skins are made, and their red part rises by 0.1 each: Skin1 is (0, 0.5, 0.5) and
            // Skin10 is (0.9, 0.5, 0.5).
            player.skinMaterial[i] = Kit.Material("Skin" + (i + 1), new Color(0.1f * i, 0.5f, 0.5f));
        }
    }

    /// <summary>
    /// This builds a stick with a knob and its hit picture, eight arrow pictures and a dot. The
    /// turn stick pivots on its bottom-right corner at x 980, spanning 780 to 980. The move stick
    /// spans 20 to 220 from the bottom-left.
    /// </summary>
    static GameObject Joystick(string name, Transform parent, bool turn)
    {
        GameObject go = Kit.Obj(name, parent);
        go.AddComponent<Image>();
        Transform knob = Kit.Picture("Knob", go.transform).transform;
        Kit.Picture("Hit", knob);
        Transform container = Kit.Obj("Container", go.transform).transform;
        foreach (string arrow in new[] { "North", "South", "East", "West", "Partial North", "Partial South", "Partial East", "Partial West" })
        {
            Kit.Picture(arrow, container);
        }
        Kit.Picture("Dot", Kit.Obj("Dots", container).transform);
        if (turn)
        {
            // The joystick component is added after its children exist.
            go.AddComponent<VirtualJoystickTurnAround>().mainColor = Color.white;
            return Kit.Rect(go, 980, 20, 200, 200, 1, 0);
        }
        go.AddComponent<VirtualJoystickMovement>().mainColor = Color.white;
        return Kit.Rect(go, 20, 20, 200, 200);
    }

    static void Interface(int level, bool pads)
    {
        GameObject root = Kit.Obj("GameUI", null);
        Transform r = root.transform;
        GameUI ui = root.AddComponent<GameUI>();
        // allUI points at the root itself, so it covers every part of the interface below.
        ui.allUI = r.gameObject;
        ui.gameUI = Kit.Obj("Game UI", r);
        Transform game = ui.gameUI.transform;
        Transform padsHolder = Kit.Obj("Pads", game).transform;
        // Both joysticks are built on every level, and the extra pads are built only on levels 4
        // and 5.
        Joystick("Move", padsHolder, false);
        Joystick("Turn", padsHolder, true);
        if (pads)
        {
            // The touch pad spans x 300 to 700 and y 20 to 220. The turn button's default
            // bottom-left pivot puts it at 760 to 860 and 240 to 340.
            Kit.Rect(Kit.Obj("TouchPad", padsHolder), 300, 20, 400, 200).AddComponent<MyTouchPad>();
            GameObject padButton = Kit.Rect(Kit.Obj("TouchPadButton", padsHolder), 980, 20, 200, 200, 1, 0);
            Kit.Picture("Background", padButton.transform);
            padButton.AddComponent<MyTouchPadButton>();
            GameObject turnButton = Kit.Rect(Kit.Obj("TurnButton", padsHolder), 760, 240, 100, 100);
            Kit.Picture("Background", turnButton.transform);
            turnButton.AddComponent<MyButton>();
        }
        // The crosshair starts hidden. Its dot and cross pictures are its children.
        ui.crosshair = Kit.Hidden(Kit.Obj("Crosshair", game));
        Crosshair crosshair = ui.crosshair.AddComponent<Crosshair>();
        crosshair.dot = Kit.Picture("Dot", ui.crosshair.transform);
        crosshair.crosshair = Kit.Picture("Cross", ui.crosshair.transform);
        ui.enemiesRemainingUI = Kit.Label("Enemies Remaining", game, "");
        ui.FPS = Kit.Label("FPS", game, "");

        Transform holder = Kit.Obj("UI Holder", r).transform;
        ui.scoreUI = Kit.Label("Score UI", holder, "");
        ui.scoreUI.gameObject.AddComponent<Animator>();
        Kit.Picture("SkullImage", holder).gameObject.AddComponent<Animator>();

        ui.newWaveBanner = (RectTransform)Kit.Obj("New Wave Banner", r).transform;
        ui.newWaveTitle = Kit.Label("Wave Title", ui.newWaveBanner, "");
        ui.newWaveEnemyCount = Kit.Label("Wave Enemy Count", ui.newWaveBanner, "");
        ui.newLevelBanner = (RectTransform)Kit.Obj("New Level Banner", r).transform;
        ui.levelNumberText = Kit.Label("Level Number", ui.newLevelBanner, "");
        ui.fadePlane = Kit.Picture("Fade", r);
        // The fade plane starts fully transparent.
        ui.fadePlane.color = Color.clear;

        // The game-over panel starts hidden with its score and two buttons inside. The same object
        // is handed to Pause below.
        ui.gameOverUI = Kit.Hidden(Kit.Obj("Game Over", r));
        ui.gameOverScoreUI = Kit.Label("Game Over Score", ui.gameOverUI.transform, "");
        Kit.Click("RestartWave", ui.gameOverUI.transform, ui.RestartWave);
        Kit.Click("ReturnToMainMenu", ui.gameOverUI.transform, ui.ReturnToMainMenu);

        ui.loadingLevelUI = Kit.Hidden(Kit.Obj("Loading", r));
        ui.loadingLevelText = Kit.Label("LoadingText", ui.loadingLevelUI.transform, "");
        ui.progressBar = Kit.Picture("Progress Bar", ui.loadingLevelUI.transform).gameObject;

        Hits hits = Kit.Obj("Hits", game).AddComponent<Hits>();
        hits.gameObject.AddComponent<Animator>();
        hits.hitsText = Kit.Label("Hits Text", hits.transform, "");
        hits.timeSlider = Kit.Obj("Streak", hits.transform).AddComponent<Slider>();

        Transform hearts = Kit.Obj("Hearts", game).transform;
        // The hearts are added as Heart3, Heart2, Heart1. The Hearts component is attached
        // afterwards, when all three already exist.
        for (int i = 3; i >= 1; i--)
        {
            Kit.Picture("Heart" + i, hearts).gameObject.AddComponent<Animator>();
        }
        hearts.gameObject.AddComponent<Hearts>();

        DiamondAnimation diamond = Kit.Obj("Diamond", game).AddComponent<DiamondAnimation>();
        diamond.gameObject.AddComponent<Animator>();
        diamond.diamondText = Kit.Label("Diamonds", diamond.transform, "");
        Kit.Obj("ScoreKeeper", null).AddComponent<ScoreKeeper>();
        // Centred at (900, 500), the radar spans 850 to 950 and 450 to 550.
        Kit.Rect(Kit.Obj("Radar", game), 900, 500, 100, 100, 0.5f, 0.5f).AddComponent<Radar>();

        GameObject pauseObject = Kit.Obj("Pause", r);
        Pause pause = pauseObject.AddComponent<Pause>();
        pause.gameOverUI = ui.gameOverUI;
        // The pause button sits in the game UI, while the panel it opens sits under the Pause
        // object.
        Kit.Click("PauseGame", game, pause.PauseGame);
        pause.pausePanel = Kit.Obj("Pause Panel", pauseObject.transform);
        Kit.Click("ContinueGame", pause.pausePanel.transform, pause.ContinueGame);
        Kit.Click("ReturnToMainMenu", pause.pausePanel.transform, ui.ReturnToMainMenu);
        Kit.Click("ShowOptionsMenu", pause.pausePanel.transform, ui.ShowOptionsMenu);
        // The options menu starts hidden under the pause object and gets the same builder as the
        // main menu's options. Its close button is added after the builder's widgets.
        ui.optionsMenuUI = Kit.Hidden(Kit.Obj("Options Menu", pauseObject.transform));
        Kit.Options(ui.optionsMenuUI);
        Kit.Click("TurnOffOptionsMenu", ui.optionsMenuUI.transform, ui.TurnOffOptionsMenu);
    }
}
