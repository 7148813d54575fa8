/*
 * Keeps one pause screen per room and shows the screen for the given room. Any screen's UnPause is
 * re-raised as this control's UnPause. Init must come before InitStrings and Show, since it builds
 * the map those use.
 */
namespace Lips {
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;


	public delegate void PauseEventHandler ( object sender, EventArgs e );

	public partial class PauseManager : UserControl {

		public event PauseEventHandler UnPause;
		Dictionary<LipsData.RoomId, PauseScreen> pauseScreenMap;
		PauseScreen currentScreen;
		bool visible = false;

		public PauseManager () {
			InitializeComponent();

		}

		public void Init () {
			pauseScreenMap = new Dictionary<LipsData.RoomId, PauseScreen>();
			InitPauseScreen(LipsData.RoomId.bloom, screen_blue);
			InitPauseScreen(LipsData.RoomId.ruby, screen_green);
			InitPauseScreen(LipsData.RoomId.bust, screen_purple);
			InitPauseScreen(LipsData.RoomId.mercy, screen_white);
			InitPauseScreen(LipsData.RoomId.umbrella, screen_yellow);
		}

		public void InitStrings () {
			foreach (KeyValuePair<LipsData.RoomId, PauseScreen> entry in pauseScreenMap) {
				entry.Value.InitStrings();
			}

		}

		void InitPauseScreen ( LipsData.RoomId roomId, PauseScreen screen ) {
			pauseScreenMap.Add(roomId, screen);
			screen.UnPause += screen_UnPause;
			screen.Init(roomId);
		}

		public void Show ( LipsData.RoomId id, bool finished ) {
			// While a screen is showing, a further Show is ignored even for another room. Hide
			// must come first.
			if (!visible) {
				visible = true;
				currentScreen = pauseScreenMap[id];
				currentScreen.Show(finished);
			}
		}

		public void Hide () {
			if (visible) {
				visible = false;
				currentScreen.Hide();
			}
		}

		public void Update () {
			// Only the screen currently shown receives Update.
			if (visible) {
				currentScreen.Update();
			}
		}

		void screen_UnPause ( object sender, EventArgs e ) {
			if (UnPause != null) {
				UnPause(this, EventArgs.Empty);
			}
		}

	}
}
