// The start: registers the assets and scenes, loads scene 0 and runs the player loop on typed
// commands, one a line (wait, click, tap, drag, type, show, quit), as the README describes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using Scenes = UnityEngine.SceneManagement.SceneManager;
using UnityEngine.UI;

public static class Game
{
    /// <summary>What Unity does when the player starts: the assets are there and scene 0 loads.</summary>
    public static void Start()
    {
        // The engine is reset before anything is registered, so the registrations below land on a
        // fresh engine.
        Engine.Reset();
        // Assets come before any scene loads because scene builders read GameAssets fields such as
        // Missions, DailyGifts and Story.
        GameAssets.Register();
        Scenes.Register(0, "Loading", LoadingScene.Create);
        Scenes.Register(1, "Garage", GarageScene.Create);
        // Maps 0 to 4 become scenes 2 to 6, named Map1 to Map5; map 0 is scene 2, "Map1".
        for (int map = 0; map < 5; map++)
        {
            // The for variable is shared across iterations, so without this copy every lambda
            // would see 5 and build MapScene.Create(5).
            int index = map;
            Scenes.Register(2 + map, "Map" + (map + 1), () => MapScene.Create(index));
        }
        // Scene 0 loads only after every index it might switch to is registered.
        Scenes.Load(0);
    }

    public static void Run(TextReader input)
    {
        Start();
        string line;
        // The loop stops at end of input or on quit; a failing command prints and returns true, so
        // it never ends the run.
        while ((line = input.ReadLine()) != null && Command(line)) { }
    }

