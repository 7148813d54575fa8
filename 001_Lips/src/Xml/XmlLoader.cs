/*
 * Downloads an XML document from a relative URI and hands the parsed root element, or the download
 * error, to the callback passed to the constructor. The constructor starts the asynchronous
 * download and subscribes that callback. When the WebClient completes, the handler parses the text
 * and raises the event once.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace Lips.Xml
{
    public class XmlLoaderEventArgs : EventArgs
    {
        public XElement XElement;
        public Exception Error;
    }

    public delegate void XmlLoaderEventHandler(object sender, XmlLoaderEventArgs e);

    public class XmlLoader
    {
        private event XmlLoaderEventHandler DownloadXmlComplete;
        public XmlLoader(String path, XmlLoaderEventHandler downloadXmlComplete)
        {
            WebClient wc = new WebClient();
            wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadStringCompleted);
            Uri uri = new Uri(path, UriKind.Relative);
            wc.DownloadStringAsync(uri);
            DownloadXmlComplete += new XmlLoaderEventHandler(downloadXmlComplete);
        }

        private void wc_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (DownloadXmlComplete != null)
            {
                XElement xe = null;
                // On a download error the callback gets a null XElement with Error set. A parse
                // failure throws from this handler instead of appearing in Error.
                if (e.Error == null)
                {
                    XmlReader xr = XmlReader.Create(new StringReader(e.Result));
                    xe = XElement.Load(xr);
                }

                DownloadXmlComplete(this, new XmlLoaderEventArgs() { XElement = xe, Error = e.Error });
            }
        }

    }
}
