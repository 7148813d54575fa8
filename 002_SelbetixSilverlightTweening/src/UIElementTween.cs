/*
 * Tweens one double of a UIElement by writing a field of a transform in the element's
 * RenderTransform group, rather than a dependency property. The constructor makes sure
 * RenderTransform is a TransformGroup, then picks or adds a transform of the kind the
 * TweenProperty needs. The CurrentPosition getter and setter map that property to the matching
 * field of the transform. Tween<double>.HandleTick computes each value and assigns it to
 * CurrentPosition, whose setter applies it, forces Finish once the duration is over and raises the
 * motion events.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Selbetix.Silverlight.Extensions;
using Selbetix.Silverlight.Tweening.Easing;

namespace Selbetix.Silverlight.Tweening
{
    /// <summary>
    /// Tweens one double value of a UIElement through a transform of the element's RenderTransform,
    /// added by the first tween that needs its kind.
    /// </summary>
    public sealed class UIElementTween : Tween<Double>
    {
        internal UIElementTween(UIElement obj, TweenProperty prop, EasingFunc func, Double start, Double finish, TimeSpan duration, TimeSpan delay)
            : base(obj, func, start, finish, duration, delay)
        {
            // _Property must be set before InitializeTransform, because its switch reads it to
            // choose the transform kind.
            _Property = prop;
            InitializeTransform();
        }

        Transform specificTransform;

        void InitializeTransform()
        {
            // A null RenderTransform is replaced by an empty group.
            if (Element.RenderTransform == null)
                Element.RenderTransform = new TransformGroup();
            // An existing single transform is wrapped in a group so it keeps applying while the
            // tween's transform, if of another kind, is appended after it.
            if (!(Element.RenderTransform is TransformGroup))
            {
                var t = Element.RenderTransform;
                var g = new TransformGroup();
                g.Children.Add(t);
                Element.RenderTransform = g;
            }
            // Both offsets map to a TranslateTransform, both skew angles to a SkewTransform and
            // all three scale properties to a ScaleTransform. With the reuse below, an OffsetX and
            // an OffsetY tween on one element share a single TranslateTransform, and each writes
            // its own coordinate.
            switch (_Property)
            {
                case TweenProperty.OffsetX:
                case TweenProperty.OffsetY:
                    specificTransform = new TranslateTransform();
                    break;
                case TweenProperty.Angle:
                    specificTransform = new RotateTransform();
                    break;
                case TweenProperty.AngleX:
                case TweenProperty.AngleY:
                    specificTransform = new SkewTransform();
                    break;
                case TweenProperty.ScaleX:
                case TweenProperty.ScaleY:
                case TweenProperty.Scale:
                    specificTransform = new ScaleTransform();
                    break;
            }
            // A transform of the same kind already in the group is reused, so a later tween goes
            // on from the value an earlier one left.
            var children = ((TransformGroup)Element.RenderTransform).Children;
            var existing = children.FirstOrDefault(c => c.GetType() == specificTransform.GetType());
            if (existing != null)
                specificTransform = existing;
            else
                children.Add(specificTransform);
        }

        /// <summary>
        /// The cast holds because the constructor only accepts a UIElement.
        /// </summary>
        UIElement Element { get { return (UIElement)this.Object; } }
        TweenProperty _Property;

        /// <summary>
        /// Set once and never reset, so MotionStarted is raised on the first write only, and not
        /// again when a Yoyo rewind restarts the motion.
        /// </summary>
        private bool motionStarted = false;

        /// <summary>
        /// Gets or set the current position.
        /// </summary>
        protected internal override double CurrentPosition
        {
            get
            {
                // Scale reads ScaleX, because the setter writes the same value to both axes; any
                // other property yields NaN.
                switch (_Property)
                {
                    case TweenProperty.OffsetX:
                        return ((TranslateTransform)specificTransform).X;
                    case TweenProperty.OffsetY:
                        return ((TranslateTransform)specificTransform).Y;
                    case TweenProperty.Angle:
                        return ((RotateTransform)specificTransform).Angle;
                    case TweenProperty.AngleX:
                        return ((SkewTransform)specificTransform).AngleX;
                    case TweenProperty.AngleY:
                        return ((SkewTransform)specificTransform).AngleY;
                    case TweenProperty.Scale:
                    case TweenProperty.ScaleX:
                        return ((ScaleTransform)specificTransform).ScaleX;
                    case TweenProperty.ScaleY:
                        return ((ScaleTransform)specificTransform).ScaleY;
                    default:
                        return Double.NaN;
                }
            }
            set
            {
                if (!motionStarted)
                {
                    motionStarted = true;
                    this.OnMotionStarted(EventArgs.Empty);
                }
                var now = DateTime.Now;
                // Once the duration has passed, the written value is forced to Finish. With
                // ClockStart at 0 s and a 1 s duration, a tick at 1.02 s writes Finish exactly
                // rather than a value computed past the end.
                if (now.Subtract(Duration) >= ClockStart)
                    value = this.Finish;
                // Only a changed value is written, so ticks that leave the position as it was
                // raise no MotionChanged.
                if (value != CurrentPosition)
                {
                    switch (_Property)
                    {
                        case TweenProperty.OffsetX:
                            ((TranslateTransform)specificTransform).X = value;
                            break;
                        case TweenProperty.OffsetY:
                            ((TranslateTransform)specificTransform).Y = value;
                            break;
                        case TweenProperty.Angle:
                            var rt = ((RotateTransform)specificTransform);
                            rt.Angle = value;
                            // Rotation, skew and scale pivot about the middle of the rendered
                            // element. The centre is recomputed on every write, so it follows size
                            // changes; a 200 by 100 element gets the centre (100, 50).
                            rt.CenterX = Element.RenderSize.Width / 2;
                            rt.CenterY = Element.RenderSize.Height / 2;
                            break;
                        case TweenProperty.AngleX:
                            var stx = ((SkewTransform)specificTransform);
                            stx.AngleX = value;
                            stx.CenterX = Element.RenderSize.Width / 2;
                            stx.CenterY = Element.RenderSize.Height / 2;
                            break;
                        case TweenProperty.AngleY:
                            var sty = ((SkewTransform)specificTransform);
                            sty.AngleY = value;
                            sty.CenterX = Element.RenderSize.Width / 2;
                            sty.CenterY = Element.RenderSize.Height / 2;
                            break;
                        case TweenProperty.Scale:
                            var sta = ((ScaleTransform)specificTransform);
                            // Scale writes one value to both axes, keeping the proportions.
                            sta.ScaleX = sta.ScaleY = value;
                            sta.CenterX = Element.RenderSize.Width / 2;
                            sta.CenterY = Element.RenderSize.Height / 2;
                            break;
                        case TweenProperty.ScaleX:
                            var sx = ((ScaleTransform)specificTransform);
                            sx.ScaleX = value;
                            sx.CenterX = Element.RenderSize.Width / 2;
                            sx.CenterY = Element.RenderSize.Height / 2;
                            break;
                        case TweenProperty.ScaleY:
                            var sy = ((ScaleTransform)specificTransform);
                            sy.ScaleY = value;
                            sy.CenterX = Element.RenderSize.Width / 2;
                            sy.CenterY = Element.RenderSize.Height / 2;
                            break;
                    }
                    base.OnMotionChanged(new TweenMotionChangedEventArgs<double>(this));
                }
                // Finishing comes after the write, so a Yoyo rewind, which takes CurrentPosition
                // as its new Start, begins exactly from Finish.
                if (now.Subtract(Duration) >= ClockStart)
                    OnMotionFinished(EventArgs.Empty);
            }
        }
    }
}
