using System;
using System.Windows;
using System.Windows.Controls;
using Selbetix.Silverlight.Tweening;
using Selbetix.Silverlight.Tweening.Easing;

namespace Lips
{
	public delegate void LipsMediaPlayerEventHandler(object sender, EventArgs e);

	/// <summary>
	/// A MediaElement that downloads only when told to, so the rooms can stream their clips one
	/// after another, and that fades its volume with a tween.
	/// </summary>
	public partial class LipsMediaPlayer : UserControl
	{
		public event LipsMediaPlayerEventHandler Complete;

		private string mSource;
		private bool mbDownloading = false;
		private double mDownloadProgressWeight = 1;
		private Tween<double> mVolumeTween;

		public LipsMediaPlayer()
		{
			InitializeComponent();
			media.MediaEnded += new RoutedEventHandler(media_MediaEnded);
		}

		/// <summary>
		/// The url to play; null until set. Nothing is fetched before StartDownloading.
		/// </summary>
		public string Source
		{
			get { return mSource; }
			set { mSource = value; }
		}

		public bool Downloading
		{
			get { return mbDownloading; }
		}

		public void StartDownloading()
		{
			mbDownloading = true;
			media.Source = new Uri(mSource, UriKind.RelativeOrAbsolute);
		}

		public double DownloadProgress
		{
			get { return media.DownloadProgress; }
		}

		/// <summary>
		/// How much this clip counts toward its room's download progress.
		/// </summary>
		public double DownloadProgressWeight
		{
			get { return mDownloadProgressWeight; }
			set { mDownloadProgressWeight = value; }
		}

		public void Play()
		{
			media.Play();
		}

		public void Pause()
		{
			media.Pause();
		}

		public void Seek(TimeSpan position)
		{
			media.Position = position;
		}

		/// <summary>
		/// Stops and goes back to the start.
		/// </summary>
		public void Reset()
		{
			media.Stop();
		}

		public TimeSpan Position
		{
			get { return media.Position; }
		}

		public double PositionInSeconds
		{
			get { return media.Position.TotalSeconds; }
		}

		public double Duration
		{
			get { return media.NaturalDuration.TimeSpan.TotalSeconds; }
		}

		public void FadeVolumeIn(double seconds, double delaySeconds)
		{
			FadeVolume(1, seconds, delaySeconds);
		}

		public void FadeVolumeOut(double seconds, double delaySeconds)
		{
			FadeVolume(0, seconds, delaySeconds);
		}

		private void FadeVolume(double volume, double seconds, double delaySeconds)
		{
			// A fade still running is dropped so the two don't fight over Volume.
			Tweener<double>.RemoveTween(mVolumeTween);
			mVolumeTween = Tweener<double>.CreateTween(media, MediaElement.VolumeProperty, Linear.EaseNone, media.Volume, volume, TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(delaySeconds));
		}

		private void media_MediaEnded(object sender, RoutedEventArgs e)
		{
			if (Complete != null)
			{
				Complete(this, EventArgs.Empty);
			}
		}
	}
}
