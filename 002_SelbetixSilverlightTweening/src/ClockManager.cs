using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace Selbetix.Silverlight.Tweening
{
    /// <summary>
    /// Registers items which have been used with Tweener. Needed to create one single DispatcherTimer instance.
    /// </summary>
    internal static class ClockManager
    {
        /// <summary>
        /// Stays null until the first registration; the timer is created then.
        /// </summary>
        static List<ClockTicker> tickHandlerList = null;

        /// <summary>
        /// 20 ms gives at most about 50 updates a second to all tweens.
        /// </summary>
        static readonly TimeSpan tickInterval = TimeSpan.FromMilliseconds(20);
        static DispatcherTimer timer = null;

        static void InitTimer()
        {
            if (timer != null)
                timer.Stop();
            timer = new DispatcherTimer();
            timer.Interval = tickInterval;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        internal static void timer_Tick(object sender, EventArgs e)
        {
            // The timer stops itself once nothing is registered; the next registration creates a
            // new one.
            if (tickHandlerList == null || tickHandlerList.Count == 0)
            {
                timer.Stop();
                return;
            }
            // thread-safe...
            lock (tickHandlerList)
                tickHandlerList.ToList().ForEach(item => item.HandleTick());
        }

        internal static void RegisterClockTicker(ClockTicker item)
        {
            // An empty list is replaced and a new timer started; the old one is stopped first, as
            // timer_Tick may not have stopped it yet.
            if (tickHandlerList == null || tickHandlerList.Count == 0)
            {
                tickHandlerList = new List<ClockTicker>();
                InitTimer();
            }
            // thread-safe!
            lock (tickHandlerList)
                tickHandlerList.Add(item);
        }

        internal static void UnregisterClockTicker(ClockTicker item)
        {
            // thread-safe!
            lock (tickHandlerList)
                tickHandlerList.Remove(item);
        }

        internal static bool ExistsClockTicker(ClockTicker item)
        {
            var e = false;
            // thread-safe!
            lock (tickHandlerList)
                e = tickHandlerList.Contains(item);
            return e;
        }
    }
}
