using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the player program does, in this process: each Game is a new start of the
/// program on its own save folder, with the game's static fields as a new process has them.
/// </summary>
public class Game
{
    static Dictionary<FieldInfo, object> initial;
    public readonly string Dir;
    StringWriter output;

    public Game(string dir = null)
    {
        Dir = dir ?? Directory.CreateTempSubdirectory("orienteering").FullName;
        Restart();
    }

    static object Copy(object value) { return value is Array a ? a.Clone() : value; }

    public string Restart()
    {
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(GameMgr).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsLiteral && !f.IsInitOnly) initial[f] = Copy(f.GetValue(null));
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in initial) pair.Key.SetValue(null, Copy(pair.Value));
        Console.SetOut(output = new StringWriter());
        Player.Start(Dir);
        return Screen();
    }

    /// <summary>Runs the commands; returns what they printed and the screen after them.</summary>
    public string Do(params string[] commands)
    {
        foreach (string c in commands) Player.Run(c);
        return Screen();
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>The character's x, z and heading, as the screen shows them.</summary>
    public static (float x, float z, float heading) Character(string screen)
    {
        Match m = Regex.Match(screen, @"player \((\S+), \S+, (\S+)\) heading (\S+)");
        return (F(m.Groups[1].Value), F(m.Groups[2].Value), F(m.Groups[3].Value));
    }

    /// <summary>The map's circles in the order they were placed: the posts, the goal last.</summary>
    public static List<(float x, float y)> Circles(string screen)
    {
        List<(float, float)> list = new List<(float, float)>();
        foreach (Match m in Regex.Matches(screen, @"marker circle \((\S+), (\S+)\)")) list.Add((F(m.Groups[1].Value), F(m.Groups[2].Value)));
        return list;
    }

    /// <summary>
    /// Tilts the phone, a frame at a time, to run to the point; a map position is the world x and
    /// z, as both are twice the grid cell. Returns everything printed on the way.
    /// </summary>
    public string RunTo(float x, float z, float near = 1.2f, int frames = 900)
    {
        string all = "", screen = Do("tilt 0 0");
        for (int i = 0; i < frames; i++)
        {
            (float px, float pz, float heading) = Character(screen);
            if (Math.Abs(px - x) < near && Math.Abs(pz - z) < near) break;
            float diff = (float)(Math.Atan2(x - px, z - pz) * 180 / Math.PI) - heading;
            diff = ((diff % 360) + 540) % 360 - 180;
            screen = Do(Math.Abs(diff) > 40 ? "tilt " + Math.Sign(diff) + " 0" : FormattableString.Invariant($"tilt {Math.Clamp(diff / 10, -0.6, 0.6):F2} 0.3"));
            all += screen;
        }
        return all + Do("tilt 0 0");
    }

    string Screen()
    {
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed + Player.Screen();
    }
}
