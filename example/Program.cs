// The start: does the engine's part for the scripts in src/. It builds the scenes in code, runs
// frames of 0.02 s and turns typed lines into touches, contacts and button clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Every frame step uses this delta, so a wait of t seconds becomes Math.Round(t / 0.02) steps:
    /// 1 second gives 50 steps and 1.5 seconds gives 75.
    /// </summary>
    const float Frame = 0.02f;
    //the UI objects, for the status line
    static List<GameObject> ui = new List<GameObject>();

    public static void Main(string[] args)
    {
        // With no argument the tutorial scene is loaded first.
        Start(args.Length > 0 ? args[0] : "Tutorial");
        string line;
        // Reading stops at end of input, or once Application.hasQuit has been set.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            // Run returns null only after it has stepped, so the status line is printed only then;
            // otherwise the reason is printed instead.
            Console.WriteLine(Run(line) ?? Status());
        }
    }

    public static void Start(string scene)
    {
        // The builder must be in place before the load, because SceneManager only records the name
        // and calls the builder on the next Engine.Step.
        SceneManager.sceneBuilder = Build;
        SceneManager.LoadScene(scene);
        // This step carries out the load, then Awake, Start, physics and Update, so the scene's
        // objects exist before the first typed line.
        Engine.Step(Frame);
    }

    //carries out one typed line and steps; says why when it can't
    public static string Run(string line)
    {
        // Runs of spaces are dropped, so w[0] is the command and w[1] its argument; an empty line
        // leaves w empty, and w[0] then throws, which the catch turns into a can't-read reply.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // This is looked up before the switch because hit, stay and click all need the current
        // scene's manager.
        var gm = Object.FindObjectOfType<GameManager>();
        try
        {
            switch (w[0])
            {
                case "wait":
                    // The loop takes one step fewer than the rounded count because the step after
                    // the switch makes up the last one: wait 0.1 rounds to 5, loops 4 times, then
                    // steps once more.
                    for (int i = 1; i < Math.Round(float.Parse(w[1]) / Frame); i++) Engine.Step(Frame);
                    break;
                case "down":
                case "up":
                    // Only the finger count is kept, so down holds one finger on the screen until
                    // up.
                    Input.touchCount = w[0] == "down" ? 1 : 0;
                    break;
                case "hit":
                case "stay":
                    //the tower is built bottom-up, so the last box found is the nearest
                    var hit = GameObject.FindGameObjectsWithTag(w[1]).LastOrDefault();
                    if (hit == null) return "no active object tagged " + w[1];
                    // SendMessage does nothing while the player object is inactive, so a contact
                    // after it is switched off reaches no script.
                    gm.P.SendMessage(w[0] == "hit" ? "OnCollisionEnter" : "OnCollisionStay", new Collision(hit));
                    break;
                case "click":
                    // DeclaredOnly keeps inherited methods out, so only GameManager's own public
                    // instance methods act as buttons; Invoke passes no arguments, so the method
                    // must take none.
                    var button = typeof(GameManager).GetMethod(w[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                    if (button == null) return "no button " + w[1];
                    button.Invoke(gm, null);
                    break;
                default:
                    return "unknown command: " + line;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            return "can't read: " + line;
        }
        // Every accepted command, including down and up, costs one frame step, and a requested
        // scene load happens during that step.
        Engine.Step(Frame);
        return null;
    }

    static string Status()
    {
        var gm = Object.FindObjectOfType<GameManager>();
        var bg = Object.FindObjectOfType<Sprite_rend>();
        var helix = Object.FindObjectOfType<Helix>();
        // Only UI objects active in the hierarchy are named, and bsttme is followed by the text of
        // the Text component that Build put on it.
        var shown = ui.Where(o => o.activeInHierarchy).Select(o => o == gm.bsttme ? o.name + " " + gm.txt.text : o.name);
        return SceneManager.GetActiveScene().name
            + " | time " + gm.text.text + (gm.text.color == Color.black ? " black" : " white")
            + " | player " + gm.P_mvnt.cc.GetComponent<Renderer>().sharedMaterial.name
            + " | background " + bg.S_P.sprite.name
            + " | boxes " + (GameObject.FindGameObjectsWithTag("Black").Length + GameObject.FindGameObjectsWithTag("White").Length)
            + " | player y " + gm.P.transform.position.y.ToString("0.0")
            + " | camera y " + Object.FindObjectOfType<Follow_Cam>().transform.position.y.ToString("0.0")
            + " | base turn " + helix.R_base.transform.rotation.eulerAngles.y.ToString("0")
            + " | music " + (gm.BG_A.isPlaying ? "on" : "off")
            + " | shown " + string.Join(", ", shown);
    }

    //builds a scene in code, as the scene file would have it: Tutorial, or LEVEL_1 to LEVEL_6
    public static void Build(string scene)
    {
        // Step has already emptied the engine's object list, so the UI list is emptied to match
        // before this scene's objects are added.
        ui.Clear();
        var gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.gameObject.AddComponent<AudioSource>();
        // For LEVEL_3, Substring(6) gives "3", so the level is 3; the tutorial is level 0.
        gm.currentLevel = scene == "Tutorial" ? 0 : int.Parse(scene.Substring("LEVEL_".Length));
        //shown at load: the first four
        foreach (var name in "playbtn ply_scrn exit mButton restart G_O Winscreen nButton bsttme LVL".Split(' '))
        {
            // ui.Count is read before UI adds the object, so the counts 0 to 3 make playbtn,
            // ply_scrn, exit and mButton active and leave the other six inactive.
            Set(gm, name, UI(name, ui.Count < 4));
        }
        gm.text = new GameObject("text").AddComponent<Text>();
        // This needs bsttme, which the loop above has already set.
        gm.txt = gm.bsttme.AddComponent<Text>();

        //prefabs, kept inactive out of play
        gm.Base = Prefab("Base");
        gm.Base.tag = "Base";
        gm.Player = Prefab("Player");
        var mvmnt = gm.Player.AddComponent<Player_mvmnt>();
        mvmnt.rb = gm.Player.AddComponent<Rigidbody>();
        mvmnt.Player = Child(gm.Player, "Drill");
        mvmnt.Player.AddComponent<Renderer>();
        mvmnt.cc = mvmnt.Player.AddComponent<COLOR_CHANGE>();
        mvmnt.cc._maerial = new[] { new Material { name = "White" }, new Material { name = "Black" } };
        //a collider's parent is its box, its grandparent the platform
        var platform = Prefab("Platform");
        foreach (var tag in new[] { "Black", "White" })
        {
            // Only the innermost object carries the tag, so each box counts once in tag searches,
            // and only in active copies, since the prefab itself is inactive.
            Child(Child(platform, tag + "Box"), tag).tag = tag;
        }
        Set(gm, "Platform", platform);
        // The tests expect these values to give 11 platforms, at y = 2 × q and turned 15 × q
        // degrees for q from 0 to 10.
        Set(gm, "platform_amount", 10);
        Set(gm, "platform_height", 2f);
        Set(gm, "AngleStep", 15f);
        gm.S_P = new GameObject("S_P");
        gm.S_P.transform.position = new Vector3(0, -2, 0);
        gm.P_SP = new GameObject("P_SP");
        gm.P_SP.transform.position = new Vector3(0, 23, 0);

        var cam = new GameObject("Camera").AddComponent<Follow_Cam>();
        cam.GM = gm;
        // The camera starts 4 units above P_SP at y 23; the tests check that this gap between
        // camera and player is kept.
        cam.transform.position = new Vector3(0, 27, -10);
        var bg = new GameObject("Background").AddComponent<Sprite_rend>();
        bg.GM = gm;
        bg.S_P = bg.gameObject.AddComponent<SpriteRenderer>();
        bg.SP1 = new Sprite { name = "SP1" };
        bg.SP2 = new Sprite { name = "SP2" };
        var helix = new GameObject("Helix").AddComponent<Helix>();
        helix.R_base = new GameObject("R_base");
        helix.F_C = bg;

        // Only the tutorial gets the hint panels and texts, and the background reaches them
        // through tu_.
        if (scene == "Tutorial")
        {
            var tu = new GameObject("Tutorial").AddComponent<Tutorial>();
            tu.G_M = gm;
            bg.tu_ = tu;
            for (int i = 1; i <= 4; i++)
            {
                // The hint panels start inactive and join ui, so they appear in the status line
                // once shown.
                Set(tu, "TU" + i, UI("TU" + i, false));
                Set(tu, "T_text" + i, new GameObject("T_text" + i).AddComponent<Text>());
            }
        }
    }

    static GameObject UI(string name, bool shown)
    {
        var o = new GameObject(name);
        o.SetActive(shown);
        ui.Add(o);
        return o;
    }

    /// <summary>
    /// Templates stay inactive, so Live, FindObjectOfType and tag searches skip them; the engine's
    /// Instantiate activates each copy.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// The GameObject constructor registers the object with the engine, so only the parent link is
    /// added here.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var o = new GameObject(name);
        o.transform.parent = parent.transform;
        return o;
    }

    //sets a field as the scene file would, the private [SerializeField] ones too
    static void Set(object target, string field, object value)
    {
        // The name must match a field of the target's type exactly, and the value must fit the
        // field's type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
