/*
 * Builds the wall, HUD, tutorial and menu panels of the main game scene and wires each UI
 * component to the shared assets: State, Dialogue, Mixer and named clips. BuildWall makes the
 * calendar and the price poster, whose text is built from the town list in State. BuildHud makes
 * the Canvas and its HUD, then the score, clock, question buttons, chat, log and information
 * windows. It calls BuildTutorial, then makes the pause, settings, day-finished and game-finished
 * panels and points their buttons at GameManager methods. The finished panels are also handed back
 * to the manager. Question, LinePrefab and InfoWindow build the repeated pieces.
 */
using Quavelia.PostPoners.Logging.UI;
using Quavelia.PostPoners.Proto;
using Quavelia.PostPoners.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Quavelia.PostPoners.Scenes.GameAssets;
using static Quavelia.PostPoners.Scenes.SceneKit;

namespace Quavelia.PostPoners.Scenes
{
    /// <summary>
    /// The game's start, built in code in place of the engine's scene files: the wall, HUD, tutorial
    /// and menus of the "Main Game" scene. UI objects sit under "Canvas" and take no room on screen.
    /// </summary>
    public static partial class MainGameScene
    {
        /// <summary>
        /// Tutorial pages for days 1 to 4, each day telling what it adds.
        /// </summary>
        static readonly string[][] tutorialPages =
        {
            new[]
            {
                "Welcome to the counter! Ring the desk bell to call the next customer; the clock starts with the first ring.",
                "Not sure where the mail goes? Ask the customer with the question buttons.",
                "Pick up the ink stamp, scroll to choose the destination, click on the mail to stamp it and right-click to put the stamp down.",
                "Drag the mail onto the send tray to send it, or onto the refuse tray to refuse it.",
            },
            new[]
            {
                "New today: postage stamps. Each destination needs its number of stamps, listed on the price poster.",
                "Drag stamps from the stamp dispenser onto the mail. A stamp from the remover roll clears all stamps from a piece.",
            },
            new[]
            {
                "New today: packages. A package needs its destination's stamps times its weight class.",
                "Put a package on the scale to weigh it: up to 2 is class 1, up to 5 class 2, up to 8 class 3.",
            },
            new[]
            {
                "New today: payment. Set the price on the register with minus and plus: one bit per stamp.",
                "Press the ask button and the customer pays that many bits. Drop them into the register, or back to the customer to lower the amount.",
            },
        };

        /// <summary>
        /// The calendar and, from day 2, the price poster on the wall behind the counter.
        /// </summary>
        static void BuildWall()
        {
            // At z 6 the wall lies behind the table, the desk pony and the queue, since the lowest
            // z is on top under the pointer.
            GameObject calendarObject = Child("Calendar", null, 6.5f, 3.5f, 6);
            Paint(calendarObject, "Calendar");
            var calendar = calendarObject.AddComponent<CalenderUI>();
            calendar.state = State;
            // The day text sits 0.1 in front of its calendar sprite, so it draws over it; the same
            // offset is used for the poster's price list.
            calendar.dateName = Child("Calendar Day", calendarObject.transform, 0, 0, -0.1f).AddComponent<TextMeshPro>();

            GameObject poster = Child("Price Poster", null, -6.5f, 3.5f, 6);
            Paint(poster, "Price Poster");
            // With the GameAssets towns this gives "Stamps per letter: Brambleford 1, Hollowmere
            // 1, Quillbrook 2, Dunmarsh 2, Fernhaven 3, Saltcombe 3, packages times weight class",
            // keeping the comma after the last town.
            string prices = "Stamps per letter:";
            foreach (Destination destination in State.allDestinations)
                prices += $" {destination.DestName} {destination.Stamps},";
            prices += " packages times weight class";
            Child("Price List", poster.transform, 0, 0, -0.1f).AddComponent<TextMeshPro>().text = prices;

            // The poster is not parented to this object; the separate ProgressionElement gets the
            // poster as its obj with activeFromDay 2, the day the tutorial first mentions the
            // poster.
            var progression = Child("Progression").AddComponent<ProgressionElement>();
            progression.state = State;
            progression.obj = poster;
            progression.activeFromDay = 2;
        }

