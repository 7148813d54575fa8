/*
 * User control whose visual content comes from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lips
{
    public partial class StrokeControl : UserControl
    {
        public StrokeControl()
        {
            InitializeComponent();
        }

        public void Init()
        {
        }
    }
}
