/*
 * Shows four dots that pulse in a repeating staggered sequence and later fades the whole control
 * away. The constructor starts a looping opacity tween per dot, each delayed 0.5 s more than the
 * one before. Hide starts a one-second fade to transparent after an 8-second delay; when it ends,
 * every tween is removed and the control is collapsed.
 */
#region Using Directives
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using Selbetix.Silverlight.Tweening;
using Selbetix.Silverlight.Tweening.Easing;
#endregion
namespace Lips
{
	public partial class loadingMiniLoader : UserControl
	{
		private Tween<double> fadeTween;
		private Tween<double> tween0;
		private Tween<double> tween1;
		private Tween<double> tween2;
		private Tween<double> tween3;

		public loadingMiniLoader()
		{
			InitializeComponent();

			InitTweens();
		}

		public void Init()
		{
		}

		public void Hide()
		{
			// Arguments run duration then delay, so the fade waits 8 s and then lasts 1 s.
			fadeTween = Tweener<double>.CreateTween(this, OpacityProperty, Quad.EaseOut, 1, 0, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(8));


			fadeTween.MotionFinished += fadeTween_MotionFinished;

		}

		void fadeTween_MotionFinished( object sender, System.EventArgs e )
		{
			// Removing the dot tweens stops their endless yoyo loop once the control is gone.
			Tweener<double>.RemoveTween(fadeTween);
			Tweener<double>.RemoveTween(tween0);
			Tweener<double>.RemoveTween(tween1);
			Tweener<double>.RemoveTween(tween2);
			Tweener<double>.RemoveTween(tween3);
			this.Visibility = Visibility.Collapsed;
		}

		private void InitTweens()
		{
			InitTween(ref tween0, dots_0, 2, 0 );
			InitTween(ref tween1, dots_1, 2, 0.5 );
			InitTween(ref tween2, dots_2, 2, 1.0 );
			InitTween(ref tween3, dots_3, 2, 1.5 );
		}

		/// <summary>
		/// Tweens opacity from 0 to 1 over duration seconds after delay seconds, storing the tween
		/// in the referenced field so it can be removed later.
		/// </summary>
		private void InitTween(ref Tween<double> tween, UIElement dot, double duration, double delay)
		{
			dot.Opacity = 0;
			tween = Tweener<double>.CreateTween(dot, OpacityProperty, Quad.EaseOut, dot.Opacity, 1, TimeSpan.FromSeconds(duration), TimeSpan.FromSeconds(delay));
			// Yoyo plays each fade back down after it reaches 1, giving the pulse.
			tween.FinishedBehavior = ClockFinishedBehavior.Yoyo;
		}

	}
}
