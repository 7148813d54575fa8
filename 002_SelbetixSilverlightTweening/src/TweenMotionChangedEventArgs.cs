using System;

namespace Selbetix.Silverlight.Tweening
{
    /// <summary>
    /// The event data produced by the moving event of a Tween.
    /// </summary>
    /// <typeparam name="T">The property animated by the Tween.</typeparam>
    public class TweenMotionChangedEventArgs<T> : EventArgs where T : new()
    {
        /// <summary>
        /// Copies the values when the event data is built, so later frames of the tween do not
        /// change what a handler already received.
        /// </summary>
        internal TweenMotionChangedEventArgs(Tween<T> obj)
        {
            this.CurrentPosition = obj.CurrentPosition;
            this.Elapsed = obj.Elapsed;
        }

        /// <summary>
        /// The current position of the animated property.
        /// </summary>
        public T CurrentPosition { get; private set; }

        /// <summary>
        /// The time elapsed since the Tween started.
        /// </summary>
        public TimeSpan Elapsed { get; private set; }
    }
}
