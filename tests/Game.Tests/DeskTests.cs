/*
 * Drives the desk jobs through Play's helpers, where each input runs one frame and Wait advances
 * game time so timed replies and coroutines finish before the asserts. Each test starts from
 * Play.Day or Play.Customer, which reset the runtime, output and prefs, so no scene state carries
 * between tests. Tests read chat and log lines, sprite names, positions, "sound ..." output lines
 * and GameState counters. As a SceneTest, each test also fails on dispose if the engine wrote
 * anything to stderr.
 */
using System.Collections.Generic;
using System.Linq;
using Quavelia.PostPoners.Interactables;
using Quavelia.PostPoners.Logging;
using Quavelia.PostPoners.Proto;
using UnityEngine;
using Xunit;

namespace Quavelia.PostPoners.Tests
{
    /// <summary>
    /// The desk jobs, driven with the pointer as the Player drives them. Desk places: bell (5, -2),
    /// desk pony (0, 2.5) with its snoot at (0, 2), mail (0, -2), ink stamp (-5.8, -4.2), front
    /// stamps (-1.5, -4.5) and remover (1.5, -4.5), scale plate (5, -3.8), register keys minus
    /// (-4.7, -3.2), plus (-4, -3.2) and ask (-3.3, -3.2), send (7.5, -3) and refuse (-7.5, -3).
    /// </summary>
    public class DeskTests : SceneTest
    {
        /// <summary>
        /// Same object as GameAssets.State, so the fields a test sets here, such as banned
        /// destinations, change the game in play.
        /// </summary>
        static GameState State => Play.State;

        /// <summary>
        /// Yields null when the renderer has no sprite, so asserts compare names rather than sprite
        /// objects.
        /// </summary>
        static string Sprite(string name) => Play.Find(name).GetComponent<SpriteRenderer>().sprite?.name;

        [Fact]
        public void BellBringsACustomerAndEscalatesUntilItQuits()
        {
            // On day 1 with nobody at the desk the bell only rings, and no mail piece exists until
            // the customer has arrived, which takes the 7 seconds Customer also waits.
            Play.Day(1);
            Play.Bell();
            Assert.Contains("sound Bell Ding", Play.Output);
            Assert.Null(Play.Mail());
            Play.Wait(7);

            PonyData pony = State.ponies[0];
            Assert.Equal(new[] { "Hay Derpy!", $"Hay {pony.FullName}! What can I help you with?",
                $"Could you drop this letter off at {pony.Mail.Dest.DestName}!", "Sure thing!" }, Play.Chat());
            Assert.Equal(2.5f, Play.Find("Desk Pony").transform.position.y, 3);
            // Same reference: the mail piece carries the pony's own MailData as its correct
            // status.
            Assert.Same(pony.Mail, Play.Mail().correctMailStatus);

            // The counters number presses after the customer came; the third gives "?" and the
            // fifth the chuckle line.
            for (int press = 1; press <= 3; press++)
                Play.Bell();
            Assert.Equal("?", Play.Chat().Last());
            Play.Bell();
            Play.Bell();
            Assert.Equal("Derpy, *chuckles* you haven't send the mail yet?", Play.Chat().Last());
            // By press 500 the narrator line is reached, and quitting comes a second after it, so
            // the check at 5 seconds still finds the runtime running.
            for (int press = 6; press <= 500; press++)
                Play.Bell();
            Play.Wait(5);
            Assert.Equal("[Narrator] Say goodbye!", Play.Chat().Last());
            Assert.False(Runtime.HasQuit);
            Play.Wait(1);
            Assert.True(Runtime.HasQuit);
        }

