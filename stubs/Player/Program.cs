// Stand-in for the engine's player: builds scene 0 of the game's build list and runs frames, one
// command a line from standard input (see the README for the commands and what it prints).
using System;
using System.Globalization;
using System.Text;
using Quavelia.PostPoners.Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    static class Program
    {
        static int Main()
        {
            BuildList.Register();
            Runtime.Start();
            // A scene's first frame runs before the player sees it, so its Starts have run.
            Runtime.Frame();
            string line;
            // Unlike a Unity player, which runs frames on its own, this loop runs a frame only
            // when a command asks for one, and it stops once the game quits or input ends.
            while (!Runtime.HasQuit && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int loads = Runtime.SceneLoads;
                if (words.Length > 0)
                    Run(words[0], line.Trim().Substring(words[0].Length).Trim());
                // A command that loads a scene gets one more frame, so the new scene's Starts have
                // run before the next line is read.
                if (Runtime.SceneLoads != loads && !Runtime.HasQuit)
                    Runtime.Frame();
            }
            PlayerPrefs.Save();
            return 0;
        }

        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        static void Run(string command, string rest)
        {
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "mouse":
                    Input.mousePosition = new Vector3(Number(args[0]), Number(args[1]), 0);
                    break;
                case "down":
                    Input.PressMouseButton(args.Length > 0 ? int.Parse(args[0]) : 0);
                    break;
                case "up":
                    Input.ReleaseMouseButton(args.Length > 0 ? int.Parse(args[0]) : 0);
                    break;
                case "scroll":
                    Input.mouseScrollDelta = new Vector2(0, Number(args[0]));
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(rest, true));
                    break;
                case "click":
                    Runtime.Frame(() =>
                    {
                        Button button = Runtime.Find(rest)?.GetComponent<Button>();
                        if (button == null || !button.Press())
                            Console.WriteLine("not clickable " + rest);
                    });
                    return;
                case "slide":
                    int cut = rest.LastIndexOf(' ');
                    Runtime.Frame(() =>
                    {
                        Slider slider = Runtime.Find(rest.Substring(0, cut))?.GetComponent<Slider>();
                        if (slider == null)
                            Console.WriteLine("no slider " + rest.Substring(0, cut));
                        else
                            slider.value = Number(rest.Substring(cut + 1));
                    });
                    return;
                case "wait":
                    Runtime.RunFor(Number(args[0]));
                    return;
                case "look":
                    Look(rest);
                    return;
                default:
                    Console.WriteLine("unknown command " + command);
                    return;
            }
            Runtime.Frame();
        }

        static void Look(string name)
        {
            if (name.Length > 0)
            {
                GameObject go = Runtime.Find(name);
                if (go == null)
                    Console.WriteLine("not found " + name);
                else
                    Print(go.transform, 0);
                return;
            }
            foreach (var root in Runtime.Roots)
                Print(root.transform, 0);
        }

        /// <summary>
        /// name (x, y), then [sprite] and hidden for a renderer, then the text in quotes.
        /// </summary>
        static void Print(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            var line = new StringBuilder(new string(' ', depth * 2));
            line.Append(t.name).Append(" (").Append(Runtime.Number(t.position.x)).Append(", ").Append(Runtime.Number(t.position.y)).Append(')');
            var sprite = t.GetComponent<SpriteRenderer>();
            var image = t.GetComponent<Image>();
            if (sprite != null && sprite.sprite)
                line.Append(" [").Append(sprite.sprite.name).Append(']').Append(sprite.enabled ? "" : " hidden");
            else if (image != null && image.sprite)
                line.Append(" [").Append(image.sprite.name).Append(']').Append(image.enabled ? "" : " hidden");
            var text = t.GetComponent<TMP_Text>();
            if (text != null)
                line.Append(" \"").Append(text.text).Append('"');
            Console.WriteLine(line);
            for (int i = 0; i < t.childCount; i++)
                Print(t.GetChild(i), depth + 1);
        }
    }
}
