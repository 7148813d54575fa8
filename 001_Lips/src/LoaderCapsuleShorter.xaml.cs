/*
 * Loading capsule that fades in and out and shows progress. Init hides it, records the sparkles'
 * starting left offset and adds one hidden image per sparkle frame, so it must run before
 * SetPercentage. Each SetPercentage call slides the mask and sparkles along and shows the next
 * sparkle frame. Show and Hide fade the opacity.
 */
namespace Lips {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	using Selbetix.Silverlight.Tweening;
	using Selbetix.Silverlight.Tweening.Easing;

	public partial class LoaderCapsuleShorter : UserControl {
		private int mVisibleImage;
		private double mSparkleLeftOffset;
		public bool Visible;
		Tween<double> tween;

		public LoaderCapsuleShorter () {
			InitializeComponent();

		}

		public void Init () {
			Opacity = 0;
			sparkles.Visibility = Visibility.Collapsed;
			mSparkleLeftOffset = (double)sparkles.GetValue(Canvas.LeftProperty);
			text_pct.Text = "";

			for (var i = 0; i < LipsData.SparkleFrames.Count; i++) {
				InitSparkleFrame(LipsData.SparkleFrames[i]);
			}
		}

		private void InitSparkleFrame ( string path ) {
			var img = new Image();
			img.Source = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
			img.Visibility = Visibility.Collapsed;
			sparkles.Children.Add(img);
		}

		/// <summary>
		/// Negative pct leaves everything unchanged. pct drives position and is clamped to 1, while
		/// the text shows realPct unclamped; pct 0.5 with realPct 0.456 puts the mask at 16.875 and
		/// shows "46".
		/// </summary>
		public void SetPercentage ( double pct, double realPct ) {
			if (pct >= 0) {
				if (pct > 1)
					pct = 1;
				if (pct == 1) // hide sparkles
					sparkles.Visibility = Visibility.Collapsed;
				else if (sparkles.Visibility == Visibility.Collapsed)
					sparkles.Visibility = Visibility.Visible;
				mask_rect.SetValue(Canvas.LeftProperty, 33.75 * pct);
				text_pct.Text = Math.Round(realPct * 100).ToString();
				sparkles.SetValue(Canvas.LeftProperty, mSparkleLeftOffset + 33.75 * pct);
				// Only one frame is visible at a time; each call hides it and shows the next,
				// wrapping at the frame count.
				sparkles.Children[mVisibleImage].Visibility = Visibility.Collapsed;
				mVisibleImage = ( mVisibleImage + 1 ) % LipsData.SparkleFrames.Count;
				sparkles.Children[mVisibleImage].Visibility = Visibility.Visible;
			}
		}

		public void Show () {
			Visible = true;
			tween = Tweener<double>.CreateTween(this, OpacityProperty, Quad.EaseOut, 0, 1, TimeSpan.FromSeconds(0.5), TimeSpan.FromSeconds(0.0));
		}

		public void Hide () {
			Visible = false;
			// The running fade is removed so the fade-out does not fight it.
			Tweener<double>.RemoveTween(tween);
			tween = Tweener<double>.CreateTween(this, OpacityProperty, Quad.EaseOut, 1, 0, TimeSpan.FromSeconds(1.5), TimeSpan.FromSeconds(0.0));
		}

	}
}