        [Fact]
        public void QuestionsAreAnsweredOnlyWithACustomerWaitingAndNotTwiceInFiveSeconds()
        {
            Play.Day(1);
            // With no customer, asking gets no chat line at all within 1.5 seconds.
            Play.Click("Ask Destination");
            Play.Wait(1.5f);
            Assert.Empty(Play.Chat());

            Play.Bell();
            Play.Wait(3);
            // Asked 3 seconds into the 7-second greeting; by 7 seconds still no question line, so
            // the click is dropped rather than answered later.
            Play.Click("Ask Destination");
            Play.Wait(4);
            Assert.DoesNotContain("Where should this go?", Play.Chat());

            Play.Click("Ask Destination");
            Play.Wait(1.5f);
            Assert.Equal($"To {State.ponies[0].Mail.Dest.DestName}, please!", Play.Chat().Last());
            Play.Click("Ask Mail Type");
            Play.Wait(1.5f);
            Assert.Equal("Regular mail.", Play.Chat().Last());
            // This third question comes about 3 seconds after the first, inside the 5-second wait,
            // so only one destination question line exists.
            Play.Click("Ask Destination");
            Play.Wait(1.5f);
            Assert.Single(Play.Chat(), "Where should this go?");
            // The next click lands about 6.5 seconds after the first question, past the wait, so a
            // second question line appears.
            Play.Wait(2);
            Play.Click("Ask Destination");
            Play.Wait(1.5f);
            Assert.Equal(2, Play.Chat().Count(line => line == "Where should this go?"));
        }

        [Fact]
        public void InkStampPicksStampsRestampsMarksTheCustomerAndGoesBackOnTheTable()
        {
            MailPiece mail = Play.Customer(1);
            List<Destination> destinations = State.destinations;
            // Hovering over the ink stamp shows its wheel, starting on the first destination; one
            // scroll notch moves to the next.
            Play.Mouse(-5.8f, -4.2f);
            Assert.Equal(destinations[0].Icon.name, Sprite("Wheel Selected"));
            Play.Scroll(1);
            Assert.Equal(destinations[1].Icon.name, Sprite("Wheel Selected"));

            // Clicking picks the stamp up, and the wheel is gone once the pointer is over the
            // mail.
            Play.Down();
            Play.Up();
            Play.Mouse(0, -2);
            Assert.Null(Play.Find("Stamp Wheel"));
            Play.Down();
            Play.Up();
            Assert.Same(destinations[1], mail.currentMailStatus.Dest);
            Assert.Equal(destinations[1].LocationStamp.name, mail.stampParent.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);

            // Restamping replaces the stamp: still one child, now showing the third destination.
            Play.Scroll(1);
            Play.Down();
            Play.Up();
            Assert.Same(destinations[2], mail.currentMailStatus.Dest);
            Assert.Equal(1, mail.stampParent.childCount);
            Assert.Equal(destinations[2].LocationStamp.name, mail.stampParent.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);

            // Clicking the pony with the stamp in hand draws the pony's line instead of stamping,
            // and the stamping sound stops.
            Play.Mouse(1, 3);
            Play.Down();
            Play.Up();
            Assert.Equal("HiHi Derpy.. are you going to send me? -cO", Play.Chat().Last());
            Assert.Contains("sound Stamping Stop", Play.Output);

            // The right button lets go; the stamp ends at the pointer's x on the table's y of -1,
            // at depth -3.
            Play.Mouse(-3, 3);
            Play.Down(1);
            Play.Up(1);
            Assert.Equal(new Vector3(-3, -1, -3), Play.Find("Ink Stamp").transform.position);
            Assert.Equal("sound Stamp Let Go", Play.Output.Last());
        }

