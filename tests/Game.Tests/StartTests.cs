/*
 * Each test opens the menu through Play with optional day and unhelped values, clicks a button by
 * its label, lets time pass with Wait, then checks the loaded scene, the state and on-screen text.
 */
using UnityEngine;
using Xunit;

namespace Quavelia.PostPoners.Tests
{
    public class StartTests : SceneTest
    {
        [Fact]
        public void NewGameClearsTheSaveAndStartsDayOne()
        {
            Play.Menu(day: 3, unhelped: 2);
            Assert.True(Play.Click("New Game"));
            Play.Wait(0.1f);

            Assert.Contains("scene Main Game", Play.Output);
            Assert.Equal((1, 0), (Play.State.day, Play.State.unhelpedPonyCount));
            Assert.False(Play.State.IsSaveAvailable());
            Assert.Equal("Sat", Play.Text("Calendar Day"));
        }

        [Fact]
        public void ContinueNeedsASaveAndStartsTheSavedDay()
        {
            Play.Menu();
            Play.Wait(0.1f);
            // With no day given there is nothing to continue, so Click reports false.
            Assert.False(Play.Click("Continue"));

            Play.Menu(day: 2);
            Play.Wait(0.1f);
            Assert.True(Play.Click("Continue"));
            Play.Wait(0.1f);
            Assert.Equal(2, Play.State.day);
            Assert.Equal("Sun", Play.Text("Calendar Day"));
        }

        [Fact]
        public void QuitEndsThePlayer()
        {
            Play.Menu();
            Assert.True(Play.Click("Quit"));
            Assert.True(Runtime.HasQuit);
            Assert.Contains("quit", Play.Output);
        }

        [Fact]
        public void MainGameLoadsForEveryDay()
        {
            // Day 1 shows Sat, so the weekday is read at index day - 1.
            string[] weekdays = { "Sat", "Sun", "Mon", "Tue" };
            for (int day = 1; day <= 4; day++)
            {
                Play.Menu(day: day, unhelped: 1);
                Play.Click("Continue");
                Play.Wait(0.5f);

                Assert.Equal("", Play.Errors.ToString());
                Assert.Equal(weekdays[day - 1], Play.Text("Calendar Day"));
                // The queue grows with the day: day 1 holds 4 children, day 4 holds 7.
                Assert.Equal(day + 3, Play.Find("Queue").transform.childCount);
                Assert.NotNull(Play.Find($"Day {day} Page 1"));
                // Days 3 and 4 start the clock at 10:00; days 1 and 2 start at 11:00.
                Assert.Equal(day >= 3 ? "10:00" : "11:00", Play.Text("Clock Digits"));
            }
        }
    }
}
