using System;
using Selbetix.Silverlight.Tweening.Easing;

namespace Selbetix.Silverlight.Tweening
{
    /// <summary>
    /// Factory class for performing motion tweening over general-purpose double properties using a specified easing function.
    /// </summary>
    public static class Tweener
    {
        /// <summary>
        /// Performs a motion tween with a TimeSpan.Zero delay period.
        /// </summary>
        /// <param name="obj">The UIElement to tween.</param>
        /// <param name="prop">The double property of the UIElement to tween.</param>
        /// <param name="func">The easing function the motion demands to.</param>
        /// <param name="start">The start number of the double property.</param>
        /// <param name="finish">The number we want the property to tween to.</param>
        /// <param name="duration">The total time the motion will take.</param>
        /// <returns>The tween.</returns>
        public static Tween<double> CreateTween(System.Windows.UIElement obj, TweenProperty prop, EasingFunc func, double start, double finish, TimeSpan duration)
        {
            // Forwards with a zero delay so that both overloads share the same argument checks and
            // registration.
            return Tweener.CreateTween(obj, prop, func, start, finish, duration, TimeSpan.Zero);
        }

        /// <summary>
        /// Performs a motion tween.
        /// </summary>
        /// <param name="obj">The UIElement to tween.</param>
        /// <param name="prop">The double property of the UIElement to tween.</param>
        /// <param name="func">The easing function the motion demands to.</param>
        /// <param name="start">The start number of the double property.</param>
        /// <param name="finish">The number we want the property to tween to.</param>
        /// <param name="duration">The total time the motion will take.</param>
        /// <param name="delay">The total time the tween must wait before doing the motion.</param>
        /// <returns>The tween.</returns>
        public static Tween<double> CreateTween(System.Windows.UIElement obj, TweenProperty prop, EasingFunc func, double start, double finish, TimeSpan duration, TimeSpan delay)
        {
            // A zero duration or delay is accepted; only negative spans are rejected, before any
            // tween is built.
            if (duration < TimeSpan.Zero) throw new ArgumentOutOfRangeException("duration");
            if (delay < TimeSpan.Zero) throw new ArgumentOutOfRangeException("delay");

            Tween<double> myTween = new UIElementTween(obj, prop, func, start, finish, duration, delay);

            // The tween is registered with Tweener<double> before it is returned, so the caller
            // gets an instance the shared clock already knows about.
            Tweener<double>.RegisterTween(myTween);

            return myTween;
        }
    }
}
