// The host's part of the game: in Unity the editor's scenes and prefabs hold these objects;
// here they are built in code, with blank placeholder art (renderers without sprites). The
// host registers scene 0 (start screen) and scene 1 (dungeon), plays the typed input and
// prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Every member is static, so the buttons table lives across scene loads; Register is what empties
/// it.
/// </summary>
public static class Example
{
    /// <summary>
    /// Each entry maps a label object to what a click on it does. Entries from an earlier load stay
    /// in the table, but a destroyed key compares equal to null, so the click lookup skips it.
    /// </summary>
    static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
    /// <summary>
    /// Direction index d runs up, right, down, left, so d = 3 gives (-1, 0). The same index is bit
    /// d of a room mask and the direction handed to each DoorCheck.
    /// </summary>
    static readonly int[] dx = { 0, 1, 0, -1 };
    static readonly int[] dy = { 1, 0, -1, 0 };
    /// <summary>
    /// Entry i is paired with row i of both curve tables in Curves, so each table needs a row for
    /// every name.
    /// </summary>
    static readonly string[] materialNames = { "Rusty", "PigIron", "Bone", "Bronze", "Steel", "Cobalt", "Peridot", "Mithril" };

    // startValue, endValue, exponentialStart, exponentialEnd, fadeOutValue, doesInverse, intervalValue
    static readonly int[,] negativeCurves =
    {
        { 50, 10, 1, 10, 10, 0, 0 }, { 30, 20, 1, 10, 20, 0, 0 }, { 10, 25, 2, 10, 25, 0, 0 }, { 5, 25, 3, 10, 25, 0, 0 },
        { 1, 20, 4, 10, 20, 0, 0 }, { 1, 10, 6, 10, 10, 0, 0 }, { 1, 5, 8, 10, 5, 0, 0 }, { 1, 2, 9, 10, 2, 0, 0 },
    };
    /// <summary>
    /// The columns are those of the table above. Row 6 is the only row in either table with
    /// doesInverse set and a nonzero intervalValue.
    /// </summary>
    static readonly int[,] positiveCurves =
    {
        { 5, 1, 1, 20, 1, 0, 0 }, { 10, 2, 1, 20, 2, 0, 0 }, { 20, 5, 1, 20, 5, 0, 0 }, { 25, 10, 1, 20, 10, 0, 0 },
        { 20, 15, 1, 20, 15, 0, 0 }, { 10, 25, 11, 20, 25, 0, 0 }, { 5, 20, 11, 25, 10, 1, 10 }, { 2, 15, 12, 30, 15, 0, 0 },
    };

    // attackDamage, attackSpeed, playerSpeed, length: two blades for each hilt type
    static readonly float[,] blades =
    {
        { 2, 1, 0, 0.5f }, { 3, 0, 0, 0.6f }, { 3, 1, 0.5f, 0.8f }, { 4, 0, 0, 0.9f },
        { 5, -1, -0.5f, 0.7f }, { 6, -2, -0.5f, 0.8f }, { 6, 0, -0.5f, 1.2f }, { 7, -1, -1, 1.4f },
    };

