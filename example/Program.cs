// The engine's part, which Unity plays in the real game: builds each scene's objects in code, runs
// frames and delivers the events typed on standard input, one frame and one status line per event.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Returned for an unknown verb, a rejected argument or a parse failure, and in those cases no
    /// frame runs.
    /// </summary>
    const string Usage = "events: load N | finish | crash | press Restart|LoadNextLevel|LoadLevelSelectScreen|RateMe|RemindMelater|NoThanks | touch X Y | mouse X Y | click | escape | wait S | layout";

    /// <summary>
    /// Only these names can be sent by press, so a typed word can never call some other public
    /// method on the menu.
    /// </summary>
    static readonly string[] buttons = { "Restart", "LoadNextLevel", "LoadLevelSelectScreen", "RateMe", "RemindMelater", "NoThanks" };

    /// <summary>
    /// Behaviours whose Start has already run. HashSet.Add returns true only the first time, which
    /// is how Frame gives each behaviour exactly one Start.
    /// </summary>
    static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

    /// <summary>
    /// Textures under the pointer as of the last frame, so OnMouseEnter and OnMouseExit fire only
    /// when that changes.
    /// </summary>
    static readonly HashSet<GUITexture> hovered = new HashSet<GUITexture>();

    /// <summary>
    /// Starts at (-1,-1), which misses every texture whose inset begins at zero or above, so
    /// nothing is hovered until a mouse event.
    /// </summary>
    static Vector3 mouse = new Vector3 { x = -1, y = -1 };

    public static void Main(string[] args)
    {
        Begin(args);
        Console.WriteLine(Status());
        string line;
        // Quit is checked before reading, so after a script calls Application.Quit no further line
        // is read.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    // [WIDTH HEIGHT] [android|iphone]: the screen and platform; scene 0 is loaded once, at the start.
    public static void Begin(params string[] args)
    {
        if (args.Length >= 2)
        {
            // Width and height are read only when at least two arguments are given.
            Screen.width = int.Parse(args[0]);
            Screen.height = int.Parse(args[1]);
        }
        // An odd count means the last argument names the platform: ["800","600"] gives "",
        // ["1024","768","iphone"] gives "iphone". Anything unrecognised becomes WindowsPlayer,
        // which Build treats as desktop.
        string platform = args.Length % 2 == 1 ? args[^1] : "";
        Application.platform = platform == "android" ? RuntimePlatform.Android : platform == "iphone" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.WindowsPlayer;
        // Begin can be called again, as the tests do. Scene 0 is built only while no objects
        // exist, so later calls change just the screen size and platform, and those take effect at
        // the next Build.
        if (GameObject.all.Count == 0)
        {
            Build(0);
            Frame();
        }
    }

    public static string Do(string line)
    {
        // The appended "" gives one-word lines a word[1], so "press" fails the buttons check.
        // "touch 5" reads past the end, and the catch turns that into Usage.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        float Number(int i) => float.Parse(word[i]);
        try
        {
            switch (word[0])
            {
                // LoadLevel only records the request. The old scene is torn down and the new one
                // built at the end of the frame below; a level outside 0 to 21 falls to default.
                case "load" when int.TryParse(word[1], out int level) && level >= 0 && level <= 21:
                    Application.LoadLevel(level);
                    break;
                case "finish":
                case "crash":
                    GameObject body = GameObject.Find("Body");
                    // Find skips inactive objects, so in scenes 0 and 21, which have no Body, the
                    // event still runs a frame but sends nothing.
                    if (body != null)
                    {
                        Send(body, "OnTriggerEnter", GameObject.Find(word[0] == "finish" ? "Finish" : "Ground").GetComponent(typeof(Collider)));
                    }
                    break;
                case "press" when buttons.Contains(word[1]):
                    // Every behaviour on the first menu object gets the button's name as a method
                    // call.
                    Send(Menu().gameObject, word[1]);
                    break;
                case "touch":
                    // The touch is replaced rather than added and cleared when the frame ends, so
                    // it lasts one frame. The mouse position, by contrast, persists.
                    Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(Number(1), Number(2)) } };
                    break;
                case "mouse":
                    mouse = new Vector3 { x = Number(1), y = Number(2) };
                    break;
                case "click":
                    Input.down.Add("Fire1");
                    break;
                case "escape":
                    Input.down.Add("Escape");
                    break;
                case "wait":
                    // The clock moves only here, and the frame that follows runs every Invoke that
                    // has come due.
                    Time.time += Number(1);
                    break;
                case "layout":
                    return Layout();
                default:
                    return Usage;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return Usage;
        }
        Frame();
        return Status();
    }

    // Start for new behaviours, the pointer, Update, due Invoke calls; then the end of the frame:
    // destroys, and a level load, after which the new scene's first frame runs as well.
    static void Frame()
    {
        // Active is materialised first. Where then adds lazily, so only newly active behaviours
        // start, including ones whose object was just switched on.
        foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(started.Add))
        {
            Call(behaviour, "Start");
        }
        foreach (GUITexture texture in Active<GUITexture>())
        {
            bool inside = texture.HitTest(mouse);
            if (inside ? hovered.Add(texture) : hovered.Remove(texture))
            {
                Send(texture.gameObject, inside ? "OnMouseEnter" : "OnMouseExit");
            }
        }
        // The list is taken before any Update runs, so objects created during Update wait for the
        // next frame.
        Active<MonoBehaviour>().ForEach(behaviour => Call(behaviour, "Update"));
        // A snapshot is taken, so removing entries is safe. Invokes made during these calls wait
        // for a later frame even if they are already due.
        foreach (var invoke in MonoBehaviour.invokes.Where(i => i.due <= Time.time).ToList())
        {
            MonoBehaviour.invokes.Remove(invoke);
            // The overloaded == treats a destroyed behaviour as null, so its pending call is
            // dropped.
            if (invoke.behaviour != null)
            {
                Call(invoke.behaviour, invoke.method);
            }
        }
        // Destroy only queues, so everything destroyed during this frame disappears here.
        UnityEngine.Object.DestroyDoomed();
        Input.touches = new Touch[0];
        Input.down.Clear();
        int level = Application.levelToLoad;
        if (level >= 0)
        {
            Application.levelToLoad = -1;
            // Only root objects are queued. Killing a root kills its children, and objects marked
            // by DontDestroyOnLoad survive.
            GameObject.all.Where(o => o.transform.parent == null && !o.kept).ToList().ForEach(UnityEngine.Object.Destroy);
            UnityEngine.Object.DestroyDoomed();
            // loadedLevel is set before Build, so the new scene's scripts read the new number.
            Application.loadedLevel = level;
            Build(level);
            // OnLevelWasLoaded reaches kept and new behaviours before any new Start, which runs in
            // the nested frame.
            Active<MonoBehaviour>().ForEach(behaviour => Call(behaviour, "OnLevelWasLoaded", level));
            // Input was already cleared, so the nested frame does not see this event twice. A load
            // requested there nests once more.
            Frame();
        }
    }

    // Every scene holds a copy of the in-game menu; scene 0 the background, 21 the level select,
    // and 1 to 20 the motorcycle, the rider's body, the ground, the finish, the controls and the label.
    static void Build(int level)
    {
        // A fresh menu is made on every load. Menu() returns the earliest one still alive in
        // GameObject.all.
        inGameMenuManagerNew menu = new GameObject("InGameMenu").AddComponent<inGameMenuManagerNew>();
        GameObject Screen(string name)
        {
            GameObject screen = new GameObject(name, menu.transform);
            // The screens start hidden. Status lists only the ones a script switched on.
            screen.SetActive(false);
            return screen;
        }
        menu.WinScreen = Screen("WinScreen");
        menu.WinScreenLastLevel = Screen("WinScreenLastLevel");
        menu.RestartScreen = Screen("RestartScreen");
        menu.MenuBackground = Screen("MenuBackground");
        menu.RateUsScreen = Screen("RateUsScreen");
        menu.StoreLink = "market://details?id=com.example.motorcycle";
        if (level == 0)
        {
            Art(new GameObject("Background"), "background").gameObject.AddComponent<menu_bg_resize>();
        }
        else if (level == 21)
        {
            new GameObject("SelectLevelMenu").AddComponent<select_level_menu>();
        }
        else
        {
            // Android or iPhone gives true, desktop gives false.
            new GameObject("Motorcycle").AddComponent<Motorcycle_ControllerJS>().forMobile = Application.platform != RuntimePlatform.WindowsPlayer;
            new GameObject("Body").AddComponent<BodyTriggerJS>();
            new GameObject("Ground").AddComponent<Collider>();
            // BodyTriggerJS checks this tag. Ground stays "Untagged", so touching it counts as a
            // crash.
            new GameObject("Finish") { tag = "Finish" }.AddComponent<Collider>();
            GameObject controls = new GameObject("MobileControlsManager");
            controls.AddComponent<mobileControls>();
            // As children of the manager, the controls are listed by Layout in this order and are
            // destroyed with it.
            foreach (string name in new[] { "brake", "throttle", "left", "right", "undo", "ollie", "esc" })
            {
                // esc keeps the x placed in the scene.
                Art(new GameObject(name, controls.transform), name).pixelInset.x = name == "esc" ? 15 : 0;
            }
            GameObject label = new GameObject("LevelLabel");
            Art(label, "tutorial");
            label.AddComponent<GUIText>();
            // Status reports the label's GUIText text and its GUITexture's texture.
            label.AddComponent<iphoneText>().texture2 = new Texture("tutorial_touch");
        }
    }

    static GUITexture Art(GameObject target, string art)
    {
        GUITexture texture = target.AddComponent<GUITexture>();
        texture.texture = new Texture(art);
        return texture;
    }

    static List<T> Active<T>()
    {
        // The result is ordered by object creation, then component order, and includes only
        // objects whose whole parent chain is active.
        return GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();
    }

    static void Send(GameObject target, string message, params object[] args)
    {
        // The list is copied first, so components added during a call are not reached by this
        // send.
        target.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Call(behaviour, message, args));
    }

    // As in Unity, a script's exception is logged and the frame goes on.
    static void Call(MonoBehaviour behaviour, string method, params object[] args)
    {
        try
        {
            // GetMethod finds public methods only. A script lacking the method is skipped without
            // error.
            behaviour.GetType().GetMethod(method)?.Invoke(behaviour, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.Log(e.InnerException);
        }
    }

    // The one persistent in-game menu.
    public static inGameMenuManagerNew Menu()
    {
        // Inactive objects count here. Objects without the component yield null, which OfType
        // filters out.
        return GameObject.all.Select(o => o.GetComponent(typeof(inGameMenuManagerNew))).OfType<inGameMenuManagerNew>().First();
    }

    public static string Status()
    {
        // Only direct children whose own flag is set are listed, comma-joined in creation order,
        // for example "WinScreen".
        string screens = string.Join(",", Menu().transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name));
        GameObject label = GameObject.Find("LevelLabel");
        Texture tutorial = label == null ? null : ((GUITexture)label.GetComponent(typeof(GUITexture))).texture;
        return $"level {Application.loadedLevel} | screens: {(screens == "" ? "none" : screens)} | label: {(label == null ? "-" : ((GUIText)label.GetComponent(typeof(GUIText))).text)}"
            + $" | tutorial: {(tutorial == null ? "none" : tutorial.name)} | url: {Application.lastURL ?? "-"}"
            + $" | RateMeScreenReminder: {PlayerPrefs.GetInt("RateMeScreenReminder", 0)} | quit: {(Application.quit ? "yes" : "no")}";
    }

    static string Layout()
    {
        // Find misses an inactive manager, so a manager that has been deactivated reports the same
        // as a missing one.
        GameObject controls = GameObject.Find("MobileControlsManager");
        if (controls == null)
        {
            return "no mobile controls";
        }
        return string.Join(" | ", controls.transform.Cast<Transform>().Select(t => (t.gameObject.name, ((GUITexture)t.gameObject.GetComponent(typeof(GUITexture))).pixelInset))
            .Select(c => $"{c.name} x {c.pixelInset.x} y {c.pixelInset.y} w {c.pixelInset.width} h {c.pixelInset.height}"));
    }
}
