using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quavelia.PostPoners.Proto;
using Quavelia.PostPoners.Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Quavelia.PostPoners.Tests
{
    /// <summary>
    /// Drives the game as the Player does: input, then one frame; what it prints is kept in Output.
    /// </summary>
    static class Play
    {
        public static readonly List<string> Output = new List<string>();

        /// <summary>
        /// What the engine wrote to stderr: exceptions thrown in messages, coroutines and tweens.
        /// </summary>
        public static readonly StringWriter Errors = new StringWriter();

        public static GameState State => GameAssets.State;

        /// <summary>
        /// Starts at the menu, with a save of the given day when day is above 0.
        /// </summary>
        public static void Menu(int day = 0, int unhelped = 0)
        {
            Runtime.Reset();
            Output.Clear();
            Errors.GetStringBuilder().Clear();
            Console.SetError(Errors);
            Runtime.Output = Output.Add;
            ClearPrefs();
            if (day > 0)
            {
                PlayerPrefs.SetInt("PostPoners.daysCompleted", day);
                PlayerPrefs.SetInt("PostPoners.unhelpedPonyCount", unhelped);
            }
            BuildList.Register();
            Runtime.Start();
        }

        /// <summary>
        /// The Main Game scene on the given day, tutorial closed.
        /// </summary>
        public static void Day(int day, int unhelped = 0)
        {
            Menu(day, unhelped);
            Click("Continue");
            Click("Close Tutorial");
            // The register's flippers show their first digits.
            Wait(0.5f);
        }

        /// <summary>
        /// No save and no volumes set.
        /// </summary>
        public static void ClearPrefs()
        {
            State.ClearSave();
            foreach (string key in new[] { "Volume.Master", "Volume.Music", "Volume.SFX" })
                PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// The given day with the first customer at the desk, the greeting over and the mail out.
        /// </summary>
        public static MailPiece Customer(int day, MailData mail = null)
        {
            Day(day);
            if (mail != null)
                State.ponies[0].Mail = mail;
            Bell();
            Wait(7);
            return Mail();
        }

        public static MailPiece Mail() => (Find("Letter(Clone)") ?? Find("Package(Clone)"))?.GetComponent<MailPiece>();

        public static void Bell() => Press(5, -2);

        /// <summary>
        /// Point at a collider button, press and release it.
        /// </summary>
        public static void Press(float x, float y)
        {
            Mouse(x, y);
            Down();
            Up();
        }

        /// <summary>
        /// The chat's lines, oldest first.
        /// </summary>
        public static List<string> Chat() => Find("Chat Lines").GetComponentsInChildren<TMP_Text>().Select(t => t.text).ToList();

        public static List<string> Logs() => Find("Log Lines").GetComponentsInChildren<TMP_Text>().Select(t => t.text).ToList();

        public static bool Click(string name)
        {
            bool clicked = false;
            Runtime.Frame(() => clicked = Runtime.Find(name)?.GetComponent<Button>()?.Press() == true);
            return clicked;
        }

        public static void Mouse(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Runtime.Frame();
        }

        public static void Down(int button = 0)
        {
            Input.PressMouseButton(button);
            Runtime.Frame();
        }

        public static void Up(int button = 0)
        {
            Input.ReleaseMouseButton(button);
            Runtime.Frame();
        }

        /// <summary>
        /// Press at one point, drag to another and let go.
        /// </summary>
        public static void Drag(Vector2 from, Vector2 to)
        {
            Mouse(from.x, from.y);
            Down();
            Mouse(to.x, to.y);
            Up();
        }

        public static void Scroll(float notches)
        {
            Input.mouseScrollDelta = new Vector2(0, notches);
            Runtime.Frame();
        }

        public static void Slide(string name, float value) => Runtime.Frame(() => Find(name).GetComponent<Slider>().value = value);

        /// <summary>
        /// Sends the mail at the desk with the right destination and stamps on it (a success until
        /// payment comes on day 4).
        /// </summary>
        public static void SendRight()
        {
            MailPiece mail = Mail();
            mail.currentMailStatus.Dest = mail.correctMailStatus.Dest;
            mail.currentMailStatus.StampAmount = mail.correctMailStatus.StampsRequired;
            Drag(new Vector2(0, -2), new Vector2(7.5f, -3));
        }

        public static void Key(KeyCode key)
        {
            Input.PressKey(key);
            Runtime.Frame();
        }

        public static void Wait(float seconds) => Runtime.RunFor(seconds);

        public static GameObject Find(string name) => Runtime.Find(name);

        public static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;
    }
}

namespace Quavelia.PostPoners.Tests
{
    /// <summary>
    /// A test through the scenes fails too when the engine wrote an exception to stderr.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        public void Dispose() => Assert.Equal("", Play.Errors.ToString());
    }
}
