/*
 * Unit tests that call the Lips classes inside the test process. SiteFixture finds the site folder
 * by walking up from the test binaries. It loads the config and the en-US strings once, and the
 * "site" collection shares that fixture, so every LipsTests test reads the same static LipsData
 * and LipsLocalization. Media tests pump the stub dispatcher with PluginHost.Run in 20 ms
 * real-time steps, under a download rate limit that is reset when they end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Lips;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Loads the site's config and localization once for the process, as the app does.
    /// </summary>
    public class SiteFixture
    {
        public static readonly string Site = FindSite();
        /// <summary>
        /// The trailing slash makes BaseUrl a folder address, so config tokens expand to paths such
        /// as BaseUrl + "media/intro.wav".
        /// </summary>
        public static readonly string BaseUrl = new Uri(Site + "/").AbsoluteUri;

        public SiteFixture()
        {
            LipsData.LoadAssets(XElement.Load(Path.Combine(Site, "xml/config.xml")), BaseUrl, "en-US");
            LipsLocalization.LoadStrings(XElement.Load(Path.Combine(Site, "xml/localization/en-US.xml")));
        }

        static string FindSite()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Each step climbs one parent, starting from the test binaries' folder, until a folder
            // holding 001_Lips/site is found.
            while (!Directory.Exists(Path.Combine(dir.FullName, "001_Lips/site")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "001_Lips/site");
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// Belonging to the "site" collection makes xUnit build SiteFixture before these tests run.
    /// </summary>
    [Collection("site")]
    public class LipsTests
    {
        [Fact]
        public void LipsDataReadsTheConfigWithItsTokensReplaced()
        {
            Assert.Equal(SiteFixture.BaseUrl + "media/intro.wav", LipsData.Intro);
            Assert.Equal(SiteFixture.BaseUrl + "images/esrb_en-US.png", LipsData.ESRBImage);
            Assert.Equal(15, LipsData.MicFrames.Count);
            Assert.Equal(SiteFixture.BaseUrl + "images/sparkle/sparkle_3.png", LipsData.SparkleFrames[3]);

            var ruby = LipsData.GetRoomInfo(LipsData.RoomId.ruby);
            Assert.Equal(SiteFixture.BaseUrl + "media/ruby/vox.wav", ruby.vox);
            Assert.Equal(SiteFixture.BaseUrl + "media/ruby/out_up.wav", ruby.out_up);
            Assert.Equal("pause_ruby_body", LipsData.GetPauseInfo(LipsData.RoomId.ruby).txt_body);
            Assert.Equal(SiteFixture.BaseUrl + "media/sfx/arrow_over.wav", LipsData.SfxAssets[LipsData.SfxId.arrow_over]);
            Assert.Equal(5, LipsData.SfxAssets.Count);

            // A room whose id is not a RoomId is skipped; read, its missing attributes would throw.
            LipsData.LoadAssets(XElement.Parse("<config><sitedata><room id='disco' /></sitedata><pausedata><room id='disco' /></pausedata></config>"), "", "en-US");
        }

        [Fact]
        public void GetSpectralFromSecondRoundsToTheNearestFrameAndGivesZeroPastTheEnd()
        {
            Assert.Equal(2, LipsData.GetSpectralFromSecond(0));
            Assert.Equal(7, LipsData.GetSpectralFromSecond(0.11));
            Assert.Equal(9, LipsData.GetSpectralFromSecond(0.12));
            Assert.Equal(0, LipsData.GetSpectralFromSecond(100));
        }

        [Fact]
        public void LocalizationGivesTheTextOrTheMissingId()
        {
            Assert.Equal("Ruby paused", LipsLocalization.GetString("pause_ruby_title"));
            // An id with no string gives "id: " followed by the id, not null or an exception.
            Assert.Equal("id: nowhere", LipsLocalization.GetString("nowhere"));
        }

        [Fact]
        public void RoomManagerRotatesTheRoomsOnAMove()
        {
            var rooms = new LipsRoomManager();
            rooms.Init();
            // One move right brings ruby to the centre and sends bust to the left; bloom, umbrella
            // and mercy take the right, up and down slots.
            rooms.PlayNextRoom(LipsData.DirectionId.right);

            Assert.Equal(LipsData.RoomId.ruby, rooms.DirectionMap[LipsData.DirectionId.CENTER]);
            Assert.Equal(LipsData.RoomId.bust, rooms.DirectionMap[LipsData.DirectionId.left]);
            Assert.Equal(LipsData.RoomId.bloom, rooms.DirectionMap[LipsData.DirectionId.right]);
            Assert.Equal(LipsData.RoomId.umbrella, rooms.DirectionMap[LipsData.DirectionId.up]);
            Assert.Equal(LipsData.RoomId.mercy, rooms.DirectionMap[LipsData.DirectionId.down]);
        }

        [Fact]
        public void RoomDownloadProgressIsWeightedAndStartsTheNextClipInTurn()
        {
            var room = new LipsKaraokeRoom();
            room.Init(LipsData.RoomId.bust);
            Assert.False(room.DownloadsStarted);
            // At 40000 bytes per second each clip needs many ticks, so the test can watch the
            // clips start one after another.
            PluginHost.MediaBytesPerSecond = 40000;
            try
            {
                room.StartStreamingMedia();
                Assert.True(room.video_vox.Downloading);
                Assert.False(room.video_main.Downloading);
                while (room.video_vox.DownloadProgress < 1)
                    PluginHost.Run(TimeSpan.FromMilliseconds(20));

                // vox (weight .1) is in: main starts, and counts for 1 of the 2.7 in all.
                Assert.Equal(0.1 / 2.7, room.DownloadProgress, 9);
                Assert.True(room.video_main.Downloading);
                Assert.False(room.video_in_down.Downloading);

                // main, at weight 1, only needs to pass half way before the next clip starts.
                while (!room.video_in_down.Downloading)
                {
                    PluginHost.Run(TimeSpan.FromMilliseconds(20));
                    var progress = room.DownloadProgress;
                }
                // When the next clip starts, main is past half way but not yet complete.
                Assert.InRange(room.video_main.DownloadProgress, 0.5, 0.99);

                while (room.DownloadProgress < 1)
                    PluginHost.Run(TimeSpan.FromMilliseconds(20));
                Assert.Equal(1.0, room.DownloadProgress);
            }
            finally
            {
                // MediaBytesPerSecond is static on PluginHost, so it goes back to 0, meaning
                // unlimited, even if an assertion fails.
                PluginHost.MediaBytesPerSecond = 0;
            }
        }

        [Fact]
        public void LoadingManagerGivesEachCapsuleItsSliceAndCompletesAtOne()
        {
            var loading = new LoadingManager();
            loading.Init();
            var completed = 0;
            loading.LoadingComplete += (s, e) => completed++;
            loading.Show();

            // At 0.2 overall, cap_0 reads 10, cap_1 reads 20 with its mask moved 0.4 of 82.75
            // across, and cap_2 is still blank.
            loading.Update(0.2);
            Assert.Equal("10", loading.cap_0.text_pct.Text);
            Assert.Equal("20", loading.cap_1.text_pct.Text);
            Assert.Equal(82.75 * 0.4, (double)loading.cap_1.mask_rect.GetValue(Canvas.LeftProperty), 9);
            Assert.Equal("", loading.cap_2.text_pct.Text);
            Assert.True(loading.cap_1.Visible);

            // At 0.75, cap_4 is visible with its mask half of 33.75 across, cap_3 is hidden, and
            // nothing has completed yet.
            loading.Update(0.75);
            Assert.Equal(33.75 * 0.5, (double)loading.cap_4.mask_rect.GetValue(Canvas.LeftProperty), 9);
            Assert.True(loading.cap_4.Visible);
            Assert.False(loading.cap_3.Visible);
            Assert.Equal(0, completed);

            // Reaching 1.0 raises LoadingComplete exactly once and collapses the loading manager.
            loading.Update(1.0);
            Assert.Equal(1, completed);
            Assert.Equal(Visibility.Collapsed, loading.Visibility);
        }
    }
}
