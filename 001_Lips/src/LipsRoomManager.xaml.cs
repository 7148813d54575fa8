/*
 * Runs five karaoke rooms laid out as a center slot plus four direction slots. DirectionMap says
 * which room sits in each slot and roomMap finds the control for a room, so CenterRoom is always
 * whichever room DirectionMap puts at CENTER. Moving in a direction reshuffles the slots first,
 * then plays the old center's exit; that room's ExitComplete makes the new center enter, and its
 * EnterComplete raises RoomPlay. Update starts media streaming gradually and copies each room's
 * progress into DownloadProgressMap. Init must run before any other member, because it creates all
 * three maps.
 */
namespace Lips {
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Selbetix.Silverlight.Tweening;
	using Selbetix.Silverlight.Tweening.Easing;


	public delegate void RoomEventHandler ( object sender, RoomEventArgs e );

	public partial class LipsRoomManager : UserControl {

		public event RoomEventHandler RoomPlay;
		public event RoomEventHandler RoomPause;
		public event RoomEventHandler RoomComplete;

		Dictionary<LipsData.RoomId, LipsKaraokeRoom> roomMap;
		LipsData.DirectionId currentTransitionDirection;

		private const double ANIM_OVER_DIST = 16;
		private const double ANIM_TIME = 0.15;
		Tween<double> animTween;
		DependencyProperty animProperty = Canvas.LeftProperty;

		public Dictionary<LipsData.RoomId, double> DownloadProgressMap;
		public Dictionary<LipsData.DirectionId, LipsData.RoomId> DirectionMap;

		public LipsRoomManager () {
			InitializeComponent();
			
		}

		public void Init () {
			DownloadProgressMap = new Dictionary<LipsData.RoomId, double>();
			roomMap = new Dictionary<LipsData.RoomId, LipsKaraokeRoom>();
			DirectionMap = new Dictionary<LipsData.DirectionId, LipsData.RoomId>();

			// Each room is paired with its starting slot; the room at CENTER here is the first one
			// shown.
			InitRoom(LipsData.RoomId.bust, LipsData.DirectionId.CENTER, karaokeRoom0);
			InitRoom(LipsData.RoomId.mercy, LipsData.DirectionId.down, karaokeRoom1);
			InitRoom(LipsData.RoomId.bloom, LipsData.DirectionId.left, karaokeRoom2);
			InitRoom(LipsData.RoomId.ruby, LipsData.DirectionId.right, karaokeRoom3);
			InitRoom(LipsData.RoomId.umbrella, LipsData.DirectionId.up, karaokeRoom4);
		}

		private void InitRoom ( LipsData.RoomId roomId, LipsData.DirectionId directionId, LipsKaraokeRoom roomAsset ) {
			roomMap.Add(roomId, roomAsset);
			DirectionMap.Add(directionId, roomId);
			roomAsset.Init(roomId);
			// Every room's events go to the same handlers, so the handlers act on the current
			// center rather than on the sender.
			roomAsset.EnterComplete += LipsRoomManager_TransitionInComplete;
			roomAsset.ExitComplete += LipsRoomManager_TransitionOutComplete;
			roomAsset.MainVidComplete += roomAsset_MainVidComplete;
			roomAsset.ClickHotspot += LipsRoomManager_ClickHotspot;
		}

		LipsKaraokeRoom CenterRoom {
			get {
				return roomMap[DirectionMap[LipsData.DirectionId.CENTER]];
			}
		}

		public void PlayNextRoom ( LipsData.DirectionId direction ) {
			currentTransitionDirection = direction;
			// Captured before shuffleRooms, because afterwards CenterRoom returns the incoming
			// room.
			var prevRoom = CenterRoom;
			shuffleRooms(direction);
			prevRoom.ExitRoom(direction);
		}

		public void Pause () {
			CenterRoom.Pause();
		}

		public void UnPause () {
			CenterRoom.UnPause();
		}

