/*
 * Drives a room-coloured navigation arrow that slides vertically on a Canvas and, before a room
 * finishes downloading, shows a progress bar in place of the arrow. Init must run first: it builds
 * the room-to-asset map that SetRoomId, TurnOffAssets and Update index into. Show, Hide and the
 * mouse handlers only set a target Y position, and each Update call moves whichever element is
 * active (loader or arrow) part of the way toward it. Update also swaps the loader for the arrow
 * once progress reaches 1 and raises DownloadComplete at that moment.
 */
#region Using Directives
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Selbetix.Silverlight.Tweening;
using System.Collections.Generic;
using System.Windows.Media;

#endregion
namespace Lips
{
	public delegate void NavArrowClickEventHandler( object sender, EventArgs e );

	public partial class NavArrow : UserControl
	{
		/// <summary>
		/// Canvas.Top values: OUT parks the element above view, IN is the resting position, and
		/// OVER pushes it 16 further down while hovered.
		/// </summary>
		private const double ANIM_OUT_POS = -52;
		private const double ANIM_IN_POS = 0;
		private const double ANIM_OVER_POS = 16;
		private const double ANIM_TIME = 0.15;

		/// <summary>
		/// Left and right arrows use the short artwork; every other direction uses the long one.
		/// </summary>
		public bool SideAsset = false;
		public LipsData.RoomId roomId;

		struct ArrowAsset
		{
			public UIElement arrow_short;
			public UIElement arrow_long;
			public UIElement load_bg;
			public Image load_bar;
		}
		/// <summary>
		/// Filled in Init, so SetRoomId, TurnOffAssets and Update must not run before Init.
		/// </summary>
		Dictionary<LipsData.RoomId, ArrowAsset> assetMap;

		double mTargetYPos = ANIM_OUT_POS;
		bool mVisible = false;

		public event NavArrowClickEventHandler NavArrowClick;
		public event NavArrowClickEventHandler NavArrowOver;
		public event NavArrowClickEventHandler NavArrowOut;
		public event NavArrowClickEventHandler DownloadComplete;

		/// <summary>
		/// Only this element is moved by UpdatePosition; the other keeps its last Canvas.Top.
		/// </summary>
		UIElement mActiveElement;

		public NavArrow()
		{
			InitializeComponent();
		}

		public void Init( LipsData.DirectionId id )
		{
			DirectionId = id;

			if ( DirectionId == LipsData.DirectionId.right || DirectionId == LipsData.DirectionId.left ) SideAsset = true;

			arrow.MouseLeftButtonUp += new MouseButtonEventHandler( arrow_MouseLeftButtonUp );
			arrow.MouseEnter += new MouseEventHandler( arrow_MouseEnter );
			arrow.MouseLeave += new MouseEventHandler( arrow_MouseLeave );
			arrow.Cursor = Cursors.Hand;

			assetMap = new Dictionary<LipsData.RoomId, ArrowAsset>()
			{
				{  LipsData.RoomId.bloom , new ArrowAsset() {  arrow_short = asset_short_blue,arrow_long = asset_long_blue, load_bar = asset_load_bar_blue, load_bg = asset_load_bg}},
				{  LipsData.RoomId.ruby , new ArrowAsset() {  arrow_short = asset_short_green,arrow_long = asset_long_green, load_bar = asset_load_bar_green, load_bg = asset_load_bg}},
				{  LipsData.RoomId.bust , new ArrowAsset() {  arrow_short = asset_short_purple,arrow_long = asset_long_purple, load_bar = asset_load_bar_purple, load_bg = asset_load_bg}},
				{  LipsData.RoomId.mercy , new ArrowAsset() {  arrow_short = asset_short_white,arrow_long = asset_long_white, load_bar = asset_load_bar_white, load_bg = asset_load_bg}},
				{  LipsData.RoomId.umbrella , new ArrowAsset() {  arrow_short = asset_short_yellow,arrow_long = asset_long_yellow, load_bar = asset_load_bar_yellow, load_bg = asset_load_bg}},
			};
			arrow.SetValue( Canvas.TopProperty, ANIM_OUT_POS );
			loader.SetValue( Canvas.TopProperty, ANIM_OUT_POS );
			mActiveElement = loader;
			arrow.Visibility = Visibility.Collapsed;
			TurnOffAssets();
		}

