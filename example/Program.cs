// The start: does the engine's host part. It loads the scenes of Scenes.cs, runs frames of 1/60 s
// and passes on the commands typed on standard input, one a line (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        // Scenes must be registered before any load, because a load looks its scene up by name or
        // by registration index. Menu is index 0, so with no argument the menu starts.
        Scenes.Register();
        if (args.Length > 0)
            SceneManager.LoadScene(args[0]);
        else
            SceneManager.LoadScene(0);
        // Two frames run before any input is read. The first ends by building the pending scene
        // and waking it, and the second runs its Start and first Update, so the first command
        // meets a started scene.
        Host.Frame();
        Host.Frame();

        string line;
        // The loop ends at the end of input, or once anything sets QuitRequested, such as the quit
        // command or Application.Quit.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // Only these three are caught: a bad number, an unknown key name, or a missing
                // word such as 'click 5'. Any other exception ends the program.
                Console.WriteLine("Can't read '" + line + "': " + e.Message);
            }
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // Invariant culture makes '0.5' parse the same under every locale. A word past the end
        // throws IndexOutOfRangeException, which Main reports.
        float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait":
                // Seconds become whole frames at 60 a second, so 'wait 0.5' runs 30 frames and
                // 'wait 0.01' rounds 0.6 up to 1. The wait stops early once a frame asks to quit.
                for (int i = Mathf.RoundToInt(Number(1) * 60); i > 0 && !Host.QuitRequested; i--)
                    Host.Frame();
                break;
            case "click":
                // Press and release go in separate frames because Host clears input at the end of
                // every frame. A button under the point fires on the press frame.
                Host.Press(Number(1), Number(2));
                Host.Frame();
                Host.Release(Number(1), Number(2));
                Host.Frame();
                break;
            case "press":
                Host.Press(Number(1), Number(2));
                Host.Frame();
                break;
            case "move":
                Host.Move(Number(1), Number(2));
                Host.Frame();
                break;
            case "release":
                Host.Release(Number(1), Number(2));
                Host.Frame();
                break;
            case "key":
                Host.Key(Enum.Parse<KeyCode>(words[1]));
                Host.Frame();
                break;
            case "scene":
                // One frame loads it, the next starts it.
                SceneManager.LoadScene(words[1]);
                Host.Frame();
                Host.Frame();
                break;
            case "show":
                // The words are joined again so that names with spaces, such as 'Friend 3', still
                // work. Runs of spaces collapse to one, since empty words were dropped.
                Show(string.Join(" ", words.Skip(1)));
                break;
            case "screen":
                Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
                // From the top of the screen down, each line left to right.
                foreach (TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMP_Text>()
                    .OrderBy(t => -t.transform.position.y).ThenBy(t => t.transform.position.x))
                    Console.WriteLine(text.name + " at " + (Vector2)text.transform.position + ": " + text.text);
                foreach (string label in Host.Labels)
                    Console.WriteLine("GUI: " + label);
                break;
            case "quit":
                Host.QuitRequested = true;
                break;
            default:
                Console.WriteLine("Commands: wait SECONDS, click X Y, press X Y, move X Y, release X Y, key NAME, show NAME, screen, scene NAME, quit");
                break;
        }
    }

    // The named object, with each component's public fields and properties.
    static void Show(string name)
    {
        // This takes the first match in creation order, inactive objects included and templates
        // left out. Friends share child names such as 'Shirt', so those give the first friend's.
        GameObject go = Host.Objects.FirstOrDefault(o => o.name == name);
        if (go == null)
        {
            Console.WriteLine("No object named '" + name + "'.");
            return;
        }
        Console.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position);
        foreach (Component component in go.GetComponents<Component>())
        {
            List<string> values = new List<string>();
            // The walk goes from the concrete type up to, but not including, Component.
            // DeclaredOnly lists each member once, at the type that declares it.
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                values.AddRange(type.GetFields(flags).Select(f => f.Name + " = " + Format(f.GetValue(component))));
                values.AddRange(type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0)
                    .Select(p => p.Name + " = " + Format(p.GetValue(component))));
            }
            Console.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", values));
        }
    }

    // An object by its name, with a renderer's colour; an inactive one says so.
    static string Format(object value)
    {
        // The bool test is the engine's alive check. A destroyed component falls through to the
        // Object case and prints 'null'.
        if (value is Component component && component)
            return component.name + (component.gameObject.activeSelf ? "" : " (inactive)")
                + (component is Renderer renderer ? " " + renderer.material.color : "");
        if (value is GameObject go && go)
            return go.name + (go.activeSelf ? "" : " (inactive)");
        if (value is UnityEngine.Object obj)
            return obj ? obj.name : "null";
        // A string is also IEnumerable, so it is kept out here and prints whole. List items are
        // formatted recursively.
        if (value is IEnumerable list && !(value is string))
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
