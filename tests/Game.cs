using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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

    string Screen()
    {
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed + Player.Screen();
    }
}