		public void Update( double downloadProgress )
		{

			// NUM_ROOMS marks "no room", for which assetMap has no entry.
			if ( roomId == LipsData.RoomId.NUM_ROOMS ) return;

			if ( downloadProgress < 1 )
			{

				// Scales the bar horizontally by the progress fraction around x = 203, so 0.25
				// draws a quarter-width bar.
				ScaleTransform transform = new ScaleTransform();
				transform.ScaleX = downloadProgress;
				transform.ScaleY = 1;
				transform.CenterX = 203;
				transform.CenterY = 203;

				assetMap[roomId].load_bar.RenderTransform = transform;

				// Hide before the swap and Show after it reset the target so the newly shown
				// loader slides in.
				if ( mActiveElement != loader )
				{
					Boolean wasVisible = mVisible;
					if ( wasVisible ) Hide();
					loader.Visibility = Visibility.Visible;
					arrow.Visibility = Visibility.Collapsed;
					mActiveElement = loader;
					if ( wasVisible ) Show();
				}
			}
			else
			{
				// The guard makes DownloadComplete fire once per loader-to-arrow switch, not on
				// every call with progress at 1.
				if ( mActiveElement != arrow )
				{
					if ( DownloadComplete != null ) DownloadComplete( this, EventArgs.Empty );

					Boolean wasVisible = mVisible;
					if ( wasVisible ) HideWithDelay( 0 );
					arrow.Visibility = Visibility.Visible;
					loader.Visibility = Visibility.Collapsed;
					mActiveElement = arrow;
					if ( wasVisible ) Show();
				}
			}

			UpdatePosition();



		}

		/// <summary>
		/// Eases by 40% of the remaining distance per call: from -52 toward 0 it goes to -31.2,
		/// then -18.72, and snaps to the target once within 0.1.
		/// </summary>
		private void UpdatePosition()
		{

			double tAnimYPos = (double)mActiveElement.GetValue( Canvas.TopProperty );

			if ( tAnimYPos != mTargetYPos )
			{

				double distToTarget = mTargetYPos - tAnimYPos;

				if ( Math.Abs( distToTarget ) < 0.1 )
				{
					mActiveElement.SetValue( Canvas.TopProperty, mTargetYPos );
				}
				else
				{
					mActiveElement.SetValue( Canvas.TopProperty, tAnimYPos + distToTarget * 0.4 );
				}
			}
		}

		/// <summary>
		/// Shows only this room's loader and arrow artwork; an id missing from assetMap makes the
		/// dictionary lookup throw KeyNotFoundException.
		/// </summary>
		public void SetRoomId( LipsData.RoomId id )
		{
			roomId = id;
			TurnOffAssets();

			assetMap[roomId].load_bar.Visibility = Visibility.Visible;
			assetMap[roomId].load_bg.Visibility = Visibility.Visible;

			if ( SideAsset ) assetMap[id].arrow_short.Visibility = Visibility.Visible;
			else
				assetMap[id].arrow_long.Visibility = Visibility.Visible;
		}

		public void Show()
		{
			ShowWithDelay( 0.3 );
		}

		/// <summary>
		/// Only sets state; the movement happens in later Update calls.
		/// </summary>
		public void ShowWithDelay( double delay )
		{
			mVisible = true;
			mTargetYPos = ANIM_IN_POS;
		}

		public void Hide()
		{
			HideWithDelay( 0 );
		}

		public void HideWithDelay( double delay )
		{
			mVisible = false;
			mTargetYPos = ANIM_OUT_POS;

		}

		private void tween_MotionFinished( object sender, EventArgs e )
		{
			if ( sender != null )
			{
				int x = 0;
				x++;
			}
		}


		/// <summary>
		/// Collapses the artwork for all five rooms so SetRoomId can show just one set.
		/// </summary>
		private void TurnOffAssets()
		{
			foreach ( KeyValuePair<LipsData.RoomId, ArrowAsset> item in assetMap )
			{
				item.Value.arrow_long.Visibility = Visibility.Collapsed;
				item.Value.arrow_short.Visibility = Visibility.Collapsed;
				item.Value.load_bar.Visibility = Visibility.Collapsed;
				item.Value.load_bg.Visibility = Visibility.Collapsed;
			}
		}

		public LipsData.DirectionId DirectionId
		{
			get;
			set;
		}

		private void arrow_MouseLeftButtonUp( object sender, MouseButtonEventArgs e )
		{
			SfxManager.PlaySfx( LipsData.SfxId.arrow_click );
			if ( NavArrowClick != null ) NavArrowClick( this, EventArgs.Empty );
		}

		private void arrow_MouseLeave( object sender, MouseEventArgs e )
		{

			// Hover effects apply only while shown, so a hidden arrow is not pulled back into
			// view.
			if ( mVisible )
			{
				mTargetYPos = ANIM_IN_POS;
				if ( NavArrowOut != null ) NavArrowOut( this, EventArgs.Empty );
			}
		}

		private void arrow_MouseEnter( object sender, MouseEventArgs e )
		{
			if ( mVisible )
			{
				SfxManager.PlaySfx( LipsData.SfxId.arrow_over );
				mTargetYPos = ANIM_OVER_POS;
				if( NavArrowOver != null ) NavArrowOver( this, EventArgs.Empty );
			}
		}
	}
}