        [Fact]
        public void PostageStampsFillTheMailUntilFullAndTheRemoverClearsThem()
        {
            MailPiece mail = Play.Customer(2);
            // Each drag from the stamp pile to the mail adds one stamp; 0.3 seconds lets it settle
            // into its slot.
            for (int stamp = 1; stamp <= 3; stamp++)
            {
                Play.Drag(new Vector2(-1.5f, -4.5f), new Vector2(0, -2));
                Play.Wait(0.3f);
                Assert.Equal(stamp, mail.currentMailStatus.StampAmount);
            }
            Assert.All(mail.postageStampParents, slot => Assert.Equal(1, slot.childCount));

            Play.Mouse(-1.5f, -4.5f);
            Play.Down();
            // Moved twice over the same spot so the hover over the full mail registers; the
            // dragged clone turns red.
            Play.Mouse(0, -2);
            Play.Mouse(0, -2);
            var overFull = Play.Find("Postage Stamp(Clone)").GetComponent<PostageStampInstance>();
            Assert.Equal(Color.red, overFull.spriteRenderer.color);
            Play.Up();
            Play.Wait(0.3f);
            // Unity objects compare false once destroyed, so the over-full stamp is removed on
            // release and the count stays at 3.
            Assert.False(overFull);
            Assert.Equal(3, mail.currentMailStatus.StampAmount);

            // The remover clears the count and empties every slot.
            Play.Drag(new Vector2(1.5f, -4.5f), new Vector2(0, -2));
            Play.Wait(0.3f);
            Assert.Equal(0, mail.currentMailStatus.StampAmount);
            Assert.All(mail.postageStampParents, slot => Assert.Equal(0, slot.childCount));
            Assert.Contains("sound Stamps Removed", Play.Output);

            // A stamp dropped on the pony becomes a child of Desk Pony; a second dropped higher up
            // does not, so the pony still has one.
            Play.Drag(new Vector2(-1.5f, -4.5f), new Vector2(1, 3));
            Assert.Equal("HiHi Derpy.. are you going to send me? -cO", Play.Chat().Last());
            Assert.Equal("Desk Pony", Play.Find("Postage Stamp(Clone)").transform.parent.name);
            Play.Wait(0.3f);
            Play.Drag(new Vector2(-1.5f, -4.5f), new Vector2(-3, 4.5f));
            Play.Wait(0.3f);
            Assert.Single(Play.Find("Desk Pony").GetComponentsInChildren<PostageStampInstance>());
        }

        [Fact]
        public void ScaleWeighsAPackageAndResetsWhenItIsLifted()
        {
            MailPiece mail = Play.Customer(3, new Package { Dest = State.destinations[2], Weight = 6 });
            // Two stamps to the destination times weight class 3.
            Assert.Equal(6, mail.correctMailStatus.StampsRequired);

            // The mail is carried to the scale plate and held there for two frames, which shows
            // the preview with the package sprite.
            Play.Mouse(0, -2);
            Play.Down();
            Play.Mouse(5, -3.8f);
            Play.Mouse(5, -3.8f);
            Assert.True(Play.Find("Mail Preview").GetComponent<SpriteRenderer>().enabled);
            Assert.Equal("Package", Sprite("Mail Preview"));
            // After release and 1.5 seconds the needle reads 320 degrees, the tray sits at -4.2
            // and the package rests on it at depth -1.
            Play.Up();
            Play.Wait(1.5f);
            Assert.Equal(320, Play.Find("Scale Needle").transform.eulerAngles.z, 1);
            Assert.Equal(-4.2f, Play.Find("Scale Tray").transform.position.y, 2);
            Assert.Equal(new Vector3(5, -4.2f, -1), mail.transform.position);
            Assert.Contains("sound Scale Down", Play.Output);

            // Lifting the package off back to the desk returns the needle to 80 degrees and the
            // tray to -3.6.
            Play.Drag(new Vector2(5, -4.2f), new Vector2(0, -2));
            Play.Wait(1);
            Assert.Equal(80, Play.Find("Scale Needle").transform.eulerAngles.z, 1);
            Assert.Equal(-3.6f, Play.Find("Scale Tray").transform.position.y, 2);
            Assert.Contains("sound Scale Up", Play.Output);
        }

