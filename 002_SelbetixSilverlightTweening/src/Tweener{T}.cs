using System;
using System.Linq;
using System.Windows;
using Selbetix.Silverlight.Tweening.Easing;

namespace Selbetix.Silverlight.Tweening
{
    /// <summary>
    /// Defines a factory class for tweened standard properties of the .NET framework.
    /// </summary>
    public static class Tweener<T> where T : new()
    {
        #region CreateTween methods

        /// <summary>
        /// Creates a standard tween that starts without delay.
        /// </summary>
        public static Tween<T> CreateTween(DependencyObject obj, DependencyProperty prop, EasingFunc func, T start, T finish, TimeSpan duration)
        {
            return CreateTween(obj, prop, func, start, finish, duration, TimeSpan.Zero);
        }
        /// <summary>
        /// Creates a standard tween with specified timings.
        /// </summary>
        public static Tween<T> CreateTween(DependencyObject obj, DependencyProperty prop, EasingFunc func, T start, T finish, TimeSpan duration, TimeSpan delay)
        {
            // Zero duration and delay are accepted; only negative spans are rejected.
            if (duration < TimeSpan.Zero) throw new ArgumentOutOfRangeException("duration");
            if (delay < TimeSpan.Zero) throw new ArgumentOutOfRangeException("delay");

            Tween<T> tween = new DependencyObjectTween<T>(obj, prop, func, start, finish, duration, delay);
            // Registration starts the shared timer if it is not running, so the tween begins
            // moving at once after the delay.
            RegisterTween(tween);
            return tween;
        }

        #endregion

        #region Tween control methods

        /// <summary>
        /// Stops motion. Tweening is no more possible for this instance.
        /// </summary>
        /// <param name="tween">The tween to stop.</param>
        public static void RemoveTween(Tween<T> tween)
        {
            if (tween != null && ClockManager.ExistsClockTicker(tween))
                ClockManager.UnregisterClockTicker(tween);
        }

        internal static void RegisterTween(Tween<T> tween)
        {
            ClockManager.RegisterClockTicker(tween);
        }

        /// <summary>
        /// Stops the tween.
        /// </summary>
        public static void Stop(Tween<T> tween)
        {
            Stop(tween, false);
        }

        /// <summary>
        /// Stops the tween according to Dispose option.
        /// </summary>
        /// <param name="dispose">If true, removes the motion from this instance.</param>
        public static void Stop(Tween<T> tween, bool dispose)
        {
            // A stopped tween stays registered unless dispose is true, so Resume can restart it.
            tween.Status = ClockStatus.Stopped;
            if (dispose)
                ClockManager.UnregisterClockTicker(tween);
        }

        /// <summary>
        /// Pauses the tween.
        /// </summary>
        public static void Pause(Tween<T> tween)
        {
            tween.Status = ClockStatus.Paused;
        }

        /// <summary>
        /// Rewinds the tween to the start value.
        /// </summary>
        public static void Rewind(Tween<T> tween, TimeSpan duration)
        {
            tween.Status = ClockStatus.Playing;
            // Finish becomes the old Start and Start becomes the value now shown, so a rewind
            // midway returns from where the motion is rather than jumping.
            tween.Finish = tween.Start;
            tween.Start = tween.CurrentPosition;
            tween.Duration = duration;
            // The clock restarts with no delay.
            tween.ClockStart = DateTime.Now;
        }

        /// <summary>
        /// Resumes the tween.
        /// </summary>
        public static void Resume(Tween<T> tween)
        {
            switch (tween.Status)
            {
                case ClockStatus.Paused:
                    // Shifting ClockStart back by the elapsed time continues from where the pause
                    // happened. Example: paused after 0.4 s, the next tick computes t = 0.4 s
                    // again.
                    tween.ClockStart = DateTime.Now.Subtract(tween.Elapsed);
                    tween.Status = ClockStatus.Playing;
                    break;
                case ClockStatus.Stopped:
                    // A stopped tween restarts from t = 0 with its current Start and Finish.
                    tween.ClockStart = DateTime.Now;
                    tween.Status = ClockStatus.Playing;
                    break;
            }
        }
        #endregion
    }
}
