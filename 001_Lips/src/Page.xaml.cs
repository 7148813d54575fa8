/*
 * Hosts the whole experience: the constructor starts tracking and two XML downloads, and each
 * successful download fills a static store (LipsLocalization or LipsData) and then counts toward
 * startup. When both have arrived, the child managers are initialized, their events are wired to
 * the handlers here, a 50 ms update timer starts and the intro is shown. The inTransition flag is
 * shared by the handlers. It is set when a room change or an intro exit begins and cleared by
 * RoomPlay or LoadingComplete. While it is set, most per-tick updates are skipped, along with the
 * completion overlay and the audio resync. StartTheParty is the common exit from the intro, the
 * game info panel, the rollover and the loading screen: it waits for the center room to finish
 * downloading, then either leaves the intro or resumes the paused room.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lips.Xml;
using System.Windows.Browser;

namespace Lips {
    public partial class Page : UserControl {
        /// <summary>
        /// Number of XML files that must load before startup, one for each XmlLoader created in the
        /// constructor.
        /// </summary>
        private int numDownloadsCount = 2;
        /// <summary>
        /// When true, the game info panel is collapsed and its three events are never subscribed.
        /// </summary>
        private bool DISABLE_GAME_INFO = false;
        private string baseUrl = "";
        private string langId = "en-US";

        /// <summary>
        /// Tracking is initialized before the first Track call. The two downloads may complete in
        /// either order; TryAllDownloadComplete only counts them.
        /// </summary>
        public Page(string _langId, string locXmlUrl, string assetXmlUrl, string _baseUrl) {
            Tracking.Init("Lips", _langId);
            Tracking.Track("Landing", "Landed");
            baseUrl = _baseUrl;
            langId = _langId;
            InitializeComponent();

            // The loaders are not stored, so results reach this page only through the callbacks.
            new XmlLoader(locXmlUrl, LocalizationXmlDownloadComplete);
            new XmlLoader(assetXmlUrl, AssetXmlDownloadComplete);
        }

        #region Internals
        /// <summary>
        /// Runs once, after every manager's Init. Manager events raised before this point have no
        /// handler on this page.
        /// </summary>
        private void InitNavigation() {
            navManager.ChangeRoom += navManager_ChangeRoom;
            navManager.NavArrowOut += navManager_NavArrowOut;
            navManager.NavArrowOver += navManager_NavArrowOver;
            navManager.DownloadComplete += navManager_DownloadComplete;

            roomManager.RoomPlay += roomManager_RoomPlay;
            roomManager.RoomPause += roomManager_RoomPause;
            roomManager.RoomComplete += roomManager_RoomComplete;

            pauseManager.UnPause += pauseManager_UnPause;

            introManager.IntroHide += introManager_IntroHide;
            introManager.IntroDownloadComplete += introManager_IntroDownloadComplete;

            introRolloverManager.IntroRolloverClick += introRolloverManager_IntroRolloverClick;



            if (DISABLE_GAME_INFO) {
                gameInfoManager.Visibility = Visibility.Collapsed;
            } else {
                gameInfoManager.GameInfoShow += gameInfoManager_GameInfoShow;
                gameInfoManager.GameInfoHide += gameInfoManager_GameInfoHide;
                gameInfoManager.GameInfoPurchase += gameInfoManager_GameInfoPurchase;
            }

            // Seeds the arrows with the room manager's starting neighbor map; roomManager_RoomPlay
            // refreshes it on every room change.
            navManager.SetRoomIds(roomManager.DirectionMap);

            // The timer is local and ticks every 50 ms, about 20 times a second, on the UI
            // dispatcher.
            DispatcherTimer updateTimer = new DispatcherTimer();
            updateTimer.Interval = TimeSpan.FromMilliseconds(50);
            updateTimer.Tick += updateTimer_Tick;
            updateTimer.Start();
        }

        /// <summary>
        /// Runs once per successful download. Initialization starts only when the count reaches
        /// numDownloadsCount, so a failed load stops startup.
        /// </summary>
        private void TryAllDownloadComplete() {
            numDownloads++;
            if (numDownloads >= numDownloadsCount) {
                sfxManager.Init();
                roomManager.Init();
                tintManager.Init();
                pauseManager.Init();
                navManager.Init();
                introManager.Init();
                strokeControl.Init();
                gameInfoManager.Init();
                loadingManager.Init();
                loadingMiniManager.Init();
                introRolloverManager.Init();

                // The strings are applied after all Init calls, and localization is already loaded
                // at this point because both downloads have been counted.
                gameInfoManager.InitStrings();
                pauseManager.InitStrings();
                loadingManager.InitStrings();

                // Events are wired before the intro is shown, so intro and game info events raised
                // after StartLipsExperience reach their handlers.
                InitNavigation();
                StartLipsExperience();
            }
        }
        #endregion

        #region XML downloads

        private void LocalizationXmlDownloadComplete(object sender, XmlLoaderEventArgs e) {
            if (e.Error != null) {
                return;
            }

            // Strings go into the static store before counting, so InitStrings can read them once
            // the count is reached.
            LipsLocalization.LoadStrings(e.XElement);
            TryAllDownloadComplete();
        }

        private void AssetXmlDownloadComplete(object sender, XmlLoaderEventArgs e) {
            if (e.Error != null) {
                return;
            }

            // baseUrl and langId were assigned in the constructor before this callback could run.
            LipsData.LoadAssets(e.XElement, baseUrl, langId);
            TryAllDownloadComplete();
        }
        #endregion

        #region Lips
        /// <summary>
        /// Successful XML loads so far, compared against numDownloadsCount.
        /// </summary>
        private int numDownloads;
        /// <summary>
        /// While true, the tick skips the intro, loading, room and pause updates; RoomComplete
        /// shows no overlay; and DownloadComplete does not resync audio.
        /// </summary>
        private bool inTransition;

        /// <summary>
        /// Entry point once everything is initialized: the intro and the game info panel appear
        /// together.
        /// </summary>
        private void StartLipsExperience() {
            introManager.Show();
            gameInfoManager.Show(false);
        }
        #endregion

        #region Events

        #region Generic Events
        private void updateTimer_Tick(object sender, EventArgs e) {
            if (!inTransition) {
                introManager.Update();
                loadingManager.Update(roomManager.CenterRoomDownloadProgress);
                roomManager.Update();
                pauseManager.Update();
            }

            // Runs on every tick, even during a transition, so the arrows keep showing
            // per-direction download progress.
            navManager.Update(roomManager.DownloadProgressMap);
        }
        #endregion

        #region NavManager
        /// <summary>
        /// The flag is set before the overlays are hidden and the next room starts; it is cleared
        /// when the room manager raises RoomPlay.
        /// </summary>
        private void navManager_ChangeRoom(object sender, NavigationEventArgs e) {
            inTransition = true;

            pauseManager.Hide();
            tintManager.Hide();
            navManager.Hide();
            roomManager.PlayNextRoom(e.DirectionId);
        }

        private void navManager_NavArrowOver(object sender, NavigationEventArgs e) {
            roomManager.Animate(e.DirectionId);
        }

        private void navManager_NavArrowOut(object sender, NavigationEventArgs e) {
            roomManager.AnimateBack();
        }

        /// <summary>
        /// The arrow-loaded sound plays only once the intro is gone, and audio is resynced only
        /// when no transition is running.
        /// </summary>
        private void navManager_DownloadComplete(object sender, NavigationEventArgs e) {
            if (!introManager.Visible) {
                SfxManager.PlaySfx(LipsData.SfxId.arrow_loaded);
            }

            if (!inTransition) {
                roomManager.SyncAudio();
            }
        }
        #endregion

        #region RoomManager
        /// <summary>
        /// Ends the transition, then gives the new neighbor ids to the arrows and the center id to
        /// the tint before the arrows reappear.
        /// </summary>
        private void roomManager_RoomPlay(object sender, RoomEventArgs e) {
            Tracking.Track("Room", e.directionMap[LipsData.DirectionId.CENTER].ToString() + "Entered");
            inTransition = false;
            navManager.SetRoomIds(e.directionMap);
            tintManager.SetRoomId(e.directionMap[LipsData.DirectionId.CENTER]);
            navManager.Show();
        }

        /// <summary>
        /// Shows the pause overlay with false; roomManager_RoomComplete calls the same Show with
        /// true.
        /// </summary>
        private void roomManager_RoomPause(object sender, RoomEventArgs e) {
            Tracking.Track("Room", e.directionMap[LipsData.DirectionId.CENTER].ToString() + "Paused");
            roomManager.Pause();
            pauseManager.Show(e.directionMap[LipsData.DirectionId.CENTER], false);
            tintManager.Show();
        }

        /// <summary>
        /// A completion during a transition is ignored, so no overlay covers the room change.
        /// </summary>
        private void roomManager_RoomComplete(object sender, RoomEventArgs e) {
            if (!inTransition) {
                Tracking.Track("Room", e.directionMap[LipsData.DirectionId.CENTER].ToString() + "Completed");
                pauseManager.Show(e.directionMap[LipsData.DirectionId.CENTER], true);
                tintManager.Show();
            }
        }
        #endregion

        #region PauseManager
        /// <summary>
        /// Undoes roomManager_RoomPause: hides the overlay and tint, then resumes the room.
        /// </summary>
        private void pauseManager_UnPause(object sender, EventArgs e) {
            pauseManager.Hide();
            tintManager.Hide();
            roomManager.UnPause();
        }
        #endregion

        #region IntroManager
        private void introManager_IntroHide(object sender, EventArgs e) {
            StartTheParty();
        }

        private void introManager_IntroDownloadComplete(object sender, EventArgs e) {
            loadingMiniManager.Hide();
        }
        #endregion

        #region GameInfoManager
        /// <summary>
        /// The room is paused and the arrows are hidden before the panel and tint appear; closing
        /// the panel goes through StartTheParty.
        /// </summary>
        private void gameInfoManager_GameInfoShow(object sender, EventArgs e) {
            Tracking.Track("GameInfo", "Shown");
            pauseManager.Hide();
            navManager.Hide();
            roomManager.Pause();
            gameInfoManager.Show(true);
            tintManager.Show();
        }

        private void gameInfoManager_GameInfoHide(object sender, EventArgs e) {            
            StartTheParty();
        }
        #endregion

        #region IntroRolloverManager

        private void introRolloverManager_IntroRolloverClick(object sender, EventArgs e) {
            introRolloverManager.Hide();
            StartTheParty();
        }

        #endregion

        private void gameInfoManager_GameInfoPurchase(object sender, EventArgs e) {
            Tracking.Track("GameInfo", "Purchased");
            // Asks the host browser window to construct a script object by name; an
            // ArgumentException from that call is caught and ignored.
            try {
                HtmlPage.Window.CreateInstance("GameInfoPreOrder");
            } catch (ArgumentException) { }
        }

        /// <summary>
        /// Clears the transition flag and reruns StartTheParty, which checks the center room
        /// progress again.
        /// </summary>
        private void loadingManager_LoadingComplete(object sender, EventArgs e) {
            inTransition = false;
            StartTheParty();
        }

        /// <summary>
        /// Progress is a fraction of the download. At 0.6, for example, the loading screen is shown
        /// and the method waits for LoadingComplete; at 1 it continues into one of the two branches
        /// below.
        /// </summary>
        private void StartTheParty() {
            if (roomManager.CenterRoomDownloadProgress < 1) {
                // The handler is removed first, so it is attached at most once.
                loadingManager.LoadingComplete -= loadingManager_LoadingComplete;
                loadingManager.LoadingComplete += loadingManager_LoadingComplete;
                loadingManager.Show();
                return;
            } else {
                // Leaving the intro: inTransition stays true until the room manager raises
                // RoomPlay. The else branch resumes a room paused by the pause or game info
                // overlay.
                if (introManager.Visible) {
                    inTransition = true;
                    introRolloverManager.Hide();
                    gameInfoManager.Hide(false);
                    introManager.Hide();
                    tintManager.Hide();
                    Tracking.Track("Landing", "PartyStarted");
                } else {
                    pauseManager.Hide();
                    tintManager.Hide();
                    gameInfoManager.Hide(true);
                    navManager.Show();
                    roomManager.UnPause();
                }
            }
        }
        #endregion
    }
}