        [Fact]
        public void RegisterCountsWithinItsRangeAndRepeatsWhenHeld()
        {
            // Day 4, when the register is in play.
            Play.Day(4);
            var register = Play.Find("Register Body").GetComponent<CashRegister>();
            // Minus at 0 stays at 0: the value has a floor.
            Play.Press(-4.7f, -3.2f);
            Assert.Equal(0, register.CurrentValue);
            Play.Press(-4, -3.2f);
            // 0.5 seconds lets the flippers turn; leading zero digits show as empty.
            Play.Wait(0.5f);
            Assert.Equal(1, register.CurrentValue);
            Assert.Equal(new[] { "Digit Empty", "Digit Empty", "Digit 1" }, new[] { Sprite("Hundreds Flipper"), Sprite("Tens Flipper"), Sprite("Ones Flipper") });

            // The pointer is still over plus, so holding the button repeats: 2 within 0.3 seconds,
            // then a range of 5 to 8 after about 2.3 seconds held.
            Play.Down();
            Play.Wait(0.3f);
            Assert.Equal(2, register.CurrentValue);
            Play.Wait(2);
            Play.Up();
            Assert.InRange(register.CurrentValue, 5, 8);

            // SetValue clamps: 1200 gives 999 with three nines, -3 gives 0.
            register.SetValue(1200);
            Play.Wait(0.5f);
            Assert.Equal(999, register.CurrentValue);
            Assert.Equal(new[] { "Digit 9", "Digit 9", "Digit 9" }, new[] { Sprite("Hundreds Flipper"), Sprite("Tens Flipper"), Sprite("Ones Flipper") });
            register.SetValue(-3);
            Assert.Equal(0, register.CurrentValue);
        }

        /// <summary>
        /// Counts the register up with plus, then presses ask.
        /// </summary>
        static void Ask(int amount)
        {
            // Counts up from the register's current value, so the total asked is amount only when
            // it reads 0, as it does after each payment.
            for (int press = 0; press < amount; press++)
            {
                Play.Press(-4, -3.2f);
                Play.Wait(0.4f);
            }
            Play.Press(-3.3f, -3.2f);
        }

        /// <summary>
        /// Built fresh on each call because bits are added and removed as the test drags them.
        /// </summary>
        static List<GameObject> Bits() => Runtime.Roots.Where(go => go.name == "Bit(Clone)").ToList();

        [Fact]
        public void PaymentSpawnsBitsRefusesTooMuchAndTakesBitsBack()
        {
            // A day 4 letter to the first destination.
            Play.Customer(4, new Letter { Dest = State.destinations[0] });
            var register = Play.Find("Register Body").GetComponent<CashRegister>();
            Ask(3);
            Play.Wait(2.5f);
            // The pony pays at once: three bits spawn, the asked amount is 3 and the register goes
            // back to 0.
            Assert.Equal(new[] { "That'll be 3 bits, please.", "Here you go! 3 bits" }, Play.Chat().TakeLast(2));
            Assert.Equal(3, State.askedMoneyAmount);
            Assert.Equal(3, Bits().Count);
            Assert.Equal(0, register.CurrentValue);

            // A bit dragged to the pony is handed back and lowers the asked amount by one.
            Play.Drag(Bits()[0].transform.position, new Vector2(0, 2.5f));
            Assert.Equal("Here are some bits back", Play.Chat().Last());
            Assert.Equal(2, State.askedMoneyAmount);
            // A bit dragged to the table spot is gone after 0.5 seconds but leaves the asked
            // amount at 2.
            Play.Drag(Bits()[0].transform.position, new Vector2(-4, -2.5f));
            Play.Wait(0.5f);
            Assert.Single(Bits());
            Assert.Equal(2, State.askedMoneyAmount);

            // The letter needs one stamp, so more than 5 bits is too much.
            Ask(6);
            // A refused amount changes nothing: still 2 asked and one bit.
            Play.Wait(2);
            Assert.Equal(new[] { "That'll be 6 bits, please.", "That seems like way too much!" }, Play.Chat().TakeLast(2));
            Assert.Equal(2, State.askedMoneyAmount);
            Assert.Single(Bits());
        }

