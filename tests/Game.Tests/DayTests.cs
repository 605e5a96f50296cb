/*
 * Each test sets up a day or the menu through the Play helper, then clicks buttons, presses keys
 * and waits, and checks the result through object names, label texts, GameState fields,
 * PlayerPrefs and the lines the Player prints. GameState outlives clicks and scene loads, so later
 * steps in a test read the day, the totals and the pony counts left by earlier steps. The pony
 * counts in these tests fit day + 2 new ponies plus the customers carried in as unhelped. Once the
 * first bell rings, each second waited moves the clock one minute.
 */
using System.Linq;
using Quavelia.PostPoners.Proto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Quavelia.PostPoners.Tests
{
    /// <summary>
    /// The day around the desk: set-up, tutorial, clock, the end panels, pause, settings and HUD.
    /// </summary>
    public class DayTests : SceneTest
    {
        /// <summary>
        /// Expression-bodied, so each use reads Play.State again instead of keeping the one from
        /// the start of the test.
        /// </summary>
        static GameState State => Play.State;

        [Fact]
        public void EachDaySwitchesOnItsRulesDestinationsAndQueue()
        {
            for (int day = 1; day <= 4; day++)
            {
                Play.Day(day, unhelped: 2);
                Assert.Equal(day >= 2, Play.Find("Stamp Dispenser") != null);
                Assert.Equal(day >= 3, Play.Find("Scale") != null);
                Assert.Equal(day >= 4, Play.Find("Cash Register") != null);
                // Day 3, for example, must list the first five destinations in their listed order.
                Assert.Equal(State.allDestinations.Take(day + 2), State.destinations);
                // With 2 carried in, day 1 expects 5 ponies and day 4 expects 8, and each must
                // also stand as a child of the Queue.
                Assert.Equal(day + 4, State.ponies.Count);
                Assert.Equal(day + 4, Play.Find("Queue").transform.childCount);
                // Only days 1 and 2 are checked for handing out nothing but letters.
                if (day < 3)
                    Assert.All(State.ponies, pony => Assert.IsType<Letter>(pony.Mail));
            }
        }

        [Fact]
        public void TutorialPagesTurnAndSkipBecomesCloseOnTheLastPage()
        {
            Play.Menu(day: 1);
            Play.Click("Continue");
            Play.Wait(0.1f);
            Assert.NotNull(Play.Find("Day 1 Page 1"));
            // Only the current day's pages are shown.
            Assert.Null(Play.Find("Day 2 Page 1"));
            Assert.Null(Play.Find("Previous Page"));
            Assert.Equal("Skip", Play.Text("Close Tutorial Label"));

            Play.Click("Next Page");
            Assert.Null(Play.Find("Day 1 Page 1"));
            Assert.NotNull(Play.Find("Day 1 Page 2"));
            Play.Click("Previous Page");
            Assert.NotNull(Play.Find("Day 1 Page 1"));
            // From page 1 the loop clicks three times and reaches page 4, the last page for day 1.
            for (int page = 2; page <= 4; page++)
                Play.Click("Next Page");
            Assert.NotNull(Play.Find("Day 1 Page 4"));
            Assert.Null(Play.Find("Next Page"));
            Assert.Equal("Close", Play.Text("Close Tutorial Label"));
            // Once the last page has been reached, going back keeps the label as Close.
            Play.Click("Previous Page");
            Assert.Equal("Close", Play.Text("Close Tutorial Label"));

            Play.Click("Close Tutorial");
            Assert.Null(Play.Find("Tutorial Panel"));
        }

        [Fact]
        public void ClockRunsAfterTheFirstBellAndClosingEndsTheDay()
        {
            Play.Day(1);
            // Before the first bell the clock stands still, so two seconds later it still reads
            // 11:00.
            Play.Wait(2);
            Assert.Equal("11:00", Play.Text("Clock Digits"));
            // 15:00 on a 12-hour dial.
            Assert.Equal(270, Play.Find("Closing Hand").transform.eulerAngles.z, 1);
            Play.Bell();
            Play.Wait(1);
            Assert.Equal("11:01", Play.Text("Clock Digits"));
            // One second after the bell gives 11:01, and 60 more seconds give 12:01.
            Play.Wait(60);
            Assert.Equal("12:01", Play.Text("Clock Digits"));
            Assert.Null(Play.Find("Day Finished Panel"));

            // 180 more seconds make 241 after the bell, past the 240 it takes to go from 11:00 to
            // the 15:00 closing, so the day ends.
            Play.Wait(180);
            Assert.NotNull(Play.Find("Day Finished Panel"));
            Assert.Equal("3", Play.Text("Customers Left"));
            // Ending the day has already moved GameState to day 2, with the 3 customers left
            // counted as unhelped.
            Assert.Equal((2, 3), (State.day, State.unhelpedPonyCount));

            Play.Click("Next Day");
            Play.Wait(0.5f);
            // Day 2 brings 4 new ponies plus the 3 carried in.
            Assert.Equal(4 + 3, State.ponies.Count);
            Assert.Equal("11:00", Play.Text("Clock Digits"));

            Play.Day(3);
            Assert.Equal("10:00", Play.Text("Clock Digits"));
            // 240 degrees is -120, four hours clockwise, so on day 3 the hand points at 4 on the
            // dial.
            Assert.Equal(240, Play.Find("Closing Hand").transform.eulerAngles.z, 1);
        }

        static void EndTheDay()
        {
            Play.Bell();
            // The extra second carries the clock past closing time.
            Play.Wait(State.DayRealtimeSec + 1);
        }

        [Fact]
        public void RetryDayRestoresTotalsAndCarriedCustomers()
        {
            Play.Day(2, unhelped: 1);
            Play.Bell();
            Play.Wait(7);
            Play.SendRight();
            EndTheDay();
            // Day 2 starts with 4 new ponies plus 1 carried, 5 in all; one is sent away as a
            // success, which leaves 4 unhelped.
            Assert.Equal((3, 4, 1), (State.day, State.unhelpedPonyCount, State.totalSuccess));

            Play.Click("Retry Day");
            Play.Click("Close Tutorial");
            // Retrying restores the day, the carried count and the success total to what they were
            // when day 2 began.
            Assert.Equal((2, 1, 0), (State.day, State.unhelpedPonyCount, State.totalSuccess));
            Assert.Equal(5, State.ponies.Count);

            EndTheDay();
            Play.Click("Day Main Menu");
            Assert.Equal("scene Main Menu", Play.Output.Last(line => line.StartsWith("scene")));
            // Continue returns true because finishing day 2 left a save.
            Assert.True(Play.Click("Continue"));
            Play.Click("Close Tutorial");
            // The retried day 2 ended with all 5 ponies unhelped, so day 3 has its 5 new ones plus
            // 5 carried, 10 in all.
            Assert.Equal((3, 5), (State.day, State.ponies.Count - 5));
            Play.Wait(0.5f);
            Play.Bell();
            Play.Wait(State.DayRealtimeSec + 1);
            Play.Click("Day Quit");
            Assert.True(Runtime.HasQuit);
        }

        [Fact]
        public void TheLastDayShowsTheTotalsAndClearsTheSave()
        {
            Play.Day(4);
            Play.Bell();
            Play.Wait(7);
            Play.Drag(new Vector2(0, -2), new Vector2(7.5f, -3));
            Play.Wait(6);
            EndTheDay();
            Assert.Equal("Total: 0", Play.Text("Total Success"));
            Assert.Equal("Total: 1", Play.Text("Total Failure"));
            // Finishing day 4 removes the save, so after the menu loads Continue cannot be clicked
            // and only New Game starts play.
            Assert.False(State.IsSaveAvailable());

            Play.Click("Final Main Menu");
            Play.Wait(0.1f);
            Assert.False(Play.Click("Continue"));
            Play.Click("New Game");
            // The New Game day is ended at once to reach the Day Quit button.
            EndTheDay();
            Play.Click("Day Quit");
            Assert.True(Runtime.HasQuit);
        }

        [Fact]
        public void PauseStopsTheClockAndTweensAndResumeClosesSettings()
        {
            Play.Day(1);
            Play.Bell();
            Play.Wait(0.5f);
            Play.Key(KeyCode.Escape);
            Assert.NotNull(Play.Find("Pause Panel"));
            float ponyY = Play.Find("Desk Pony").transform.position.y;
            // The three paused seconds must not move the clock or the pony, nor bring any chat.
            Play.Wait(3);
            Assert.Equal("11:00", Play.Text("Clock Digits"));
            Assert.Equal(ponyY, Play.Find("Desk Pony").transform.position.y);
            Assert.Empty(Play.Chat());

            Play.Click("Resume");
            Assert.Null(Play.Find("Pause Panel"));
            Play.Wait(2);
            // Only 0.5 + 2 = 2.5 unpaused seconds count, so the clock reads 11:02, not 11:05.
            Assert.Equal("11:02", Play.Text("Clock Digits"));
            Assert.Equal("Hay Derpy!", Play.Chat().Single());

            Play.Key(KeyCode.Backspace);
            Play.Click("Settings");
            Assert.NotNull(Play.Find("Settings Panel"));
            // A single Backspace closes the settings panel and the pause panel together.
            Play.Key(KeyCode.Backspace);
            Assert.Null(Play.Find("Settings Panel"));
            Assert.Null(Play.Find("Pause Panel"));

            Play.Key(KeyCode.Escape);
            Play.Click("Pause Main Menu");
            Assert.Equal("scene Main Menu", Play.Output.Last(line => line.StartsWith("scene")));
            // Leaving through the pause menu must put timeScale back to 1, so scaled time runs
            // again in the menu and in later days.
            Assert.Equal(1, Time.timeScale);
            Play.Click("Continue");
            Play.Key(KeyCode.Escape);
            Play.Click("Pause Quit");
            Assert.True(Runtime.HasQuit);
        }

        [Fact]
        public void SettingsSetTheMixerInDecibelsAndSaveWhenClosed()
        {
            Play.Day(1);
            Play.Key(KeyCode.Escape);
            Play.Click("Settings");
            Play.Slide("Master Volume", 0.5f);
            // 20 × log10(0.5) is about -6.02 dB.
            Assert.Equal("mixer MasterVolume -6.02", Play.Output.Last(line => line.StartsWith("mixer MasterVolume")));
            Play.Slide("SFX Volume", 0);
            // Zero would be negative infinity in decibels, so the mixer gets -80 instead.
            Assert.Equal("mixer SFXVolume -80", Play.Output.Last(line => line.StartsWith("mixer SFXVolume")));
            // Moving the sliders saves nothing; the keys are written only when the settings panel
            // is closed.
            Assert.False(PlayerPrefs.HasKey("Volume.Master"));

            Play.Click("Close Settings");
            Assert.Equal((0.5f, 0f), (PlayerPrefs.GetFloat("Volume.Master"), PlayerPrefs.GetFloat("Volume.SFX")));
            // The menu's audio manager loads the saved volume.
            State.masterVolume = 1;
            // With the state set back to 1, the -6.02 printed after the menu loads can only come
            // from the saved 0.5.
            Play.Key(KeyCode.Escape);
            Play.Click("Pause Main Menu");
            Play.Wait(0.1f);
            Assert.Equal("mixer MasterVolume -6.02", Play.Output.Last(line => line.StartsWith("mixer MasterVolume")));
        }

        [Fact]
        public void HudPanelsOpenOneAtATimeWithTheMapAndTheBannedList()
        {
            Play.Day(2);
            Assert.Equal("Sun", Play.Text("Calendar Day"));
            Assert.Null(Play.Find("Map"));
            Play.Click("Open Map");
            var icons = Play.Find("Map").GetComponentsInChildren<Image>();
            // The map shows one icon for each of the day's destinations, in the same order.
            Assert.Equal(State.destinations.Select(d => d.Icon), icons.Select(i => i.sprite));

            Play.Click("Open Banned List");
            // Opening the banned list closes the map.
            Assert.Null(Play.Find("Map"));
            Assert.NotNull(Play.Find("Banned List"));
            Assert.Null(Play.Find("Banned Entries"));
            Play.Click("Close Banned List");
            Assert.Null(Play.Find("Banned List"));
            Play.Click("Open Map");
            Assert.NotNull(Play.Find("Map"));
        }

        [Fact]
        public void ProgressionShowsFromItsDayAndEveryButtonClicks()
        {
            Play.Day(1);
            Assert.Null(Play.Find("Price Poster"));
            // Inactive objects are included, so buttons on hidden panels are checked too.
            var all = Runtime.Roots.SelectMany(root => root.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject);
            Assert.All(all.Where(go => go.GetComponent<Button>() != null || go.GetComponent<ColliderButton>() != null),
                go => Assert.NotNull(go.GetComponent<Tools.ButtonAudio>()));
            int clicks = Play.Output.Count(line => line == "sound UI Click");
            Play.Click("Open Map");
            Play.Bell();
            // The map button and the bell each add one click sound.
            Assert.Equal(clicks + 2, Play.Output.Count(line => line == "sound UI Click"));

            Play.Day(2);
            Assert.NotNull(Play.Find("Price Poster"));
        }
    }
}