        /// <summary>
        /// The HUD (score, clock, questions, chat, log, information panels), the tutorial and the
        /// pause, settings, day-finished and game-finished panels.
        /// </summary>
        static void BuildHud(GameManager manager, AudioManager audio, Transform prefabs)
        {
            // The canvas is a root object, and every HUD, tutorial and menu object below hangs
            // from it.
            Transform canvas = Child("Canvas").transform;
            Transform hud = Child("HUD", canvas).transform;

            var score = Child("Score", hud).AddComponent<ScoreUI>();
            score.state = State;
            // Both counters start showing "0"; their icons use art of the same name.
            score.successIcon = UiImage("Success Icon", score.transform, "Success Icon");
            score.successText = UiText("Success Count", score.transform, "0");
            score.failureIcon = UiImage("Failure Icon", score.transform, "Failure Icon");
            score.failureText = UiText("Failure Count", score.transform, "0");

            var clock = Child("Clock", hud).AddComponent<TimeUI>();
            Transform ct = clock.transform;
            clock.state = State;
            clock.hourArm = UiImage("Hour Hand", ct, "Hour Hand").transform;
            clock.minuteArm = UiImage("Minute Hand", ct, "Minute Hand").transform;
            clock.closingHourArm = UiImage("Closing Hand", ct, "Closing Hand").transform;
            // The preview has its own hour and closing hands, reusing the main hands' art, under a
            // separate parent so it can be handled apart from the live clock.
            Transform preview = Child("Clock Preview", ct).transform;
            clock.hourArmPreview = UiImage("Hour Hand Preview", preview, "Hour Hand").transform;
            clock.closingHourPreview = UiImage("Closing Hand Preview", preview, "Closing Hand").transform;
            clock.digi = UiText("Clock Digits", ct);

            // Both buttons share State and Dialogue and differ only in question, response and the
            // ResponseValue they report; the response keeps its {0} placeholder as written.
            Question("Ask Destination", hud, "Where should this go?", "To {0}, please!", QuestionButton.ResponseValue.Destination);
            Question("Ask Mail Type", hud, "What kind of mail is this?", "{0} mail.", QuestionButton.ResponseValue.MailType);

            // Line prefabs: a canvas group on the root, the background first, the text on it.
            var chat = Child("Chat", hud).AddComponent<DialogueManager>();
            chat.data = Dialogue;
            chat.chatParent = Child("Chat Lines", chat.transform).transform;
            chat.responsePrefab = LinePrefab("Customer Line", prefabs);
            chat.instigatePrefab = LinePrefab("Player Line", prefabs);

            var log = Child("Log", hud).AddComponent<LoggingUI>();
            log.logParent = Child("Log Lines", log.transform).transform;
            // Unlike the chat lines, a log line prefab has no bubble: only a canvas group and a
            // text directly under the root, made under the inactive prefabs root.
            log.logPrefab = Child("Log Line", prefabs);
            log.logPrefab.AddComponent<CanvasGroup>();
            UiText("Log Text", log.logPrefab.transform);

            // Map and banned list sit on the always-active windows; their content is in the panels.
            var handler = Child("Information Panels", hud).AddComponent<InformationPanelHandler>();
            InformationPanel map = InfoWindow("Map", handler);
            var mapUI = map.gameObject.AddComponent<MapUI>();
            mapUI.state = State;
            // Six icons, one for each of the six towns in GameAssets; the count is written out
            // here, so it has to change together with that list.
            mapUI.icons = new Image[6];
            for (int i = 0; i < mapUI.icons.Length; i++)
                mapUI.icons[i] = UiImage($"Map Icon {i + 1}", map.panel.transform, null);
            InformationPanel banned = InfoWindow("Banned List", handler);
            var bannedUI = banned.gameObject.AddComponent<BannedListUI>();
            bannedUI.state = State;
            bannedUI.bannedListParent = Child("Banned Entries", banned.panel.transform);
            bannedUI.bannedText = UiText("Banned Text", bannedUI.bannedListParent.transform);
            // The handler's list is filled only after both windows exist, map first, then the
            // banned list.
            handler.panels = new[] { map, banned };
            UiButton("Open Map", hud, map.OpenWindow);
            UiButton("Open Banned List", hud, banned.OpenWindow);

            BuildTutorial(canvas);

            // The pause panel and the settings panel are siblings, so settings can close itself
            // on resume; PauseUI sits on their always-active parent.
            var pause = Child("Pause Menu", canvas).AddComponent<PauseUI>();
            GameObject pausePanel = Child("Pause Panel", pause.transform);
            pause.panel = pausePanel;
            // The Settings and Close Settings lambdas capture this component and toggle its own
            // GameObject, so the pause panel stays as it was underneath.
            var settings = Child("Settings Panel", pause.transform).AddComponent<SettingsUI>();
            UiButton("Resume", pausePanel.transform, manager.TogglePauseGame);
            UiButton("Settings", pausePanel.transform, () => settings.gameObject.SetActive(true));
            UiButton("Pause Main Menu", pausePanel.transform, manager.LoadMainMenu);
            pause.quitButton = UiButton("Pause Quit", pausePanel.transform, manager.Quit);

            settings.state = State;
            settings.audioManager = audio;
            settings.mixer = Mixer;
            settings.masterSlider = UiSlider("Master Volume", settings.transform);
            settings.musicSlider = UiSlider("Music Volume", settings.transform);
            settings.sfxSlider = UiSlider("SFX Volume", settings.transform);
            // Closing settings hides only the settings panel; the pause panel beneath it stays
            // open.
            UiButton("Close Settings", settings.transform, () => settings.gameObject.SetActive(false));

            var dayFinished = Child("Day Finished Panel", canvas).AddComponent<DayFinishedUI>();
            Transform dt = dayFinished.transform;
            dayFinished.state = State;
            dayFinished.remainingText = UiText("Customers Left", dt);
            UiButton("Next Day", dt, manager.NextLevel);
            UiButton("Retry Day", dt, manager.ResetLevel);
            UiButton("Day Main Menu", dt, manager.LoadMainMenu);
            dayFinished.quitButton = UiButton("Day Quit", dt, manager.Quit);
            // The manager receives its finished panels here, so GameManager's finishUI and
            // gameFinishUI stay unset until BuildHud has run.
            manager.finishUI = dayFinished;

            var gameFinished = Child("Game Finished Panel", canvas).AddComponent<GameFinishedUI>();
            Transform gt = gameFinished.transform;
            gameFinished.state = State;
            gameFinished.totalSuccess = UiText("Total Success", gt);
            gameFinished.totalFailure = UiText("Total Failure", gt);
            UiButton("Final Main Menu", gt, manager.LoadMainMenu);
            UiButton("Final Quit", gt, manager.Quit);
            manager.gameFinishUI = gameFinished;

            // Hidden until the game shows them.
            foreach (GameObject panel in new[] { pausePanel, settings.gameObject, dayFinished.gameObject, gameFinished.gameObject })
                panel.SetActive(false);
        }

