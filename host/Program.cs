// The start: plays Unity's part for the game's scripts. It builds the scenes, boots scene 0, runs
// frames on the engine stand-in and reads typed commands from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game's scripts from a script of text commands. Main registers three scene builders,
/// loads scene 0 and lets about three seconds of frames pass, then hands each non-empty input line
/// to Run. The builders make each scene's objects and components in code, and Tester fills panel
/// fields by reflection. Run turns a command into synthetic input, a FairyGUI or uGUI action, a
/// contact, or a dump, and most commands end by running frames so scripts react before the next
/// line. Key names objects in the NAME#N form that FindObject reads back.
/// </summary>
static class Program
{
    /// <summary>
    /// Where click and drag press the mouse: half of 1080 by 1920, the size GRoot starts with. A
    /// click lands here whatever the target's position, since the target itself is reached through
    /// FireClick.
    /// </summary>
    static readonly Vector3 ScreenCentre = new Vector3(540, 960, 0);

    static void Main()
    {
        SceneManager.AddScene("Start", BuildStart);
        SceneManager.AddScene("Battle", BuildBattle);
        SceneManager.AddScene("AR", BuildAR);
        SceneManager.LoadScene(0);
        // The splash holds the start scene for 2.5 s; the battle scene's Start runs a frame later.
        Frames(3f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without an echo, so a command file
            // can hold notes.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // The trimmed line is non-empty, so the split always yields a first word and Run can
            // read w[0]. RemoveEmptyEntries keeps runs of spaces from making empty words.
            string error = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            if (error != null)
            {
                Console.WriteLine("error: " + error);
            }
        }
    }

    static void BuildStart()
    {
        Debug.Log("host: scene Start");
        new GameObject("AdsManager").AddComponent<AdsManager>();
    }

    /// <summary>
    /// The battle scene as the editor would have laid it out.
    /// </summary>
    static void BuildBattle()
    {
        Debug.Log("host: scene Battle");
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().fieldOfView = 34f;
        cam.transform.position = new Vector3(0f, 1.73f, -5.09f);
        cam.transform.localEulerAngles = new Vector3(13.2f, 0f, 0f);
        cam.AddComponent<CameraManage>();
        new GameObject("GameMainUI").AddComponent<GameMainUI>();
        new GameObject("InputManager").AddComponent<InputManager>();
        GameObject music = new GameObject("VibrationManger");
        // Both clips go to VibrationManger, and the AudioSource starts on the first, the menu
        // track.
        AudioClip[] clips = { Resources.Load<AudioClip>("Audio/music_menu"), Resources.Load<AudioClip>("Audio/music_battle") };
        music.AddComponent<AudioSource>().clip = clips[0];
        music.AddComponent<VibrationManger>().Clips = clips;
        GameObject ring = new GameObject("TestSize");
        // Sixteen children sit on a circle of radius 1.5 in the XZ plane, π/8 apart; point4 has
        // angle π/2 and lands at (0, 0, 1.5).
        for (int i = 0; i < 16; i++)
        {
            GameObject point = new GameObject("point" + i);
            point.transform.SetParent(ring.transform);
            point.transform.position = new Vector3(1.5f * Ring(Math.Cos, i), 0f, 1.5f * Ring(Math.Sin, i));
        }
        ring.AddComponent<TestSize>();
        GameObject test = new GameObject("Test");
        Test t = test.AddComponent<Test>();
        // These buttons are children of Test, so press reaches them as Test/btn_open and
        // Test/btn_battle.
        UiButton(test, "btn_open").onClick.AddListener(t.OnOpen);
        UiButton(test, "btn_battle").onClick.AddListener(t.OnBattle);
        Tester(typeof(TestApply));
        Tester(typeof(TestApplyScenePlayer));
    }

    /// <summary>
    /// AR holds only the way back: a Test object with btn_battle, as the battle scene's.
    /// </summary>
    static void BuildAR()
    {
        Debug.Log("host: scene AR");
        GameObject test = new GameObject("Test");
        UiButton(test, "btn_battle").onClick.AddListener(test.AddComponent<Test>().OnBattle);
    }

    /// <summary>
    /// Point i gets angle i·π/8; Ring(Math.Cos, 2) is cos(π/4), about 0.707.
    /// </summary>
    static float Ring(Func<double, double> f, int i)
    {
        return (float)f(i * Math.PI / 8);
    }

