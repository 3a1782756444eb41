/*
 * Downloads videos by running a bundled command-line tool as a child process and shows each
 * download as a row in a table. RealDownloadClick starts a worker thread on download, which adds a
 * Video, launches the tool and feeds each output line into the row's Progress. When the process
 * exits, download sets State from the exit code. Every change reloads the table on the main
 * thread. The download folder is kept in a dotfile in the home folder and cached in downloadPath;
 * a menu action replaces the bundled tool.
 */
using System;
using System.Diagnostics;
using AppKit;
using Foundation;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Net;

namespace YouTubeDownloader
{
	public partial class ViewController : NSViewController
	{
		public ViewController(IntPtr handle) : base(handle)
		{
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			// getSetting creates the settings file with the Videos folder on first run, so the
			// label always has a path.
			downloadToText.StringValue = "Download to: " + getSetting();
			dataSource = new VideoTableDataSource();
			MainTableView.DataSource = dataSource;
			// The delegate gets the same data source instance, so the rows it draws match the row
			// count.
			MainTableView.Delegate = new VideoTableDelegate(dataSource);
		}

		public void ReloadTable()
		{
			// AppKit views must be touched on the main thread, and download threads call this.
			InvokeOnMainThread(() => {
				MainTableView.ReloadData();
			});
		}

		[Action("updateYT:")]
		public void updateYT(NSMenuItem item) {
			// Parent of the assembly folder plus Resources, so an assembly in
			// X/Contents/MonoBundle gives X/Contents/Resources/youtube-dl, the folder download
			// adds to PATH.
			string path = Path.Combine (Directory.GetParent (Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location)).ToString (), "Resources/youtube-dl");
			using (WebClient client = new WebClient ()) {
				client.DownloadFile ("https://youtube-dl.org/downloads/latest/youtube-dl", path);
			}
			// Sets the execute bit on the new file; chmod is started but not waited for.
			Process.Start ("chmod", "+x " + QuoteArgument (path));

			NSAlert alert = new NSAlert {
				MessageText = "Download complete",
				InformativeText = "Youtube-dl updated"
			};
			alert.RunModal ();
		}

		private void AddToList(Video video)
		{
			// Download threads call this; the list is only changed on the main thread, which reads it.
			InvokeOnMainThread(() => dataSource.Videos.Add(video));
			ReloadTable ();
		}

		private static string QuoteArgument(string value)
		{
			// Backslashes are escaped before quotes so the added escapes aren't doubled, e.g.
			// a"b\c becomes "a\"b\\c"; null becomes "".
			return "\"" + (value ?? "").Replace ("\\", "\\\\").Replace ("\"", "\\\"") + "\"";
		}

