// Stand-in for Silverlight's System.Windows.Media and System.Windows.Media.Imaging: colours,
// brushes, the render transforms and bitmap sources. Nothing is drawn; the values are kept.
using System.Collections.ObjectModel;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    /// <summary>
    /// The named colours that the project's XAML uses.
    /// </summary>
    public static class Colors
    {
        public static Color Blue { get { return Color.FromArgb(255, 0, 0, 255); } }
        public static Color Green { get { return Color.FromArgb(255, 0, 128, 0); } }
        public static Color Purple { get { return Color.FromArgb(255, 128, 0, 128); } }
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Yellow { get { return Color.FromArgb(255, 255, 255, 0); } }
    }

    public abstract class Brush : DependencyObject
    {
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        /// <summary>
        /// Color can only be given through the constructor in this stub, while Silverlight's
        /// SolidColorBrush.Color is a dependency property with a public setter and the class also
        /// has a parameterless constructor.
        /// </summary>
        public Color Color { get; private set; }
    }

    public abstract class ImageSource : DependencyObject
    {
    }

    public abstract class Transform : DependencyObject
    {
    }

    public sealed class TransformCollection : Collection<Transform>
    {
    }

    public sealed class TransformGroup : Transform
    {
        public TransformGroup()
        {
            Children = new TransformCollection();
        }

        public TransformCollection Children { get; private set; }
    }

    public sealed class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public sealed class RotateTransform : Transform
    {
        public double Angle { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public sealed class SkewTransform : Transform
    {
        public double AngleX { get; set; }
        public double AngleY { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public sealed class ScaleTransform : Transform
    {
        public ScaleTransform()
        {
            ScaleX = ScaleY = 1;
        }

        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    public sealed class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}
