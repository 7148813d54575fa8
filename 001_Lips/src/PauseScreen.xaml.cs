using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lips
{
	/// <summary>
	/// One room's pause screen: its background, title and body, the resume button and, once the
	/// room has finished, the scrub bar.
	/// </summary>
	public partial class PauseScreen : UserControl
	{
		public event PauseEventHandler UnPause;

		private LipsData.PauseInfo mPauseInfo;

		public PauseScreen()
		{
			InitializeComponent();
		}

		public void Init(LipsData.RoomId roomId)
		{
			Visibility = Visibility.Collapsed;
			mPauseInfo = LipsData.GetPauseInfo(roomId);

			image_bg.Source = LoadImage(mPauseInfo.image_bg);
			image_button.Source = LoadImage(mPauseInfo.image_button);
			image_scrubBg.Source = LoadImage(mPauseInfo.image_scrubBg);
			image_scrub.Source = LoadImage(mPauseInfo.image_scrub);

			image_button.Cursor = Cursors.Hand;
			image_button.MouseLeftButtonDown += new MouseButtonEventHandler(button_MouseLeftButtonDown);
		}

		private ImageSource LoadImage(string path)
		{
			return new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
		}

		public void InitStrings()
		{
			txt_title.Text = LipsLocalization.GetString(mPauseInfo.txt_title);
			txt_body.Text = LipsLocalization.GetString(mPauseInfo.txt_body);
		}

		/// <summary>
		/// Starts transparent and fades in through Update. The scrub bar is shown, full, only
		/// when the room has finished.
		/// </summary>
		public void Show(bool finished)
		{
			image_scrubBg.Visibility = finished ? Visibility.Visible : Visibility.Collapsed;
			image_scrub.Visibility = image_scrubBg.Visibility;
			Opacity = 0;
			Visibility = Visibility.Visible;
		}

		public void Hide()
		{
			Visibility = Visibility.Collapsed;
		}

		public void Update()
		{
			// Eases 40% of the remaining way to full opacity per call and snaps once within 0.01.
			double distToTarget = 1 - Opacity;
			if (distToTarget < 0.01)
			{
				Opacity = 1;
			}
			else
			{
				Opacity += distToTarget * 0.4;
			}
		}

		private void button_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (UnPause != null)
			{
				UnPause(this, EventArgs.Empty);
			}
		}
	}
}