        [Fact]
        public void SendingScoresTheMailAndTheLastCustomerEndsTheDay()
        {
            MailPiece mail = Play.Customer(1);
            // Only the destination is set, not the stamps, yet day 1 scores a success.
            mail.currentMailStatus.Dest = mail.correctMailStatus.Dest;
            Play.Drag(new Vector2(0, -2), new Vector2(7.5f, -3));
            Assert.Equal((1, 0), (State.success, State.failed));
            Assert.Contains("sound Correct Mail", Play.Output);
            // Thanks after 2.1 seconds; 3 more seconds clear the chat, destroy the mail and leave
            // two ponies queued.
            Play.Wait(2.1f);
            Assert.Equal("Thanks Derpy!", Play.Chat().Last());
            Play.Wait(3);
            Assert.Empty(Play.Chat());
            Assert.False(mail);
            Assert.Equal("1", Play.Text("Success Count"));
            Assert.Equal(2, Play.Find("Queue Handler").GetComponent<QueueHandler>().queuedPonies.Count);

            Play.Bell();
            Play.Wait(7);
            // The second customer's mail is sent unstamped, so the log names its real destination.
            Play.Drag(new Vector2(0, -2), new Vector2(7.5f, -3));
            Assert.Equal($"Invalid destination, it was meant to go to {State.ponies[1].Mail.Dest.DestName}", Play.Logs().Single());
            Assert.Contains("sound Incorrect Mail", Play.Output);
            Play.Wait(4.1f);
            Assert.Equal(new[] { "Thank you for choosing Derp express!", "Derpy, I don't think that was right.", "Trust me!" }, Play.Chat().TakeLast(3));

            Play.Wait(3);
            Play.Bell();
            Play.Wait(7);
            // The third customer is the last; the day panel is absent before sending, and 7
            // seconds after, no customers are left.
            Assert.Null(Play.Find("Day Finished Panel"));
            Play.Drag(new Vector2(0, -2), new Vector2(7.5f, -3));
            Play.Wait(7);
            Assert.Equal("0", Play.Text("Customers Left"));
        }

        [Fact]
        public void RefusingIsRightOnlyForABannedDestination()
        {
            // On day 1, with no bans, any refusal is a failure with one log line.
            Play.Customer(1);
            Play.Drag(new Vector2(0, -2), new Vector2(-7.5f, -3));
            Play.Wait(1.2f);
            Assert.Equal((0, 1), (State.success, State.failed));
            Assert.Equal("You refused mail that should not have been refused", Play.Logs().Single());
            Assert.Equal(new[] { "I'm sorry, I can't take your letter.", "What! Why! What's wrong with it!" }, Play.Chat().TakeLast(2));

            // Banned destinations come with day 5's rules.
            MailPiece mail = Play.Customer(1);
            // Customer started a new day, so the counters read 0 again before this refusal scores.
            State.enableBannedCountries = true;
            State.bannedDestinations.Add(mail.correctMailStatus.Dest);
            Play.Drag(new Vector2(0, -2), new Vector2(-7.5f, -3));
            Play.Wait(1.2f);
            Assert.Equal((1, 0), (State.success, State.failed));
            Assert.Empty(Play.Logs());
            Assert.Equal("I understand. *sniff*", Play.Chat().Last());
        }

        [Fact]
        public void MailDroppedElsewhereGoesBackOnTheTable()
        {
            // Dropped over neither send nor refuse, the mail returns to the table at the pointer's
            // x and y -1, with no score.
            MailPiece mail = Play.Customer(1);
            Play.Drag(new Vector2(0, -2), new Vector2(3, 4));
            Assert.Equal(new Vector3(3, -1, 0), mail.transform.position);
            Assert.Equal((0, 0), (State.success, State.failed));
        }

