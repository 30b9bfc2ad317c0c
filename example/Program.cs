// Plays Unity's part for a short walk through the game: it builds the objects that the menu (0),
// level 1 (1) and endless (14) scenes would hold, wires their fields as a scene file would, and runs
// frames of the Unity stand-in in stubs/. Everything it prints is read from the game's own objects.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    // Adds the script to an object and gives each of its public GameObject fields, and fields of
    // Unity's component types, an object of its own, as a scene file would.
    public static T Build<T>(GameObject holder = null) where T : Component, new()
    {
        // With no holder, a fresh object named after the script type carries it; the level and
        // endless scripts are put on the ball instead, so a message sent to the ball reaches them
        // too.
        T script = (holder ?? new GameObject(typeof(T).Name)).AddComponent<T>();
        // Only public instance fields are filled; ints, strings, arrays, private fields and fields
        // of types from another assembly keep their defaults, which is why the builders below set
        // some fields by hand.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(GameObject))
            {
                // Each GameObject field gets its own new object, active from the start, so a
                // button that no code hides stays shown.
                field.SetValue(script, new GameObject(field.Name));
            }
            else if (field.FieldType.IsSubclassOf(typeof(Component)) && field.FieldType.Assembly == typeof(Component).Assembly)
            {
                // AddComponent is generic, so for a field type known only at run time the method
                // is closed over that type by reflection and invoked on a new object named after
                // the field.
                MethodInfo add = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(field.FieldType);
                field.SetValue(script, add.Invoke(new GameObject(field.Name), null));
            }
        }
        return script;
    }

    /// <summary>
    /// The Collider lets the object be passed as the argument of a trigger message, as Main does
    /// with keys, enemies and platforms.
    /// </summary>
    public static GameObject Thing(string name, string tag)
    {
        GameObject thing = new GameObject(name) { tag = tag };
        thing.AddComponent<Collider>();
        return thing;
    }

    /// <summary>
    /// Each frame is 0.02 s of game time times Time.timeScale, so 50 frames make one second at a
    /// scale of 1.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }
}

public static class Program
{
    // The scenes' objects that the walk and the tests reach.
    public static MenuButtons menu;
    public static SceneSwitching menuButtons;
    public static SceneSwitching levelButtons;
    public static GameObject ball;
    public static Joystick stick;
    public static Collisions level;
    public static LevelCompletion goal;
    public static LevelInfo info;
    public static GameObject platform;
    public static EndlessCollisions endless;
    public static CameraController follow;

    /// <summary>
    /// Registered as scene 0 in Main; Host.Frame calls it after destroying every object not marked
    /// to be kept.
    /// </summary>
    public static void BuildMenu()
    {
        menu = Scene.Build<MenuButtons>();
        menuButtons = Scene.Build<SceneSwitching>();
    }

    public static void BuildLevel1()
    {
        Scene.Thing("Music", "Game Music").AddComponent<BackgroundMusic>();
        ball = Scene.Thing("Ball", "Player");
        ball.AddComponent<Rigidbody>();
        stick = new GameObject("Joystick").AddComponent<Joystick>();
        // Adding the Image swaps the joystick's transform for a RectTransform, so the size and
        // position below land on it: a 200 by 200 pad centred at (150, 150).
        Image background = stick.gameObject.AddComponent<Image>();
        background.rectTransform.sizeDelta = new Vector2(200, 200);
        background.transform.position = new Vector3(150, 150, 0);
        // The knob becomes the joystick's child; setting parent keeps its world position.
        new GameObject("Knob").AddComponent<Image>().transform.parent = stick.transform;
        MovePlayer move = ball.AddComponent<MovePlayer>();
        move.speed = 10;
        move.Joystick = stick;
        // Built on the ball itself, so trigger messages sent to the ball reach this script as well
        // as MovePlayer.
        level = Scene.Build<Collisions>(ball);
        level.Player = ball;
        level.levelNumber = 1;
        level.totalKeys = 3;
        // Three keys in a row at x = 0, 4 and 8, z = 6, as many as totalKeys above.
        for (int i = 0; i < 3; i++) Scene.Thing("Key", "CubeKey").AddComponent<CubeKey>().transform.position = new Vector3(i * 4, 0.5f, 6);
        goal = Scene.Build<LevelCompletion>(Scene.Thing("Goal", "Untagged"));
        goal.levelNumber = 1;
        info = Scene.Build<LevelInfo>();
        info.level = 1;
        levelButtons = Scene.Build<SceneSwitching>();
        levelButtons.levelNumber = 1;
        // Build gave levelButtons texts of its own; these lines replace them with the very Text
        // objects of the goal and level scripts, so both sides share one text.
        levelButtons.levelCompleteText = goal.levelCompleteText;
        levelButtons.gameOverText = level.gameOverText;
        Scene.Build<TimeScales>();
        follow = new GameObject("Camera").AddComponent<CameraController>();
        follow.transform.position = new Vector3(0, 5, -10);
        follow.player = ball;
        Scene.Thing("Enemy", "Enemy").AddComponent<Rigidbody>();
        Scene.Thing("Safety", "SafetyCollider");
    }

