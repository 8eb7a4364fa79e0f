/*
 * Runs a text session against the engine: Main seeds Random and builds the scene through Start,
 * then passes each stdin line to Do until input ends. Do writes the command into Input and steps
 * one frame, or the number of frames a wait asks for. Input.Next clears the one-frame flags after
 * each frame, so a press or key is seen by the updates of a single frame. Show reads only the
 * statics that Scene filled on its last build.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: it starts scene 0, turns typed commands into input and frames of 1/60 s on a
// 1600x900 screen, and prints the screen as text.
public static class Host
{
    public static void Main(string[] args)
    {
        // With an argument, its integer seeds UnityEngine.Random so a run can repeat; a
        // non-numeric argument throws, and with no argument the seed is not set here.
        Start(args.Length > 0 ? int.Parse(args[0]) : null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Do(line));
        }
    }

    public static void Start(int? seed)
    {
        // Invariant culture makes float.Parse of commands and the 0.00 formats in Show use a dot,
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        if (seed != null) UnityEngine.Random.InitState(seed.Value);
        Screen.width = 1600;
        Screen.height = 900;
        // Registering the builder lets SceneManager.LoadScene(0) rebuild the scene, which also
        // reassigns the Scene statics that Show reads.
        SceneManager.builders[0] = Scene.Build;
        Scene.Build();
        // This one frame runs every Start before the first command arrives.
        Engine.Frame(1 / 60f);
    }

    public static string Do(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Vector3 At() => new Vector3(float.Parse(word[1]), float.Parse(word[2]));
        int frames = 1;
        switch (word.FirstOrDefault())
        {
            case "press": Input.mousePosition = At(); Input.mouseDown = true; break;
            case "move": Input.mousePosition = At(); break;
            case "release": Input.mouseUp = true; break;
            // Began lasts one frame, because Input.Next at the end of that frame turns it to
            // Stationary; after lift, Next also drops touchCount to 0.
            case "touch": Input.mousePosition = At(); Input.touchCount = 1; Input.touch.phase = TouchPhase.Began; break;
            case "lift": Input.touch.phase = TouchPhase.Ended; break;
            case "key": Input.keyDown = Enum.Parse<KeyCode>(word[1]); break;
            // Seconds become frames, rounded: wait 0.5 gives 30 frames, while wait 0.001 gives 0
            // and no frame runs.
            case "wait": frames = (int)Math.Round(float.Parse(word[1]) * 60); break;
            case "show": return Show();
            // An empty line also lands here, since FirstOrDefault gives null; like show, this
            // advances no time.
            default: return "unknown command: " + line + "\n";
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(1 / 60f);
        }
        return "";
    }

    static string Show()
    {
        var o = new StringWriter();
        o.WriteLine($"text \"{Scene.text.text}\"  red {Scene.red.rectTransform.localScale.x:0.00}  green {Scene.green.rectTransform.localScale.x:0.00}");
        o.WriteLine($"START {Shown(Scene.start)}  SKULL {Shown(Scene.skull)}  DITO {Shown(Scene.player)} at {(Vector2)Scene.player.transform.position}");
        o.WriteLine("POWERS " + string.Join(" ", Scene.powers.GetComponentsInChildren<RawImage>().Where(i => i.texture).Select(i => i.texture.name)));
        o.WriteLine("effect " + (Scene.effect.enabled ? "on" : "off"));
        foreach (string tag in new[] { "enemy", "powerup" })
        {
            foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag))
            {
                o.WriteLine($"{tag} {g.name} at {(Vector2)g.transform.position}");
            }
        }
        return o.ToString();
    }

    static string Shown(GameObject g) => g.activeSelf ? "shown" : "hidden";
}
