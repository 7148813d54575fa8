/*
 * Runs a looping sheen animation and a custom hand cursor that follows the mouse over a hotspot,
 * raising IntroRolloverClick when the hotspot is clicked. Init must run before Hide, since it
 * creates the timer and adds one collapsed image per sheen frame path to sheen_canvas. A 60 ms
 * timer counts ticks, then steps through the frames, pausing between passes. Hide stops the timer,
 * drops cursor tracking and collapses the whole control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Selbetix.Silverlight.Tweening;
using Selbetix.Silverlight.Tweening.Easing;
using System.Windows.Threading;
using System.Windows.Media.Imaging;


namespace Lips {
	public delegate void IntroRolloverEventHandler(object sender, EventArgs e);

	public partial class IntroRolloverManager : UserControl {
		public event IntroRolloverEventHandler IntroRolloverClick;

		private int mCurrentImageIndex;
		private DispatcherTimer mUpdateTimer;
		public int counter;

		public IntroRolloverManager() {
			this.InitializeComponent();
		}

		public void Init() {
			hand.Visibility = Visibility.Collapsed;
			// The system cursor is hidden over the hotspot; the hand element drawn in MouseMove
			// stands in for it.
			hotspot.Cursor = Cursors.None;
			hotspot.MouseEnter += new MouseEventHandler(hotspot_MouseEnter);
			hotspot.MouseLeave += new MouseEventHandler(hotspot_MouseLeave);
			hotspot.MouseLeftButtonDown += new MouseButtonEventHandler(hotspot_MouseLeftButtonDown);

			InitSheen();

			mUpdateTimer = new DispatcherTimer();
			mUpdateTimer.Interval = TimeSpan.FromMilliseconds(60);
			mUpdateTimer.Tick += new EventHandler(updateTimer_Tick);
			mUpdateTimer.Start();
		}

		private void InitSheen() {
			for (int i = 0; i < LipsData.SheenFrames.Count; i++) {
				InitSheenImage(LipsData.SheenFrames[i]);
			}
		}

		private void InitSheenImage(string path) {
			Image small_image = new Image();
			small_image.Source = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));

			small_image.Visibility = Visibility.Collapsed;
			sheen_canvas.Children.Add(small_image);
		}

		void hotspot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			if (IntroRolloverClick != null) {
				IntroRolloverClick(this, EventArgs.Empty);
			}
		}

		void hotspot_MouseEnter(object sender, MouseEventArgs e) {
			// MouseMove is subscribed only while the pointer is inside the hotspot, and
			// ClearMouseMove unsubscribes it on leave. Removing with a new delegate works because
			// delegates compare by target and method.
			hotspot.MouseMove += new MouseEventHandler(hotspot_MouseMove);
		}

		void hotspot_MouseLeave(object sender, MouseEventArgs e) {
			ClearMouseMove();
		}

		void hotspot_MouseMove(object sender, MouseEventArgs e) {
			if (hand.Visibility != Visibility.Visible) {
				hand.Visibility = Visibility.Visible;
			}
			// Puts the hand's top-left corner at the pointer position relative to canvas_main.
			hand.SetValue(Canvas.TopProperty, e.GetPosition(canvas_main).Y);
			hand.SetValue(Canvas.LeftProperty, e.GetPosition(canvas_main).X);
		}

		private void ClearMouseMove() {
			hotspot.MouseMove -= new MouseEventHandler(hotspot_MouseMove);
			hand.Visibility = Visibility.Collapsed;
		}

		public void Hide() {
			mUpdateTimer.Stop();
			ClearMouseMove();
			Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Ticks 1 to 20 only count; from tick 21 each tick advances one frame. With 5 frames, the
		/// index goes 1, 2, 3, 4 on ticks 21 to 24, and reaching the last index resets counter. The
		/// last frame then stays visible for 20 idle ticks, about 1.2 s, before the next pass.
		/// </summary>
		public void updateTimer_Tick(object sender, EventArgs e) {
			counter++;
			if (counter > 20) {

				// Indexes sheen_canvas.Children by frame number, so it relies on the frame images
				// sitting at those child positions.
				sheen_canvas.Children[mCurrentImageIndex].Visibility = Visibility.Collapsed;
				mCurrentImageIndex = (mCurrentImageIndex + 1) % LipsData.SheenFrames.Count;
				sheen_canvas.Children[mCurrentImageIndex].Visibility = Visibility.Visible;

				if (mCurrentImageIndex == LipsData.SheenFrames.Count - 1) {
					counter = 0;
				}
			}
		}
	}
}
