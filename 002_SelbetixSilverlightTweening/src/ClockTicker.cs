using System;
using System.Windows.Threading;


namespace Selbetix.Silverlight.Tweening
{
    /// <summary>
    /// Ticker based on DispatcherTimer.
    /// </summary>
    public abstract class ClockTicker : IClockTicker
    {
        /// <summary>
        /// Called on every tick of the shared DispatcherTimer for each registered ticker.
        /// </summary>
        protected internal abstract void HandleTick();

        /// <summary>
        /// Gets the status of the motion.
        /// </summary>
        public ClockStatus Status { get; internal set; }

        /// <summary>
        /// Gets the elapsed time between start and now.
        /// </summary>
        public TimeSpan Elapsed { get; internal set; }

        /// <summary>
        /// Gets or sets the behavior for ticker at finished state.
        /// </summary>
        public ClockFinishedBehavior FinishedBehavior { get; set; }
    }
}
