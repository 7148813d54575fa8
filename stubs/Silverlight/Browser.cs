// Stand-in for Silverlight's System.Windows.Browser: the hosting web page. Each call the
// application makes on the page's window is reported through PluginHost.Output.
using System.Linq;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlWindow window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get { return window; }
        }
    }

    public sealed class HtmlWindow
    {
        internal HtmlWindow()
        {
        }

        public object Eval(string code)
        {
            return Report("Eval", code);
        }

        public object Invoke(string name, params object[] args)
        {
            return Report(name, args);
        }

        public object CreateInstance(string typeName, params object[] args)
        {
            return Report("CreateInstance", new object[] { typeName }.Concat(args).ToArray());
        }

        private static object Report(string call, params object[] args)
        {
            PluginHost.Output("page: " + call + "(" + string.Join(", ", args) + ")");
            return null;
        }
    }
}