    /// <summary>
    /// Scene 0 is loaded and printed before any input is read; after that, each input line is
    /// played and the screen is printed again.
    /// </summary>
    public static void Main()
    {
        Register();
        Host.Start();
        Show();
        string line;
        // Host.quit is tested before reading, so once a command quits, no further line is
        // consumed; end of input also ends the run.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
            Show();
        }
    }

    /// <summary>
    /// Scenes are numbered in the order they are added: StartScreen is 0 and Dungeon is 1.
    /// </summary>
    public static void Register()
    {
        buttons.Clear();
        Host.AddScene("StartScreen", BuildStartScreen);
        Host.AddScene("Dungeon", BuildDungeon);
    }

    /// <summary>
    /// Each line holds one command, split on spaces: "wait s", "mouse x y", "click name", "Move x
    /// y", or any other word, which is pressed as an input action. Every command but wait is
    /// followed by 0.1 s of frames, which is six frames at the default 60 per second.
    /// </summary>
    public static void Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        // Coordinates are read only when the line has at least three words; otherwise they are
        // zero, so a bare "Move" holds (0, 0). The invariant culture makes "0.5" parse the same on
        // every locale.
        Vector2 at = w.Length > 2 ? new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)) : Vector2.zero;
        switch (w[0])
        {
            case "wait":
                Host.Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                return;
            case "mouse":
                Mouse.current.position.value = at;
                break;
            case "click":
                // Only an object that is active in the hierarchy and has exactly that name counts.
                // Of the two "MainMenu" buttons, only the one under a shown parent can be clicked.
                // An unmatched name yields the default pair, whose null action is skipped.
                buttons.FirstOrDefault(b => b.Key != null && b.Key.activeInHierarchy && b.Key.name == w[1]).Value?.Invoke();
                break;
            case "Move":
                // Unlike a press, the held value stays until another Move replaces it.
                Host.Hold("Move", at);
                break;
            default:
                Host.Press(w[0]);
                break;
        }
        Host.Wait(0.1f);
    }

    /// <summary>
    /// Prints Cyrus's position, or a bare "--" when no active object has that name. It then prints
    /// one line per enabled behaviour. Canvas text, sliders and images always print; other text and
    /// sprites print only inside the camera's view.
    /// </summary>
    public static void Show()
    {
        GameObject cyrus = GameObject.Find("Cyrus");
        Console.WriteLine(cyrus == null ? "--" : "-- Cyrus " + cyrus.transform.position);
        Camera camera = Camera.main;
        foreach (Behaviour c in Host.All<Behaviour>().Where(c => c.enabled))
        {
            // Any other kind of behaviour gets null here and never prints. A sprite without a
            // material prints an empty name.
            string shown = c is TMP_Text text ? text.text : c is Slider slider ? slider.value.ToString(CultureInfo.InvariantCulture)
                : c is Image image ? "alpha " + image.color.a.ToString("0.##", CultureInfo.InvariantCulture)
                : c is SpriteRenderer sprite ? sprite.material?.name ?? "" : null;
            Vector3 p = c.transform.position;
            // The view is taken as 16:9 around the camera: the half-height is orthographicSize and
            // the half-width is that times 16/9. At size 6.5 this gives 6.5 by about 11.56, so a
            // point at x = 11.5 is seen and one at x = 12 is not.
            bool seen = camera != null && Mathf.Abs(p.x - camera.transform.position.x) <= camera.orthographicSize * 16f / 9f
                && Mathf.Abs(p.y - camera.transform.position.y) <= camera.orthographicSize;
            if (shown != null && (c is TextMeshProUGUI || c is Slider || c is Image || seen))
            {
                Console.WriteLine(c.name + " " + p + " " + shown);
            }
        }
    }

    /// <summary>
    /// The position is set after parenting, so x and y are relative to the parent, or world
    /// coordinates when there is no parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        if (parent != null)
        {
            g.transform.parent = parent.transform;
        }
        g.transform.localPosition = new Vector3(x, y, 0f);
        return g;
    }

    /// <summary>
    /// Fields are written by name after the component is added. Inside a scene build, Awake is held
    /// back until the build ends, so Awake already sees these values.
    /// </summary>
    static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component
    {
        T c = g.AddComponent<T>();
        foreach ((string field, object value) in fields)
        {
            Set(c, field, value);
        }
        return c;
    }

    /// <summary>
    /// The field is looked up on the runtime type. Public fields of base types are found, but
    /// private ones only if they are declared on that type itself. An unknown name makes GetField
    /// return null, and the call then throws NullReferenceException.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static BoxCollider2D Box(GameObject g, float width, float height)
    {
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// A scene load wakes only objects that are active in the hierarchy, so components under a
    /// hidden object wait for their first SetActive(true).
    /// </summary>
    static GameObject Hidden(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// The renderer has no sprite; Show prints it by its material name, or an empty name when it
    /// has none.
    /// </summary>
    static GameObject Sprite(GameObject g)
    {
        g.AddComponent<SpriteRenderer>();
        return g;
    }

    static TextMeshProUGUI Label(GameObject g, string text)
    {
        TextMeshProUGUI label = g.AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// No UI button component is added. A click goes through the buttons table by object name, and
    /// the label is what Show prints.
    /// </summary>
    static GameObject Button(GameObject g, string text, Action onClick)
    {
        Label(g, text);
        buttons[g] = onClick;
        return g;
    }

    /// <summary>
    /// The loading screen starts disabled and fully transparent, so Show skips it. StartScreen
    /// receives the loading screen, and the two buttons call StartScreen's methods.
    /// </summary>
    static void BuildStartScreen()
    {
        GameObject canvas = Make("Canvas");
        Image loadingScreen = Make("LoadingScreen", canvas).AddComponent<Image>();
        loadingScreen.color = new Color(0f, 0f, 0f, 0f);
        loadingScreen.enabled = false;
        StartScreen startScreen = Add<StartScreen>(Make("StartScreen"), ("loadingScreen", loadingScreen));
        Button(Make("Start", canvas), "Start", startScreen.StartGame);
        Button(Make("Quit", canvas), "Quit", startScreen.Quit);
        Make("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// Prefabs are built first, then the camera, canvas, managers and player. Host.Prefab takes
    /// each prefab out of the scene's object list, so prefabs never get frame calls themselves;
    /// only their Instantiate copies do.
    /// </summary>
    static void BuildDungeon()
    {
        GameObject popup = Make("DamagePopup");
        Add<DamagePopup>(popup, ("damageText", popup.AddComponent<TextMeshPro>()));
        GameObject spit = Sprite(Make("Spit"));
        Box(spit, 0.5f, 0.5f);
        spit.AddComponent<Rigidbody2D>();
        Add<SludgeSpitDamage>(spit, ("damage", 10f), ("spitSpeed", 8f));
        GameObject bat = Sprite(Make("Bat"));
        BatDamage batDamage = Add<BatDamage>(bat, ("damage", 10f), ("hitbox", Box(bat, 0.6f, 0.6f)));
        Add<BatAI>(bat, ("batDamage", batDamage), ("spriteRenderer", bat.GetComponent<SpriteRenderer>()), ("moveSpeed", 8));
        GameObject sludge = Enemy("Sludge", 10f, popup);
        // The Animator and SludgeAI are added after Enemy has already flagged the sludge as a
        // prefab. Because it is flagged, they are not woken, yet Instantiate still copies them.
        Animator animator = sludge.AddComponent<Animator>();
        animator.AddState("SlimeSpit", 0.6f, "SpitBoolean", 0.3f);
        Add<SludgeAI>(sludge, ("enemyHealth", sludge.GetComponent<EnemyHealth>()), ("spit", Host.Prefab(spit)), ("animator", animator), ("moveSpeed", 2f));
        GameObject vampire = Enemy("Vampire", 7f, popup);
        Add<VampireAI>(vampire, ("bat", Host.Prefab(bat)), ("spriteRenderer", vampire.GetComponent<SpriteRenderer>()),
            ("boxCollider2D", vampire.GetComponent<BoxCollider2D>()), ("enemyHealth", vampire.GetComponent<EnemyHealth>()));
        // The popup was a scene object until this point. Flagging it before the build ends removes
        // it from the objects the load wakes afterwards.
        Host.Prefab(popup);

        GameObject ghost = Make("GhostRoom");
        GhostRoom ghostRoom = ghost.AddComponent<GhostRoom>();
        for (int d = 0; d < 4; d++)
        {
            // The four DoorCheck children sit where a room's doors sit, half a room out; for
            // example, d = 1 is at (11.5, 0).
            Add<GhostRoomDoorCollision>(Make("DoorCheck", ghost, dx[d] * 11.5f, dy[d] * 6.5f), ("direction", d), ("ghostRoom", ghostRoom));
        }
        Host.Prefab(ghost);
        // Masks 1 to 15 cover every non-empty set of openings, with bit d meaning direction d;
        // mask 5 (0101) opens up and down.
        GameObject[] rooms = Enumerable.Range(1, 15).Select(mask => Room(mask, true, ghost)).ToArray();
        Set(ghostRoom, "EndRooms", rooms);
        // Masks with a single bit (1, 2, 4, 8) are dead ends. They stay only in EndRooms, which
        // leaves 11 of the 15 rooms here.
        Set(ghostRoom, "Rooms", rooms.Where(r => r.GetComponent<RoomData>().openings.Count(o => o) > 1).ToArray());
        // Hallways of every pattern, so that the filter never runs out; those that lead on are listed eight times, so that dead ends are rare.
        Set(ghostRoom, "Hallways", Enumerable.Range(1, 15).SelectMany(mask => Enumerable.Repeat(Room(mask, false, ghost), (mask & mask - 1) != 0 ? 8 : 1)).ToArray());

        // Size 6.5 is half the 13-unit room height, so one room fills the view vertically. Show's
        // visibility check uses the same value.
        GameObject camera = Make("GameCamera", null, 0f, 0f, "MainCamera");
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>().orthographicSize = 6.5f;
        camera.AddComponent<CameraSingletonManager>();
        camera.AddComponent<CameraAspectRatioFix>();
        GameObject canvas = Make("Canvas", camera);
        // The dungeon's loading screen starts opaque black, so it prints as alpha 1.
        Make("LoadingScreen", canvas).AddComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        GameObject compiling = Hidden(Make("Compiling", canvas));
        Add<CompilingLevelText>(compiling, ("textComponent", Label(compiling, "")), ("phaseInterval", 0.4f));
        GameObject depth = Make("Depth", canvas);
        Add<DepthText>(depth, ("textComponent", Label(depth, "")));
        GameObject healthBar = Make("HealthBar", canvas);
        Add<HealthBar>(healthBar, ("slider", healthBar.AddComponent<Slider>()));
        GameObject killed = Make("EnemiesKilled", canvas);
        Add<EnemiesKilled>(killed, ("text", Label(killed, "")));
        GameObject played = Make("TimePlayed", canvas);
        Add<TimePlayed>(played, ("text", Label(played, "")));

        GameObject roomManager = Make("RoomManager");
        SingletonManager singletonManager = roomManager.AddComponent<SingletonManager>();
        GameObject pauseMenu = Hidden(Make("PauseMenu", canvas));
        GameObject pauseButton = Button(Make("MainMenu", pauseMenu), "Main Menu", () => singletonManager.ReturnToMainMenu());
        GameObject deathScreen = Hidden(Make("DeathScreen", canvas));
        Label(deathScreen, "You Died");
        GameObject deathButton = Button(Make("MainMenu", deathScreen), "Main Menu", () => singletonManager.ReturnToMainMenu());
        Make("EventSystem").AddComponent<EventSystem>();

        MaterialHolder materialHolder = roomManager.AddComponent<MaterialHolder>();
        Material[] materials = materialNames.Select(n => new Material(n)).ToArray();
        materialHolder.negativeMaterials = Curves(materials, negativeCurves);
        materialHolder.positiveMaterials = Curves(materials, positiveCurves);
        // The hilt index, 0 to 3, picks the list here and the handle offset below, plus rows
        // 2·hilt and 2·hilt+1 of blades. For example, hilt 2 fills lShaftObjects with rows 4 and 5
        // (damage 5 and 6) and gives its handle an xOffset of -0.6.
        List<GameObject>[] bladeLists = { materialHolder.lHiltObjects, materialHolder.sHiltObjects, materialHolder.lShaftObjects, materialHolder.sShaftObjects };
        float[] handleOffsets = { -0.3f, -0.2f, -0.6f, -0.4f };
        for (int hilt = 0; hilt < 4; hilt++)
        {
            GameObject handle = Sprite(Make("Handle"));
            handle.AddComponent<MaterialChooser>();
            materialHolder.handleObjects.Add(new HandleObjectData { prefab = Host.Prefab(handle), xOffset = handleOffsets[hilt] });
            for (int b = hilt * 2; b < hilt * 2 + 2; b++)
            {
                GameObject blade = Sprite(Make("Blade"));
                Add<BladeDamage>(blade, ("attackDamage", blades[b, 0]), ("attackSpeed", blades[b, 1]), ("playerSpeed", blades[b, 2]), ("length", blades[b, 3]));
                blade.AddComponent<MaterialChooser>();
                blade.AddComponent<WeaponDamage>();
                bladeLists[hilt].Add(Host.Prefab(blade));
            }
        }

        // weapon is the Weapon item inside the pedestal's hidden POI child; the stats window and
        // hitbox below are parented to it.
        GameObject pedestal = PointOfInterest("Pedestal", "Weapon", "Weapon", out GameObject weapon);
        GameObject stats = Hidden(Make("StatsBackground", weapon, 0f, 2f));
        foreach (string n in new[] { "DamageText", "PlayerSpeedText", "AttackSpeedText" })
        {
            Make(n, stats).AddComponent<TextMeshPro>();
        }
        GameObject hitbox = Make("Hitbox", weapon, 0f, 0f, "Blade");
        Box(hitbox, 1f, 0.4f);
        Add<ConstructWeapon>(weapon, ("statsWindow", stats), ("hitbox", hitbox));
        // The blockades are set by name afterwards, because PointOfInterest does not pass them.
        Set(pedestal.GetComponent<NonSpawnerCollider>(), "blockades", Hidden(Sprite(Make("Blockades", pedestal))));

        RoomManager manager = Add<RoomManager>(roomManager, ("dungeonComplexity", 5), ("enemies", new List<GameObject> { sludge, vampire }),
            ("enemyRoomPrefabs", new List<GameObject> { Host.Prefab(Sprite(Make("Floor"))) }));
        manager.pedestal = Host.Prefab(pedestal);
        manager.healthPedestal = Host.Prefab(PointOfInterest("HealthPedestal", "HealthPotion", "HealthPotion", out _));
        manager.staircase = Host.Prefab(PointOfInterest("StaircaseRoom", "Staircase", "Staircase", out _));
        // This makes one spawner prefab per room difficulty: 2, 4 and 6.
        manager.enemySpawnPoints = new[] { 2, 4, 6 }.Select(Spawner).ToList();
        Set(singletonManager, "roomManager", manager);
        Set(singletonManager, "materialHolder", materialHolder);

        // Show finds the player by this name, so its position line depends on it.
        GameObject cyrus = Sprite(Make("Cyrus", null, -3f, 0f, "Player"));
        Box(cyrus, 0.8f, 1.2f);
        cyrus.AddComponent<Rigidbody2D>().linearDamping = 8f;
        PlayerMovement movement = Add<PlayerMovement>(cyrus, ("animator", cyrus.AddComponent<Animator>()), ("weaponHolder", Make("WeaponHolder", cyrus, 0.5f, -0.2f)));
        Add<PlayerHealth>(cyrus, ("health", 100f), ("DeathScreen", deathScreen), ("mainMenuButton", deathButton), ("zoomAmount", 3f), ("zoomSpeed", 3f));
        PlayerRotate rotate = Add<PlayerRotate>(cyrus, ("playerMovement", movement), ("mainCamera", camera.GetComponent<Camera>()));
        Add<PlayerAttack>(cyrus, ("playerMovement", movement), ("playerRotate", rotate), ("attackDegrees", 90));
        Add<PlayerMenuManager>(cyrus, ("pauseMenu", pauseMenu), ("mainMenuButton", pauseButton));

        // This is the only spawn point placed directly in the scene; every other spawn point is
        // built inside a room prefab.
        GameObject firstSpawnPoint = Make("SpawnPoint");
        Box(firstSpawnPoint, 1f, 1f);
        Add<SpawnPoint>(firstSpawnPoint, ("ghostRoom", ghost));
    }

    /// <summary>
    /// Material i gets row i, with columns in the order given by the table comment; only the value
    /// 1 sets doesInverse. For example, negative row 0 gives Rusty a start of 50, an end of 10, an
    /// exponential range of 1 to 10, and a fade-out of 10.
    /// </summary>
    static List<MaterialData> Curves(Material[] materials, int[,] curves)
    {
        return materials.Select((m, i) => new MaterialData
        {
            material = m, startValue = curves[i, 0], endValue = curves[i, 1], exponentialStart = curves[i, 2], exponentialEnd = curves[i, 3],
            fadeOutValue = curves[i, 4], doesInverse = curves[i, 5] == 1, intervalValue = curves[i, 6],
        }).ToList();
    }

    /// <summary>
    /// Every enemy shares the one popup prefab, and the object returned is already a prefab.
    /// </summary>
    static GameObject Enemy(string name, float health, GameObject popup)
    {
        GameObject enemy = Sprite(Make(name, null, 0f, 0f, "Enemy"));
        Box(enemy, 1f, 1f);
        enemy.AddComponent<Rigidbody2D>();
        Add<EnemyHealth>(enemy, ("health", health), ("knockbackForce", 8f), ("knockbackCooldown", 0.2f), ("damagePopup", popup));
        return Host.Prefab(enemy);
    }

    /// <summary>
    /// The item is built inside a hidden POI child and handed back through thing. The root carries
    /// a 19 × 9 box, a little smaller than a room's 23 × 13 boundaries.
    /// </summary>
    static GameObject PointOfInterest(string name, string item, string tag, out GameObject thing)
    {
        GameObject root = Make(name);
        GameObject poi = Hidden(Make("POI", root));
        thing = Sprite(Make(item, poi, 0f, 0f, tag));
        Box(thing, 1.5f, 1.5f);
        Add<NonSpawnerCollider>(root, ("POI", poi), ("boxCollider2D", Box(root, 19f, 9f)));
        return root;
    }

    /// <summary>
    /// Each side value, -1 and 1, adds a vertical group at x = 6·side and a horizontal group at y =
    /// 3·side, with two spawn spots each. For example, side -1 gives (-6, ±2.5) and (±4, -3).
    /// </summary>
    static GameObject Spawner(int difficulty)
    {
        GameObject root = Make("EnemySpawner");
        EnemySpawnerCollider spawner = Add<EnemySpawnerCollider>(root, ("boxCollider2D", Box(root, 19f, 9f)),
            ("gates", Hidden(Sprite(Make("Gates", root)))), ("roomDifficulty", difficulty));
        foreach (float side in new[] { -1f, 1f })
        {
            spawner.verticalGroup.Add(new Group { spawnPositions = new List<GameObject> { Make("Spawn", root, side * 6f, 2.5f), Make("Spawn", root, side * 6f, -2.5f) } });
            spawner.horizontalGroup.Add(new Group { spawnPositions = new List<GameObject> { Make("Spawn", root, -4f, side * 3f), Make("Spawn", root, 4f, side * 3f) } });
        }
        return Host.Prefab(root);
    }

    /// <summary>
    /// Each opening gets a door at the edge, half the 23 × 13 boundaries out, and a spawn point a
    /// full room out, where a neighbour's centre would lie. For example, mask 2 (right) puts the
    /// door at (11.5, 0) and the spawn point at (23, 0). Only rooms, not hallways, get torches.
    /// </summary>
    static GameObject Room(int mask, bool isRoom, GameObject ghost)
    {
        GameObject root = Make(isRoom ? "Room" : "Hallway");
        root.AddComponent<RoomData>().openings = Enumerable.Range(0, 4).Select(d => (mask >> d & 1) == 1).ToArray();
        Box(Make("RoomBoundaries", root, 0f, 0f, "RoomBoundaries"), 23f, 13f);
        for (int d = 0; d < 4; d++)
        {
            if ((mask >> d & 1) == 1)
            {
                Box(Make("Door", root, dx[d] * 11.5f, dy[d] * 6.5f, "Door"), 1f, 1f).gameObject.AddComponent<DoorDestroy>();
                GameObject spawnPoint = Make("SpawnPoint", root, dx[d] * 23f, dy[d] * 13f);
                Box(spawnPoint, 1f, 1f);
                Add<SpawnPoint>(spawnPoint, ("ghostRoom", ghost));
            }
        }
        if (isRoom)
        {
            Add<RoomArtGenerator>(root, ("torchFlames", Torch(root, "RedTorch")), ("pinkTorchFlames", Torch(root, "PinkTorch")), ("greenTorchFlames", Torch(root, "GreenTorch")));
        }
        return Host.Prefab(root);
    }

    /// <summary>
    /// The torch starts hidden, 5.5 up, which is one unit inside the room's top edge at 6.5.
    /// </summary>
    static GameObject Torch(GameObject room, string name)
    {
        return Hidden(Sprite(Make(name, room, 0f, 5.5f)));
    }
}
