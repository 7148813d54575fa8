using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Lips
{
	/// <summary>
	/// The game info panel: title, body, ESRB rating and the pre-order button. A click on the
	/// panel (HotSpot) or on its close image (HotSpot2) closes it.
	/// </summary>
	public partial class GameInfoInfo : UserControl
	{
		public GameInfoInfo()
		{
			InitializeComponent();
		}

		public void Init()
		{
			Visibility = Visibility.Collapsed;
			HotSpot.Cursor = Cursors.Hand;
			HotSpot2.Cursor = Cursors.Hand;
			HotSpot2.Source = new BitmapImage(new Uri(LipsData.InfoCloseImage, UriKind.RelativeOrAbsolute));
			image_esrb.Source = new BitmapImage(new Uri(LipsData.ESRBImage, UriKind.RelativeOrAbsolute));
			Rollout();
		}

		public void InitStrings()
		{
			txt_title.Text = LipsLocalization.GetString("gameinfo_title");
			txt_body.Text = LipsLocalization.GetString("gameinfo_body");
			txt_preorder.Text = LipsLocalization.GetString("gameinfo_preorder");
		}

		public void Show()
		{
			Visibility = Visibility.Visible;
		}

		public void Hide()
		{
			Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// The close image rests at 0.75 opacity and is highlighted at 1 under the pointer.
		/// </summary>
		public void Rollover()
		{
			HotSpot2.Opacity = 1;
		}

		public void Rollout()
		{
			HotSpot2.Opacity = 0.75;
		}
	}
}
