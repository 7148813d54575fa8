/*
 * Plays a one-shot sheen animation over a hotspot. Init loads one collapsed image per sheen frame
 * into sheen_canvas and creates a 60 ms timer. Show restarts the cycle, and each tick hides the
 * current frame and reveals the next until the index wraps back to 0. Init must run before Show or
 * Hide, since both use the timer it creates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lips
{
	public partial class LipsKaraokeHotspot : UserControl
	{
		private DispatcherTimer mUpdateTimer;
		private int mCurrentImageIndex;
		
		public LipsKaraokeHotspot()
		{
			InitializeComponent();	
			hotspot.Opacity = 0;
			hotspot_image.Visibility = Visibility.Collapsed;
		}
		
		public void Init()
		{
			mUpdateTimer = new DispatcherTimer();
			mUpdateTimer.Interval = TimeSpan.FromMilliseconds(60);
			mUpdateTimer.Tick += new EventHandler(mUpdateTimer_Tick);
			
			for (int i = 0; i < LipsData.BigSheenFrames.Count; i++)
			{
				InitSheenImage( LipsData.BigSheenFrames[i] );
			}
		}
		
		private void InitSheenImage( string path )
		{
			Image myImage = new Image();
			myImage.Source = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
			myImage.Visibility = Visibility.Collapsed;
			sheen_canvas.Children.Add( myImage );	
		}
		
		public void Show()
		{
			Rollover();
			sheen_canvas.Visibility = Visibility.Visible;
			hotspot_image.Visibility = Visibility.Visible;
		}
		
		public void Hide()
		{
			mUpdateTimer.Stop();
			
			sheen_canvas.Visibility = Visibility.Collapsed;
			hotspot_image.Visibility = Visibility.Collapsed;
		}
		
		private void Rollover( )
		{
			// Hides whichever frame the last run left visible before rewinding to the first frame.
			sheen_canvas.Children[mCurrentImageIndex].Visibility = Visibility.Collapsed;
			mCurrentImageIndex = 0;
			
			if (mUpdateTimer.IsEnabled == false)
				mUpdateTimer.Start();
		}
			
		private void mUpdateTimer_Tick( object sender, EventArgs e ) 
		{
			sheen_canvas.Children[mCurrentImageIndex].Visibility = Visibility.Collapsed;
			// Wraps modulo the frame count, so with 4 frames the ticks show 1, 2, 3, 0 and then
			// stop, about 240 ms in all.
			mCurrentImageIndex = (mCurrentImageIndex+1) % LipsData.BigSheenFrames.Count;
			sheen_canvas.Children[mCurrentImageIndex].Visibility = Visibility.Visible;
			
			if( mCurrentImageIndex == 0 )
			{
				mUpdateTimer.Stop();
			}	
		}
	}

}
