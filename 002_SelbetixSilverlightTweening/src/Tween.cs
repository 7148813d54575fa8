/*
 * Holds the timing and easing logic shared by tweens of type T and turns each timer tick into a
 * new value. ClockManager calls HandleTick on every registered ticker. HandleTick computes the
 * elapsed time since ClockStart, runs the easing function per component and passes the result to
 * the abstract CurrentPosition setter of a subclass. That setter writes the target and calls
 * OnMotionStarted, OnMotionChanged and OnMotionFinished. Status, ClockStart, Start, Finish and
 * Duration are also changed by Tweener<T> to pause, resume, stop or rewind the tween.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Selbetix.Silverlight.Extensions;
using Selbetix.Silverlight.Tweening.Easing;

namespace Selbetix.Silverlight.Tweening
{
    public abstract class Tween<T> : ClockTicker, ITween<T> where T : new()
    {
        internal Tween(DependencyObject obj, EasingFunc func, T start, T finish, TimeSpan duration, TimeSpan delay)
            : base()
        {
            this.Object = obj;
            this.Duration = duration;
            this.Finish = finish;
            this.Start = start;
            this.EasingFunc = func;
            // ClockStart is the moment motion begins, so a delay moves it into the future and
            // HandleTick does nothing until it is reached.
            ClockStart = DateTime.Now.Add(delay);
        }

        internal DateTime ClockStart { get; set; }

        /// <summary>
        /// Gets the DependencyObject to which this Tween is attached.
        /// </summary>
        public DependencyObject Object { get; private set; }
        /// <summary>
        /// Defines the starting point for tween.
        /// </summary>
        public T Start { get; internal set; }
        /// <summary>
        /// Defines the motion end.
        /// </summary>
        public T Finish { get; internal set; }
        /// <summary>
        /// Gets duration.
        /// </summary>
        public TimeSpan Duration { get; internal set; }
        /// <summary>
        /// Gets the easing function used by this instance.
        /// </summary>
        public EasingFunc EasingFunc { get; private set; }

        protected internal override void HandleTick()
        {
            DateTime now = DateTime.Now;
            // Ticks before ClockStart, or in any status other than Playing, leave the value
            // untouched; Pause and Stop in Tweener<T> work only through this check.
            var ticking = now >= ClockStart && Status == ClockStatus.Playing;
            if (ticking)
            {
                Elapsed = now.Subtract(ClockStart);
                // Easing functions take (t, b, c, d): elapsed seconds, start value, total change
                // and duration in seconds. With Linear, start 10, finish 30, d 2 and t 0.5 give 20
                // * 0.5 / 2 + 10 = 15.
                double t = now.Subtract(ClockStart).TotalSeconds;
                var d = Duration.TotalSeconds;
                // A default instance of T is built only to test its runtime type, so T needs a
                // parameterless constructor.
                var sample = new T();
                if (sample is Color)
                {
                    Color start = (Color)Convert.ChangeType(Start, typeof(Color), null),
                        end = (Color)Convert.ChangeType(Finish, typeof(Color), null),
                        current = new Color();

                    // Each channel is eased on its own from its start to its end value, then
                    // limited with SetInRange(0, 255) before the byte cast, since a byte cannot
                    // hold a value outside that range.
                    current.A = (byte)EasingFunc(t, start.A, end.A - start.A, d).SetInRange(0, 255);
                    current.R = (byte)EasingFunc(t, start.R, end.R - start.R, d).SetInRange(0, 255);
                    current.G = (byte)EasingFunc(t, start.G, end.G - start.G, d).SetInRange(0, 255);
                    current.B = (byte)EasingFunc(t, start.B, end.B - start.B, d).SetInRange(0, 255);
                    CurrentPosition = (T)Convert.ChangeType(current, typeof(T), null);
                }
                else if (sample is Point)
                {
                    var start = (Point)Convert.ChangeType(Start, typeof(Point), null);
                    var end = (Point)Convert.ChangeType(Finish, typeof(Point), null);
                    var curr = new Point();
                    curr.X = EasingFunc(t, start.X, end.X - start.X, d);
                    curr.Y = EasingFunc(t, start.Y, end.Y - start.Y, d);
                    CurrentPosition = (T)Convert.ChangeType(curr, typeof(T), null);
                }
                else if (sample is Int32 || sample is Double || sample is Single)
                {
                    // Int32, Double and Single are all eased as double and converted back to T by
                    // Convert.ChangeType, so an Int32 tween gets the eased value rounded.
                    var start = Convert.ToDouble(Start);
                    var end = Convert.ToDouble(Finish) - Convert.ToDouble(Start);
                    var curr = EasingFunc(t, start, end, d);
                    CurrentPosition = (T)Convert.ChangeType(curr, typeof(T), null);
                }
                else
                    throw new Exception(string.Format("Tweener doesn't support properties of type {0}.", sample));
            }
        }

        #region Events

        private TweenMotionChangedEventHandler<T> _motionChanged;
        private EventHandler _motionFinished;
        private EventHandler _motionStarted;

        /// <summary>
        /// Raised when property is changed.
        /// </summary>
        public event TweenMotionChangedEventHandler<T> MotionChanged
        {
            add { _motionChanged += value; }
            remove { _motionChanged -= value; }
        }
        /// <summary>
        /// Raised when motion is finished.
        /// </summary>
        public event EventHandler MotionFinished
        {
            add { _motionFinished += value; }
            remove { _motionFinished -= value; }
        }
        /// <summary>
        /// Raised when motion has started.
        /// </summary>
        public event EventHandler MotionStarted
        {
            add { _motionStarted += value; }
            remove { _motionStarted -= value; }
        }

        protected internal virtual void OnMotionStarted(EventArgs e)
        {
            if (_motionStarted != null)
                _motionStarted(this, e);
        }

        protected internal virtual void OnMotionChanged(TweenMotionChangedEventArgs<T> e)
        {
            if (_motionChanged != null)
                _motionChanged(this, e);
        }

        /// <summary>
        /// Raises the motion finished event when tween has finished to handle
        /// </summary>
        /// <param name="e">EventArgs containing event's informations.</param>
        protected internal virtual void OnMotionFinished(EventArgs e)
        {
            // With None the tween is marked Finished and removed from ClockManager, so it gets no
            // more ticks. With Yoyo it is rewound to run back to its old start over the same
            // duration. Any other behaviour leaves the status as it is, and only the event is
            // raised.
            switch (FinishedBehavior)
            {
                case ClockFinishedBehavior.None:
                    Status = ClockStatus.Finished;
                    ClockManager.UnregisterClockTicker(this);
                    break;
                case ClockFinishedBehavior.Yoyo:
                    Tweener<T>.Rewind(this, this.Duration);
                    break;
            }
            // The event is raised after the behaviour is applied, so handlers already see the
            // Finished status or the swapped Start and Finish.
            if (_motionFinished != null)
                _motionFinished(this, e);
        }
        #endregion


        #region Position invariant access

        /// <summary>
        /// HandleTick raises no events itself; the setters that override this raise MotionStarted,
        /// MotionChanged and MotionFinished.
        /// </summary>
        protected internal abstract T CurrentPosition { get; set; }

        #endregion
    }
}
