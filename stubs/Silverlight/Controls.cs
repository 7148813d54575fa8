// Stand-in for Silverlight's System.Windows.Controls and System.Windows.Shapes elements that the
// project uses: UserControl, Canvas, Grid, Image, TextBlock and Rectangle.
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                // Setting Content to null throws here, unlike Silverlight, which accepts null
                // content.
                content.Parent = this;
            }
        }
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement owner;

        internal UIElementCollection(UIElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            // An element that already has a parent is taken without complaint, unlike Silverlight,
            // which throws.
            item.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    public abstract class Panel : FrameworkElement
    {
        protected Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), new PropertyMetadata(0.0));
        public static readonly DependencyProperty TopProperty =
            DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), new PropertyMetadata(0.0));
    }

    public class Grid : Panel
    {
    }

    public sealed class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public sealed class TextBlock : FrameworkElement
    {
        public TextBlock()
        {
            Text = "";
        }

        public string Text { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public sealed class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}
