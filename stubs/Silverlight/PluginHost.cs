// Stand-in only (no Silverlight type): what the web page and the browser plug-in give the
// application. The host program, or a test, sets where the application is served from and the
// media download rate, starts the application, pumps the UI dispatcher in real time and sends
// mouse input; page calls and played media come out through Output.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public static class PluginHost
    {
        static PluginHost()
        {
            Source = new Uri(Environment.CurrentDirectory + "/");
            Output = Console.WriteLine;
        }

        /// <summary>
        /// The folder the application is served from; relative addresses resolve against it.
        /// </summary>
        public static Uri Source { get; set; }

        /// <summary>
        /// The rate a media download is limited to; 0 leaves it unlimited.
        /// </summary>
        public static int MediaBytesPerSecond { get; set; }

        public static Action<string> Output { get; set; }

        internal static string Resolve(Uri uri)
        {
            return (uri.IsAbsoluteUri ? uri : new Uri(Source, uri)).LocalPath;
        }

        /// <summary>
        /// Raises the application's Startup with the page's initParams.
        /// </summary>
        public static void Start(Application app, IDictionary<string, string> initParams)
        {
            app.RaiseStartup(initParams);
        }

        public static void Exit(Application app)
        {
            app.RaiseExit();
        }

        public static void Run(TimeSpan duration)
        {
            var end = DateTime.Now + duration;
            Run(() => DateTime.Now >= end);
        }

        public static void Run(Func<bool> done)
        {
            Dispatcher.Ui.RunUntil(done);
        }

        /// <summary>
        /// A left click (button down, then up); false when the element can't be hit.
        /// </summary>
        public static bool Click(UIElement element)
        {
            if (!element.CanBeHit) return false;
            element.RaiseClick();
            return true;
        }

        public static bool Enter(UIElement element)
        {
            if (!element.CanBeHit) return false;
            element.RaiseEnter();
            return true;
        }

        public static bool Leave(UIElement element)
        {
            element.RaiseLeave();
            return true;
        }

        /// <summary>
        /// Moves the pointer over the element to a point given in the root visual's coordinates.
        /// </summary>
        public static bool Move(UIElement element, Point position)
        {
            if (!element.CanBeHit) return false;
            element.RaiseMove(position);
            return true;
        }
    }
}
