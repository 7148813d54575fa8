/*
 * Runs one room as a user control: a main video with a separate vox track kept in step with it,
 * directional in and out transition videos played on entering and leaving, a chain of media
 * downloads started one after another, and a hover hotspot. Init must run first because it loads
 * mRoomInfo and builds the direction map; StartStreamingMedia then sets every player's source and
 * starts only the first download, and later reads of DownloadProgress start the rest. EnterRoom
 * and ExitRoom play a transition whose Complete event raises EnterComplete or ExitComplete. The
 * flags mbMainVidComplete and mbPaused are shared by the playback, sync and pause paths.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using System.Collections.Generic;

namespace Lips
{
	public delegate void LipsKaraokeRoomEventHandler(object sender, EventArgs e);

	public partial class LipsKaraokeRoom : UserControl
	{
        public event LipsKaraokeRoomEventHandler EnterComplete;
        public event LipsKaraokeRoomEventHandler ExitComplete;
        public event LipsKaraokeRoomEventHandler MainVidComplete;
        public event LipsKaraokeRoomEventHandler ClickHotspot;

        /// <summary>
        /// Tolerance in seconds: main and vox positions that differ by more than 0.1 s are
        /// re-seeked together.
        /// </summary>
        private const double MAX_VIDEO_SYNC_DELTA = 0.1;

        private LipsData.RoomInfo mRoomInfo;
        private Dictionary<LipsData.DirectionId, RoomTransition> mVidMap;
        private List<LipsMediaPlayer> mVidList;
        /// <summary>
        /// Set when the main player raises Complete and cleared by EnterRoom or UnPause; while set,
        /// ExitRoom skips the out transition and ExternalSyncAudio does nothing.
        /// </summary>
        private bool mbMainVidComplete = false;
        /// <summary>
        /// Starts true, so ExternalSyncAudio does nothing until EnterRoom or UnPause runs.
        /// </summary>
        private bool mbPaused = true;
        private LipsData.RoomId mRoomId;

        public LipsKaraokeRoom()
		{
			this.InitializeComponent();
        }

        /// <summary>
        /// Must precede StartStreamingMedia, since InitHotspot and the Init*Vid calls read
        /// mRoomInfo; the control stays collapsed until entered.
        /// </summary>
        public void Init(LipsData.RoomId roomId)
        {
            this.Visibility = System.Windows.Visibility.Collapsed;
            mRoomId = roomId;
            mRoomInfo = LipsData.GetRoomInfo(roomId);
            mVidList = new List<LipsMediaPlayer>();
            mVidMap = new Dictionary<LipsData.DirectionId, RoomTransition>();
            mVidMap.Add(LipsData.DirectionId.down,
                new RoomTransition() { inVid = video_in_down, outVid = video_out_down });
            mVidMap.Add(LipsData.DirectionId.left,
                new RoomTransition() { inVid = video_in_left, outVid = video_out_left });
            mVidMap.Add(LipsData.DirectionId.right,
                new RoomTransition() { inVid = video_in_right, outVid = video_out_right });
            mVidMap.Add(LipsData.DirectionId.up,
                new RoomTransition() { inVid = video_in_up, outVid = video_out_up });
            InitHotspot(this.hotspot);
        }

        private void InitHotspot(LipsKaraokeHotspot spot)
        {
            spot.hotspot.Cursor = System.Windows.Input.Cursors.Hand;
            spot.Init();
            spot.hotspot.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(pauseHotSpot_MouseLeftButtonDown);
            spot.hotspot.MouseEnter += new System.Windows.Input.MouseEventHandler(HotSpot_MouseEnter);
            spot.hotspot.MouseLeave += new System.Windows.Input.MouseEventHandler(HotSpot_MouseLeave);

            spot.hotspot_image.Source = new BitmapImage(new Uri(mRoomInfo.rolloverImage, UriKind.RelativeOrAbsolute));
        }

        private void InitMainVid(LipsMediaPlayer player, string source)
        {
            GenericInitVid(player, source);
            player.Complete += new LipsMediaPlayerEventHandler(mainVid_Complete);
        }

        private void InitInVid(LipsMediaPlayer player, string source)
        {
            GenericInitVid(player, source);
            // Transition players weigh 0.2 and vox 0.1 in DownloadProgress; the main player keeps
            // whatever weight the player already has.
            player.DownloadProgressWeight = .2;
            player.Complete += new LipsMediaPlayerEventHandler(inVid_Complete);
        }

        private void InitOutVid(LipsMediaPlayer player, string source)
        {
            GenericInitVid(player, source);
            player.DownloadProgressWeight = .2;
            player.Complete += new LipsMediaPlayerEventHandler(outVid_Complete);
        }

        private void InitVoxVid(LipsMediaPlayer player, string source)
        {
            GenericInitVid(player, source);
            player.DownloadProgressWeight = .1;
        }

        /// <summary>
        /// The order of these calls fixes the order of mVidList, and with it the order in which
        /// downloads are chained.
        /// </summary>
        private void GenericInitVid(LipsMediaPlayer player, string source)
        {
            player.Source = source;
            mVidList.Add(player);
        }

        public void StartStreamingMedia()
        {
            // Vox is added first, so index 0 below is the vox track; the main, in and out videos
            // start downloading only when DownloadProgress is read.
            InitVoxVid(this.video_vox, mRoomInfo.vox);
            InitMainVid(this.video_main, mRoomInfo.main);
            InitInVid(this.video_in_down, mRoomInfo.in_down);
            InitInVid(this.video_in_left, mRoomInfo.in_left);
            InitInVid(this.video_in_right, mRoomInfo.in_right);
            InitInVid(this.video_in_up, mRoomInfo.in_up);
            InitOutVid(this.video_out_down, mRoomInfo.out_down);
            InitOutVid(this.video_out_left, mRoomInfo.out_left);
            InitOutVid(this.video_out_right, mRoomInfo.out_right);
            InitOutVid(this.video_out_up, mRoomInfo.out_up);
            mVidList[0].StartDownloading();
        }

        /// <summary>
        /// Meant to be called repeatedly from outside; when drift exceeds the tolerance it pauses
        /// both tracks, realigns them and resumes, so neither keeps playing during the seek.
        /// </summary>
        public void ExternalSyncAudio()
        {
            if (!mbMainVidComplete && !mbPaused
                && Math.Abs(video_main.PositionInSeconds - video_vox.PositionInSeconds) > MAX_VIDEO_SYNC_DELTA)
            {
                video_main.Pause();
                video_vox.Pause();
                SyncAudio();
                video_main.Play();
                video_vox.Play();
            }
        }

        /// <summary>
        /// Main is the reference: both seek to main's position. With main at 12.30 s and vox at
        /// 12.15 s the gap of 0.15 exceeds 0.1, so both seek to 12.30.
        /// </summary>
        private void SyncAudio()
        {
            if (Math.Abs(video_main.PositionInSeconds - video_vox.PositionInSeconds) > MAX_VIDEO_SYNC_DELTA)
            {
                TimeSpan seekPos = video_main.Position;
                video_main.Seek(seekPos);
                video_vox.Seek(seekPos);
            }
        }

        /// <summary>
        /// The main video is hidden at once; if it already finished there is no out transition and
        /// ExitComplete is raised before this method returns.
        /// </summary>
        public void ExitRoom(LipsData.DirectionId direction)
        {
            video_main.Visibility = Visibility.Collapsed;
            if (!mbMainVidComplete)
            {
                video_main.FadeVolumeOut(.3, 0);
                mVidMap[direction].outVid.Reset();
                mVidMap[direction].outVid.Visibility = Visibility.Visible;
                mVidMap[direction].outVid.Play();
            }
            else
            {
                OnOutVidComplete();
            }
        }

        /// <summary>
        /// The control shows itself and playback resumes; EnterComplete follows later, from the in
        /// transition's Complete.
        /// </summary>
        public void EnterRoom(LipsData.DirectionId direction)
        {
            Visibility = Visibility.Visible;
            mbPaused = false;

            // Skips the start of the main video: with a Blackout value of 4 and the position at
            // 1.5, it seeks to 4 s.
            if (video_main.PositionInSeconds < LipsData.Blackout[mRoomId])
            {
                video_main.Seek(TimeSpan.FromSeconds(LipsData.Blackout[mRoomId]));
            }

            if (mbMainVidComplete)
            {
                mbMainVidComplete = false;  // reset the blackout;
                // With a Duration of 120 this seeks to 115 s, five seconds before the end.
                video_main.Seek(TimeSpan.FromSeconds(video_main.Duration - 5));    // rewind to the beginning of the blackout
            }

            SyncAudio();
            video_main.Play();
            video_vox.Play();

            video_main.FadeVolumeIn(.3, LipsData.GetRoomAudioFadeInTime(mRoomId, direction));

            mVidMap[direction].inVid.Reset();
            mVidMap[direction].inVid.Visibility = Visibility.Visible;
            mVidMap[direction].inVid.Play();
        }

        /// <summary>
        /// Stops only main and vox; a transition that is playing is left running.
        /// </summary>
        public void Pause()
        {
            mbPaused = true;
            video_main.Pause();
            video_vox.Pause();
        }

        /// <summary>
        /// Resumes without a transition: OnInVidComplete shows the main video and raises
        /// EnterComplete straight away.
        /// </summary>
        public void UnPause()
        {
            mbPaused = false;
            if (mbMainVidComplete)      // just in case paused while video was completed.
            {
                mbMainVidComplete = false;
                video_main.Reset();
                video_vox.Reset();
            }

            Visibility = Visibility.Visible;
            SyncAudio();
            video_main.Play();
            video_vox.Play();

            OnInVidComplete();
        }

        /// <summary>
        /// Weighted mean of every player's progress, returning 0 before StartStreamingMedia has
        /// filled the list. Reading it also advances the download chain: a player with a weight
        /// below 1 that is fully downloaded, or a player with weight exactly 1 that is past half,
        /// starts the next player if that one is not yet downloading. With the main weight at 1,
        /// vox done and main at 0.6, the result is (0.1 + 0.6) / 2.7, about 0.26.
        /// </summary>
        public double DownloadProgress
        {
            get
            {
                if (mVidList.Count == 0)
                {
                    return 0;
                }

                double progress = 0;
                double sumWeights = 0;
                for (int i = 0; i < mVidList.Count; i++)
                {
                    progress += mVidList[i].DownloadProgress * mVidList[i].DownloadProgressWeight;
                    sumWeights += mVidList[i].DownloadProgressWeight;
                    if (((mVidList[i].DownloadProgressWeight < 1) && (mVidList[i].DownloadProgress >= 1))
                        || ((mVidList[i].DownloadProgressWeight == 1) && (mVidList[i].DownloadProgress > .50)))
                    {
                        if (i + 1 < mVidList.Count && !mVidList[i + 1].Downloading) // start the next video download.
                        {
                            mVidList[i + 1].StartDownloading();
                        }
                    }
                }

                return progress / sumWeights;
            }
        }

        public bool DownloadsStarted
        {
            // True once StartStreamingMedia has added players; Init leaves the list empty.
            get { return (mVidList.Count != 0); }
        }

        /// <summary>
        /// Pairs the entering and leaving players for one direction; the struct holds references to
        /// the page's players, not copies of them.
        /// </summary>
        private struct RoomTransition
        {
            public LipsMediaPlayer inVid;
            public LipsMediaPlayer outVid;
        }

        /// <summary>
        /// Hides the whole control and stops main and vox before listeners hear that the exit has
        /// finished.
        /// </summary>
        private void OnOutVidComplete()
        {
            Visibility = System.Windows.Visibility.Collapsed;
            video_main.Pause();
            video_vox.Pause();
            if (ExitComplete != null)
            {
                ExitComplete(this, EventArgs.Empty);
            }
        }

        private void OnInVidComplete()
        {
            // Reverses the hiding of the main video done in ExitRoom.
            video_main.Visibility = System.Windows.Visibility.Visible;
            if (EnterComplete != null)
            {
                EnterComplete(this, EventArgs.Empty);
            }
        }

        private void OnMainVidComplete()
        {
            // The flag is set before listeners run, so a handler that calls ExitRoom takes the
            // no-transition branch.
            mbMainVidComplete = true;
            if (MainVidComplete != null)
            {
                MainVidComplete(this, EventArgs.Empty);
            }
        }

        private void mainVid_Complete(object sender, EventArgs e)
        {
            OnMainVidComplete();
        }

        /// <summary>
        /// Hides the finished transition player so the main video underneath shows.
        /// </summary>
        private void inVid_Complete(object sender, EventArgs e)
        {
            (sender as LipsMediaPlayer).Visibility = System.Windows.Visibility.Collapsed;
            OnInVidComplete();
        }

        /// <summary>
        /// Hides the finished out transition, then collapses the room through OnOutVidComplete.
        /// </summary>
        private void outVid_Complete(object sender, EventArgs e)
        {
            (sender as LipsMediaPlayer).Visibility = System.Windows.Visibility.Collapsed;
            OnOutVidComplete();
        }

        /// <summary>
        /// Hides the rollover image before telling listeners about the click.
        /// </summary>
        private void pauseHotSpot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            hotspot.Hide();
            if (ClickHotspot != null)
            {
                ClickHotspot(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The rollover image shows only while the pointer is over the hotspot.
        /// </summary>
        private void HotSpot_MouseLeave(object sender, MouseEventArgs e)
        {
            hotspot.Hide();
        }

        private void HotSpot_MouseEnter(object sender, MouseEventArgs e)
        {
            hotspot.Show();
        }
    }
}
