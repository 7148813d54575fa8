// Stand-in for the web page that hosts Lips through the Silverlight plug-in. It serves the site
// folder as the application's source, passes the key=value arguments as initParams, creates
// Lips.App and raises Startup, then pumps the UI dispatcher in real time until "quit" or the end
// of standard input. Typed commands stand in for the mouse; page calls and played media are
// printed as they happen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LipsHost
{
    static class Program
    {
        const string Usage = "commands: click PATH, enter PATH, leave PATH, move PATH X Y, wait SECONDS, show, quit";

        static volatile bool done;

        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: LipsHost SITE_FOLDER [--kbps N] [key=value ...]");
                return 2;
            }
            var clock = Stopwatch.StartNew();
            PluginHost.Output = line => Console.WriteLine("[{0,6:0.00}] {1}", clock.Elapsed.TotalSeconds, line);
            PluginHost.Source = new Uri(Path.GetFullPath(args[0]) + "/");
            var initParams = new Dictionary<string, string>();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--kbps")
                    PluginHost.MediaBytesPerSecond = int.Parse(args[++i]) * 1000 / 8;
                else
                    initParams[args[i].Split('=')[0]] = args[i].Substring(args[i].IndexOf('=') + 1);
            }

            var app = new Lips.App();
            Deployment.Current.Dispatcher.BeginInvoke(() => PluginHost.Start(app, initParams));
            new Thread(() => ReadCommands(app)) { IsBackground = true }.Start();
            PluginHost.Run(() => done);
            PluginHost.Exit(app);
            return 0;
        }

        /// <summary>
        /// Each command runs on the UI dispatcher, and the next is read once it is done; "wait"
        /// lets the application run on meanwhile.
        /// </summary>
        static void ReadCommands(Application app)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                PluginHost.Output("> " + string.Join(" ", words));
                if (words[0] == "quit") break;
                if (words[0] == "wait" && words.Length == 2)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1], CultureInfo.InvariantCulture)));
                    continue;
                }
                var finished = new ManualResetEventSlim();
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    try { Execute(app, words); }
                    finally { finished.Set(); }
                });
                finished.Wait();
            }
            done = true;
        }

        static void Execute(Application app, string[] words)
        {
            if (words[0] == "show" && words.Length == 1)
            {
                Show(app.RootVisual, 0);
                return;
            }
            double x = 0, y = 0;
            bool move = words[0] == "move" && words.Length == 4
                && double.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && double.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
            if (!move && (words.Length != 2 || (words[0] != "click" && words[0] != "enter" && words[0] != "leave")))
            {
                PluginHost.Output(Usage);
                return;
            }
            object found = app.RootVisual;
            foreach (var name in words[1].Split('.'))
                found = found is FrameworkElement ? ((FrameworkElement)found).FindName(name) : null;
            var element = found as UIElement;
            if (element == null)
            {
                PluginHost.Output(words[1] + ": no such element");
                return;
            }
            bool hit = move ? PluginHost.Move(element, new Point(x, y))
                : words[0] == "click" ? PluginHost.Click(element)
                : words[0] == "enter" ? PluginHost.Enter(element)
                : PluginHost.Leave(element);
            if (!hit) PluginHost.Output(words[1] + ": can't be hit, it or a parent is collapsed or not hit-testable");
        }

        /// <summary>
        /// Prints the visible element tree: type, name, opacity, Canvas position, scale, text,
        /// image source, and a media element's source, state, position and download progress.
        /// </summary>
        static void Show(UIElement e, int depth)
        {
            if (e == null || e.Visibility != Visibility.Visible) return;
            var line = new StringBuilder(new string(' ', depth * 2) + e.GetType().Name);
            var name = ((FrameworkElement)e).Name;
            if (!string.IsNullOrEmpty(name)) line.Append(' ').Append(name);
            if (e.Opacity != 1) line.AppendFormat(CultureInfo.InvariantCulture, " opacity={0:0.00}", e.Opacity);
            double left = (double)e.GetValue(Canvas.LeftProperty), top = (double)e.GetValue(Canvas.TopProperty);
            if (left != 0 || top != 0) line.AppendFormat(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#})", left, top);
            var scale = e.RenderTransform as ScaleTransform;
            if (scale != null) line.AppendFormat(CultureInfo.InvariantCulture, " scaleX={0:0.00}", scale.ScaleX);
            var text = e as TextBlock;
            if (text != null) line.Append(" \"").Append(text.Text).Append('"');
            var image = e as Image;
            if (image != null && image.Source is BitmapImage) line.Append(' ').Append(((BitmapImage)image.Source).UriSource.OriginalString);
            var media = e as MediaElement;
            if (media != null && media.Source != null)
                line.AppendFormat(CultureInfo.InvariantCulture, " {0} {1} {2:0.0}s loaded={3:0}%", media.Source.OriginalString,
                    media.CurrentState, media.Position.TotalSeconds, media.DownloadProgress * 100);
            PluginHost.Output(line.ToString());

            if (e is UserControl) Show(((UserControl)e).Content, depth + 1);
            if (e is Panel)
                foreach (var child in ((Panel)e).Children)
                    Show(child, depth + 1);
        }
    }
}
