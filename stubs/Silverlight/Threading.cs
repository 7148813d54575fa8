// Stand-in for Silverlight's System.Windows.Threading: the one UI Dispatcher and DispatcherTimer.
// The plug-in's message loop is PluginHost.Run, which the host and the tests pump in real time.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        internal static readonly Dispatcher Ui = new Dispatcher();

        private readonly Queue<Action> queue = new Queue<Action>();
        internal readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();

        private Dispatcher()
        {
        }

        /// <summary>
        /// Queues an action for the UI thread; safe to call from any thread.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (queue)
                queue.Enqueue(a);
        }

        internal void RunUntil(Func<bool> done)
        {
            while (!done())
            {
                Action[] batch;
                lock (queue)
                {
                    batch = queue.ToArray();
                    queue.Clear();
                }
                foreach (var action in batch)
                    Invoke(action);

                var now = DateTime.Now;
                foreach (var timer in Timers.ToList())
                {
                    if (timer.IsEnabled && now >= timer.Due)
                    {
                        timer.Due = now + timer.Interval;
                        Invoke(timer.RaiseTick);
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// An exception from a queued action or a tick goes to Application.UnhandledException;
        /// left unhandled there, it ends the run.
        /// </summary>
        private static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (!Application.RaiseUnhandledException(ex))
                    throw;
            }
        }
    }

    public class DispatcherTimer
    {
        internal DateTime Due;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled { get; private set; }

        public event EventHandler Tick;

        public void Start()
        {
            Due = DateTime.Now + Interval;
            if (!IsEnabled)
            {
                IsEnabled = true;
                Dispatcher.Ui.Timers.Add(this);
            }
        }

        public void Stop()
        {
            IsEnabled = false;
            Dispatcher.Ui.Timers.Remove(this);
        }

        internal void RaiseTick()
        {
            if (Tick != null)
                Tick(this, EventArgs.Empty);
        }
    }
}
