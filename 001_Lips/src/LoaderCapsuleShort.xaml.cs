/*
 * Drives a loading capsule: a mask rectangle and a sparkle animation slide right with progress
 * while a text shows the percentage. Opacity tweens fade the control in and out. Init makes it
 * transparent, records the sparkles' starting left offset and adds one collapsed image per sparkle
 * frame. Each SetPercentage call advances the sparkles by one frame, so they animate only as often
 * as progress is reported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selbetix.Silverlight.Tweening;
using Selbetix.Silverlight.Tweening.Easing;
using System.Windows.Media.Imaging;



namespace Lips {
	public partial class LoaderCapsuleShort : UserControl {

		private int mVisibleImage;
		private double mSparkleLeftOffset;
		public bool Visible;

		Tween<double> tween;

		public LoaderCapsuleShort() {
			this.InitializeComponent();
		}

		public void Init() {

			Opacity = 0;

			sparkles.Visibility = Visibility.Collapsed;
			mSparkleLeftOffset = (double) sparkles.GetValue(Canvas.LeftProperty);
			text_pct.Text = "";

			for (int i = 0; i < LipsData.SparkleFrames.Count; i++) {
				InitSparkleFrame(LipsData.SparkleFrames[i]);
			}
		}

		private void InitSparkleFrame(string path) {
			Image small_image = new Image();
			small_image.Source = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
			small_image.Visibility = Visibility.Collapsed;
			sparkles.Children.Add(small_image);
		}

		/// <summary>
		/// pct sets the position and is clamped to 1, while a negative pct skips the whole update.
		/// realPct only feeds the text and is not clamped. Example: pct 0.5 moves the mask and
		/// sparkles by 82.75 × 0.5 = 41.375, and realPct 0.456 shows "46".
		/// </summary>
		public void SetPercentage(double pct, double realPct) {
			if (pct >= 0) {
				if (pct > 1) { pct = 1; }
				// At full progress the sparkles are hidden, though the frame below still advances.
				if (pct == 1) {
					sparkles.Visibility = Visibility.Collapsed;
				} else {
					if (sparkles.Visibility == Visibility.Collapsed) {
						sparkles.Visibility = Visibility.Visible;
					}
				}
				mask_rect.SetValue(Canvas.LeftProperty, (83 - 0.25) * pct);
				text_pct.Text = Math.Round(realPct * 100).ToString();
				sparkles.SetValue(Canvas.LeftProperty, mSparkleLeftOffset + (83 - 0.25) * pct);

				sparkles.Children[mVisibleImage].Visibility = Visibility.Collapsed;
				mVisibleImage = (mVisibleImage + 1) % LipsData.SparkleFrames.Count;
				sparkles.Children[mVisibleImage].Visibility = Visibility.Visible;
			}
		}

		public void Show() {
			Visible = true;
			tween = Tweener<double>.CreateTween(this, OpacityProperty, Quad.EaseOut, 0, 1, TimeSpan.FromSeconds(0.5), TimeSpan.FromSeconds(0));
		}

		public void Hide() {
			Visible = false;
			// Removes the current tween before starting the fade-out so two tweens don't drive
			// Opacity at once. The fade-out always starts from 1, whatever the current opacity is.
			Tweener<double>.RemoveTween(tween);
			tween = Tweener<double>.CreateTween(this, OpacityProperty, Quad.EaseOut, 1, 0, TimeSpan.FromSeconds(1.5), TimeSpan.FromSeconds(0));
		}

	}
}