		private void download(object data)
		{
			// RealDownloadClick fills these keys; the flags come from bool.ToString(), so they are
			// "True" or "False".
			Dictionary<string,string> structure = (Dictionary<string,string>)data;
			string url = structure ["url"];
			string subtitles = structure ["subtitles"];
			string mp3 = structure ["mp3"];

			// The row is added before the process starts, so it shows "Downloading" at once.
			Video video = new Video(url, "", "Downloading");
			AddToList (video);

			string arguments = "";
			if (subtitles == "True") {
				arguments = "--write-sub --all-subs ";
			}
			if (mp3 == "True") {
				arguments += "-x --audio-format mp3 ";
			}
			// The "%(title)s.%(ext)s" template is passed through unexpanded; "--" ends options, so
			// a URL starting with "-" is not read as a flag.
			arguments += "-o " + QuoteArgument (System.IO.Path.Combine(getSetting(), "%(title)s.%(ext)s")) + " -- " + QuoteArgument (url);

			Process proc = new Process();
			proc.StartInfo.FileName = "youtube-dl";
			proc.StartInfo.Arguments = arguments;
			StringDictionary environment = proc.StartInfo.EnvironmentVariables;
			// The Resources folder is appended to the child's PATH and also made its working
			// directory.
			environment ["PATH"] = environment ["PATH"] + ":" + Directory.GetParent (Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location)).ToString () + "/Resources/";
			proc.StartInfo.WorkingDirectory = Directory.GetParent (Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location)).ToString () + "/Resources/";
			proc.StartInfo.UseShellExecute = false;
			proc.StartInfo.RedirectStandardOutput = true;
			proc.StartInfo.RedirectStandardError = true;
			proc.StartInfo.CreateNoWindow = true;
			// Both streams overwrite Progress with their latest line; the line can be null at end
			// of stream, which the Progress column shows as empty.
			proc.OutputDataReceived += (sendingProcess, outLine) => SetText(video, 1, outLine.Data);
			proc.ErrorDataReceived += (sendingProcess, outLine) => SetText(video, 1, outLine.Data);

			proc.Start();
			proc.BeginOutputReadLine();
			proc.BeginErrorReadLine();
			// Blocks this worker thread until exit; exit code 0 gives "Completed", any other
			// "Failed".
			proc.WaitForExit();

			if (proc.ExitCode == 0)
				SetText(video, 2, "Completed");
			else
				SetText(video, 2, "Failed");
			proc.Dispose();
		}

		void SetText(Video video, int index, string text)
		{
			// Index picks the field: 0 Url, 1 Progress, 2 State; any other index is only logged.
			if (index == 0) {
				video.Url = text;
			} else if (index == 1) {
				video.Progress = text;
			} else if (index == 2) {
				video.State = text;
			}
			Console.WriteLine (text);
			ReloadTable ();
		}

		private string getSetting()
		{
			string settingsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/.youtubedownloader";
			// The file is read only when nothing is cached yet; later calls return the cached
			// value.
			if (downloadPath == null) {
				if (!System.IO.File.Exists (settingsPath)) {
					setSetting (System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyVideos));
				}
				downloadPath = System.IO.File.ReadAllText (settingsPath);
			}
			return downloadPath;
		}

		private void setSetting(string newValue)
		{
			string settingsPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal) + "/.youtubedownloader";
			// Cache and file are updated together, so getSetting sees the new folder without
			// rereading.
			downloadPath = newValue;
			System.IO.File.WriteAllText (settingsPath, downloadPath);
		}

		public override NSObject RepresentedObject
		{
			get
			{
				return base.RepresentedObject;
			}
			set
			{
				base.RepresentedObject = value;
			}
		}

		string downloadPath;
		VideoTableDataSource dataSource;
	}

	/// <summary>
	/// Mutable row model, written by worker threads through SetText and read by the table delegate.
	/// </summary>
	public class Video
	{
		public string Url { get; set; } = "";
		public string Progress { get; set; } = "";
		public string State { get; set; } = "";

		public Video()
		{
		}

		public Video(string url, string progress, string state)
		{
			this.Url = url;
			this.Progress = progress;
			this.State = state;
		}
	}

	public class VideoTableDataSource : NSTableViewDataSource
	{
		/// <summary>
		/// Changed only through AddToList, on the main thread.
		/// </summary>
		public List<Video> Videos = new List<Video>();

		public VideoTableDataSource()
		{
		}

		public override nint GetRowCount(NSTableView tableView)
		{
			return Videos.Count;
		}
	}

	public class VideoTableDelegate : NSTableViewDelegate
	{
		private const string CellIdentifier = "VideoCell";

		private VideoTableDataSource DataSource;

		public VideoTableDelegate(VideoTableDataSource datasource)
		{
			this.DataSource = datasource;
		}

		public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			// Reuses a view by identifier when the table has one; otherwise it makes a new
			// borderless, read-only label.
			NSTextField view = (NSTextField)tableView.MakeView(CellIdentifier, this);
			if (view == null)
			{
				view = new NSTextField();
				view.Identifier = CellIdentifier;
				view.BackgroundColor = NSColor.Clear;
				view.Bordered = false;
				view.Selectable = false;
				view.Editable = false;
			}
			// The column is matched by header title; any other title leaves the view's existing
			// text.
			switch (tableColumn.Title)
			{
			case "Video":
				view.StringValue = DataSource.Videos[(int)row].Url;
				break;
			case "Progress":
				view.StringValue = DataSource.Videos[(int)row].Progress ?? "";
				break;
			case "State":
				view.StringValue = DataSource.Videos[(int)row].State;
				break;
			}
			return view;
		}
	}
}