    /// <summary>Runs one typed command; false on quit.</summary>
    public static bool Command(string line)
    {
        // Splitting with RemoveEmptyEntries keeps runs of spaces from making empty words, and a
        // blank line gives no words.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // A missing argument throws IndexOutOfRangeException, a bad number FormatException, a
        // missing object ArgumentException, and an error inside a tapped method comes wrapped in
        // TargetInvocationException.
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "wait": Engine.Wait(Number(words[1])); break;
                case "show": Show(); break;
                case "click": Click(words[1]); break;
                case "tap": Tap(words[1], words[2], words.Skip(3).ToArray()); break;
                // Words after the name are rejoined with single spaces, so runs of spaces in the
                // typed text collapse to one.
                case "type": Find(words[1]).GetComponent<InputField>().text = string.Join(" ", words.Skip(2)); break;
                case "drag":
                    // Press and release sit on separate steps at height 300; "drag 100 500"
                    // presses at x 100 and releases at x 500.
                    Input.PressMouse(new Vector3(Number(words[1]), 300));
                    Engine.Step();
                    Input.ReleaseMouse(new Vector3(Number(words[2]), 300));
                    Engine.Step();
                    break;
                default: Console.WriteLine("commands: wait SECONDS | click NAME | tap NAME METHOD [ARGS] | drag X1 X2 | type NAME TEXT | show | quit"); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException || e is FormatException || e is TargetInvocationException)
        {
            // InnerException unwraps a reflected call's failure, so the message is the called
            // method's own.
            Console.WriteLine($"cannot {line}: {(e.InnerException ?? e).Message}");
        }
        return true;
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse the same on any machine locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Seen on screen: active, not in a hidden canvas group or a panel animated away, and on the screen's width.</summary>
    public static bool Visible(GameObject go)
    {
        if (!go.activeInHierarchy) return false;
        // The walk covers the object and every ancestor, so one hidden group or hiding Animator
        // hides everything below it.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            Animator anim = t.GetComponent<Animator>();
            // && binds tighter than ||, so either a group at alpha 0 or an Animator with Hide set
            // is enough.
            if (group != null && group.alpha <= 0 || anim != null && anim.GetBool("Hide")) return false;
        }
        // Only UI objects get the width test: more than 640 along x from their root counts as off
        // screen, so 800 is off and 600 is on.
        return !(go.transform is RectTransform) || Math.Abs(go.transform.position.x - go.transform.root.position.x) <= 640;
    }

    /// <summary>Every object of the loaded scenes, depth first.</summary>
    public static System.Collections.Generic.IEnumerable<GameObject> All()
    {
        // Each node comes before its children and siblings keep their order; the enumeration is
        // lazy, so every call walks the current hierarchy.
        System.Collections.Generic.IEnumerable<GameObject> Tree(Transform t) =>
            new[] { t.gameObject }.Concat(t.Cast<Transform>().SelectMany(Tree));
        return Engine.Roots.SelectMany(r => Tree(r.transform));
    }

    /// <summary>The visible object of that name; a name with no visible object gives the first active one.</summary>
    public static GameObject Find(string name) =>
        All().FirstOrDefault(go => go.name == name && Visible(go)) ?? All().FirstOrDefault(go => go.name == name && go.activeInHierarchy)
        ?? throw new ArgumentException($"no active object named {name}");

    public static void Click(string name)
    {
        // When several objects share the name, the first visible one with an enabled, interactable
        // Button wins, in depth-first order.
        Button button = All().Where(go => go.name == name && Visible(go)).Select(go => go.GetComponent<Button>())
            .FirstOrDefault(b => b != null && b.enabled && b.interactable) ?? throw new ArgumentException($"no button named {name} on screen");
        // Listeners run directly, with no pointer event involved.
        button.onClick.Invoke();
    }

    /// <summary>Calls a public method of a component on NAME, as a control wired in Unity's inspector does.</summary>
    public static void Tap(string name, string method, string[] args)
    {
        GameObject go = Find(name);
        // Components are tried in their order on the object, and the first with a matching method
        // gets the call.
        foreach (Component c in go.GetComponents<Component>())
        {
            // The match is on name and parameter count only; GetMethods gives no guaranteed order,
            // so among same-count overloads any may be taken.
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            // Every argument is converted before the call, so a parse failure stops it before the
            // method runs.
            object[] values = m.GetParameters().Select((p, i) => Argument(p.ParameterType, args[i])).ToArray();
            m.Invoke(c, values);
            return;
        }
        throw new ArgumentException($"{name} has no method {method} taking {args.Length} arguments");
    }

    static object Argument(Type type, string text)
    {
        if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return Number(text);
        // bool.Parse takes "true" or "false" in any letter case.
        if (type == typeof(bool)) return bool.Parse(text);
        if (type == typeof(string)) return text;
        if (type == typeof(GameObject)) return Find(text);
        // The test is IsInstanceOfType, so a parameter typed as a base class or interface takes
        // the first component deriving from it.
        return Find(text).GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType) ?? throw new ArgumentException($"{text} has no {type.Name}");
    }

    public static void Show()
    {
        foreach (GameObject go in All().Where(Visible))
            if (Line(go) is string line) Console.WriteLine(line);
        if (GameController.Instance != null && GameController.Instance.Car != null)
        {
            CarControl car = GameController.Instance.Car;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Car: x {0:0.0}, speed {1:0.0}, fuel {2:0.0}, boost {3:0.0}, bullets {4}, coins {5}, zombies {6}",
                car.RigidPos.x, car.CurrentSpeed, car.CurrentFuel, car.CurrentBoostFuel, car.BulletCount, car.CoinEarn, GameController.Instance.CurrentZombieCount));
        }
    }

    /// <summary>What show prints for the object, or null.</summary>
    public static string Line(GameObject go)
    {
        // The checks run in order, so an object with both a Text and a filled Image prints its
        // text; empty text falls through.
        if (go.GetComponent<Text>() is Text text && text.text.Length > 0) return $"{go.name}: {text.text}";
        if (go.GetComponent<Image>() is Image image && image.type == Image.Type.Filled)
            return $"{go.name}: fill {image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)}";
        // Only track 0 is reported.
        if (go.GetComponent<SkeletonAnimation>() is SkeletonAnimation spine && spine.state.Tracks.TryGetValue(0, out Spine.TrackEntry track))
            return $"{go.name}: {track.Animation.Name}";
        if (go.GetComponent<Slider>() is Slider slider) return $"{go.name}: {slider.value.ToString(CultureInfo.InvariantCulture)}";
        if (go.GetComponent<Animation>() is Animation played && played.playCount > 0) return $"{go.name}: played {played.playCount}";
        // Each active child prints '-' if its sprite is pip-off and '#' otherwise; ten pips with
        // three on print "###-------".
        if (go.name.EndsWith("Pips") || go.name.EndsWith("Stars"))
            return $"{go.name}: " + string.Concat(go.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
                .Select(t => t.GetComponent<Image>().sprite?.name == "pip-off" ? '-' : '#'));
        return null;
    }
}
