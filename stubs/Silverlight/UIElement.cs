// Stand-in for Silverlight's System.Windows element base classes: UIElement and FrameworkElement
// (opacity, visibility, hit testing, transforms, mouse events, names), and the value types they use.
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public struct Point
    {
        public Point(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Size
    {
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan)
            : this()
        {
            TimeSpan = timeSpan;
        }

        public TimeSpan TimeSpan { get; private set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public abstract class UIElement : DependencyObject
    {
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));

        internal UIElement Parent;

        protected UIElement()
        {
            IsHitTestVisible = true;
        }

        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        public Visibility Visibility { get; set; }

        public bool IsHitTestVisible { get; set; }

        public Transform RenderTransform { get; set; }

        /// <summary>
        /// There is no layout pass in the stand-in, so no element has a rendered size.
        /// </summary>
        public Size RenderSize { get; private set; }

        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;
        public event MouseEventHandler MouseMove;

        /// <summary>
        /// Mouse input reaches an element only if it and all its ancestors are visible and
        /// hit-testable; opacity does not matter.
        /// </summary>
        internal bool CanBeHit
        {
            get
            {
                for (var e = this; e != null; e = e.Parent)
                    if (e.Visibility != Visibility.Visible || !e.IsHitTestVisible)
                        return false;
                return true;
            }
        }

        internal void RaiseClick()
        {
            var args = new MouseButtonEventArgs(new Point());
            if (MouseLeftButtonDown != null) MouseLeftButtonDown(this, args);
            if (MouseLeftButtonUp != null) MouseLeftButtonUp(this, args);
        }

        internal void RaiseEnter()
        {
            if (MouseEnter != null) MouseEnter(this, new MouseEventArgs(new Point()));
        }

        internal void RaiseLeave()
        {
            if (MouseLeave != null) MouseLeave(this, new MouseEventArgs(new Point()));
        }

        internal void RaiseMove(Point position)
        {
            if (MouseMove != null) MouseMove(this, new MouseEventArgs(position));
        }
    }

    public abstract class FrameworkElement : UIElement
    {
        /// <summary>
        /// The x:Name scope of an element whose XAML was loaded with Application.LoadComponent.
        /// </summary>
        internal Dictionary<string, object> NameScope;

        public string Name { get; set; }

        public Cursor Cursor { get; set; }

        /// <summary>
        /// Looks the name up in the scope this element belongs to: its own, or its nearest
        /// ancestor's.
        /// </summary>
        public object FindName(string name)
        {
            for (UIElement e = this; e != null; e = e.Parent)
            {
                var scope = (e as FrameworkElement)?.NameScope;
                object found;
                if (scope != null)
                    return scope.TryGetValue(name, out found) ? found : null;
            }
            return null;
        }
    }
}
