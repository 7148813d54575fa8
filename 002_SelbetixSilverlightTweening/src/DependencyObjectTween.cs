using System;
using System.Windows;
using System.Windows.Threading;
using Selbetix.Silverlight.Extensions;
using Selbetix.Silverlight.Tweening.Easing;

namespace Selbetix.Silverlight.Tweening
{
    /// <summary>
    /// Tweens any dependency property whose value type matches T.
    /// </summary>
    public sealed class DependencyObjectTween<T> : Tween<T> where T : new()
    {
        internal DependencyObjectTween(DependencyObject obj, DependencyProperty prop, EasingFunc func, T start, T finish, TimeSpan duration, TimeSpan delay)
            : base(obj, func, start, finish, duration, delay)
        {
            _Property = prop;
        }

        DependencyProperty _Property;

        private bool motionStarted = false;

        /// <summary>
        /// Gets or set the current position.
        /// </summary>
        protected internal override T CurrentPosition
        {
            get
            {
                // The value is read back from the property, so it also reflects changes made by
                // other code.
                return (T)Object.GetValue(_Property);
            }
            set
            {
                // MotionStarted fires on the first write, that is the first tick after the delay.
                if (!motionStarted)
                {
                    motionStarted = true;
                    this.OnMotionStarted(EventArgs.Empty);
                }
                var now = DateTime.Now;
                // Once the duration has passed, the value is forced to Finish.
                if (now.Subtract(Duration) >= ClockStart)
                    value = this.Finish;
                // Writing and MotionChanged are skipped when the value is unchanged.
                if (!Equals(value, CurrentPosition))
                {
                    Object.SetValue(_Property, value);
                    base.OnMotionChanged(new TweenMotionChangedEventArgs<T>(this));
                }
                if (now.Subtract(Duration) >= ClockStart)
                    OnMotionFinished(EventArgs.Empty);
            }
        }
    }
}
