/*
 * Downloads one URL to a local file, shows byte progress, then switches to a completed view whose
 * buttons open the file or its folder. Callers set FileURL and SaveLocation before calling
 * StartDownload, which derives FileName and FileDir and starts a WebClient download from a new
 * thread. Progress and completion events can arrive off the UI thread, so both handlers update
 * controls through the Dispatcher.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace Youtube_Downloader
{
    public partial class Downloader : UserControl
    {
        private string _FileURL;
        private string _SaveLocation;
        private string _FileName;
        private string _FileDir;

        public Downloader()
        {
            InitializeComponent();
        }

        public string FileURL
        {
            get { return _FileURL; }
            set { _FileURL = value; }
        }

        public string SaveLocation
        {
            get { return _SaveLocation; }
            set { _SaveLocation = value; }
        }

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        public string FileDir
        {
            get { return _FileDir; }
            set { _FileDir = value; }
        }
        public void StartDownload()
        {
            // For example, a SaveLocation of C:\dl\a.mp4 gives FileName a.mp4 and FileDir C:\dl,
            // which the completed view and the folder button read later.
            FileName = Path.GetFileName(SaveLocation);
            FileDir = Path.GetDirectoryName(SaveLocation);

            // The thread only begins the transfer: DownloadFileAsync returns at once and the work
            // continues through the two event handlers.
            Thread t = new Thread(() =>
            {
                WebClient client = new WebClient();
                client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                client.DownloadFileAsync(new Uri(FileURL), SaveLocation);
            });
            t.Start();
        }

        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Maximum is reassigned on every event, so the bar scales to the total size each
                // report carries.
                this.DownloadProgressBar.Maximum = e.TotalBytesToReceive;
                this.DownloadProgressBar.Value = e.BytesReceived;
            }));
        }

        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Runs on cancel or failure too; then the downloading view stays, with the reason.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.Error != null || e.Cancelled)
                {
                    this.StatusLabel.Content = e.Cancelled ? "Download cancelled" : e.Error.Message;
                    return;
                }
                // FileName is only shown here, after a download that neither failed nor was
                // cancelled.
                this.FileNameLabel.Content = this.FileName;
                this.DownloadingGrid.Visibility = Visibility.Collapsed;
                this.CompletedGrid.Visibility = Visibility.Visible;
            }));
        }

        private void OpenFileButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the full SaveLocation path, while the folder button opens FileDir.
            Process.Start(this.SaveLocation);
        }

        private void OpenFileDirButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(this.FileDir);
        }
    }
}
