using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: registers the scene builders, loads the first scene, steps frames and
/// reads typed commands, one a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("01. Main");
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Command(line.Trim()))
                return;
        }
        Engine.Quit();
    }

    /// <summary>Runs one command; false after quit.</summary>
    public static bool Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
            return true;
        try
        {
            switch (w[0])
            {
                case "wait": Engine.Run(Number(w[1])); break;
                case "press": Press(w[1]); break;
                case "touch": Finger(TouchPhase.Began, w); break;
                case "drag": Finger(TouchPhase.Moved, w); break;
                case "lift": Lift(w); break;
                case "stick": Stick(new Vector2(Number(w[1]), Number(w[2]))); break;
                case "key":
                    Input.PressKey((KeyCode)System.Enum.Parse(typeof(KeyCode), w[1]));
                    Engine.Step();
                    break;
                case "show": Console.WriteLine(Show()); break;
                case "quit":
                    Engine.Quit();
                    return false;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (TargetInvocationException e)
        {
            // A script exception in a pressed button is printed, and the game goes on.
            Console.Error.WriteLine(e.InnerException);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("can't do '" + line + "': " + e.Message);
        }
        return true;
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Finger(TouchPhase phase, string[] w)
    {
        Vector2 at = w.Length > 2 ? new Vector2(Number(w[1]), Number(w[2])) : (Vector2)Input.mousePosition;
        Input.SetTouch(phase, at);
        Engine.Step();
    }

    /// <summary>The joystick held since the gesture's first `stick`, until `lift`.</summary>
    static UI_JoyStick held;

    /// <summary>The joystick touched at a screen point: the first of a gesture presses, later ones drag.</summary>
    static void Stick(Vector2 at)
    {
        UI_JoyStick stick = UnityEngine.Object.FindObjectOfType<UI_JoyStick>();
        if (stick == null)
            throw new ArgumentException("no joystick on screen");
        if (held != stick)
            stick.OnPointerDown(new PointerEventData { position = at });
        else
            stick.OnDrag(new PointerEventData { position = at });
        held = stick;
        Engine.Step();
    }

    /// <summary>Releases the held joystick, else lifts the finger.</summary>
    static void Lift(string[] w)
    {
        if (held == null)
        {
            Finger(TouchPhase.Ended, w);
            return;
        }
        held.OnPointerUp(new PointerEventData { position = Input.mousePosition });
        held = null;
        Engine.Step();
    }

    /// <summary>
    /// "Type.Method" or "Type#k.Method" (the k-th active one, from 1): a button press, that is a
    /// public method of a component on screen, whose button (Scenes.buttons) is on screen.
    /// </summary>
    public static void Press(string what)
    {
        string[] parts = what.Split('.');
        string[] kind = parts[0].Split('#');
        int k = kind.Length > 1 ? int.Parse(kind[1]) : 1;
        List<MonoBehaviour> found = Engine.SceneObjects()
            .Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<MonoBehaviour>())
            .Where(c => c.GetType().Name == kind[0])
            .ToList();
        if (found.Count < k)
            throw new ArgumentException(found.Count + " " + kind[0] + " on screen");
        MethodInfo m = found[k - 1].GetType().GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
        if (m == null)
            throw new ArgumentException(kind[0] + " has no button " + parts[1]);
        Func<Component, GameObject[]> sits;
        if (Scenes.buttons.TryGetValue(kind[0] + "." + parts[1], out sits) && !sits(found[k - 1]).Any(o => o.activeInHierarchy))
            throw new ArgumentException(kind[0] + "." + parts[1] + " is hidden");
        m.Invoke(found[k - 1], null);
        Engine.Step();
    }

    static AudioSource heardFrom;
    static int heard;

    /// <summary>
    /// The screen as text: the scene, texts, filled bars, the active objects, the music, the
    /// effect sounds played since the last show and the sprites shown.
    /// </summary>
    public static string Show()
    {
        List<string> lines = new List<string> { "scene: " + Engine.sceneName };
        List<string> sprites = new List<string>();
        List<GameObject> active = Engine.SceneObjects().Where(o => o.activeInHierarchy).ToList();
        foreach (GameObject o in active)
        {
            Text text = o.GetComponent<Text>();
            if (text != null && text.text != "")
                lines.Add("text " + o.name + ": " + text.text.Replace("\n", " "));
            TextMesh mesh = o.GetComponent<TextMesh>();
            if (mesh != null && !string.IsNullOrEmpty(mesh.text))
                lines.Add("text " + o.name + ": " + mesh.text.Replace("\n", " "));
            Image image = o.GetComponent<Image>();
            SpriteRenderer sr = o.GetComponent<SpriteRenderer>();
            foreach (Sprite sprite in new[] { image == null ? null : image.sprite, sr == null ? null : sr.sprite })
            {
                if (sprite != null)
                    sprites.Add(o.name + "=" + sprite.name);
            }
        }
        foreach (Image bar in Scenes.filled.Where(b => b != null && b.gameObject.activeInHierarchy))
            lines.Add("fill " + bar.name + ": " + bar.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
        lines.Add("objects: " + Counted(active.Select(o => o.name)));
        AudioSource music = C_Sound.instance.musicSource, effects = C_Sound.instance.audioSource;
        lines.Add("music: " + (music.clip == null ? "none" : music.clip.name) + ", " + (!music.isPlaying ? "stopped" : music.paused ? "paused" : "playing"));
        if (heardFrom != effects)
            heard = 0;
        lines.Add("sounds: " + Counted(effects.played.Skip(heard).Select(c => c.name)));
        heardFrom = effects;
        heard = effects.played.Count;
        lines.Add("sprites: " + Counted(sprites));
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>Names grouped, each once with its count: "a x2, b".</summary>
    static string Counted(IEnumerable<string> names)
    {
        return string.Join(", ", names.GroupBy(n => n).OrderBy(g => g.Key).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key));
    }
}
