using System;
using System.Collections.Generic;
using System.Threading;
using Foundation;
using AppKit;

namespace YouTubeDownloader
{
    [Register ("ViewController")]
    partial class ViewController
    {
        [Outlet]
        AppKit.NSButton browseButton { get; set; }

		[Action ("BrowseButtonClick:")]
		void BrowseButtonClick (Foundation.NSObject sender)
		{
			NSOpenPanel openDlg = new NSOpenPanel ();

			openDlg.CanChooseDirectories = true;
			openDlg.CanChooseFiles = false;

			if (openDlg.RunModal () == 1) {
				var path = openDlg.Url.Path;
				setSetting (path);
				downloadToText.StringValue = "Download to: " + getSetting();
			}
		}

		[Action ("RealDownloadClick:")]
		void RealDownloadClick (Foundation.NSObject sender) {
			Thread thread = new Thread (new ParameterizedThreadStart(download));
			Dictionary<string,string> structure = new Dictionary<string, string> ();
			structure.Add("url", urlField.StringValue);
			structure.Add ("subtitles", (subtitleCheckBox.State == NSCellStateValue.On).ToString ());
			structure.Add ("mp3", (mp3CheckBox.State == NSCellStateValue.On).ToString ());
			thread.Start (structure);
		}

		[Outlet]
		AppKit.NSButton DownloadButtonClick { get; set; }

		[Outlet]
		AppKit.NSTextField downloadToText { get; set; }

		[Outlet]
		AppKit.NSScrollView listView { get; set; }

		[Outlet]
		AppKit.NSTableView MainTableView { get; set; }

		[Outlet]
		AppKit.NSButton mp3CheckBox { get; set; }

		[Outlet]
		AppKit.NSButton subtitleCheckBox { get; set; }

		[Outlet]
		AppKit.NSTextField urlField { get; set; }
        
        void ReleaseDesignerOutlets ()
        {
            if (browseButton != null) {
                browseButton.Dispose ();
                browseButton = null;
            }

            if (DownloadButtonClick != null) {
                DownloadButtonClick.Dispose ();
                DownloadButtonClick = null;
            }

            if (downloadToText != null) {
                downloadToText.Dispose ();
                downloadToText = null;
            }

            if (listView != null) {
                listView.Dispose ();
                listView = null;
            }

            if (mp3CheckBox != null) {
                mp3CheckBox.Dispose ();
                mp3CheckBox = null;
            }

            if (subtitleCheckBox != null) {
                subtitleCheckBox.Dispose ();
                subtitleCheckBox = null;
            }

            if (urlField != null) {
                urlField.Dispose ();
                urlField = null;
            }

            if (MainTableView != null) {
                MainTableView.Dispose ();
                MainTableView = null;
            }
        }
    }
}
