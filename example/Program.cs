// The host's part, which the Unity editor and player play: builds each scene in code, as its scene
// file would, and turns typed lines into frames of 0.1 s.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Main and the tests drive everything through Type, one line at a time. The builders registered in
/// Start share Level, Box, Character and Story, so each scene adds only what sets it apart from the
/// rest.
/// </summary>
public static class Program
{
    /// <summary>
    /// Objects take the layer index, while the hero's masks take its bit (1 &lt;&lt; 8 = 256, 1
    /// &lt;&lt; 9 = 512). Physics2D.Raycast tests a mask against 1 &lt;&lt; layer of each box.
    /// </summary>
    const int GroundLayer = 8;
    const int NpcLayer = 9;

    static readonly string[] keys = { "left", "right", "up", "down", "Jump", "Submit", "Cancel", "Fire1" };

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Start();
        string line, status = "";
        // The loop stops at the end of input or once Application.Quit has raised quitting. Quit is
        // checked before each read, so a menu's Exit ends the loop without waiting for another
        // line.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Type(line);
            string now = Status();
            // A status prints only when it changes, so a line that leaves the hero where it was
            // prints nothing. While no hero exists, as in Title, the status is empty.
            if (now != status)
            {
                status = now;
                Console.WriteLine(status);
            }
        }
    }

    /// <summary>
    /// Indexer assignment replaces any builder of the same name, so Start can run again, as each
    /// test's constructor does. Boot then clears the engine's state and builds Title.
    /// </summary>
    public static void Start()
    {
        Engine.scenes["Title"] = () => new GameObject("Title").AddComponent<Startmenu>().backgroundPicture = new Texture();
        Engine.scenes["Opening"] = Opening;
        Engine.scenes["Tavern"] = Tavern;
        Engine.scenes["Forest"] = () => Character(Level(), "Wanderer", "The forest ends at the old road.", "Follow it to the mountain.");
        Engine.scenes["Overworld"] = Overworld;
        Engine.scenes["Volcano"] = Volcano;
        Engine.scenes["River"] = River;
        Engine.scenes["Underworld"] = Underworld;
        Engine.Boot("Title");
    }

    // One line: `click N`, or an optional count of frames and the keys held through them.
    public static void Type(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        // A click lasts one frame, because Engine.Frame sets GUI.click back to -1 at its end.
        // "click x" fails TryParse and falls through to the usage message, since "click" is not a
        // key.
        if (words.Count == 2 && words[0] == "click" && int.TryParse(words[1], out int option))
        {
            GUI.click = option;
            Engine.Frame(0.1f);
            return;
        }
        int frames = 1;
        // For example, "5 right up" gives 5 frames and the words right and up. A lone "40" runs 40
        // frames with no keys, and an empty line runs one frame; "0 right" leaves frames below 1
        // and only prints the usage.
        if (words.Count > 0 && int.TryParse(words[0], out int count))
        {
            frames = count;
            words.RemoveAt(0);
        }
        if (words.Except(keys).Any() || frames < 1)
        {
            Console.WriteLine("type: [N] [" + string.Join("|", keys) + "]..., or click N");
            return;
        }
        Input.held.UnionWith(words);
        // Both sets are filled once, but Engine.Frame clears pressed after every frame.
        // GetButtonDown therefore sees these keys in the first frame only, while GetButton sees
        // them in all of them.
        Input.pressed.UnionWith(words);
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(0.1f);
        }
        Input.held.Clear();
    }

    static string Status()
    {
        var hero = Object.FindObjectsOfType<Hero>().FirstOrDefault();
        if (hero == null)
        {
            return "";
        }
        // Level builds a camera and a health bar with every hero, so index 0 exists whenever a
        // hero does.
        Vector2 camera = Object.FindObjectsOfType<CameraFollow>()[0].transform.position;
        float bar = Object.FindObjectsOfType<UIHealthBar>()[0].transform.localScale.x;
        return $"hero {(Vector2)hero.transform.position} velocity {hero.GetComponent<Rigidbody2D>().velocity} camera {camera} health bar {bar:F2}";
    }

    /// <summary>
    /// Each AddComponent here wakes its component at once, because the object is already in
    /// Engine.objects. Any Awake of Hero therefore runs before the animator, masks and jumpStrength
    /// below are set.
    /// </summary>
    static Hero Level()
    {
        var hero = new GameObject("Hero") { tag = "Player" };
        hero.AddComponent<BoxCollider2D>();
        hero.AddComponent<Rigidbody2D>();
        hero.AddComponent<Health>();
        hero.AddComponent<DeathHandler>();
        hero.AddComponent<Levelmenu>();
        var controller = hero.AddComponent<Hero>();
        controller.animator = hero.AddComponent<Animator>();
        controller.groundLayer = 1 << GroundLayer;
        controller.npcLayer = 1 << NpcLayer;
        controller.jumpStrength = 5;
        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraFollow>().target = hero.transform;
        new GameObject("HealthBar").AddComponent<UIHealthBar>();
        var box = new GameObject("DialogueBox");
        var manager = new GameObject("DialogueManager").AddComponent<DialogueManager>();
        manager.dialogueBox = box;
        manager.textBox = box.AddComponent<Text>();
        box.SetActive(false);
        var picture = new GameObject("LoadingPicture");
        picture.SetActive(false);
        new GameObject("LoadingScreen").AddComponent<LoadingScreen>().Laden = picture;
        // The ground spans x -20..20 and y -1.5..-0.5. The hero's 1x1 box at the origin reaches y
        // -0.5, and Contacts tests strictly: (0 - -1) * 2 = 2 is not below 1 + 1, so the two never
        // count as touching.
        Box("Ground", 0, -1, 40, 1).layer = GroundLayer;
        return controller;
    }

    static GameObject Box(string name, float x, float y, float width = 1, float height = 1)
    {
        var obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, 0);
        obj.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return obj;
    }

    /// <summary>
    /// The character's box at x -2 spans -2.5..-1.5, one unit clear of the hero's start. Returning
    /// the hero lets builders chain this call after Level().
    /// </summary>
    static Hero Character(Hero hero, string name, params string[] sentences)
    {
        var character = Box(name, -2, 0);
        character.layer = NpcLayer;
        character.AddComponent<DialogueTrigger>().dialogue = new Dialogue { name = name, sentences = sentences };
        return hero;
    }

    static void Story(Hero hero, params string[] sentences)
    {
        hero.isInDialog = true;
        new GameObject("Story").AddComponent<DialogueTrigger>().dialogue = new Dialogue { name = "Story", sentences = sentences };
    }

    static void Opening()
    {
        Story(Level(), "A hero wakes far from home.", "The road starts at the tavern.");
        var music = new GameObject("Music") { tag = "Music" };
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicClass>();
        music.AddComponent<DontDestroy>();
        new GameObject("EntryManager").AddComponent<EntryManager>();
    }

    static void Tavern()
    {
        Level();
        var door = Box("Door", 2.5f, 0);
        door.tag = "Forest";
        // A trigger door: the hero's box meets it once x passes 1.5, since (2.5 - 1.5) * 2 = 2
        // equals the sum of both widths.
        door.GetComponent<BoxCollider2D>().isTrigger = true;
    }

    static void Overworld()
    {
        Level();
        Box("VulcanoEntry", 2.5f, 0).tag = "Volcano";
        Box("RiverEntry", -2.5f, 0).tag = "River";
        Box("BasementEntry", 0, 2.5f).tag = "Underworld";
    }

    static void Volcano()
    {
        var hero = Character(Level(), "Smith", "The river hides the way down.");
        // Lava 8 high at y -6 spans -10..-2, so its top lies half a unit under the ground's
        // bottom.
        Box("Lava", 0, -6, 40, 8).AddComponent<Lava>().speed = 0.1f;
        var spawner = new GameObject("StoneSpawner").AddComponent<StoneSpawner>();
        spawner.bigStonePrefab = StonePrefab("BigStone", 1);
        spawner.smallStonePrefab = StonePrefab("SmallStone", 0.5f);
        spawner.playerRef = hero.transform;
        spawner.xStart = -3;
        spawner.xEnd = 3;
        spawner.yOffset = 5;
        spawner.time = 2;
        spawner.ratio = 4;
    }

    /// <summary>
    /// The prefab stays out of Engine.objects, so its components get no Awake, Start or Update and
    /// touch nothing until Object.Instantiate copies them into the scene.
    /// </summary>
    static Transform StonePrefab(string name, float size)
    {
        var prefab = Engine.Prefab(name);
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        var stone = prefab.AddComponent<Stone>();
        stone.minSpeed = 1;
        stone.maxSpeed = 3;
        stone.minRotationSpeed = 30;
        stone.maxRotationSpeed = 90;
        return prefab.transform;
    }

    static void River()
    {
        Character(Level(), "Ferryman", "The basement below the old house is open now.");
        Box("Water", 3, 0).AddComponent<WaterDamage>();
    }

    static void Underworld()
    {
        var hero = Level();
        Story(hero, "The master of this place waits beyond the sword.");
        Box("Sword", 2, 0).tag = "Sword";
        var boss = Box("Boss", 4, 0);
        boss.tag = "Boss";
        boss.AddComponent<Boss>().animator = boss.AddComponent<Animator>();
        hero.credits = new GameObject("Credits");
        hero.credits.SetActive(false);
    }
}
