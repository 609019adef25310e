// The host: starts the scene, runs the frames and reads typed commands in place of touches and button presses.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Any argument exactly equal to demos builds the demo scene instead; the first frame runs
        // before any input is read.
        Start(args.Contains("demos"));
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null) Execute(line);
        // Input ran out while the scene still plays, so it quits the way a typed quit would.
        if (Application.isPlaying) Execute("quit");
    }

    public static void Start() => Start(false);

    /// <summary>Builds the scene (the game's, or with demos the other scripts'), starts it and runs its first frame.</summary>
    public static void Start(bool demos)
    {
        if (demos) Scene.BuildDemos(); else Scene.Build();
        Engine.Start();
        Engine.Frame();
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same under any locale; bad text throws FormatException,
    /// which Execute catches.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>One command, then one frame.</summary>
    public static void Execute(string line)
    {
        // Repeated spaces give no empty words; a blank line returns before the frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "wait": Engine.Run(Number(words[1])); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1], true)); break;
                case "mouse": Input.SetMouse(new Vector3(Number(words[1]), Number(words[2]), 0)); break;
                case "down": Input.SetButton(true); break;
                case "up": Input.SetButton(false); break;
                // Pairs the numbers into points; integer division drops an odd last number, so
                // touch 1 2 3 gives one touch at (1, 2).
                case "touch": Input.SetTouches(Enumerable.Range(0, (words.Length - 1) / 2).Select(i => new Vector2(Number(words[1 + 2 * i]), Number(words[2 + 2 * i]))).ToArray()); break;
                // Cuts after click and its space to keep the label's own spaces; a bare click
                // throws ArgumentOutOfRangeException, which is caught below as an
                // ArgumentException.
                case "click": GUILayout.Click(line.Substring(6)); Engine.Each("OnGUI"); break;
                case "screen": Screen(); break;
                case "pose": Pose(words[1]); break;
                case "axis": Input.SetAxis(words[1], Number(words[2])); break;
                case "quit": Application.Quit(); return;
                default: Send(words); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
        {
            // Malformed commands end here, e.g. mouse 5 (a missing word) or key with an unknown
            // key name; other exception types propagate.
            Debug.Log("Not understood: " + line);
        }
        // A frame follows every command, understood or not, unless quit stopped the application.
        if (Application.isPlaying) Engine.Frame();
    }

    /// <summary>OBJECT[#N] METHOD [ARG]: the message to the N-th active object of that name, ARG turned into the parameter's type.</summary>
    static void Send(string[] words)
    {
        var go = Find(words[0]);
        // Only behaviours on the object itself, not its children, are searched; the first type on
        // which Engine.Find gives a method wins.
        var method = go?.GetComponentsInChildren<MonoBehaviour>().Where(b => b.gameObject == go)
            .Select(b => Engine.Find(b.GetType(), words.Length > 1 ? words[1] : "")).FirstOrDefault(m => m != null);
        if (method == null)
        {
            Debug.Log("No such object or method: " + string.Join(" ", words));
            return;
        }
        var parameter = method.GetParameters().FirstOrDefault()?.ParameterType;
        object arg = null;
        // Enums take the first ARG word, ignoring case; other types get all remaining words
        // joined, so Hero SetName big bob passes big bob.
        if (parameter != null && words.Length > 2)
            arg = parameter.IsEnum ? Enum.Parse(parameter, words[2], true) : Convert.ChangeType(string.Join(" ", words.Skip(2)), parameter, CultureInfo.InvariantCulture);
        // arg stays null when the method has no parameter or no ARG word follows.
        go.SendMessage(words[1], arg);
    }

    /// <summary>The N-th (default 1st) active object of that name, from OBJECT[#N].</summary>
    static GameObject Find(string name)
    {
        var target = name.Split('#');
        // Box#2 is the second match in Engine.Objects order; #0 gives the first, and a non-number
        // throws FormatException.
        int n = target.Length > 1 ? int.Parse(target[1]) : 1;
        return Engine.Objects.Where(g => g.activeInHierarchy && g.name == target[0]).Skip(n - 1).FirstOrDefault();
    }

    static void Pose(string name)
    {
        var go = Find(name);
        Console.WriteLine(go == null ? "No such object: " + name : $"{name}: position {go.transform.position} angles {go.transform.eulerAngles}");
    }

    /// <summary>
    /// Root first, e.g. Canvas/InGame/Score.
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>Every shown Text, Image, ScrollRect and ParticleSystem on active objects, then what OnGUI draws.</summary>
    static void Screen()
    {
        foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            // Only the object's own components are read, so each prints once under its own path;
            // fully transparent texts are skipped.
            foreach (var text in go.GetComponentsInChildren<Text>().Where(t => t.gameObject == go && t.color.a > 0))
                Console.WriteLine(Path(go.transform) + ": " + text.text.Replace("\n", " "));
            foreach (var image in go.GetComponentsInChildren<Image>().Where(i => i.gameObject == go))
                Console.WriteLine($"{Path(go.transform)}: [{(image.sprite == null ? "" : image.sprite.name)}] fill {image.fillAmount:F2} alpha {image.color.a:F2}");
            foreach (var scroll in go.GetComponentsInChildren<ScrollRect>().Where(r => r.gameObject == go))
                Console.WriteLine($"{Path(go.transform)}: scroll {scroll.horizontalNormalizedPosition:F2}");
            foreach (var particles in go.GetComponentsInChildren<ParticleSystem>().Where(p => p.gameObject == go))
                Console.WriteLine($"{Path(go.transform)}: particles rate {particles.emissionRate:F1} alpha {particles.startColor.a:F2}");
        }
        Engine.Each("OnGUI");
    }
}
