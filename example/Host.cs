// The host's part of Unity: runs the frames and hands the player's clicks, taps and keys to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Every command except wait and quit is followed by exactly one frame of FrameTime, so the effects
/// of a click or key settle before the next line is read.
/// </summary>
public static class Host
{
    /// <summary>
    /// Thirty frames per second, about 0.0333 seconds; it is the default length and step of a wait
    /// and the frame run after every other command.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    // Runs one command line; false once the game should end.
    public static bool Run(string line, TextWriter output)
    {
        // Runs of spaces count as one separator because empty entries are dropped; a blank line
        // returns true without running a frame.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string command = words[0];
        if (command == "quit") return false;
        // Only the first two words after "wait" are checked, and if either fails to parse, the
        // line falls through to "unknown command". For example, "wait 60 1" runs 60 one-second
        // frames, and a bare "wait" runs a single FrameTime frame.
        if (command == "wait" && words.Skip(1).Take(2).All(w => float.TryParse(w, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _)))
        {
            Wait(words.Length > 1 ? Number(words[1]) : FrameTime, words.Length > 2 ? Number(words[2]) : FrameTime);
            return !Engine.QuitRequested;
        }
        // The words after path and handler are joined back with single spaces into one argument,
        // so an argument may contain spaces; with exactly three words the handler is called with
        // no argument.
        if (command == "click" && words.Length >= 3) Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null, output);
        else if (command == "tap" && words.Length == 2) Tap(words[1], output);
        else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key)) Engine.PressKey(key);
        else if (command == "focus") { Engine.Focus(false); Engine.Focus(true); }
        else if (command == "text" && words.Length == 2) Text(words[1], output);
        else output.WriteLine("unknown command: " + line);
        Engine.Frame(FrameTime);
        return !Engine.QuitRequested;
    }

    public static void Wait(float seconds, float step)
    {
        // The last frame is cut to what is left, so "wait 2.5 1" runs frames of 1, 1 and 0.5. The
        // 0.0001 threshold keeps float rounding leftovers from adding a tiny extra frame, and the
        // loop stops early once the game asks to quit.
        for (float left = seconds; left > 0.0001f && !Engine.QuitRequested; left -= step) Engine.Frame(Math.Min(step, left));
    }

    // Calls a public handler on a component, as a Button's onClick does.
    public static void Click(string path, string handler, string argument, TextWriter output)
    {
        GameObject target = Lookup(path);
        string[] parts = handler.Split('.');
        Type type = parts.Length == 2 ? FindType(parts[0]) : null;
        // Overloads are told apart only by parameter count, zero without an argument and one with
        // it; the first public method by that name and count wins.
        MethodInfo method = type == null ? null : type.GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (argument == null ? 0 : 1));
        // Errors are reported in a fixed order: missing object, then missing component type, then
        // missing method.
        if (target == null) output.WriteLine("no object " + path);
        else if (type == null) output.WriteLine("no component " + parts[0]);
        else if (method == null) output.WriteLine("no method " + handler + (argument == null ? "()" : "(argument)"));
        else
        {
            // Conversion runs inside Invoke, so an argument that does not convert to the parameter
            // type is logged rather than thrown; "1" becomes an int for an int parameter.
            Func<object[]> args = () => argument == null ? new object[0]
                : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            // Instance methods run on the component of that type on the target object itself, and
            // static methods get a null target.
            Invoke(() => method.Invoke(method.IsStatic ? null : target.transform.GetComponent(type), args()));
        }
    }

    // Hands a pointer entering the object to its IPointerEnterHandlers, as Unity's event system does.
    public static void Tap(string path, TextWriter output)
    {
        GameObject target = Lookup(path);
        // GetComponentsInChildren also returns handlers on descendants, so the Where keeps only
        // those on the target object.
        IPointerEnterHandler[] handlers = target == null ? new IPointerEnterHandler[0]
            : target.transform.GetComponentsInChildren<IPointerEnterHandler>().Where(h => ((Component)h).gameObject == target).ToArray();
        if (handlers.Length == 0) output.WriteLine("nothing to tap at " + path);
        // Each handler gets its own new PointerEventData, and one failing handler does not stop
        // the rest.
        foreach (IPointerEnterHandler handler in handlers) Invoke(() => handler.OnPointerEnter(new PointerEventData()));
    }

    // Prints every non-empty Text under the object, with its path.
    public static void Text(string path, TextWriter output)
    {
        GameObject target = Lookup(path);
        if (target == null) { output.WriteLine("no object " + path); return; }
        // Includes the target's own Text as well as its descendants'. Escaping newlines keeps each
        // Text on one output line, which tests match with Contains.
        foreach (Text text in target.transform.GetComponentsInChildren<Text>())
            if (!string.IsNullOrEmpty(text.text)) output.WriteLine(PathOf(text.transform) + ": " + text.text.Replace("\n", "\\n"));
    }

    // Finds the object as GameObject.Find does; a last part "name#n" is the n-th active object of that name under the rest of the path.
    static GameObject Lookup(string path)
    {
        int mark = path.LastIndexOf('#'), slash = path.LastIndexOf('/');
        // GameObject.Find is used when there is no '#', when the '#' belongs to an earlier
        // segment, or when its suffix is not an integer.
        if (mark < 0 || mark < slash || !int.TryParse(path.Substring(mark + 1), out int n)) return GameObject.Find(path);
        string name = path.Substring(slash + 1, mark - slash - 1);
        GameObject parent = slash < 0 ? null : GameObject.Find(path.Substring(0, slash));
        // With no slash, the roots from Engine.Roots are searched; if the parent path is missing,
        // the result is null.
        IEnumerable<GameObject> siblings = slash < 0 ? Engine.Roots() : parent == null ? new GameObject[0] : parent.transform.Cast<Transform>().Select(t => t.gameObject);
        // Only direct active children with an exact name match count. "Grid/Item#2" skips one and
        // takes the second, while #0 or a negative number gives the first, because Skip ignores
        // counts below zero.
        return siblings.Where(g => g.name == name && g.activeSelf).Skip(n - 1).FirstOrDefault();
    }

    static string PathOf(Transform t)
    {
        // Builds the path from the root down, joined by '/', in the same form that Lookup accepts.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    static Type FindType(string name)
    {
        // Searches the assembly holding PlayerData before UnityEngine's and keeps only Component
        // types, matched by simple name, so the first match in that order wins.
        return new[] { typeof(PlayerData).Assembly, typeof(GameObject).Assembly }
            .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Invoke(Action action)
    {
        // MethodInfo.Invoke wraps a handler's exception in TargetInvocationException, so it is
        // unwrapped to log the handler's own exception; the run carries on either way.
        try { action(); }
        catch (Exception e) { Debug.LogError(e is TargetInvocationException ? e.InnerException : e); }
    }
}
