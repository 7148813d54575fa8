/*
 * Drives the loading overlay from a progress fraction. Each Update eases the main canvas leftward,
 * gives each of seven caps its share of the range, and switches which group of caps is shown as
 * progress crosses 0.35 and 0.70. Update does nothing until Show sets the visible flag, and a
 * value of exactly 1.0 hides the control and raises LoadingComplete.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace Lips
{
	public delegate void LoadingEventHandler( object sender, EventArgs e );

	public partial class LoadingManager : UserControl
	{
		private bool visible  = false;
		
		public event LoadingEventHandler LoadingComplete;
		
		public LoadingManager()
		{
			InitializeComponent();
			Visibility = Visibility.Collapsed;	
		}
		
		public void Init()
		{
			cap_0.Init();
			cap_1.Init();
			cap_2.Init();
			cap_3.Init();
			cap_4.Init();
			cap_5.Init();
			cap_6.Init();
		}
		
		public void InitStrings()
		{
			loading_text.Text = LipsLocalization.GetString("loading");
		}
		
		public void Update( double pct )
		{			
			if( visible == true )
			{					
				double right = 180;
				double left = -110;
				double diff = right-left;
				// Maps pct 0..1 onto x 180..-110, so pct 0.5 gives 180 - 290*0.5 = 35.
				double natural_x = right - diff*pct;// shift left

				// The offset is read and written through Canvas.LeftProperty, so it moves main
				// horizontally.
				double current_x = (double)main.GetValue( Canvas.LeftProperty );
				// slightly kill the velocity at the stops						
				double target_x = current_x + (natural_x-current_x) * 0.30 ;
				// Each call closes 30% of the remaining gap, so moving from 180 toward 35 the next
				// x is 136.5.
				main.SetValue( Canvas.LeftProperty, target_x );
				
				// Each cap gets its local progress over its own slice, which can fall below 0 or
				// exceed 1; at pct 0.2, cap_1 gets (0.2-0.1)/0.25 = 0.4.
				cap_0.SetPercentage( pct/0.1, Math.Min(pct,0.1) );
				cap_1.SetPercentage( (pct-0.10)/0.25, Math.Min(pct,0.35) );
				cap_2.SetPercentage( (pct-0.35)/0.10, Math.Min(pct,0.45) );
				cap_3.SetPercentage( (pct-0.45)/0.25, Math.Min(pct,0.70) );
				cap_4.SetPercentage( (pct-0.70)/0.10, Math.Min(pct,0.80) );
				cap_5.SetPercentage( (pct-0.80)/0.10, Math.Min(pct,0.90) );
				cap_6.SetPercentage( (pct-0.90)/0.10, Math.Min(pct,1.00) );
				
				if( pct < 0.35 ) // make appear as though we are flying,
				{
					if( cap_0.Visible == false )
						Show1();
				}
				else if( pct < 0.70 ) // make appear as though we are flying,
				{
					if( cap_2.Visible == false )
						Show2();
				}
				else
				{					
					if( cap_6.Visible == false )
						Show3();
				}	

				// Only an exact 1.0 ends loading; values close to 1.0 leave the overlay showing.
				if( pct == 1.0 )
				{
					Hide();
				}
			}
		}
		
		private void Show1()
		{
			cap_0.Show();
			cap_1.Show();
		}
		
		private void Show2()
		{
			cap_0.Hide();
			cap_1.Hide();
			
			cap_2.Show();
			cap_3.Show();
		}
		
		private void Show3()
		{
			cap_2.Hide();
			cap_3.Hide();
			
			cap_4.Show();
			cap_5.Show();
			cap_6.Show();
		}
		
		public void Show()
		{
			visible = true;
			Visibility = Visibility.Visible;
		}
		
		public void Hide()
		{
			visible = false;
			Visibility = Visibility.Collapsed;
			if( LoadingComplete != null )
				LoadingComplete( this, EventArgs.Empty );
		}

	}
}
