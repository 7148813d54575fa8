/*
 * Runs the built LipsHost program as a child process for each test, feeds it a command script on
 * standard input and checks the text it prints. RunHost starts the process and returns its
 * standard output. Run puts the site folder from SiteFixture first. Show, Arrow and InOrder cut
 * that transcript: the text after one show command, one nav arrow's lines, or an ordered search
 * for fragments. The host echoes each command as "> command", and the helpers use that echo as a
 * boundary. Waits are real seconds, so timings in the scripts are wall-clock.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each job of Lips, run as a person would: the built host with a typed command script, read
    /// from what it prints.
    /// </summary>
    public class HostTests
    {
        /// <summary>
        /// Arguments go through ArgumentList, so each string reaches the host as one argument with
        /// no quoting needed.
        /// </summary>
        static string RunHost(string script, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "LipsHost.dll"));
            foreach (var arg in args)
                start.ArgumentList.Add(arg);
            using (var host = Process.Start(start))
            {
                // Standard error is drained in the background while standard output is read to its
                // end, so a full error pipe can't block the host while the test waits on the other
                // stream.
                var error = host.StandardError.ReadToEndAsync();
                // Each "; " becomes a line break and a final quit is added, so "wait 1; show" is
                // sent as "wait 1\nshow\nquit\n"; closing the input then marks the end of the
                // script.
                host.StandardInput.Write(script.Replace("; ", "\n") + "\nquit\n");
                host.StandardInput.Close();
                var output = host.StandardOutput.ReadToEnd();
                // A host still running after 60 seconds fails the test; a non-zero exit fails it
                // with both printed streams as the message.
                Assert.True(host.WaitForExit(60000));
                Assert.True(host.ExitCode == 0, output + error.Result);
                return output;
            }
        }

        static string Run(string script, params string[] args)
        {
            // The site folder is always the first argument, ahead of extras such as
            // "configXml=xml/missing.xml" or "--kbps", "64".
            return RunHost(script, new[] { SiteFixture.Site }.Concat(args).ToArray());
        }

        /// <summary>
        /// What the n-th "show" printed (from 1).
        /// </summary>
        static string Show(string output, int n)
        {
            // Splitting on "> show" leaves the text before the first show at index 0, which is why
            // n counts from 1. The piece is then cut at the next "> " echo. For "a> show X> wait
            // 1> show Y", n = 2 gives " Y".
            return output.Split("> show")[n].Split("> ")[0];
        }

        /// <summary>
        /// The lines a show printed for one nav arrow.
        /// </summary>
        static string Arrow(string show, string name)
        {
            // Single demands exactly one NavArrow block that starts with the name. Cutting at the
            // first "Manager" keeps the next manager's lines out of the result.
            return show.Split("NavArrow ").Single(a => a.StartsWith(name)).Split("Manager")[0];
        }

        static void InOrder(string output, params string[] parts)
        {
            var at = 0;
            foreach (var part in parts)
            {
                // Each search starts just past the previous match, so the fragments must appear in
                // the given order and must not overlap.
                var next = output.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(next >= 0, "missing, or out of order: " + part + "\n" + output);
                at = next + part.Length;
            }
        }

        [Fact]
        public void StartUpTracksTheLandingAndShowsTheIntroAndTheGameInfo()
        {
            var output = Run("wait 1; show; wait 0.3; show");
            Assert.Contains("page: Track(Lips, en-US, Landing, Landed)", output);
            var first = Show(output, 1);
            Assert.Contains("IntroManager introManager", first);
            Assert.Contains("IntroRolloverManager introRolloverManager", first);
            Assert.Contains("TextBlock txt_title \"About the game\"", first);
            Assert.Contains("TextBlock txt_preorder \"Pre-order now\"", first);
            var dots = new Regex("dots_0 opacity=[0-9.]+");
            // Two shows 0.3 s apart must print different opacities for dots_0, which shows the
            // dots are animating.
            Assert.NotEqual(dots.Match(first).Value, dots.Match(Show(output, 2)).Value);
        }

        [Fact]
        public void AMissingConfigStopsStartUpQuietly()
        {
            // A configXml path to a file that doesn't exist must start no media and send no Eval
            // to the page, the route the malformed-config test shows errors take.
            var output = Run("wait 1", "configXml=xml/missing.xml");
            Assert.DoesNotContain("media:", output);
            Assert.DoesNotContain("Eval", output);
        }

        [Fact]
        public void IntroPlaysThenLoopsWithTheMicAndTheHandAndTheMiniLoaderFadesOut()
        {
            // The pointer enters the rollover hotspot and moves to (120, 80) before the first
            // show, so the hand follows it there.
            var output = Run("wait 0.5; enter introRolloverManager.hotspot; move introRolloverManager.hotspot 120 80; show; "
                + "wait 0.3; show; wait 0.3; show; wait 0.3; show; wait 8.5; show");
            InOrder(output, "media: play media/intro.wav", "media: play media/intro_music.wav", "media: play media/intro_loop.wav");
            Assert.Contains("Canvas hand at (120, 80)", Show(output, 1));
            var mic = new Regex(@"mic/mic_\d+");
            // Across four shows 0.3 s apart, at least two must name different mic frames.
            Assert.True(Enumerable.Range(1, 4).Select(n => mic.Match(Show(output, n)).Value).Distinct().Count() > 1, output);
            Assert.Contains("loadingMiniManager", Show(output, 1));
            // After a further 8.5 s the mini loader is no longer in the tree.
            Assert.DoesNotContain("loadingMiniManager", Show(output, 5));
        }

        [Fact]
        public void StartingThePartyShowsTheLoadingScreenUntilTheFirstRoomIsIn()
        {
            // Closing the info panel during loading starts the party a second time; the room still enters once.
            var output = Run("wait 0.5; click introRolloverManager.hotspot; wait 0.8; show; click gameInfoManager.info_info.HotSpot2; wait 1.5; show; wait 3",
                "--kbps", "64");
            var pct = new Regex("text_pct \"(\\d+)\"");
            // Highest gives the largest capsule percentage in one show, or -1 if no capsule shows
            // a number. The second show must be higher, so loading advanced under the 64 kbps
            // limit.
            int Highest(string show) => pct.Matches(show).Select(m => int.Parse(m.Groups[1].Value)).DefaultIfEmpty(-1).Max();
            Assert.Contains("LoadingManager loadingManager", Show(output, 1));
            Assert.True(Highest(Show(output, 2)) > Highest(Show(output, 1)), output);
            InOrder(output, "page: Track(Lips, en-US, Room, bustEntered)", "page: Track(Lips, en-US, Landing, PartyStarted)");
            // bustEntered is printed exactly once, although the party was started twice.
            Assert.Single(Regex.Matches(output, "bustEntered"));
            Assert.Contains("media: play media/bust/main.wav", output);
            Assert.Contains("media: play media/bust/vox.wav", output);
        }

        [Fact]
        public void ArrowsShowLoadBarsUntilTheirRoomIsInAndRefuseClicksUntilThen()
        {
            var output = Run("wait 0.3; click introRolloverManager.hotspot; wait 1.5; show; click navManager.arrow_up.arrow; wait 6; show", "--kbps", "200");
            var early = Show(output, 1);
            Assert.Contains("asset_load_bar_yellow scaleX=", early);
            // The host prints this when the click is refused because the arrow can't be hit before
            // its room is in.
            Assert.Contains("arrow_up.arrow: can't be hit", output);
            Assert.Contains("media: play media/sfx/arrow_loaded.wav", output);
            // Once the room is in, the long asset is shown and no load bar remains.
            Assert.Contains("asset_long_yellow", Show(output, 2));
            Assert.DoesNotContain("asset_load_bar", Show(output, 2));
        }

        [Fact]
        public void HoveringAnArrowSlidesItAndNudgesTheRoom()
        {
            var output = Run("wait 0.3; click introRolloverManager.hotspot; wait 1; enter navManager.arrow_right.arrow; wait 0.5; show; "
                + "leave navManager.arrow_right.arrow; wait 1; show");
            Assert.Contains("media: play media/sfx/arrow_over.wav", output);
            // On hover the centre room is drawn shifted to x 16.
            Assert.Contains("LipsKaraokeRoom karaokeRoom0 at (16, 0)", Show(output, 1));
            // The regex accepts y from 15.0 to 16.9, since the arrow is still sliding at the
            // moment of the show.
            Assert.Matches(@"Canvas arrow at \(0, 1[56]\.\d\)", Arrow(Show(output, 1), "arrow_right"));
            // After leave the room's line ends at its name, meaning no offset is printed.
            Assert.Contains("LipsKaraokeRoom karaokeRoom0\n", Show(output, 2));
            Assert.DoesNotContain("Canvas arrow at", Arrow(Show(output, 2), "arrow_right"));
        }

        [Fact]
        public void ClickingAnArrowMovesToItsRoom()
        {
            var output = Run("wait 0.3; click introRolloverManager.hotspot; wait 1; click navManager.arrow_right.arrow; wait 2.5; show; "
                + "click roomManager.karaokeRoom3.hotspot.hotspot; show; click pauseManager.screen_green.image_button; "
                + "click navManager.arrow_up.arrow; wait 2.5");
            // Moving right plays the click sound, bust's out_right clip, then ruby's in_left clip,
            // and the entry is tracked only after these.
            InOrder(output, "media: play media/sfx/arrow_click.wav", "media: play media/bust/out_right.wav",
                "media: play media/ruby/in_left.wav", "page: Track(Lips, en-US, Room, rubyEntered)");
            Assert.Contains("asset_short_purple", Arrow(Show(output, 1), "arrow_left"));
            Assert.Contains("asset_short_blue", Arrow(Show(output, 1), "arrow_right"));
            // With ruby in the centre, its hotspot opens the green pause screen.
            Assert.Contains("Rectangle rect_green", Show(output, 2));
            // Up from ruby plays ruby's out_up clip, then umbrella's in_down clip, as umbrella
            // holds the up slot after one move right.
            InOrder(output, "media: play media/ruby/out_up.wav", "media: play media/umbrella/in_down.wav",
                "page: Track(Lips, en-US, Room, umbrellaEntered)");
        }

        [Fact]
        public void TheRoomHotspotPausesAndTheButtonResumes()
        {
            var output = Run("wait 0.3; click introRolloverManager.hotspot; wait 0.5; click roomManager.karaokeRoom0.hotspot.hotspot; wait 0.3; show; "
                + "click pauseManager.screen_purple.image_button");
            var paused = Show(output, 1);
            Assert.Contains("PauseScreen screen_purple", paused);
            Assert.Contains("TextBlock txt_title \"Bust paused\"", paused);
            Assert.Contains("Rectangle rect_purple", paused);
            // Pausing leaves the room's main clip in the Paused state rather than stopped.
            Assert.Contains("media/bust/main.wav Paused", paused);
            // The scrub image belongs only to the finished-song pause screen tested below.
            Assert.DoesNotContain("image_scrub", paused);
            // The resume click must come after the pause is tracked and before main plays again
            // and the entry is re-tracked.
            InOrder(output, "Room, bustPaused)", "> click pauseManager", "media: play media/bust/main.wav", "Room, bustEntered)");
        }

        [Fact]
        public void AFinishedSongShowsTheFinishedPauseScreenAndResumeReplaysIt()
        {
            // The 15.5 s wait lets the bust song run to its end before the show.
            var output = Run("wait 0.3; click introRolloverManager.hotspot; wait 15.5; show; click pauseManager.screen_purple.image_button");
            var finished = Show(output, 1);
            Assert.Contains("page: Track(Lips, en-US, Room, bustCompleted)", output);
            Assert.Contains("Image image_scrub images/bust/pause_scrub.png", finished);
            // Resuming a finished song restarts main from 0.0 s instead of from its end.
            InOrder(output, "Room, bustCompleted)", "> click pauseManager", "media: play media/bust/main.wav from 0.0 s", "Room, bustEntered)");
        }

        [Fact]
        public void GameInfoShowsPausesTheRoomPreOrdersAndCloses()
        {
            var output = Run("wait 0.3; click introRolloverManager.hotspot; wait 0.5; click gameInfoManager.hotspot; wait 0.3; show; "
                + "click gameInfoManager.hotspot; click gameInfoManager.info_info.HotSpot");
            // Opening the info panel pauses the running room clip.
            Assert.Contains("media/bust/main.wav Paused", Show(output, 1));
            Assert.Contains("GameInfoInfo info_info", Show(output, 1));
            // The pre-order click is tracked before the page is asked to create GameInfoPreOrder.
            // Closing the panel plays the hide sound and then resumes the room.
            InOrder(output, "Track(Lips, en-US, GameInfo, Shown)", "media: play media/sfx/gameInfo_show.wav",
                "Track(Lips, en-US, GameInfo, Purchased)", "page: CreateInstance(GameInfoPreOrder)",
                "> click gameInfoManager.info_info.HotSpot", "media: play media/sfx/gameInfo_hide.wav", "media: play media/bust/main.wav");

            // At landing, closing the panel starts the party as the rollover does.
            output = Run("wait 0.5; click gameInfoManager.info_info.HotSpot2; wait 0.5");
            // With no rollover click first, closing the panel enters the bust room and tracks
            // PartyStarted.
            InOrder(output, "Room, bustEntered)", "Landing, PartyStarted)");
        }

        [Fact]
        public void AMalformedConfigIsReportedToThePageAndTheRunGoesOn()
        {
            // A unique temp folder keeps parallel runs apart, and the file is cut off after an
            // opening tag so it can't be parsed.
            var folder = Path.Combine(Path.GetTempPath(), "lips-broken-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "broken.xml"), "<config><constants>");
            // RunHost is called directly so this folder, not the site, is the one the application
            // is served from.
            var output = RunHost("wait 0.5; show", folder, "configXml=broken.xml");
            // The parse error reaches the page as a thrown script error. The following show proves
            // the host kept running afterwards.
            Assert.Contains("page: Eval(throw new Error(\"Unhandled Error in Silverlight 2 Application ", output);
            Assert.Contains("> show", output);
            Directory.Delete(folder, true);
        }
    }
}
