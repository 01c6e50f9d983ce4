// The example host: does what the Unity player does. It starts scene 0 and shows it, then reads one
// command a line:
//   click PATH | down X Y PATH | up X Y PATH | key K | wait SECONDS | screen | quit
// Each input is one frame. The screen lists the active objects under /Canvas with their Text and the
// sprite and alpha of their Image; OpenURL, sounds and ads are printed as they happen. Debug.Log
// goes to Player.log in the temp folder, as a player's log does.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "commands: click PATH | down X Y PATH | up X Y PATH | key K | wait SECONDS | screen | quit";

    public static void Main()
    {
        // AutoFlush writes each Debug.Log line to the file at once, so the log is complete even if
        // the process ends without closing the writer.
        Engine.log = new StreamWriter(Path.Combine(Path.GetTempPath(), "Player.log")) { AutoFlush = true };
        Engine.realTime = true;
        Scenes.Setup();
        Engine.LoadScene(0);
        // One frame runs before the first screen is printed, just as every later input costs one
        // frame.
        Engine.Tick();
        Screen(GameObject.Find("/Canvas").transform, 0);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // At most four pieces, so only the PATH of "down X Y PATH" may contain spaces; "click
            // a b" passes just "a".
            string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                continue;
            // A missing argument, an unparsable number or an unknown key name each prints the
            // usage line instead of ending the loop.
            try
            {
                switch (w[0])
                {
                    case "click":
                        Input(Target(w[1]), go => Engine.Click(go));
                        break;
                    case "down":
                    case "up":
                        Vector2 at = new Vector2(Num(w[1]), Num(w[2]));
                        Input(Target(w[3]), go => w[0] == "down" ? Engine.PointerDown(go, at) : Engine.PointerUp(go, at));
                        break;
                    case "key":
                        // Key names are matched ignoring case, so "space" and "Space" both work.
                        Engine.Key(Enum.Parse<KeyCode>(w[1], true));
                        Engine.Tick();
                        break;
                    case "wait":
                        Engine.Wait(Num(w[1]));
                        break;
                    case "screen":
                        Screen(GameObject.Find("/Canvas").transform, 0);
                        break;
                    case "quit":
                        Engine.quit = true;
                        break;
                    default:
                        Console.WriteLine(Usage);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine(Usage);
            }
        }
    }

    static float Num(string s)
    {
        // Invariant culture makes "0.5" parse the same whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static GameObject Target(string path)
    {
        // A leading slash is optional: "Canvas/Panel" and "/Canvas/Panel" find the same object.
        return GameObject.Find("/" + path.TrimStart('/'));
    }

    static void Input(GameObject target, Func<GameObject, bool> send)
    {
        // The short circuit keeps send from being called on null; false from send means no handler
        // took the event.
        if (target == null || !send(target))
            Console.WriteLine("nothing to click there");
        // The frame runs even when nothing was hit, so every input advances time by one frame.
        Engine.Tick();
    }

    static void Screen(Transform t, int depth)
    {
        // An inactive object is left out together with its whole subtree.
        if (!t.gameObject.activeInHierarchy)
            return;
        string line = new string(' ', depth * 2) + t.name;
        Text text = t.GetComponent<Text>();
        if (text != null)
            line += " \"" + text.text + "\"";
        Image image = t.GetComponent<Image>();
        if (image != null)
            line += " [" + (image.sprite == null ? "-" : image.sprite.name) + " " + image.color.a.ToString("0.##", CultureInfo.InvariantCulture) + "]";
        Console.WriteLine(line);
        foreach (Transform child in t)
            Screen(child, depth + 1);
    }
}
