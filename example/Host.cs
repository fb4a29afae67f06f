/*
 * Drives the game from typed text. Start fixes the culture, registers the scenes and loads the
 * first one. Run splits each line into words and turns them into pointer frames, button calls,
 * scene loads or a printout of the scene. The pointer's place and whether it is held live in
 * static fields between commands, and Frame hands both to the engine before every fixed step, so a
 * later wait keeps pressing where the last command left off.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the first scene, runs frames with a fixed step and turns typed commands
/// into pointer input and button clicks.
/// </summary>
public static class Host
{
    /// <summary>
    /// Seconds per frame. Wait 1 runs 30 frames, and a drag segment of FramesPerStep frames takes
    /// 5/30 s.
    /// </summary>
    public const float Step = 1f / 30;
    const int FramesPerStep = 5;
    static Vector3 pointer;

    public static void Start()
    {
        // This makes float.Parse read command numbers such as 1.5 with a dot whatever the
        // machine's locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // Index 0 is the first scene Register adds, the menu.
        SceneManager.LoadScene(0);
    }

    /// <summary>Carries out one typed command; false when it asks to quit.</summary>
    public static bool Run(string line)
    {
        // A null separator list splits on any whitespace, so extra spaces do no harm, and a blank
        // line gives no words and is ignored.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                // ToList resolves every name before the first press, so an unknown name stops the
                // drag before any frame runs.
                case "drag": Drag(words.Skip(1).Select(Screen).ToList()); break;
                // Down and move do the same thing: the game sees a fresh press only when the
                // pointer was up in the frame before.
                case "down": Press(Point(words), true); break;
                case "move": Press(Point(words), true); break;
                case "up": Press(Point(words), false); break;
                case "touch": Touch(words); break;
                case "wait": Wait(float.Parse(words[1])); break;
                case "click": Click(words[1], words[2]); break;
                case "load": SceneManager.LoadScene(words[1]); break;
                case "show": Console.Write(Show()); break;
                default: throw new ArgumentException("unknown command " + words[0]);
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException || e is TargetInvocationException)
        {
            // Too few words show up as an IndexOutOfRangeException, reported as missing argument.
            // A Click whose method throws arrives wrapped, so the inner exception's type and
            // message are shown. For example, "click Screen1" prints error: missing argument in
            // "click Screen1".
            string why = e is IndexOutOfRangeException ? "missing argument" : e is TargetInvocationException ? e.InnerException.GetType().Name + ": " + e.InnerException.Message : e.Message;
            Console.WriteLine("error: " + why + " in \"" + line.Trim() + "\"");
        }
        // Errors also return true, so only quit ends the input loop.
        return true;
    }

    public static void Wait(float seconds)
    {
        // With wait 0.01 the count is 0.3, which rounds to 0, so no frame runs; a negative time
        // also runs none.
        for (int i = 0; i < Math.Round(seconds / Step); i++)
        {
            Frame();
        }
    }

    static void Frame()
    {
        // The state is handed over on every frame, even when unchanged, so a held pointer stays
        // down across a wait.
        Engine.Pointer(pointer, held, Scenes.Touch);
        Engine.Frame(Step);
    }

    static bool held;

    static void Press(Vector3 at, bool down)
    {
        pointer = at;
        held = down;
        Frame();
    }

    static Vector3 Point(string[] words)
    {
        // Screen pixels with the origin at the lower left, as Screen gives them; with the
        // 720-pixel-high level camera, 640 360 is the middle of the screen.
        return new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
    }

    static void Touch(string[] words)
    {
        if (words[1] != "on" && words[1] != "off")
        {
            throw new ArgumentException("say touch on or touch off");
        }
        // The flag is read again when later levels are built and on every frame; the loop updates
        // only the TouchInputs already present.
        Scenes.Touch = words[1] == "on";
        foreach (TouchInput input in UnityEngine.Object.FindObjectsOfType<TouchInput>())
        {
            input.ForceMouse = !Scenes.Touch;
        }
    }

    /// <summary>Presses on the first point, moves across to each next one in a few frames, and lets go.</summary>
    static void Drag(List<Vector3> points)
    {
        if (points.Count == 0)
        {
            throw new ArgumentException("name the nodes to drag over");
        }
        // Drag A B runs seven frames: a press on A, five frames at 1/5 to 5/5 of the way to B (the
        // last one exactly on B), and a release on B. A single name gives a press and a release on
        // the same point.
        Press(points[0], true);
        for (int i = 1; i < points.Count; i++)
        {
            for (int f = 1; f <= FramesPerStep; f++)
            {
                Press(points[i - 1] + (points[i] - points[i - 1]) * ((float)f / FramesPerStep), true);
            }
        }
        Press(points[points.Count - 1], false);
    }

    /// <summary>Where the named object is on the screen.</summary>
    static Vector3 Screen(string name)
    {
        GameObject go = Find(name) ?? throw new ArgumentException("no object " + name);
        // The depth that WorldToScreenPoint returns is dropped so that all pointer positions lie
        // flat at z 0.
        Vector3 at = Camera.main.WorldToScreenPoint(go.transform.position);
        return new Vector3(at.x, at.y, 0);
    }

    /// <summary>The first active object of the loaded scene with this name, or null.</summary>
    public static GameObject Find(string name)
    {
        // Only active objects are searched, so Screen2, which the menu builds hidden, can't be
        // found until it is shown; with duplicate names the first one returned wins.
        return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    /// <summary>Calls a public method without arguments on a component of the named object, as a UI button does.</summary>
    static void Click(string name, string method)
    {
        GameObject go = Find(name) ?? throw new ArgumentException("no object " + name);
        foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.gameObject == go))
        {
            // Only public methods with no parameters are found. Behaviours are tried in the order
            // they are found, and only the first that has the method is called.
            MethodInfo m = b.GetType().GetMethod(method, Type.EmptyTypes);
            if (m != null)
            {
                // An exception thrown by the method comes back as a TargetInvocationException,
                // which Run reports.
                m.Invoke(b, null);
                return;
            }
        }
        throw new ArgumentException(name + " has no button method " + method);
    }

    /// <summary>The loaded scene and, a line each, its active objects and what they show.</summary>
    public static string Show()
    {
        var text = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            text.Append(t.name).Append(" at ").Append(t.position).Append(" scale ").Append(t.localScale);
            if (t is RectTransform r && r.sizeDelta.magnitude > 0)
            {
                text.Append(" size ").Append(r.sizeDelta);
            }
            // Every object rescans all components, which keeps each object's parts on its own
            // line.
            foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>().Where(c => c.gameObject == t.gameObject))
            {
                text.Append(Describe(c));
            }
            text.Append('\n');
        }
        return text.ToString();
    }

    static string Describe(Component c)
    {
        switch (c)
        {
            // SpriteRenderer and LineRenderer come before Renderer so they get their own lines; a
            // MeshRenderer falls through to Renderer and shows its material name, after "hidden "
            // when disabled.
            case SpriteRenderer r:
                return Invariant($" | sprite {r.sprite?.name} {(r.enabled ? "on" : "off")} alpha {r.color.a:F2}{(r.flipX ? " flipX" : "")}");
            case LineRenderer r:
                return " | line " + r.positionCount + " points " + r.material?.name;
            case Renderer r:
                return " | " + (r.enabled ? "" : "hidden ") + r.material?.name;
            case Image i:
                return Invariant($" | image {i.sprite?.name} {(i.enabled ? "on" : "off")} alpha {i.color.a:F2}");
            case UILineRenderer l:
                // The alpha is taken from the first vertex, and only when the mesh has any
                // vertices.
                return " | UI line " + l.Points.Length + " points, " + l.meshVertices.Count + " vertices" + (l.meshVertices.Count > 0 ? Invariant($" alpha {l.meshVertices[0].color.a:F2}") : "");
            case AudioSource a:
                return Invariant($" | sound {a.clip?.name} volume {a.volume:F2}{(a.isPlaying ? " playing" : "")}");
            case AudioListener l:
                return " | listener " + (l.enabled ? "on" : "off");
            case Animator a:
                return " | animator" + (a.enabled ? "" : " off") + string.Concat(a.Parameters.Select(p => " " + p.Key + "=" + p.Value));
            case ParticleSystem p:
                return " | particles " + (p.isPlaying ? "playing" : "stopped");
            default:
                return "";
        }
    }

    /// <summary>
    /// Formats with the invariant culture, so an alpha of 0.5 prints as 0.50 on any machine.
    /// </summary>
    static string Invariant(FormattableString s) => FormattableString.Invariant(s);
}
