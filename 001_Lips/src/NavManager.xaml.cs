/*
 * Four navigation arrows, one per direction, with their events re-raised as NavigationEventArgs
 * carrying the arrow's direction. SetRoomIds gives each arrow the room in its slot from the room
 * manager's direction map, and Update passes each arrow the download progress of that room. A
 * visible flag keeps repeated Show or Hide calls from reaching the arrows again, and it blocks
 * clicks while the arrows are hidden.
 */
namespace Lips {
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;

	public delegate void NavigationEventHandler ( object sender, NavigationEventArgs e );

	public partial class NavManager : UserControl {

		public event NavigationEventHandler ChangeRoom;
		public event NavigationEventHandler NavArrowOver;
		public event NavigationEventHandler NavArrowOut;
		public event NavigationEventHandler DownloadComplete;

		bool visible = false;

		public NavManager () {
			InitializeComponent();

		}

		public void Init () {
			InitNavArrow(arrow_down, LipsData.DirectionId.down);
			InitNavArrow(arrow_left, LipsData.DirectionId.left);
			InitNavArrow(arrow_right, LipsData.DirectionId.right);
			InitNavArrow(arrow_up, LipsData.DirectionId.up);
		}

		void InitNavArrow (NavArrow arrow, LipsData.DirectionId id) {
			arrow.Init(id);
			arrow.NavArrowClick += onNavArrowClick;
            arrow.NavArrowOut +=arrow_NavArrowOut;
            arrow.NavArrowOver +=arrow_NavArrowOver;
            arrow.DownloadComplete += arrow_DownloadComplete;
		}

		/// <summary>
		/// The map must hold all four directions, or the lookup throws.
		/// </summary>
		public void SetRoomIds ( Dictionary<LipsData.DirectionId, LipsData.RoomId> directionMap ) {
			arrow_down.SetRoomId(directionMap[LipsData.DirectionId.down]);
			arrow_left.SetRoomId(directionMap[LipsData.DirectionId.left]);
			arrow_right.SetRoomId(directionMap[LipsData.DirectionId.right]);
			arrow_up.SetRoomId(directionMap[LipsData.DirectionId.up]);
		}

		public void Update ( Dictionary<LipsData.RoomId,double> downloadProgress ) {
			// An empty progress map, as before the room manager's first Update, is skipped.
			// Otherwise every arrow's room must be present.
			if (downloadProgress.Count > 0) {
				arrow_down.Update(downloadProgress[arrow_down.roomId]);
				arrow_left.Update(downloadProgress[arrow_left.roomId]);
				arrow_right.Update(downloadProgress[arrow_right.roomId]);
				arrow_up.Update(downloadProgress[arrow_up.roomId]);
			}
		}

		public void Show () {
			if (!visible) {
				visible = true;

				arrow_down.Show();
				arrow_left.Show();
				arrow_right.Show();
				arrow_up.Show();
			}
		}

		public void Hide () {
			if (visible) {
				visible = false;

				arrow_down.Hide();
				arrow_left.Hide();
				arrow_right.Hide();
				arrow_up.Hide();
			}
		}

		void onNavArrowClick ( object sender, EventArgs e ) {
			// Hover events are forwarded even while hidden, but clicks are not.
			if (visible && ChangeRoom != null) {
				ChangeRoom(this, new NavigationEventArgs((sender as NavArrow).DirectionId));
			}
		}

		void arrow_NavArrowOver ( object sender, EventArgs e ) {
			if (NavArrowOver != null) {
				NavArrowOver(this, new NavigationEventArgs((sender as NavArrow).DirectionId));
			}
		}

		void arrow_NavArrowOut ( object sender, EventArgs e ) {
			if (NavArrowOut != null) {
				NavArrowOut(this, new NavigationEventArgs((sender as NavArrow).DirectionId));
			}
		}

		void arrow_DownloadComplete ( object sender, EventArgs e ) {
			if (DownloadComplete != null) {
				// Forwarded with null arguments, so listeners must not read e.
				DownloadComplete(this, null);
			}
		}

	}
}
