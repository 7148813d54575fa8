using System.Windows;
using System.Windows.Controls;

namespace Lips
{
	/// <summary>
	/// The game info button; GameInfoManager's hotspot over it takes the clicks.
	/// </summary>
	public partial class GameInfoButton : UserControl
	{
		public GameInfoButton()
		{
			InitializeComponent();
		}

		public void InitStrings()
		{
			txt_button.Text = LipsLocalization.GetString("gameinfo_button");
		}

		public void Show()
		{
			Visibility = Visibility.Visible;
		}

		public void Hide()
		{
			Visibility = Visibility.Collapsed;
		}
	}
}
