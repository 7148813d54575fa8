using System;

namespace Selbetix.Silverlight.Tweening
{
    /// <summary>
    /// Status of the Tween and other clock tickers bound to the Tweener.
    /// </summary>
    public enum ClockStatus
    {
        /// <summary>
        /// The clock ticker is playing.
        /// </summary>
        Playing,
        /// <summary>
        /// The clock ticker is stopped.
        /// </summary>
        Stopped,
        /// <summary>
        /// The clock ticker is paused.
        /// </summary>
        Paused,
        /// <summary>
        /// The clock ticker is finished.
        /// </summary>
        Finished
    }

    /// <summary>
    /// What should clock ticker do after the action.
    /// </summary>
    public enum ClockFinishedBehavior
    {
        /// <summary>
        /// Just finish.
        /// </summary>
        None,
        /// <summary>
        /// Do the exact same action in reverse way.
        /// </summary>
        Yoyo
    }

    /// <summary>
    /// Provides a general interface for an object ticking over time that could be played, stopped or paused and is aware of his status.
    /// </summary>
    public interface IClockTicker
    {
        /// <summary>
        /// The current status of the clock ticker.
        /// </summary>
        ClockStatus Status { get; }

        /// <summary>
        /// The time that has elapsed since the tween started.
        /// </summary>
        TimeSpan Elapsed { get; }

        /// <summary>
        /// What should clock ticker do after the action.
        /// </summary>
        ClockFinishedBehavior FinishedBehavior { get; set; }   
    }
}