    static Button UiButton(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// A tester panel wired as the inspector would: btn_peizhi on the root, the other controls
    /// inside peizhi_UI.
    /// </summary>
    static void Tester(Type type)
    {
        GameObject root = new GameObject(type.Name);
        GameObject panel = new GameObject("peizhi_UI");
        panel.transform.SetParent(root.transform);
        Component tester = root.AddComponent(type);
        // Only public instance fields are filled. Every GameObject field gets the same peizhi_UI
        // panel, and each Button or InputField field gets a new child named after the field, so
        // press and input address it as TypeName/btn_peizhi or TypeName/peizhi_UI/fieldName.
        // Fields of other types keep their defaults.
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(tester, panel);
            }
            else if (f.FieldType == typeof(Button) || f.FieldType == typeof(InputField))
            {
                GameObject go = new GameObject(f.Name);
                go.transform.SetParent(f.Name == "btn_peizhi" ? root.transform : panel.transform);
                f.SetValue(tester, go.AddComponent(f.FieldType));
            }
        }
    }

    static void Frames(float seconds)
    {
        // The count is seconds over the frame time, rounded to the nearest whole number.
        // Math.Round sends an exact half to the even number, so a wait of half a frame or less
        // runs none.
        for (int i = 0; i < Math.Round(seconds / PlayerLoop.FrameTime); i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    /// <summary>
    /// Runs one command; returns an error line, or null.
    /// </summary>
    static string Run(string[] w)
    {
        // This is everything after the second word, joined by single spaces, and type and input
        // use it as their text. It is empty with fewer than three words, which clears the text.
        string rest = w.Length > 2 ? string.Join(" ", w.Skip(2)) : "";
        switch (w[0])
        {
            case "wait":
                // The invariant culture makes a decimal point parse in any locale. Fractions are
                // allowed, negatives refused.
                if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0)
                {
                    return "usage: wait SECONDS";
                }
                Frames(s);
                return null;
            case "click":
                {
                    GObject target = w.Length < 2 ? null : GRoot.inst.FindPath(w[1]);
                    if (target == null)
                    {
                        return "no visible UI object " + (w.Length < 2 ? "" : w[1]);
                    }
                    // A press and a release at the centre, one frame each, let scripts polling
                    // Input see a tap before the click handlers run. The last frame lets them
                    // react to the click.
                    Input.SetMouse(true, ScreenCentre);
                    PlayerLoop.RunFrame();
                    Input.SetMouse(false, ScreenCentre);
                    PlayerLoop.RunFrame();
                    target.FireClick();
                    PlayerLoop.RunFrame();
                    return null;
                }
            case "type":
                {
                    GTextInput input = w.Length < 2 ? null : GRoot.inst.FindPath(w[1]) as GTextInput;
                    if (input == null)
                    {
                        return "no visible text input " + (w.Length < 2 ? "" : w[1]);
                    }
                    input.text = rest;
                    PlayerLoop.RunFrame();
                    return null;
                }
            case "page":
                {
                    GComponent com = w.Length < 4 ? null : GRoot.inst.FindPath(w[1]) as GComponent;
                    Controller c = com?.GetController(w[2]);
                    // The page must exist on that controller. Choosing the page already selected
                    // fires no onChanged, because Controller's setter checks for a change, but a
                    // frame still runs.
                    if (c == null || !int.TryParse(w[3], out int index) || index < 0 || index >= c.pageCount)
                    {
                        return "usage: page PATH CONTROLLER INDEX, with a visible component, its controller and a page it has";
                    }
                    c.selectedIndex = index;
                    PlayerLoop.RunFrame();
                    return null;
                }
            case "key":
                // Enum.TryParse also accepts numbers and comma lists, which can give values that
                // name no key, and IsDefined refuses those. Names match case-sensitively.
                if (w.Length < 2 || !Enum.TryParse(w[1], out KeyCode key) || !Enum.IsDefined(key))
                {
                    return "unknown key " + (w.Length < 2 ? "" : w[1]);
                }
                Input.PressKey(key);
                PlayerLoop.RunFrame();
                return null;
            case "drag":
                {
                    if (w.Length < 3 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                        || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
                    {
                        return "usage: drag DX DY";
                    }
                    // Pressed for a frame, moved over ten frames, then released.
                    for (int i = 0; i <= 10; i++)
                    {
                        Input.SetMouse(true, ScreenCentre + new Vector3(dx, dy, 0) * (i / 10f));
                        PlayerLoop.RunFrame();
                    }
                    Input.SetMouse(false, ScreenCentre + new Vector3(dx, dy, 0));
                    PlayerLoop.RunFrame();
                    return null;
                }
            case "hit":
            case "trigger":
                {
                    GameObject a = w.Length < 3 ? null : FindObject(w[1]), b = w.Length < 3 ? null : FindObject(w[2]);
                    if (a == null || b == null)
                    {
                        return "usage: " + w[0] + " A B, naming two active objects";
                    }
                    bool delivered = w[0] == "hit" ? PlayerLoop.DeliverCollision(a, b) : PlayerLoop.DeliverTrigger(a, b);
                    if (!delivered)
                    {
                        return "no contact: an object has no enabled collider";
                    }
                    PlayerLoop.RunFrame();
                    return null;
                }
            case "press":
            case "input":
                {
                    GameObject go = w.Length < 2 ? null : FindPath(w[1]);
                    // press calls the Button's onClick directly, not through the pointer, while
                    // input sets the field's text to the rest of the line. A bad path, an inactive
                    // object or a missing component all give the same error.
                    if (w[0] == "press" && go?.GetComponent<Button>() != null)
                    {
                        go.GetComponent<Button>().onClick.Invoke();
                    }
                    else if (w[0] == "input" && go?.GetComponent<InputField>() != null)
                    {
                        go.GetComponent<InputField>().text = rest;
                    }
                    else
                    {
                        return "no active " + (w[0] == "press" ? "button " : "input field ") + (w.Length < 2 ? "" : w[1]);
                    }
                    PlayerLoop.RunFrame();
                    return null;
                }
            case "ads":
                if (w.Length < 2 || (w[1] != "on" && w[1] != "off"))
                {
                    return "usage: ads on|off";
                }
                // This only sets the flag and runs no frame, so scripts see it from the next
                // command that runs frames.
                FancyMob.rewardedVideoLoaded = w[1] == "on";
                return null;
            case "seed":
                if (w.Length < 2 || !int.TryParse(w[1], out int seed))
                {
                    return "usage: seed N";
                }
                UnityEngine.Random.InitState(seed);
                return null;
            case "ui":
                List<string> lines = new List<string>();
                // The FairyGUI root tree comes first, then each UIPanel's own tree under
                // KEY/panelName, with KEY from Key on the panel's parent. Panels without a parent
                // or a ui are left out.
                GRoot.inst.Dump(lines);
                foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>())
                {
                    GameObject owner = panel.transform.parent?.gameObject;
                    if (owner != null && panel.ui != null)
                    {
                        panel.ui.Dump(Key(owner) + "/" + panel.name, lines);
                    }
                }
                lines.ForEach(Console.WriteLine);
                return null;
            case "objects":
                foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
                {
                    Console.WriteLine(go.name + " tag=" + go.tag + " pos=" + go.transform.position + " scale=" + go.transform.localScale);
                }
                return null;
            default:
                return "unknown command " + w[0];
        }
    }

    /// <summary>
    /// Active objects by name or tag; NAME#N is the Nth of them, counted from 0.
    /// </summary>
    static GameObject FindObject(string spec)
    {
        // enemy#2 is the third object, index 2, whose name or tag is enemy. Text after a second #
        // is ignored, and a non-number after the first gives null. A negative N acts as 0, since
        // Skip then skips nothing.
        string[] parts = spec.Split('#');
        int n = 0;
        if (parts.Length > 1 && !int.TryParse(parts[1], out n))
        {
            return null;
        }
        return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == parts[0] || g.tag == parts[0]).Skip(n).FirstOrDefault();
    }

    /// <summary>
    /// How `ui` names an object: by its tag where it has one, with #N among those of that tag.
    /// </summary>
    static string Key(GameObject go)
    {
        // The enemy tag always gets #N, so a lone enemy is enemy#0. Another tag gets #N only when
        // shared: the second of two objects tagged X is X#1. N is the object's place among that
        // tag in FindObjectsOfType order.
        if (go.tag == "Untagged")
        {
            return go.name;
        }
        GameObject[] same = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.tag == go.tag).ToArray();
        return same.Length > 1 || go.tag == "enemy" ? go.tag + "#" + Array.IndexOf(same, go) : go.tag;
    }

    /// <summary>
    /// An active uGUI object by its path of names from a root: Test/btn_open.
    /// </summary>
    static GameObject FindPath(string path)
    {
        string[] names = path.Split('/');
        // The first step is the first parentless object with that name, and each later name goes
        // through Transform.Find. A missing step, or an object inactive in the hierarchy, gives
        // null.
        Transform t = UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.transform.parent == null && g.name == names[0])?.transform;
        for (int i = 1; t != null && i < names.Length; i++)
        {
            t = t.Find(names[i]);
        }
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
    }
}
