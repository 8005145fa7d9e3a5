// Starts the game in this process as the host does, with its own prefs file, ad answer and seed,
// and with the scripts' static values as at a fresh start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
    public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "orbit-runner-tests.prefs");
    public readonly Host Host;

    /// <summary>The scripts' static fields with their values before any game ran.</summary>
    static readonly Dictionary<FieldInfo, object> Statics = typeof(UI).Assembly.GetTypes()
        .Where(t => t.Namespace == null && !t.IsGenericTypeDefinition)
        .SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));
    readonly StringWriter output = new StringWriter();

    /// <summary>Starts the game; prefs are lines of "int|string TAB key TAB value", or null to keep the file.</summary>
    public Game(string ads = "finished", string[] prefs = null, int seed = 1)
    {
        if (prefs != null) File.WriteAllLines(Prefs, prefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS", Prefs);
        Environment.SetEnvironmentVariable("ADS", ads);
        Environment.SetEnvironmentVariable("SEED", seed.ToString());
        foreach (KeyValuePair<FieldInfo, object> start in Statics) start.Key.SetValue(null, start.Value);
        Console.SetOut(output);
        Host = new Host();
    }

    /// <summary>Runs the commands; returns what was printed since the last Run (the first: since the launch) and the screen after them.</summary>
    public string Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
        string printed = output + Host.Screen();
        output.GetStringBuilder().Clear();
        return printed;
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds; false if it never held.</summary>
    public bool WaitFor(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    /// <summary>The names of the canvases that the screen shows.</summary>
    public string[] Canvases()
    {
        return Host.Screen().Split('\n').Where(l => l.Length > 0 && !l.StartsWith(" ") && !l.StartsWith("=") && !l.Contains(" [")).ToArray();
    }

    public static GameObject Find(string name) { return Engine.Objects.First(o => o.name == name); }
    public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

    /// <summary>Puts a copy of a prefab on the orbit, at a height and an angle in radians, as the Generator does.</summary>
    public static GameObject Drop(string prefab, float height, float angle, string tag = null)
    {
        GameObject go = UnityEngine.Object.Instantiate(Find(prefab));
        go.transform.position = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * height;
        go.GetComponent<AngleHolder>().myAngle = angle;
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>Drops it on the player's lane, just ahead of the player.</summary>
    public static GameObject DropAhead(string prefab, string tag = null, float ahead = 0.05f)
    {
        return Drop(prefab, PlayerMovement.instance.transform.position.magnitude, Rotator.ANGLE + Rotator.Direction * ahead, tag);
    }
}
