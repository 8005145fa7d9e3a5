// Does the game engine's part: builds the scene, then runs one command a line from standard input
// (click, key, wait, send, inspect, gizmos) and prints the screen after each.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// The constructor leaves a scene that has already run one frame: Engine.Reset leaves the
    /// engine not running, and the first Frame wakes every active object and calls Start, so the
    /// first Screen shows their started state.
    /// </summary>
    public Host()
    {
        Engine.Reset();
        Scene.Build();
        Engine.Frame();
    }

    /// <summary>
    /// This is true once the game has asked to quit. Main then stops reading commands, and Wait
    /// stops running frames.
    /// </summary>
    public bool Ended { get { return Engine.QuitRequested; } }

    public void Run(string line)
    {
        // The line splits into at most two words, the command and everything after it, so names
        // with spaces stay whole: "send Main Camera Foo" gives "send" and "Main Camera Foo".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        // A blank line gives the empty command, which falls to the help text, as any unknown word
        // does.
        switch (words.Length == 0 ? "" : words[0])
        {
            case "click": Click(argument); break;
            case "key": Key(argument); break;
            // The number is parsed with the invariant culture, so "0.5" works in any locale. Text
            // that is not a number throws out of Run.
            case "wait": Wait(float.Parse(argument, CultureInfo.InvariantCulture)); break;
            case "send":
                // The last word is the method and the rest is the object name: "Main Camera Foo"
                // splits into "Main Camera" and "Foo". A lone word gives an empty name.
                string[] parts = argument.Split(' ');
                GameObject target = Named(string.Join(" ", parts.Take(parts.Length - 1)));
                if (target == null) Console.WriteLine("No object: {0}", argument);
                else target.SendMessage(parts.Last());
                break;
            case "inspect": Inspect(argument); break;
            // Engine.Broadcast reaches only behaviours that have started and are live, in the
            // order they were added.
            case "gizmos": Engine.Broadcast("OnDrawGizmos"); break;
            default: Console.WriteLine("Commands: click NAME, key KEY[+KEY], wait SECONDS, send NAME METHOD, inspect NAME, gizmos"); break;
        }
    }

    public void Wait(float seconds)
    {
        // The frame count is seconds over FrameTime, rounded: 1 s gives 60 frames, 0.01 s gives 1
        // (0.6 rounds up) and 0.005 s gives none. A quit ends the loop early.
        for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0 && !Ended; i--) Engine.Frame();
    }

    void Key(string keys)
    {
        // Keys are KeyCode names joined by +, matched without regard to case, as in
        // "LeftArrow+Space". An unknown name makes Enum.Parse throw.
        KeyCode[] codes = keys.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.Trim(), true)).ToArray();
        Input.Hold(codes);
        // The keys stay held through the 6 frames of Wait(0.1f), which is 0.1 over 1/60. They are
        // released afterwards, even if a quit cut the wait short.
        Wait(0.1f);
        Input.Release();
    }

    static GameObject Named(string name)
    {
        // Names repeat in the scene (three TotalGems labels, two Back buttons), so active objects
        // come first. OrderBy is stable, so among equals the first one made wins.
        return Engine.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    /// <summary>A canvas shows when it is enabled on an active object and every canvas above it is enabled.</summary>
    static bool Shown(GameObject o)
    {
        bool underCanvas = false;
        // The loop walks from the object up to its root. A single disabled canvas on the way hides
        // the object, and an object with no canvas above it, such as a prefab, is never shown.
        for (Transform t = o.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.gameObject.GetComponent<Canvas>();
            if (canvas == null) continue;
            if (!canvas.enabled) return false;
            underCanvas = true;
        }
        return underCanvas && o.activeInHierarchy;
    }

    void Click(string name)
    {
        // Unlike Named, only shown objects qualify here, taken in creation order. While both Back
        // buttons show, the achievements screen's one, made first, gets the click.
        GameObject o = Engine.Objects.FirstOrDefault(x => x.name == name && Shown(x));
        bool clicked = false;
        if (o != null)
        {
            // Enabled pointer-down handlers go first, each getting a new PointerEventData. The
            // Button's onClick follows, then the Toggle, so one click can fire all three.
            foreach (IPointerDownHandler handler in o.GetComponents<Component>().OfType<IPointerDownHandler>().Where(h => ((Behaviour)h).enabled))
            {
                handler.OnPointerDown(new PointerEventData());
                clicked = true;
            }
            Button button = o.GetComponent<Button>();
            if (button != null && button.enabled)
            {
                button.onClick.Invoke();
                clicked = true;
            }
            Toggle toggle = o.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled)
            {
                // The flip comes before the listeners run, so they receive the new value.
                toggle.isOn = !toggle.isOn;
                toggle.onValueChanged.Invoke(toggle.isOn);
                clicked = true;
            }
        }
        // This prints when the name matches nothing shown, or when every handler on the object is
        // disabled.
        if (!clicked) Console.WriteLine("Nothing to click: {0}", name);
    }

    void Inspect(string name)
    {
        // Inspect uses Named, so unlike Click it can reach inactive and hidden objects such as the
        // prefabs.
        GameObject o = Named(name);
        if (o == null) { Console.WriteLine("No object: {0}", name); return; }
        Console.WriteLine("{0} [{1}]{2}", o.name, o.tag, o.activeInHierarchy ? "" : " (inactive)");
        foreach (Component c in o.GetComponents<Component>())
        {
            Console.WriteLine("  {0}", c.GetType().Name);
            // The loop walks the component's own type and its bases, stopping at the engine's base
            // classes so their members are not listed. Each level lists only what it declares.
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
                foreach (FieldInfo f in t.GetFields(flags))
                    Console.WriteLine("    {0} = {1}", f.Name, Show(f.GetValue(f.IsStatic ? null : c), 0));
                // Indexers are skipped because they need arguments.
                foreach (PropertyInfo p in t.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0))
                    Console.WriteLine("    {0} = {1}", p.Name, Show(Get(p, c), 0));
            }
        }
    }

    static object Get(PropertyInfo p, Component c)
    {
        // A getter that throws shows its exception's type name instead of ending the command.
        try { return p.GetValue(p.GetMethod.IsStatic ? null : c); }
        catch (TargetInvocationException e) { return e.InnerException.GetType().Name; }
    }

    static string Show(object value, int depth)
    {
        // The Component case comes before the Object case, so a component prints its GameObject's
        // name. Both compare through the engine Object's ==, so a reference that equals null
        // prints as null.
        if (value is Component && (Component)value != null) return ((Component)value).gameObject.name;
        if (value is UnityEngine.Object) return (UnityEngine.Object)value == null ? "null" : ((UnityEngine.Object)value).name;
        if (value == null) return "null";
        // Strings are tested before IEnumerable, which they also implement, so they print quoted
        // rather than as a list of chars.
        if (value is string) return "\"" + value + "\"";
        // Floats keep up to three decimals: 1/60 prints as 0.017 and 0.5 as 0.5.
        if (value is float) return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
        if (value is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(v => Show(v, depth + 1))) + "]";
        Type type = value.GetType();
        // Classes without a namespace, the game's own ones, expand to their public fields for two
        // levels. Show(achievements, 0) lists each Achievement at depth 1 in full, but the rules
        // inside sit at depth 3 and print through Convert.ToString.
        if (type.Namespace == null && type.IsClass && depth < 2)
            return "{" + string.Join(", ", type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Show(f.GetValue(value), depth + 1))) + "}";
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public string Screen()
    {
        StringBuilder s = new StringBuilder();
        // The header gives game time to two decimals. Every shown canvas follows, nested ones such
        // as GameOverCanvas included, each with its widgets.
        s.AppendFormat(CultureInfo.InvariantCulture, "== {0:0.00} s ==\n", Time.time);
        foreach (GameObject canvas in Engine.Objects.Where(o => o.GetComponent<Canvas>() != null && Shown(o)))
        {
            s.AppendFormat("{0}\n", canvas.name);
            Widgets(canvas.transform, "", s);
        }
        // Objects with an enabled circle collider print in polar coordinates around the origin: a
        // position of (0, 9) gives r=9.00 a=90.0.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<CircleCollider2D>() != null && o.GetComponent<CircleCollider2D>().enabled))
        {
            Vector3 p = o.transform.position;
            s.AppendFormat(CultureInfo.InvariantCulture, "{0} [{1}] r={2:0.00} a={3:0.0}\n", o.name, o.tag,
                Math.Sqrt(p.x * p.x + p.y * p.y), Math.Atan2(p.y, p.x) * Mathf.Rad2Deg);
        }
        return s.ToString();
    }

    static void Widgets(Transform parent, string path, StringBuilder s)
    {
        foreach (Transform child in Enumerable.Range(0, parent.childCount).Select(parent.GetChild))
        {
            GameObject o = child.gameObject;
            // activeSelf is enough here because the parent has already passed the check. Child
            // canvases are skipped because Screen prints them on their own.
            if (!o.activeSelf || o.GetComponent<Canvas>() != null) continue;
            string name = path + o.name;
            foreach (Component c in o.GetComponents<Component>())
            {
                // Each component of the object may add one line. The label is the Text on the same
                // object, marked dimmed when its alpha is below 1.
                Text label = o.GetComponent<Text>();
                string text = label == null ? "" : label.text + (label.color.a < 1f ? " (dimmed)" : "");
                // A button's own Text goes into its bracketed line, so plain Text prints only
                // where no Button shares the object. An Image prints its fill while that is below
                // 1, otherwise its sprite's name, so a loader at 0 prints "fill 0.00".
                if (c is Button) s.AppendFormat("  [{0}]{1}{2}\n", name, text.Length > 0 ? " " + text : "", ((Button)c).enabled ? "" : " (disabled)");
                else if (c is Text && o.GetComponent<Button>() == null) s.AppendFormat("  {0}: {1}\n", name, text);
                else if (c is Toggle) s.AppendFormat("  {0}: {1}\n", name, ((Toggle)c).isOn ? "on" : "off");
                else if (c is Image && ((Image)c).fillAmount < 1f) s.AppendFormat(CultureInfo.InvariantCulture, "  {0}: fill {1:0.00}\n", name, ((Image)c).fillAmount);
                else if (c is Image && ((Image)c).sprite != null) s.AppendFormat("  {0}: {1}\n", name, ((Image)c).sprite.name);
            }
            // Paths join with slashes, as in radialLoader1/Timer.
            Widgets(child, name + "/", s);
        }
    }
}

public static class Program
{
    public static int Main()
    {
        // Main prints the first screen before any command. For each non-blank line it echoes the
        // line after "> ", runs it and prints the screen again. End of input or a quit stops the
        // loop.
        Host host = new Host();
        Console.Write(host.Screen());
        string line;
        while (!host.Ended && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            host.Run(line);
            Console.Write(host.Screen());
        }
        return 0;
    }
}
