using System;
using System.Linq;
using System.Windows;
using Selbetix.Silverlight.Tweening.Easing;
using System.Windows.Threading;

namespace Selbetix.Silverlight.Tweening
{
    /// <summary>
    /// The event data produced by the moving event of a Tween.
    /// </summary>
    /// <typeparam name="T">The property animated by the Tween.</typeparam>
    public delegate void TweenMotionChangedEventHandler<T>(object sender, TweenMotionChangedEventArgs<T> e) where T : new();

    /// <summary>
    /// Describes the basic behavior of a motion tween.
    /// </summary>
    /// <typeparam name="T">A class representing the tween rate of change.</typeparam>
    public interface ITween<T> where T : new()
    {
        /// <summary>
        /// The object being tweened.
        /// </summary>
        DependencyObject Object { get; }

        /// <summary>
        /// The start point of the parameter being tweened.
        /// </summary>
        T Start { get; }

        /// <summary>
        /// The end point of the parameter being tweened.
        /// </summary>
        T Finish { get; }

        /// <summary>
        /// The time the tween will take from start point to end point.
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// The easing function applied to the tween.
        /// </summary>
        EasingFunc EasingFunc { get; }

        /// <summary>
        /// Fires when the animation terminated.
        /// </summary>
        event EventHandler MotionFinished;
        /// <summary>
        /// Fires when the animation has just started.
        /// </summary>
        event EventHandler MotionStarted;
        /// <summary>
        /// Fires when the moved motion causes a graphical modification.
        /// </summary>
        event TweenMotionChangedEventHandler<T> MotionChanged;
    }
}
