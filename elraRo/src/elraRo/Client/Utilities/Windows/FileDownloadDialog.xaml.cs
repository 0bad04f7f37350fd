/*
 * Shows a download progress window that, on its first activation, downloads a URL to a local file
 * with WebClient while a thread-pool timer keeps the window next to the mouse cursor. Progress
 * events drive the progress bar, Escape cancels the download, and completion disposes the timer
 * and closes the window. The outcome is left in Canceled and DownloadException for reading after
 * the window has closed.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Net;
using System.Drawing;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace elraRo.Client.Utilities.Windows
{
    public partial class FileDownloadDialog : Window
    {
        /// <summary>
        /// Lets the static MoveDialog be passed to Dispatcher.Invoke from the timer's thread.
        /// </summary>
        public delegate void MoveDialogThreadSafe(FileDownloadDialog form, Int32 x, Int32 y);
        /// <summary>
        /// Backs Thumbnail as a WPF dependency property, with an empty string as its default.
        /// </summary>
        public static readonly DependencyProperty ThumbnailProperty = DependencyProperty.Register(
            "Thumbnail", typeof(string), typeof(FileDownloadDialog), new UIPropertyMetadata(""));

        string m_fileUrl;
        WebClient m_webClient;
        /// <summary>
        /// System.Threading.Timer runs its callback on thread-pool threads, so window moves must be
        /// marshalled to the UI thread.
        /// </summary>
        Timer m_timer;

        public FileDownloadDialog( string fileUrl, string downloadPath, string thumbnail )
        {
            InitializeComponent();
            m_fileUrl = fileUrl;
            this.Thumbnail = thumbnail;
            this.DownloadPath = downloadPath;
            this.Canceled = false;
            this.DownloadException = null;
        }

        public string Thumbnail
        {
            get { return (string)GetValue(ThumbnailProperty); }
            set { SetValue(ThumbnailProperty, value); }
        }

        public string DownloadPath
        {
            get;
            set;
        }

        public bool Canceled
        {
            get;
            set;
        }

        public Exception DownloadException
        {
            get;
            set;
        }

        private void webClient_DownloadFileCompleted( object sender, AsyncCompletedEventArgs e )
        {
            // Runs only for a real failure, not for an Escape cancel. It deletes the partial file
            // and reports the failure by setting Canceled together with the stored exception.
            if( e.Cancelled == false && e.Error != null )
            {
                if( System.IO.File.Exists( DownloadPath ) )
                {
                    System.IO.File.Delete( DownloadPath );
                }

                Canceled = true;
                DownloadException = e.Error;
            }

            // The timer is disposed before closing so that no further ticks are scheduled against
            // the closing window.
            m_timer.Dispose();
            this.Close();
        }

        private void webClient_DownloadProgressChanged( object sender, DownloadProgressChangedEventArgs e )
        {
            // ProgressPercentage runs from 0 to 100 and updates the bar directly.
            m_progressBar.Value = e.ProgressPercentage;
        }

        private void DownloadDialog_PreviewKeyDown( object sender, KeyEventArgs e )
        {
            // The null check ignores Escape pressed before the download has started.
            if( e.Key == Key.Escape && null != m_webClient )
            {
                m_webClient.CancelAsync();
                Canceled = true;
            }
        }

        /// <summary>
        /// Activated can fire again each time the window regains focus; only the first time starts
        /// the timer and the download.
        /// </summary>
        private void DownloadDialog_Activated( object sender, EventArgs e )
        {
            if( null != m_webClient )
            {
                return;
            }

            System.Drawing.Point screenPoint = new System.Drawing.Point();

            // The window is first placed at the cursor. From then on the timer repositions it
            // every 10 ms, starting after 10 ms.
            Win32Util.GetCursorPos( ref screenPoint );
            this.Left = screenPoint.X;
            this.Top = screenPoint.Y;

            //set this dialog position to mouce point in a timer
            m_timer = new Timer( MoveDialogTimer, this, 10, 10 );

            m_webClient = new WebClient();
            m_webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler( webClient_DownloadProgressChanged );
            m_webClient.DownloadFileCompleted += new AsyncCompletedEventHandler( webClient_DownloadFileCompleted );
            m_webClient.DownloadFileAsync( new Uri( m_fileUrl ), DownloadPath );
        }

        static void MoveDialogTimer( object state )
        {
            FileDownloadDialog form = state as FileDownloadDialog;

            // Overlapping ticks can run on different pool threads. The lock serializes them, and
            // Invoke blocks until the UI thread has moved the window.
            lock( form )
            {
                System.Drawing.Point screenPoint = new System.Drawing.Point();
                Win32Util.GetCursorPos( ref screenPoint );

                form.Dispatcher.Invoke( new MoveDialogThreadSafe( MoveDialog ), new object[] { form, screenPoint.X, screenPoint.Y } );
            }
        }

        static void MoveDialog( FileDownloadDialog form, Int32 x, Int32 y )
        {
            // The window sits 15 units left of the cursor: a cursor at (400, 300) gives Left 385
            // and Top 300.
            form.Left = x - 15;
            form.Top = y;
        }
    }
}
