// Stand-in for Silverlight's System.Net.WebClient (the framework's own is removed from the
// references by Silverlight.targets): a relative address resolves against the folder the
// application is served from, and the completion is raised later on the UI dispatcher.
using System.IO;
using System.Windows;

namespace System.Net
{
    public delegate void DownloadStringCompletedEventHandler(object sender, DownloadStringCompletedEventArgs e);

    public class DownloadStringCompletedEventArgs : EventArgs
    {
        internal DownloadStringCompletedEventArgs(string result, Exception error)
        {
            Result = result;
            Error = error;
        }

        public string Result { get; private set; }
        public Exception Error { get; private set; }
    }

    public class WebClient
    {
        public event DownloadStringCompletedEventHandler DownloadStringCompleted;

        public void DownloadStringAsync(Uri address)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                string result = null;
                Exception error = null;
                try
                {
                    result = File.ReadAllText(PluginHost.Resolve(address));
                }
                catch (IOException ex)
                {
                    error = new WebException("NotFound", ex);
                }
                if (DownloadStringCompleted != null)
                    DownloadStringCompleted(this, new DownloadStringCompletedEventArgs(result, error));
            });
        }
    }
}
