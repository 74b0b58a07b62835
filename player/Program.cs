/*
 * Reads commands one line at a time from standard input, echoes each one, applies it to the stub
 * engine and then prints a text dump of every active object, followed by the player's and the
 * map's state. Start must run before Run or Screen. It fixes the culture, builds the scene on the
 * data folder and runs one frame, so that Start methods have fired before the first dump. Every
 * command except wait and unknown ones is followed by exactly one frame, while wait runs its own
 * count of frames. Objects are found by their name with "(Clone)" removed, in the order AllObjects
 * walks the roots and their children.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, runs frames at 30 a second and turns typed commands into the
/// phone's taps, touches and tilt, printing the screen after each.
/// </summary>
public static class Player
{
    public static void Main(string[] args)
    {
        // The folder comes from "--data" only when that flag is the first argument; otherwise a
        // "save" folder under the current directory is used.
        string data = args.Length > 1 && args[0] == "--data" ? args[1] : Path.Combine(Environment.CurrentDirectory, "save");
        Start(data);
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line);
            Console.Write(Screen());
        }
    }

    public static void Start(string dataPath)
    {
        // Screen's AppendFormat uses the current culture, so this keeps decimals printed with a
        // dot on any machine locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Build(dataPath);
        Engine.Frame();
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static string Name(GameObject g) { return g.name.Replace("(Clone)", ""); }

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // A one-word line selects the empty case, which is reported as unknown, unless the word is
        // "release", the only command without an argument; so a bare "tap" never reads w[1].
        switch (w.Length > 1 || w[0] == "release" ? w[0] : "")
        {
            case "tap":
                // The optional third word picks among buttons with the same name, counting from 0,
                // so "tap close 1" presses the second active, enabled button named close.
                Tap(w[1], w.Length > 2 ? int.Parse(w[2]) : 0);
                break;
            case "tilt":
                // With only two numbers, z is 0: "tilt 0.2 -0.5" gives (0.2, -0.5, 0).
                Input.acceleration = new Vector3(F(w[1]), F(w[2]), w.Length > 3 ? F(w[3]) : 0);
                break;
            case "touch":
                Input.Press(F(w[1]), F(w[2]));
                break;
            case "release":
                Input.Release();
                break;
            case "slide":
                Find<Slider>(w[1]).value = F(w[2]);
                break;
            case "type":
                InputField field = Find<InputField>(w[1]);
                // The text is everything after the field name, so it may hold spaces: "type name
                // Ann Lee" sets "Ann Lee", and onEndEdit is then raised as if editing had ended.
                field.text = line.Substring(line.IndexOf(w[1]) + w[1].Length).Trim();
                field.onEndEdit.Invoke(field.text);
                break;
            case "wait":
                // Seconds are turned into frames at 30 each and rounded, so "wait 0.5" runs 15
                // frames; return skips the extra frame after the switch.
                for (int i = (int)Math.Round(F(w[1]) * 30); i > 0; i--) Engine.Frame();
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        Engine.Frame();
    }

    static T Find<T>(string name, int n = 0) where T : Behaviour
    {
        foreach (GameObject g in Engine.AllObjects())
        {
            T c = g.activeInHierarchy ? g.GetComponent<T>() : null;
            // n is decremented only on a match, so with n = 1 the first match makes it 0 and the
            // second match is returned.
            if (c != null && c.enabled && Name(g) == name && n-- == 0) return c;
        }
        return null;
    }

    static void Tap(string name, int n)
    {
        Button button = Find<Button>(name, n);
        if (button == null)
        {
            Console.WriteLine("no button: " + name);
            return;
        }
        // An open overlay covers the buttons of its window.
        foreach (GameObject g in Engine.AllObjects())
        {
            // An overlay blocks a button when the overlay is active and its parent's whole subtree
            // holds the button; the tap is then reported and onClick is not invoked.
            if (g.name == "overlay" && g.activeInHierarchy && Engine.Tree(g.transform.parent.gameObject).Contains(button.gameObject))
            {
                Console.WriteLine("blocked: " + name);
                return;
            }
        }
        button.onClick.Invoke();
    }

    static string P(Vector2 v) { return string.Format("({0:F1}, {1:F1})", v.x, v.y); }

    /// <summary>
    /// Atan2 gives degrees in (-180, 180]; adding 360 and taking the remainder maps this to [0,
    /// 360). Heading passes forward.x then forward.z, so facing +z is 0 and facing +x is 90.
    /// </summary>
    static float Angle(float y, float x) { return ((float)(Math.Atan2(y, x) * 180 / Math.PI) + 360) % 360; }

    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        s.AppendFormat("time {0:F2}\n", Engine.Time);
        foreach (GameObject g in Engine.AllObjects())
        {
            if (!g.activeInHierarchy) continue;
            // Legacy Text is preferred, with TextMeshProUGUI as the fallback; newlines become " /
            // " so that each object stays on one output line.
            string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMeshProUGUI>()?.text;
            if (!string.IsNullOrEmpty(text)) s.AppendFormat("text {0}: {1}\n", Name(g), text.Replace("\n", " / "));
            if (g.GetComponent<Button>() != null) s.AppendFormat("button {0}\n", Name(g));
            if (g.GetComponent<Slider>() != null) s.AppendFormat("slider {0} {1:F2}\n", Name(g), g.GetComponent<Slider>().value);
            if (g.GetComponent<InputField>() != null) s.AppendFormat("field {0}: {1}\n", Name(g), g.GetComponent<InputField>().text);
        }
        GameMgr game = GameMgr.instance;
        // Until a GameMgr instance exists, only the object lines are printed.
        if (game == null) return s.ToString();
        Transform p = game.Player.transform;
        Animator anim = game.Player.GetComponent<Animator>();
        s.AppendFormat("player ({0:F1}, {1:F1}, {2:F1}) heading {3:F0} state {4} running {5} pleasuring {6}\n", p.position.x, p.position.y, p.position.z,
            Angle(p.forward.x, p.forward.z), anim.state, anim.GetBool("isRunning"), anim.GetBool("isPleasuring"));
        if (game.MapWindow.activeInHierarchy)
        {
            Quaternion r = game.maptex.transform.rotation;
            // For a turn about z alone, z = sin(θ/2) and w = cos(θ/2), so Angle(z, w) is θ/2. At
            // 90°, z = w ≈ 0.707, which gives 45, doubled to 90.
            s.AppendFormat("map rotation {0:F0}\n", Angle(r.z, r.w) * 2 % 360);
            foreach (GameObject g in Engine.Tree(game.maptex.gameObject))
            {
                // Only direct children of the map texture are listed; a marker's own first child
                // is not listed itself, but its Text is appended after the marker's position.
                if (g == game.maptex.gameObject || g.transform.parent != game.maptex.transform) continue;
                RectTransform rt = (RectTransform)g.transform;
                if (g == game.playericon.gameObject) s.AppendFormat("icon {0}\n", P(rt.anchoredPosition));
                else s.AppendFormat("marker {0} {1}{2}\n", Name(g), P(rt.anchoredPosition), g.transform.childCount > 0 ? " " + g.transform.GetChild(0).GetComponent<Text>().text : "");
            }
        }
        return s.ToString();
    }
}
