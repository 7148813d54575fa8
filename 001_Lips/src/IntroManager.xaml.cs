using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Lips
{
	/// <summary>
	/// The landing screen: the intro video, then its loop, with the intro music and a mic whose
	/// frame follows the music's level.
	/// </summary>
	public partial class IntroManager : UserControl
	{
		public event EventHandler IntroHide;
		public event EventHandler IntroDownloadComplete;

		private bool mVisible = false;
		private bool mbDownloadComplete = false;
		private int mCurrentFrame;

		public IntroManager()
		{
			InitializeComponent();
		}

		public bool Visible
		{
			get { return mVisible; }
		}

		public void Init()
		{
			Visibility = Visibility.Collapsed;
			video_loop.Visibility = Visibility.Collapsed;

			InitVid(video_intro, LipsData.Intro);
			InitVid(video_loop, LipsData.IntroLoop);
			InitVid(audio_music, LipsData.IntroMusic);
			video_intro.Complete += new LipsMediaPlayerEventHandler(video_intro_Complete);
			video_loop.Complete += new LipsMediaPlayerEventHandler(loop_Complete);
			audio_music.Complete += new LipsMediaPlayerEventHandler(loop_Complete);

			// One collapsed Image per mic frame, so frame i is child i of mic_canvas.
			for (int i = 0; i < LipsData.MicFrames.Count; i++)
			{
				Image frame = new Image();
				frame.Source = new BitmapImage(new Uri(LipsData.MicFrames[i], UriKind.RelativeOrAbsolute));
				frame.Visibility = Visibility.Collapsed;
				mic_canvas.Children.Add(frame);
			}
		}

		private void InitVid(LipsMediaPlayer player, string source)
		{
			player.Source = source;
			player.StartDownloading();
		}

		public void Show()
		{
			mVisible = true;
			Visibility = Visibility.Visible;
			video_intro.Play();
			audio_music.Play();
		}

		public void Hide()
		{
			mVisible = false;
			Visibility = Visibility.Collapsed;
			video_intro.Reset();
			video_loop.Reset();
			audio_music.Reset();
			if (IntroHide != null)
			{
				IntroHide(this, EventArgs.Empty);
			}
		}

		public void Update()
		{
			// Raised once, when all three intro media are in.
			if (!mbDownloadComplete && video_intro.DownloadProgress >= 1
				&& video_loop.DownloadProgress >= 1 && audio_music.DownloadProgress >= 1)
			{
				mbDownloadComplete = true;
				if (IntroDownloadComplete != null)
				{
					IntroDownloadComplete(this, EventArgs.Empty);
				}
			}

			if (mVisible)
			{
				mic_canvas.Children[mCurrentFrame].Visibility = Visibility.Collapsed;
				mCurrentFrame = LipsData.GetSpectralFromSecond(audio_music.PositionInSeconds);
				mic_canvas.Children[mCurrentFrame].Visibility = Visibility.Visible;
			}
		}

		private void video_intro_Complete(object sender, EventArgs e)
		{
			video_intro.Visibility = Visibility.Collapsed;
			video_loop.Visibility = Visibility.Visible;
			video_loop.Play();
		}

		private void loop_Complete(object sender, EventArgs e)
		{
			// The loop and the music start again from the beginning each time they end.
			(sender as LipsMediaPlayer).Seek(TimeSpan.Zero);
			(sender as LipsMediaPlayer).Play();
		}
	}
}