    public static void BuildEndless()
    {
        Scene.Thing("Music", "Game Music").AddComponent<BackgroundMusic>();
        platform = Scene.Thing("Platform", "Platform");
        GameObject enemy = Scene.Thing("Enemy", "Enemy");
        enemy.AddComponent<EnemyRotation>().speed = 1;
        GameObject key = Scene.Thing("Key", "CubeKey");
        key.AddComponent<CubeKey>();
        ball = Scene.Thing("Ball", "Player");
        ball.AddComponent<Rigidbody>();
        PlatformManager platforms = Scene.Build<PlatformManager>();
        platforms.platform = platform;
        platforms.enemies = new[] { enemy };
        platforms.pickUps = key;
        platforms.player = ball;
        endless = Scene.Build<EndlessCollisions>(ball);
        endless.platformManager = platforms;
        // score is of one of the game's script types, which Build leaves null, so it is built and
        // set here.
        endless.score = Scene.Build<PointManager>();
        levelButtons = Scene.Build<SceneSwitching>();
    }

    /// <summary>
    /// Reads level1Button to level10Button by name and lists the numbers whose object is active,
    /// e.g. "1, 2"; each of the ten fields has to exist, since GetField gives null otherwise.
    /// </summary>
    public static string ShownLevels() => string.Join(", ", Enumerable.Range(1, 10)
        .Where(n => ((GameObject)typeof(MenuButtons).GetField("level" + n + "Button").GetValue(menu)).activeSelf));

    /// <summary>
    /// Only direct children are searched, not their children.
    /// </summary>
    public static GameObject[] Children(GameObject parent, string tag) => Enumerable.Range(0, parent.transform.childCount)
        .Select(i => parent.transform.GetChild(i).gameObject).Where(o => o.CompareTag(tag)).ToArray();

    public static int Main()
    {
        Host.Scenes[0] = BuildMenu;
        Host.Scenes[1] = BuildLevel1;
        Host.Scenes[14] = BuildEndless;
        // LoadLevel only records the index; the scene is built at the end of the next frame, and
        // the frame after runs its Start, FixedUpdate and Update, hence two frames after each
        // scene change.
        Application.LoadLevel(0);
        Scene.Frames(2);
        Console.WriteLine("Menu: level buttons shown: " + ShownLevels());

        menuButtons.Level1();
        Scene.Frames(2);
        Console.WriteLine("Level1 pressed: " + info.levelText.text + ", " + level.pickupsCountText.text);

        stick.OnPointerDown(new PointerEventData { position = new Vector2(200, 150) });
        Scene.Frames(25);
        stick.OnPointerUp(new PointerEventData());
        Console.WriteLine("Joystick dragged right: ball at " + ball.transform.position);

        // The array holds the keys active at this moment, so keys hidden or destroyed during the
        // loop do not disturb it.
        foreach (GameObject key in GameObject.FindGameObjectsWithTag("CubeKey"))
        {
            ball.SendMessage("OnTriggerEnter", key.GetComponent<Collider>());
            Console.WriteLine("Key reached: " + level.pickupsCountText.text);
        }
        // 55 frames are 1.1 s of game time at a scale of 1, enough for anything waiting one second
        // to resume.
        Scene.Frames(55);
        Console.WriteLine("A second later, removable platform 1 shown: " + level.removablePlatform1.activeSelf);

        // The message goes to the goal's components, with the ball's collider as its argument.
        goal.gameObject.SendMessage("OnTriggerExit", ball.GetComponent<Collider>());
        Console.WriteLine("Goal left: " + goal.levelCompleteText.text + ", next level button shown: " + goal.nextLevelButton.activeSelf);

        levelButtons.Menu();
        Scene.Frames(2);
        Console.WriteLine("Menu: level buttons shown: " + ShownLevels());

        menuButtons.Endless();
        Scene.Frames(2);
        // The template platform is left out, leaving the copies; the lines below expect at least
        // two of them, in built[0] and built[1].
        GameObject[] built = GameObject.FindGameObjectsWithTag("Platform").Where(p => p != platform).ToArray();
        foreach (GameObject p in built)
        {
            Console.WriteLine("Endless platform at " + p.transform.position + ": " + Children(p, "Enemy").Length + " enemies, " + Children(p, "CubeKey").Length + " keys");
        }
        foreach (GameObject key in Children(built[0], "CubeKey")) ball.SendMessage("OnTriggerEnter", key.GetComponent<Collider>());
        ball.SendMessage("OnTriggerExit", built[0].GetComponent<Collider>());
        Console.WriteLine("First platform cleared: " + endless.score.scoreText.text + ", " + endless.score.highScoreText.text);

        ball.SendMessage("OnTriggerEnter", Children(built[1], "Enemy")[0].GetComponent<Collider>());
        Console.WriteLine("Enemy touched: " + endless.gameOverText.text + ", retry button shown: " + endless.retryButton.activeSelf);
        return 0;
    }
}
