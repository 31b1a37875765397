// The example host: it plays Unity's part. It loads a scene, runs the frames and turns input lines
// into UI events and input (see README.md for the lines it takes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public class Host
{
    public Host(string scene)
    {
        // Registration must precede LoadScene, which runs the builder stored under the scene's
        // name.
        SceneBuilders.Register();
        Input.Reset();
        Application.Restart();
        Engine.LoadScene(scene);
    }

    public static void Main(string[] args)
    {
        // Arguments are joined with spaces, so British Isles may be given as two words; with none
        // the main menu loads.
        string scene = args.Length > 0 ? string.Join(" ", args) : "Main Menu";
        SceneBuilders.Register();
        if (!Engine.HasScene(scene))
        {
            Console.WriteLine($"Unknown scene '{scene}'");
            return;
        }
        Host host = new Host(scene);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            host.Execute(line);
        }
    }

    public void Execute(string line)
    {
        // A word is a double-quoted run, kept without its quotes, or a run of non-space
        // characters: text "New Game" gives text and New Game.
        List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        // Blank lines and lines whose first word starts with # are skipped.
        if (words.Count == 0 || words[0].StartsWith("#")) return;
        // Any failure, such as a missing word, a bad number or a HostError, is printed with the
        // line, and reading goes on.
        try
        {
            switch (words[0])
            {
                case "call": Call(Find(words[1]), words[2], words.Skip(3).ToArray()); break;
                // The remaining words are joined with single spaces, so set saveNameInput My Game
                // writes My Game.
                case "set": Set(Find(words[1]), string.Join(" ", words.Skip(2))); break;
                case "mouse": Input.SetMousePosition(Number(words[1]), Number(words[2])); break;
                case "down": Input.SetMouseButton(int.Parse(words[1]), true); break;
                case "up": Input.SetMouseButton(int.Parse(words[1]), false); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1])); break;
                case "axis": Input.SetAxis(words[1], Number(words[2])); break;
                case "frames": Frames(int.Parse(words[1])); break;
                case "text": Console.WriteLine(Shown(Find(words[1]))); break;
                // Prints the colour of cell (x, y, 0) on the first Tilemap in the scene.
                case "tile": Console.WriteLine(Engine.FindAll<Tilemap>().First().GetColor(new Vector3Int(int.Parse(words[1]), int.Parse(words[2]), 0))); break;
                default: Console.WriteLine($"Unknown command '{words[0]}'"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine($"Cannot do '{line}': {e.Message}");
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.isQuitting; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// An object by its name, else by the text its label shows; "A/B" is the child B of A.
    /// </summary>
    public static GameObject Find(string path)
    {
        // Only the first segment is sought over the whole scene, by name before label text, with
        // the first in depth-first order winning; each later segment goes through transform.Find
        // under the one before.
        string[] names = path.Split('/');
        List<GameObject> scene = Engine.SceneObjects().ToList();
        GameObject found = scene.FirstOrDefault(o => o.name == names[0]) ?? scene.FirstOrDefault(o => ShownText(o) == names[0]);
        foreach (string name in names.Skip(1))
        {
            found = found?.transform.Find(name)?.gameObject;
        }
        return found ?? throw new HostError($"no object '{path}'");
    }

    /// <summary>
    /// A UI event: the first public method of that name on the object or its parents, or an event
    /// field of that name, such as a button's onClick.
    /// </summary>
    static void Call(GameObject target, string method, string[] args)
    {
        // Walks from the target up to the root; on each object the components are tried in order,
        // and on each component a method before an event field, so the nearest match wins.
        for (GameObject owner = target; owner != null; owner = owner.transform.parent?.gameObject)
        {
            foreach (Component component in owner.GetComponents<Component>())
            {
                // Only public methods are matched, by name and argument count alone; among
                // overloads with the same count, the first one listed is used.
                MethodInfo found = component.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                if (found != null)
                {
                    // Words convert to the parameter types with the invariant culture, so 0.5
                    // becomes 0.5f; a failed conversion throws before the game's code runs.
                    object[] values = found.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                    Invoke(() => found.Invoke(component, values));
                    return;
                }
                if (component.GetType().GetField(method)?.GetValue(component) is UnityEvent unityEvent)
                {
                    Invoke(unityEvent.Invoke);
                    return;
                }
            }
        }
        throw new HostError($"'{target.name}' has no {method} taking {args.Length} arguments");
    }

    /// <summary>Exceptions in the game's code are logged and play goes on, as in Unity.</summary>
    static void Invoke(Action action)
    {
        try
        {
            // The game's exception arrives wrapped in TargetInvocationException, and the inner one
            // is logged; a HostError passes on to Execute, which prints it.
            action();
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
        catch (Exception e) when (e is not HostError)
        {
            Debug.LogException(e);
        }
    }

    static void Set(GameObject target, string value)
    {
        // The slider's assignment goes through Invoke because it can run onValueChanged listeners,
        // which call game code.
        if (target.GetComponent<TMP_InputField>() is TMP_InputField input) input.text = value;
        else if (target.GetComponent<Slider>() is Slider slider) Invoke(() => slider.value = Number(value));
        else if (target.GetComponent<Scrollbar>() is Scrollbar scrollbar) scrollbar.value = Number(value);
        else throw new HostError($"'{target.name}' is no input field, slider or scrollbar");
    }

    static string ShownText(GameObject o)
    {
        return o.GetComponent<TMP_Text>()?.text ?? o.GetComponent<Text>()?.text;
    }

    /// <summary>The text the object shows, or the slider's value, and whether it is hidden.</summary>
    static string Shown(GameObject o)
    {
        string shown = ShownText(o) ?? o.GetComponent<TMP_InputField>()?.text ?? o.GetComponent<Slider>()?.value.ToString(CultureInfo.InvariantCulture) ?? "";
        // Active and empty gives (shown), active with text gives the text alone, and inactive
        // gives the text plus (hidden); Trim drops the leading space, so an empty hidden object
        // gives (hidden).
        return (shown + (o.activeInHierarchy ? shown == "" ? "(shown)" : "" : " (hidden)")).Trim();
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    class HostError : Exception
    {
        public HostError(string message) : base(message) { }
    }
}
