// Stand-in for Silverlight's System.Windows.Controls.MediaElement. Setting Source "downloads" the
// file from the application's folder, at the rate PluginHost sets, and reports DownloadProgress
// from the bytes read. The media are WAV files: NaturalDuration comes from the header, and
// Play/Pause/Stop/Position run a playback clock in real time. Nothing is decoded or heard: a play
// is reported through PluginHost.Output.
using System.IO;
using System.Text;
using System.Windows.Threading;

namespace System.Windows.Controls
{
    public enum MediaElementState
    {
        Closed,
        Opening,
        Playing,
        Paused,
        Stopped
    }

    public sealed class MediaElement : FrameworkElement
    {
        public static readonly DependencyProperty VolumeProperty =
            DependencyProperty.Register("Volume", typeof(double), typeof(MediaElement), new PropertyMetadata(0.5));

        private readonly DispatcherTimer clock = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(20) };
        private Uri source;
        private Stream download;
        private byte[] data;
        private int read;
        private DateTime downloadStart;
        private TimeSpan position;
        private DateTime playStart;
        private bool playWhenOpened;

        public MediaElement()
        {
            AutoPlay = true;
            clock.Tick += clock_Tick;
        }

        /// <summary>
        /// MediaEnded is the only event this stub raises; Silverlight's MediaElement also raises
        /// MediaOpened, MediaFailed, CurrentStateChanged and DownloadProgressChanged, which are not
        /// declared here.
        /// </summary>
        public event RoutedEventHandler MediaEnded;

        public bool AutoPlay { get; set; }

        public double Volume
        {
            get { return (double)GetValue(VolumeProperty); }
            set { SetValue(VolumeProperty, value); }
        }

        public double DownloadProgress { get; private set; }

        public Duration NaturalDuration { get; private set; }

        public MediaElementState CurrentState { get; private set; }

        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                // A file that can't be opened throws from this setter in the stub, whereas
                // Silverlight reports a failed source through MediaFailed.
                download = File.OpenRead(PluginHost.Resolve(value));
                data = new byte[download.Length];
                read = 0;
                downloadStart = DateTime.Now;
                DownloadProgress = 0;
                CurrentState = MediaElementState.Opening;
                clock.Start();
            }
        }

        public TimeSpan Position
        {
            get
            {
                if (CurrentState != MediaElementState.Playing) return position;
                var now = position + (DateTime.Now - playStart);
                return now < NaturalDuration.TimeSpan ? now : NaturalDuration.TimeSpan;
            }
            set
            {
                position = value;
                playStart = DateTime.Now;
            }
        }

        private bool Opened
        {
            get { return data != null && download == null; }
        }

        /// <summary>
        /// A play asked for before the media has opened starts when it opens.
        /// </summary>
        public void Play()
        {
            if (!Opened)
            {
                playWhenOpened = true;
            }
            else if (CurrentState != MediaElementState.Playing)
            {
                playStart = DateTime.Now;
                CurrentState = MediaElementState.Playing;
                clock.Start();
                PluginHost.Output("media: play " + source.OriginalString + " from " + position.TotalSeconds.ToString("0.0") + " s");
            }
        }

        public void Pause()
        {
            playWhenOpened = false;
            if (Opened)
            {
                position = Position;
                CurrentState = MediaElementState.Paused;
            }
        }

        public void Stop()
        {
            playWhenOpened = false;
            position = TimeSpan.Zero;
            if (Opened) CurrentState = MediaElementState.Stopped;
        }

        private void clock_Tick(object sender, EventArgs e)
        {
            if (download != null)
            {
                var allowed = PluginHost.MediaBytesPerSecond > 0
                    ? (int)Math.Min(data.Length, PluginHost.MediaBytesPerSecond * (DateTime.Now - downloadStart).TotalSeconds)
                    : data.Length;
                download.ReadExactly(data, read, allowed - read);
                read = allowed;
                DownloadProgress = read == data.Length ? 1.0 : (double)read / data.Length;
                if (read == data.Length)
                {
                    download.Dispose();
                    download = null;
                    NaturalDuration = new Duration(WavDuration(data));
                    CurrentState = MediaElementState.Stopped;
                    if (AutoPlay || playWhenOpened) Play();
                }
            }
            if (CurrentState == MediaElementState.Playing && Position >= NaturalDuration.TimeSpan)
            {
                position = NaturalDuration.TimeSpan;
                CurrentState = MediaElementState.Paused;
                if (MediaEnded != null) MediaEnded(this, new RoutedEventArgs());
            }
            if (download == null && CurrentState != MediaElementState.Playing) clock.Stop();
        }

        /// <summary>
        /// The length of the "data" chunk over the byte rate of the "fmt " chunk.
        /// </summary>
        private static TimeSpan WavDuration(byte[] wav)
        {
            int byteRate = 0;
            for (int pos = 12; pos + 8 <= wav.Length; pos += 8 + BitConverter.ToInt32(wav, pos + 4))
            {
                var id = Encoding.ASCII.GetString(wav, pos, 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, pos + 16);
                if (id == "data") return TimeSpan.FromSeconds((double)BitConverter.ToInt32(wav, pos + 4) / byteRate);
            }
            return TimeSpan.Zero;
        }
    }
}