		public void Update () {
			int activeDownloads = 0;
			foreach (KeyValuePair<LipsData.RoomId, LipsKaraokeRoom> room in roomMap) {
				// At most two rooms are counted as downloading: one not yet started is started,
				// and one started but below 1 is counted. Rooms seen after the count reaches two
				// wait for a later call. For example, if the first room is at 1, the second at 0.4
				// and the third not started, the third starts, and the fourth and fifth wait.
				if (activeDownloads < 2) {
					if (!room.Value.DownloadsStarted) {
						activeDownloads++;
						room.Value.StartStreamingMedia();
					} else if (room.Value.DownloadProgress < 1) {
						activeDownloads++;
					}
				}
				// Recorded for every room, including those skipped for starting.
				DownloadProgressMap[room.Key] = room.Value.DownloadProgress;
			}
		}

		public double CenterRoomDownloadProgress {
			get {
				// The map is empty until the first Update, so this reports 0 before then.
				if (DownloadProgressMap.Count > 0) {
					return DownloadProgressMap[DirectionMap[LipsData.DirectionId.CENTER]];
					} else {
					return 0;
				}
			} 
		}

		/// <summary>
		/// Nudges the center room toward the hovered arrow by the arrow's own hover travel, over
		/// the arrow's animation time.
		/// </summary>
		public void Animate ( LipsData.DirectionId directionId ) {
			// Left and right move Canvas.Left, and up and down move Canvas.Top; left and up move
			// toward negative values. So up tweens Top to -16.
			bool side = directionId == LipsData.DirectionId.left || directionId == LipsData.DirectionId.right;
			double sign = (directionId == LipsData.DirectionId.left || directionId == LipsData.DirectionId.up) ? -1 : 1;
			AnimateTo(side ? Canvas.LeftProperty : Canvas.TopProperty, sign * ANIM_OVER_DIST);
		}

		public void AnimateBack () {
			AnimateTo(animProperty, 0);
		}

		private void AnimateTo ( DependencyProperty property, double target ) {
			// Stops any running nudge so two tweens never drive the room at once.
			Tweener<double>.RemoveTween(animTween);
			// A room left while nudged (the arrow hides on click, so no AnimateBack came) is put back.
			if (animTween != null && animTween.Object != CenterRoom) {
				animTween.Object.SetValue(animProperty, 0.0);
			}
			// Remembered so AnimateBack returns the same property to 0.
			animProperty = property;
			// Starts from the current value, so a nudge that is interrupted midway reverses
			// smoothly.
			animTween = Tweener<double>.CreateTween(CenterRoom, property, Quad.EaseOut, (double)CenterRoom.GetValue(property), target, TimeSpan.FromSeconds(ANIM_TIME));
		}

		public void SyncAudio () {
			CenterRoom.ExternalSyncAudio();
		}

		private void shuffleRooms ( LipsData.DirectionId direction ) {
			// Example with direction left: center bust, left bloom, right ruby becomes center
			// bloom, right bust, left ruby. The old center moves to the opposite slot, and the
			// room that was opposite wraps into the vacated slot.
			var tmp = DirectionMap[LipsData.GetOppositeDirection(direction)];
			DirectionMap[LipsData.GetOppositeDirection(direction)] = DirectionMap[LipsData.DirectionId.CENTER];
			DirectionMap[LipsData.DirectionId.CENTER] = DirectionMap[direction];
			DirectionMap[direction] = tmp;
		}

		private void LipsRoomManager_TransitionOutComplete ( object sender, EventArgs e ) {
			// Entering from the opposite side matches the old room's exit toward the chosen
			// direction.
			CenterRoom.EnterRoom(LipsData.GetOppositeDirection(currentTransitionDirection));
		}

		private void LipsRoomManager_TransitionInComplete ( object sender, EventArgs e ) {
			if (RoomPlay != null) {
				RoomPlay(this, new RoomEventArgs(DirectionMap));
			}
		}

		private void LipsRoomManager_ClickHotspot ( object sender, EventArgs e ) {
			if (RoomPause != null) {
				RoomPause(this, new RoomEventArgs(DirectionMap));
			}
		}

		private void roomAsset_MainVidComplete ( object sender, EventArgs e ) {
			if (RoomComplete != null) {
				RoomComplete(this, new RoomEventArgs(DirectionMap));
			}
		}

	}
}
