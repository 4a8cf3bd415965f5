/*
 * Runs the game's scripts as a console program. Begin points the engine's build hook at Build and
 * loads the menu, and Main then feeds each typed line to Do until input ends or the engine quits.
 * Command handles each line in one of these ways: it steps frames, sets the Input state the
 * scripts read, fakes a contact between two objects found by Take, or calls a script method by
 * SendMessage. After each successful command, Status compares the live objects with a copy taken
 * before the command, and prints what appeared and what was destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static System.Console;
using Object = UnityEngine.Object;

// Does the host's part: builds the scenes from the scripts and steps frames from typed commands.
public static class Program
{
    /// <summary>
    /// Maps the contact command words to the engine calls that send collision or trigger messages
    /// to both named objects.
    /// </summary>
    static readonly Dictionary<string, System.Action<GameObject, GameObject>> contacts = new()
    {
        ["land"] = Engine.Land,
        ["leave"] = Engine.Leave,
        ["enter"] = Engine.Enter,
        ["exit"] = Engine.Exit,
    };

    public static void Main()
    {
        Begin();
        // An empty before-list makes the first status line list every object the menu scene built,
        // each with a plus.
        Status(new());
        string line;
        // The loop ends at end of input, or after a command has set Engine.quit.
        while (!Engine.quit && (line = ReadLine()) != null)
        {
            Do(line);
        }
    }

    public static void Begin()
    {
        // With the invariant culture, float.Parse reads "1.5" and printed numbers use a dot,
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // build must be set before LoadScene, which calls it to create the scene's objects. quit
        // must be cleared first because LoadScene does nothing while it is set.
        Engine.build = Build;
        Engine.quit = false;
        Time.timeScale = 1;
        // Otherwise a Fire1 held from an earlier session would still count as a touch.
        Input.buttons.Clear();
        // Loading in single mode first destroys every live object, so calling Begin again, as each
        // test does, starts from a fresh menu.
        SceneManager.LoadScene("menu");
    }

    // Runs one typed command, then prints the status line and the objects that came or went.
    public static void Do(string line)
    {
        // Repeated spaces are dropped, so "run   5" reads as "run 5".
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).ToList();
        // Snapshot taken before the command, so that Status can list what the command added and
        // destroyed.
        var before = Engine.objects.ToList();
        string error;
        try
        {
            // An empty line is no error and just reprints the status.
            error = words.Count == 0 ? null : Command(words[0], words.Skip(1).ToList());
        }
        catch (System.Exception)
        {
            // Bad numbers and missing arguments, such as "touch" with no y, reach here as
            // exceptions from Parse or from words[0].
            error = "cannot read: " + line;
        }
        if (error != null)
        {
            WriteLine(error);
            return;
        }
        Status(before);
    }

    // Returns what was wrong with the command, or null once it is done.
    static string Command(string command, List<string> words)
    {
        switch (command)
        {
            case "run":
                // Each step is Engine.frameTime of game time, so "run 50" is one second at
                // timeScale 1.
                int frames = words.Count > 0 ? int.Parse(words[0]) : 1;
                for (int i = 0; i < frames && !Engine.quit; i++)
                {
                    Engine.Step();
                    // A scroll turn or a right click lasts one frame.
                    Input.axes.Clear();
                    Input.mouseButtons.Clear();
                }
                return null;
            case "touch":
                // Fire1 stays held across run commands until release. Only y of the mouse position
                // is set, and x stays 0.
                Input.buttons.Add("Fire1");
                Input.mousePosition = new Vector3(0, float.Parse(words[0]));
                return null;
            case "release":
                Input.buttons.Remove("Fire1");
                return null;
            case "scroll":
                Input.axes["Mouse ScrollWheel"] = float.Parse(words[0]);
                return null;
            case "right":
                Input.mouseButtons.Add(1);
                return null;
            case "land":
            case "leave":
            case "enter":
            case "exit":
                var a = Take(words);
                var b = Take(words);
                // Leftover words mean the names did not split into exactly two live objects.
                if (a == null || b == null || words.Count > 0)
                {
                    return "no such objects: " + string.Join(" ", words);
                }
                contacts[command](a, b);
                return null;
            case "send":
                var target = Take(words);
                if (target == null || words.Count == 0)
                {
                    return "no such object: " + string.Join(" ", words);
                }
                // Everything after the method name is joined into one argument; with no words
                // left, the method gets null.
                bool received = target.SendMessage(words[0], words.Count > 1 ? Argument(string.Join(" ", words.Skip(1))) : null);
                // False means no enabled behaviour on the object has a method of that name.
                return received ? null : "no script of " + target.name + " has " + words[0];
            case "show":
                foreach (var o in Engine.objects)
                {
                    // Skip(1) leaves out the Transform, which GameObject's constructor adds as the
                    // first component.
                    WriteLine(o.name + " " + o.transform.position + string.Concat(o.GetComponents<Component>().Skip(1).Select(Describe)));
                }
                return null;
            default:
                return "unknown command: " + command;
        }
    }

    // Takes the words of the longest object name at the front; a clone is its newest one.
    static GameObject Take(List<string> words)
    {
        // Tries the longest name first, so two-word names win. For "exit island Main Camera",
        // "island Main Camera" and "island Main" match nothing, so a is "island" and then b is
        // "Main Camera".
        for (int n = words.Count; n > 0; n--)
        {
            // LastOrDefault picks the newest match, because Engine.objects keeps creation order.
            var found = Engine.objects.LastOrDefault(o => o.name == string.Join(" ", words.Take(n)));
            if (found != null)
            {
                words.RemoveRange(0, n);
                return found;
            }
        }
        return null;
    }

    // "x,y" is a Vector3, anything else a string.
    static object Argument(string text)
    {
        var xy = text.Split(',');
        // Only exactly two parts make a vector, with z 0, so "1,2" becomes (1, 2). A part that is
        // not a number throws, and Do reports the line as unreadable.
        return xy.Length == 2 ? new Vector3(float.Parse(xy[0]), float.Parse(xy[1])) : text;
    }

    // A component's type and its public fields, as the inspector shows them.
    static string Describe(Component c)
    {
        // DeclaredOnly keeps fields inherited from base classes out of the listing.
        var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        return " " + c.GetType().Name + " {" + string.Join(", ", fields.Select(f => f.Name + "=" + Format(f.GetValue(c)))) + "}";
    }

    static string Format(object value)
    {
        // Component is tested before Object because every Component is also an Object. Both print
        // an object's name instead of the reference.
        if (value is Component c) return c.gameObject.name;
        if (value is Object o) return o.name;
        // Strings are enumerables of chars, so they are excluded to keep them from printing letter
        // by letter.
        if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        return System.Convert.ToString(value);
    }

    static void Status(List<GameObject> before)
    {
        // Scenes print in load order joined by +, for example "game + pauseMenu" while paused.
        string line = "frame " + Engine.frame + " | " + string.Join(" + ", SceneManager.loaded) + " | timeScale " + Time.timeScale;
        // Player details are added only while an object tagged Player is live; the menu scene has
        // none.
        var player = Engine.objects.FirstOrDefault(o => o.CompareTag("Player"));
        if (player != null)
        {
            var animator = player.GetComponent<Animator>();
            line += " | player " + player.transform.position + " velocity " + player.GetComponent<Rigidbody2D>().velocity
                + " | score " + GameControll.instance.scoreTxt.text
                + " | onIsland " + animator.GetBool("onIsland") + " gliding " + animator.GetBool("gliding");
        }
        WriteLine(line);
        // Except goes by reference, since Object.Equals falls back to the base one. New objects
        // print with their position, and destroyed ones by name only.
        Engine.objects.Except(before).ToList().ForEach(o => WriteLine("+ " + o.name + " " + o.transform.position));
        before.Except(Engine.objects).ToList().ForEach(o => WriteLine("- " + o.name));
    }

    static void Build(string scene)
    {
        // Called from SceneManager.LoadScene through Engine.build. Other scene names, such as
        // pauseMenu, build nothing.
        if (scene == "menu")
        {
            new GameObject("buttons").AddComponent<BtnManagerScript>().gameObject.AddComponent<BtnManagerMain>();
        }
        else if (scene == "game")
        {
            BuildGame();
        }
    }

    // Every field value of the game scene stands here; those that the scripts' comments do not
    // give are plain ones.
    static void BuildGame()
    {
        var control = new GameObject("GameControll").AddComponent<GameControll>();
        control.scoreTxt = control.gameObject.AddComponent<Text>();
        control.countDownText = control.gameObject.AddComponent<Text>();
        control.displayedSpeed = 2.5f;
        control.minSpawnX = 6;
        control.maxSpawnX = 10;
        control.SpawnY = 1;

        // Part adds a Collider2D to the player before playerMover, so the contact commands reach
        // it.
        var mover = Part<playerMover>("player", "Player", null);
        mover.defaultXSpeed = 5;
        mover.glidingMass = 1;
        var player = control.player = mover.gameObject;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();

        var rig = new GameObject("cameraParent").AddComponent<playerPosInPercent>();
        // The rig follows the player by being its child, and the camera placed under the rig
        // follows in turn.
        rig.transform.parent = player.transform;
        rig.PlayerXoffset = 0.3f;
        rig.PlayerYoffset = 0.6f;

        var zoom = Part<zoomInGame>("Main Camera", "MainCamera", rig.transform);
        zoom.zoomFactor = 1;
        zoom.maxZoom = 2;
        zoom.minZoom = 5;
        zoom.yQuotient = 1;
        zoom.gameObject.AddComponent<Camera>().orthographicSize = 5;
        zoom.gameObject.AddComponent<DestroyWhenLeaving>();

        var cloud = new GameObject("cloud").AddComponent<cloudScript>();
        cloud.transform.position = new Vector3(0, 3);
        cloud.cloudDistance = 0.5f;
        cloud.cameraParent = rig.transform;

        new GameObject("buttons").AddComponent<BtnManagerMain>();

        var island = Part<islandPlatform>("island", "islandSpawnCollider", null).gameObject;
        var ladder = Part<Island3Ladder>("ladderIsland", "island", null);
        // For Part<Collider2D> the collider just added is returned, so the platform ends up with a
        // single collider.
        ladder.platform = Part<Collider2D>("ladderPlatform", "island", ladder.transform);
        var bridge = Part<Island5Bridge>("bridgeIsland", "island", null);
        bridge.gameObject.AddComponent<Animator>();
        // When Instantiate copies the bridge, fields pointing at the bridge object or its child
        // platforms are remapped to the clone's own parts.
        bridge.parent = bridge.gameObject;
        bridge.platform1 = Part<islandPlatform>("platform1", "island", bridge.transform);
        bridge.platform2 = Part<islandPlatform>("platform2", "islandSpawnCollider", bridge.transform);
        var rock = Part<IslandDamage>("rockIsland", "island", null).gameObject;
        control.HighscoreIsland = Part<highscoreBarScript>("highscoreIsland", "island", null).gameObject;
        control.islandPrefabs = new List<GameObject> { island, ladder.gameObject, bridge.gameObject, rock };
        // Append builds a new sequence, so the highscore island becomes a prefab without joining
        // the spawn list. Engine.Prefab takes each template and its children out of the live
        // objects, so only clones take part in play.
        control.islandPrefabs.Append(control.HighscoreIsland).ToList().ForEach(Engine.Prefab);

        // The first island is renamed from "island(Clone)" so that commands and tests can call it
        // "island". Land then records the player as supported, so it does not fall on the first
        // frame. Land also runs Awake and Start on everything built so far.
        var first = Object.Instantiate(island, new Vector3(0, -1), Quaternion.identity);
        first.name = "island";
        Engine.Land(player, first);
    }

    // An object that can touch others, with its script.
    static T Part<T>(string name, string tag, Transform parent) where T : Component, new()
    {
        var part = new GameObject(name) { tag = tag };
        part.transform.parent = parent;
        var collider = part.AddComponent<Collider2D>();
        // When T is Collider2D, the collider itself is returned instead of a second component
        // being added.
        return collider as T ?? part.AddComponent<T>();
    }
}
