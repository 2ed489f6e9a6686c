/*
 * Drives Timelapse end to end through the phone host: each test types the lines a user would
 * (taps, picks, app-bar clicks, Back, waits) and checks the printed screen. Type feeds lines and
 * returns the last printed screen, PickAll fills all four pickers, and WaitFor lets real time pass
 * until a line appears. Shutter sounds are counted across the whole output, which the host writes
 * from the UI thread while photos are taken.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using PhoneHost;
using Xunit;

namespace Timelapse.Tests
{
    /// <summary>
    /// Each test starts Timelapse on the phone host and types lines into it, as a user does.
    /// </summary>
    public class PhoneTests
    {
        private readonly Screen output = new Screen();
        private readonly Phone phone;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts its own phone and a fresh
        /// app on the start page.
        /// </summary>
        public PhoneTests()
        {
            phone = new Phone(output);
            phone.Start();
        }

        /// <summary>
        /// Counts over all output since the start, so it includes every shutter sound the run has
        /// played so far.
        /// </summary>
        private int Sounds => Regex.Matches(output.ToString(), "sound: shutter.wav").Count;

        // Types the lines and returns the lines of the last screen printed.
        private string[] Type(params string[] lines)
        {
            foreach (string line in lines)
            {
                // A false return means the app closed; the tests that expect this call phone.Type
                // directly instead.
                Assert.True(phone.Type(line), "the app closed at: " + line);
            }
            string all = output.ToString();
            // Start already printed the first screen, so a "== " line always exists; after a line
            // that opens a message box no new screen is printed and this returns the previous one.
            return all.Substring(all.LastIndexOf("== ")).Split(Environment.NewLine);
        }

        private string[] PickAll(string fps, string video, string shutter, string interval)
        {
            return Type("tap fpsButton", "pick fpsList " + fps, "tap videoButton", "pick videoList " + video,
                "tap shutterButton", "pick shutterList " + shutter, "tap intervalButton", "pick intervalList " + interval);
        }

        // Lets the phone run a second at a time until the screen shows the line, two minutes at most.
        private string[] WaitFor(string line)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Each "wait 1" sleeps the test thread a second while the UI thread and timers run on,
            // then prints a fresh screen.
            string[] screen = Type("wait 1");
            while (!screen.Contains(line) && watch.Elapsed < TimeSpan.FromMinutes(2))
            {
                screen = Type("wait 1");
            }
            Assert.Contains(line, screen);
            return screen;
        }

        [Fact]
        public void StartShowsFourPickersAndZeroTotals()
        {
            string[] screen = Type();

            Assert.Equal("== MainPage", screen[0]);
            Assert.Equal(4, screen.Count(l => l.EndsWith("Button: tap here")));
            Assert.Contains("picTotalCaption: 0", screen);
            Assert.Contains("picTimeCaption: 0:00:00", screen);
            // The pickers' lists are hidden until a button is tapped, and Print skips hidden
            // elements.
            Assert.DoesNotContain(screen, l => l.StartsWith("fpsList"));
        }

        [Fact]
        public void EachPickerListsItsItemsUnderItsTitleAndPutsThePickOnItsButton()
        {
            string[][] pickers =
            {
                new[] { "fps", "Select timelapse video framerate", "30 fps | 25 fps | 24 fps | 23 fps | 15 fps | 12 fps | 10 fps | 5 fps", "24 fps" },
                new[] { "video", "Select timelapse video length", "1 second(s) | 2 second(s) | 3 second(s) | 4 second(s) | 5 second(s) | 6 second(s) | 7 second(s) | 8 second(s)", "5 second(s)" },
                new[] { "shutter", "Select shutter speed", "3'' | 2'' | 1'' | 2 | 4 | 8", "3''" },
                new[] { "interval", "Select interval for photos", "5 seconds | 10 seconds | 15 seconds | 20 seconds | 25 seconds | 30 seconds | 35 seconds | 40 seconds | 45 seconds | 50 seconds | 55 seconds | 60 seconds", "60 seconds" },
            };
            foreach (string[] picker in pickers)
            {
                string[] list = Type("tap " + picker[0] + "Button");
                Assert.Contains("ListTitle: " + picker[1], list);
                Assert.Contains(picker[0] + "List: " + picker[2], list);
                Assert.Single(list, l => l.Contains("List: "));

                string[] page = Type("pick " + picker[0] + "List " + picker[3]);
                Assert.Contains(picker[0] + "Button: " + picker[3], page);
                Assert.DoesNotContain(page, l => l.StartsWith("ListTitle"));
            }
        }

        [Fact]
        public void TotalsAppearOnceAllFourArePicked()
        {
            string[] three = Type("tap fpsButton", "pick fpsList 24 fps", "tap videoButton", "pick videoList 5 second(s)", "tap shutterButton", "pick shutterList 3''");
            Assert.Contains("picTotalCaption: 0", three);
            Assert.Contains("picTimeCaption: 0:00:00", three);

            string[] four = Type("tap intervalButton", "pick intervalList 60 seconds");
            // 120 is 24 fps × 5 s; 2:06:00 is 7560 s, which is 120 × 63 s, the 60 s interval plus
            // the 3'' shutter.
            Assert.Contains("picTotalCaption: 120", four);
            Assert.Contains("picTimeCaption: 2:06:00", four);
        }

        [Fact]
        public void StartWithASettingMissingShowsTheErrorUntilTheNextPick()
        {
            string[] error = Type("tap fpsButton", "pick fpsList 24 fps", "tap action");
            Assert.Contains("results1: ERROR: Select all required inputs.", error);
            // The run pane stays hidden when an input is missing.
            Assert.DoesNotContain(error, l => l.StartsWith("ActionPane"));

            Assert.Contains("results1: ", Type("tap videoButton", "pick videoList 5 second(s)"));
        }

        [Fact]
        public void ResetClearsTheInputsAndTotals()
        {
            PickAll("24 fps", "5 second(s)", "3''", "60 seconds");

            string[] screen = Type("tap reset");

            Assert.Equal(4, screen.Count(l => l.EndsWith("Button: tap here")));
            Assert.Contains("picTotalCaption: 0", screen);
            Assert.Contains("picTimeCaption: 0:00:00", screen);
        }

        [Fact]
        public void RunTakesEveryPhotoThenStartNewClearsTheInputs()
        {
            // Five photos: 5 fps × 1 s of video.
            Assert.Contains("picTimeCaption: 0:00:27", PickAll("5 fps", "1 second(s)", "2", "5 seconds"));

            string[] running = Type("tap action");
            Assert.Contains("ActionTotalValue: 5", running);
            Assert.Contains("ActionRemainValue: 5", running);
            Assert.Contains("TimerAbort: Abort", running);
            // Depends on timing: the counter may already have moved, so any value from 0:00 to
            // 0:05 is accepted.
            Assert.Contains(running, l => Regex.IsMatch(l, "^TimeCounter: 0:0[0-5]$"));
            Assert.DoesNotContain(running, l => l.StartsWith("fpsButton"));

            // ActionRemainRect must turn Orange (#FFFFA500 in the Colors stub) before the run
            // completes.
            WaitFor("ActionRemainRect: #FFFFA500");
            string[] done = WaitFor("completeText: complete");
            Assert.Contains("ActionRemainValue: 0", done);
            Assert.Contains("TimerAbort: Start New", done);
            // One shutter sound per photo.
            Assert.Equal(5, Sounds);

            string[] page = Type("tap TimerAbort");
            Assert.Equal(4, page.Count(l => l.EndsWith("Button: tap here")));
            Assert.Contains("picTotalCaption: 0", page);
        }

        [Fact]
        public void AbortStopsTheRunAndKeepsTheInputs()
        {
            PickAll("5 fps", "2 second(s)", "1''", "5 seconds");
            Assert.Contains("ActionTotalValue: 10", Type("tap actionImage"));
            WaitFor("ActionRemainValue: 9");

            string[] page = Type("tap TimerAbort");
            int sounds = Sounds;
            // Seven seconds exceeds the 5 s interval, so a run still going would have played
            // another sound by now.
            Type("wait 7");

            Assert.Contains("fpsButton: 5 fps", page);
            Assert.Contains("picTotalCaption: 10", page);
            Assert.DoesNotContain(page, l => l.StartsWith("ActionPane"));
            Assert.Equal(sounds, Sounds);
        }

        [Fact]
        public void FailedAdRequestShowsTheAdDuplexControl()
        {
            PickAll("5 fps", "1 second(s)", "8", "5 seconds");
            Type("tap action");

            // The advertising stub fails its request as soon as it is shown; the app then shows
            // the AdDuplex control in its place.
            string[] screen = WaitFor("adcontrol: AdControl");

            Assert.DoesNotContain(screen, l => l.StartsWith("AdpubControl"));
            Type("tap TimerAbort");
        }

        [Fact]
        public void BackInAListReturnsToThePage()
        {
            string[] screen = Type("tap fpsButton", "back");

            Assert.Contains("ContentPanel: Grid", screen);
            Assert.DoesNotContain(screen, l => l.StartsWith("ListTitle"));
        }

        [Fact]
        public void BackDuringARunAsksBeforeLeaving()
        {
            PickAll("5 fps", "1 second(s)", "8", "5 seconds");
            Type("tap action", "back");
            // While the message box waits, the host prints no screen, so the question is the last
            // output.
            Assert.EndsWith("message: Exit: Are you sure want to exit the application?" + Environment.NewLine, output.ToString());

            // Cancel keeps the app open and the run goes on, down to four photos left.
            Type("cancel");
            WaitFor("ActionRemainValue: 4");

            Type("back");
            // Ok at the second question closes the app, so Type returns false and the host prints
            // exit.
            Assert.False(phone.Type("ok"));
            Assert.EndsWith("exit" + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void AboutOpensFromTheAppBarAndBackReturns()
        {
            Type("tap fpsButton", "pick fpsList 24 fps");

            string[] about = Type("appbar about");
            Assert.Equal("== About", about[0]);
            Assert.Contains("PageTitle: about", about);

            string[] page = Type("back");
            Assert.Equal("== MainPage", page[0]);
            // Going back restores the same MainPage object from the frame's back stack, so the
            // pick is still there.
            Assert.Contains("fpsButton: 24 fps", page);
            // Back on the first page, with nothing behind it, closes the app.
            Assert.False(phone.Type("back"));
        }

        // Collects what the phone prints: its UI thread prints sounds while a test reads.
        private class Screen : StringWriter
        {
            public override void WriteLine(string value)
            {
                // Locks itself so that ToString on the test thread never reads the buffer
                // mid-write from the UI thread.
                lock (this)
                {
                    base.WriteLine(value);
                }
            }

            public override string ToString()
            {
                lock (this)
                {
                    return base.ToString();
                }
            }
        }
    }
}