        /// <summary>
        /// The tutorial: a page parent per day, each page a text; the manager wires its own
        /// next, previous and close buttons.
        /// </summary>
        static void BuildTutorial(Transform canvas)
        {
            var tutorial = Child("Tutorial", canvas).AddComponent<TutorialManager>();
            tutorial.state = State;
            tutorial.audioSource = tutorial.gameObject.AddComponent<AudioSource>();
            tutorial.pageSound = Clip("Page Turn");
            GameObject panel = Child("Tutorial Panel", tutorial.transform);
            tutorial.rootPanel = panel;
            // One page parent per entry of tutorialPages, so four. For example, index 0 gives
            // "Tutorial Day 1" with texts "Day 1 Page 1" to "Day 1 Page 4", and index 1 gives two
            // pages. The four fields below take indexes 0 to 3, so a fifth day would also need a
            // field on TutorialManager.
            var days = new Transform[tutorialPages.Length];
            for (int day = 0; day < days.Length; day++)
            {
                days[day] = Child($"Tutorial Day {day + 1}", panel.transform).transform;
                for (int page = 0; page < tutorialPages[day].Length; page++)
                    UiText($"Day {day + 1} Page {page + 1}", days[day], tutorialPages[day][page]);
            }
            tutorial.objectsDay1 = days[0];
            tutorial.objectsDay2 = days[1];
            tutorial.objectsDay3 = days[2];
            tutorial.objectsDay4 = days[3];
            // These buttons are made without an action, since the tutorial manager wires them
            // itself; the close button's label starts as "Skip".
            tutorial.prev = UiButton("Previous Page", panel.transform);
            tutorial.next = UiButton("Next Page", panel.transform);
            tutorial.close = UiButton("Close Tutorial", panel.transform);
            tutorial.closeButtonText = UiText("Close Tutorial Label", tutorial.close.transform, "Skip");
        }

        static void Question(string name, Transform parent, string question, string response, QuestionButton.ResponseValue value)
        {
            // The button is made with no click action, and the QuestionButton goes on the same
            // object, carrying the text and the value to report.
            var button = UiButton(name, parent).gameObject.AddComponent<QuestionButton>();
            button.state = State;
            button.dialogue = Dialogue;
            button.question = question;
            button.response = response;
            button.responseValue = value;
        }

        static GameObject LinePrefab(string name, Transform prefabs)
        {
            // The line is built under the inactive prefabs root, so only its clones in the chat
            // ever run; the bubble art is named after the line.
            GameObject line = Child(name, prefabs);
            line.AddComponent<CanvasGroup>();
            Image background = UiImage(name + " Bubble", line.transform, name + " Bubble");
            UiText(name + " Text", background.transform);
            return line;
        }

        /// <summary>
        /// An information window with its panel child and the panel's close button; built open,
        /// as its Start closes it (and places it) before the first frame.
        /// </summary>
        static InformationPanel InfoWindow(string name, InformationPanelHandler handler)
        {
            // The window is a child of its handler and keeps a reference back to it; the panel
            // takes the plain name and holds the close button, so closing hides the panel.
            var window = Child(name + " Window", handler.transform).AddComponent<InformationPanel>();
            window.handler = handler;
            window.panel = Child(name, window.transform);
            window.closeButton = UiButton("Close " + name, window.panel.transform);
            return window;
        }
    }
}
