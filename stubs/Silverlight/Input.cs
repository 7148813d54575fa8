// Stand-in for Silverlight's System.Windows.Input: cursors and the mouse events' arguments.
using System.Windows.Controls;

namespace System.Windows.Input
{
    public sealed class Cursor
    {
    }

    public static class Cursors
    {
        private static readonly Cursor hand = new Cursor();
        private static readonly Cursor none = new Cursor();

        public static Cursor Hand { get { return hand; } }
        public static Cursor None { get { return none; } }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseEventArgs : RoutedEventArgs
    {
        private readonly Point position;

        internal MouseEventArgs(Point position)
        {
            this.position = position;
        }

        /// <summary>
        /// The pointer is given in the root visual's coordinates; the position relative to an
        /// element takes off the Canvas offsets of it and its ancestors.
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            var p = position;
            for (var e = relativeTo; e != null; e = e.Parent)
            {
                p.X -= (double)e.GetValue(Canvas.LeftProperty);
                p.Y -= (double)e.GetValue(Canvas.TopProperty);
            }
            return p;
        }
    }

    public sealed class MouseButtonEventArgs : MouseEventArgs
    {
        internal MouseButtonEventArgs(Point position)
            : base(position)
        {
        }
    }
}
