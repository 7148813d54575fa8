/*
 * Shows one colored rectangle per room while the whole control stays hidden until Show. Init maps
 * five room ids to rectangles and collapses each one. SetRoomId collapses the previously selected
 * rectangle and shows the new one. It needs Init first, and both the new id and the previous
 * selection must be in the map, or the dictionary lookup throws.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Lips {
	public partial class TintManager : UserControl {

		private Dictionary<LipsData.RoomId, UIElement> mAssetMap;
		private LipsData.RoomId mCurrentColor;

		public TintManager() {
			this.InitializeComponent();
		}

		public void Init() {
			Visibility = Visibility.Collapsed;

			mAssetMap = new Dictionary<LipsData.RoomId, UIElement>();

			InitRect(LipsData.RoomId.bloom, rect_blue);
			InitRect(LipsData.RoomId.ruby, rect_green);
			InitRect(LipsData.RoomId.bust, rect_purple);
			InitRect(LipsData.RoomId.mercy, rect_white);
			InitRect(LipsData.RoomId.umbrella, rect_yellow);
		}

		private void InitRect(LipsData.RoomId id, UIElement rect) {
			rect.Visibility = Visibility.Collapsed;
			mAssetMap.Add(id, rect);
		}

		public void SetRoomId(LipsData.RoomId id) {
			mAssetMap[mCurrentColor].Visibility = Visibility.Collapsed;
			mCurrentColor = id;
			mAssetMap[mCurrentColor].Visibility = Visibility.Visible;
		}

		public void Hide() {
			Visibility = Visibility.Collapsed;
		}

		public void Show() {
			Visibility = Visibility.Visible;
		}
	}
}