        [Fact]
        public void BoopingTheSnootGivesSoundParticlesLinesAndFacesUntilItQuits()
        {
            Play.Customer(1);
            // Pressing the snoot plays a boop sound, spawns a heart and gets a line back.
            Play.Press(0, 2);
            Assert.Contains(Play.Output, line => line.StartsWith("sound Boop "));
            Assert.NotNull(Play.Find("Boop Heart(Clone)"));
            Assert.Equal("*Boops you back*", Play.Chat().Last());
            // Boops 2 to 10 bring the annoyed line and confused face; by 25 the face is angry.
            for (int boop = 2; boop <= 10; boop++)
                Play.Press(0, 2);
            Assert.Equal("Derpy I get it you like booping.", Play.Chat().Last());
            Assert.True(Play.Find("Pony Confused Face").GetComponent<SpriteRenderer>().enabled);
            for (int boop = 11; boop <= 25; boop++)
                Play.Press(0, 2);
            Assert.True(Play.Find("Pony Angry Face").GetComponent<SpriteRenderer>().enabled);
            // By boop 130 the same 5-then-1-second quit as the bell follows.
            for (int boop = 26; boop <= 130; boop++)
                Play.Press(0, 2);
            Play.Wait(5);
            Assert.False(Runtime.HasQuit);
            Play.Wait(1);
            Assert.True(Runtime.HasQuit);
        }

        [Fact]
        public void ValidationChecksTheDaysRulesInOrderAndLogsTheFirstBroken()
        {
            // A day 4 letter to the third destination; the manager's coroutines are started
            // directly instead of dragging the mail.
            MailPiece mail = Play.Customer(4, new Letter { Dest = State.destinations[2] });
            var manager = Play.Find("Game Manager").GetComponent<GameManager>();
            var logs = new List<string>();
            // Log lines come through the static event; the finally block unsubscribes so later
            // tests don't write into this list.
            LoggingData.LogAddedEvent += logs.Add;
            string Validate(Destination dest, int stamps, int paid, bool refuse = false)
            {
                int success = State.success;
                // Every check sets destination, stamps and payment, so each case breaks just the
                // one rule it names.
                mail.currentMailStatus.Dest = dest;
                mail.currentMailStatus.StampAmount = stamps;
                State.askedMoneyAmount = paid;
                logs.Clear();
                // The result is read with no frame run, so this relies on scoring happening before
                // the coroutine's first yield.
                manager.StartCoroutine(refuse ? manager.RefuseMail(mail) : manager.SendMail(mail));
                // Reset after every run so each call starts with refused false.
                mail.refused = false;
                // Single throws unless exactly one log line was written, so every failing case
                // must log once.
                return State.success > success ? "ok" : logs.Single();
            }
            try
            {
                Destination right = State.destinations[2], wrong = State.destinations[0];
                // The right letter needs two stamps and two bits paid.
                Assert.Equal("ok", Validate(right, 2, 2));
                Assert.Equal($"Invalid destination, it was meant to go to {right.DestName}", Validate(wrong, 2, 2));
                Assert.Equal("Not enough mail stamps", Validate(right, 1, 2));
                Assert.Equal("Too many mail stamps", Validate(right, 3, 2));
                Assert.Equal("Too little was paid", Validate(right, 2, 1));
                Assert.Equal("Too much was paid", Validate(right, 2, 3));
                Assert.Equal("You refused mail that should not have been refused", Validate(right, 2, 2, refuse: true));
                State.enableBannedCountries = true;
                State.bannedDestinations.Add(right);
                // Fully correct mail to a banned destination fails on the ban.
                Assert.Equal($"{right.DestName} is on the ban list", Validate(right, 2, 2));
                // Refusing scores ok with wrong destination, no stamps and no payment, so a
                // refusal is judged by the correct destination being banned.
                Assert.Equal("ok", Validate(wrong, 0, 0, refuse: true));
            }
            finally
            {
                LoggingData.LogAddedEvent -= logs.Add;
            }
        }
    }
}
