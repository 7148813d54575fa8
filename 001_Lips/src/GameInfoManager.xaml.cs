/*
 * Drives a game info panel (info_info) and its button (info_button) through a transparent hotspot
 * and two hotspots inside the panel. Clicks are not handled here; they raise GameInfoShow,
 * GameInfoHide or GameInfoPurchase, chosen by the private visible flag. Show and Hide set that
 * flag and play sounds only on a real change of state. Init must be called after construction,
 * since the mouse handlers are attached only there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lips
{
    public delegate void GameInfoEventHandler(object sender, EventArgs e);

    public partial class GameInfoManager : UserControl
    {
        // events:
        private GameInfoEventHandler gameInfoShowHandler;
        private GameInfoEventHandler gameInfoHideHandler;
        private GameInfoEventHandler gameInfoPurchaseHandler;

        /// <summary>
        /// Subscribers are stored in the private delegate fields, which stay null until someone
        /// subscribes, so each raise site checks for null first.
        /// </summary>
        public event GameInfoEventHandler GameInfoShow
        {
            add { gameInfoShowHandler += value; }
            remove { gameInfoShowHandler -= value; }
        }

        public event GameInfoEventHandler GameInfoHide
        {
            add { gameInfoHideHandler += value; }
            remove { gameInfoHideHandler -= value; }
        }

        public event GameInfoEventHandler GameInfoPurchase
        {
            add { gameInfoPurchaseHandler += value; }
            remove { gameInfoPurchaseHandler -= value; }
        }

        /// <summary>
        /// Set only by Show and Hide. It decides which event a button click raises and whether
        /// sounds play.
        /// </summary>
        private bool visible = false;

        public GameInfoManager()
        {
            InitializeComponent();
        }

        public void Init()
        {
            info_info.Init();

            hotspot.Cursor = Cursors.Hand;
            // Opacity 0 hides the hotspot but it still takes mouse input over the button visuals.
            hotspot.Opacity = 0;
            // Both buttons start dimmed at 0.75. Hovering the hotspot raises them to 1, and
            // leaving restores 0.75.
            info_button.canvas_button.Opacity = 0.75;
            info_info.canvas_button.Opacity = 0.75;

            hotspot.MouseLeftButtonDown += new MouseButtonEventHandler(buttonHotspot_MouseLeftButtonDown);
            hotspot.MouseEnter += new MouseEventHandler(hotspot_MouseEnter);
            hotspot.MouseLeave += new MouseEventHandler(hotspot_MouseLeave);

            info_info.HotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(infoHotspot_MouseLeftButtonDown);
            info_info.HotSpot.MouseEnter += new MouseEventHandler(HotSpot_MouseEnter);
            info_info.HotSpot.MouseLeave += new MouseEventHandler(HotSpot_MouseLeave);

            // Both panel hotspots share the same handlers, so clicking either one raises
            // GameInfoHide.
            info_info.HotSpot2.MouseLeftButtonDown += new MouseButtonEventHandler(infoHotspot_MouseLeftButtonDown);
            info_info.HotSpot2.MouseEnter += new MouseEventHandler(HotSpot_MouseEnter);
            info_info.HotSpot2.MouseLeave += new MouseEventHandler(HotSpot_MouseLeave);
        }

        public void InitStrings()
        {
            info_info.InitStrings();
            info_button.InitStrings();
        }

        public void Show(bool playAudio)
        {
            // The sound plays only when going from hidden to shown, but info_info.Show runs every
            // time.
            if (!visible)
            {
                if (playAudio) SfxManager.PlaySfx(LipsData.SfxId.gameInfo_show);
            }

            visible = true;
            info_info.Show();
        }

        public void Hide(bool playAudio)
        {
            if (visible)
            {
                if (playAudio) SfxManager.PlaySfx(LipsData.SfxId.gameInfo_hide);
            }

            visible = false;
            info_info.Hide();
        }

        /// <summary>
        /// Neither method changes visible or plays sound. UnHideAll restores only the button, so
        /// the panel stays hidden until Show is called.
        /// </summary>
        public void HideAll()
        {
            info_info.Hide();
            info_button.Hide();
        }

        public void UnHideAll()
        {
            info_button.Show();
        }

        private void infoHotspot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks on the panel are ignored unless Show was the last call.
            if (visible == false) return;
            if (gameInfoHideHandler != null) gameInfoHideHandler(this, EventArgs.Empty);
        }

        private void buttonHotspot_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The same click raises Show while the panel is hidden and Purchase once it is shown.
            if (visible == false)
            {
                if (gameInfoShowHandler != null) gameInfoShowHandler(this, EventArgs.Empty);
            }
            else
            {
                if (gameInfoPurchaseHandler != null) gameInfoPurchaseHandler(this, EventArgs.Empty);
            }
        }

        private void hotspot_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            info_button.canvas_button.Opacity = 0.75;
            info_info.canvas_button.Opacity = 0.75;
        }

        private void hotspot_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            info_button.canvas_button.Opacity = 1;
            info_info.canvas_button.Opacity = 1;
        }

        private void HotSpot_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            info_info.Rollover();
        }

        private void HotSpot_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            info_info.Rollout();
        }
    }
}
