/*
 * Drives the downloader's main window through its controls and checks the files, output text,
 * registry PATH and saved settings that result. The constructor empties the Downloads folder and
 * deletes the explorer log before each test, and Dispose drops the saved update-check time
 * afterwards, so no test sees another's leftovers. Most tests open a Window, act on named controls
 * through its UI helpers, and check downloaded files only after the window is disposed. Some tests
 * change the current directory to point the program at other tool folders, and restore it in a
 * finally block.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Youtube_Downloader.Tests {
	public class WindowTests : IDisposable {
		/// <summary>
		/// Every download test uses this page as its one URL; the resulting file is named "Test
		/// Clip (1)" plus the chosen extension.
		/// </summary>
		readonly string clip = Ground.Site + "clip.html";
		/// <summary>
		/// The tests read this file to learn which path the program asked Explorer to select.
		/// </summary>
		readonly string explorerLog = Path.Combine(Ground.Work, "explorer.log");

		/// <summary>
		/// Entries are removed one by one, so the Downloads folder itself stays in place while
		/// files and subfolders go.
		/// </summary>
		public WindowTests() {
			foreach (string entry in Directory.GetFileSystemEntries(Ground.Downloads)) {
				if (Directory.Exists(entry)) Directory.Delete(entry, true); else File.Delete(entry);
			}
			File.Delete(explorerLog);
		}

		/// <summary>
		/// Passing null to SetConfig removes the key, so a time saved by one test cannot suppress
		/// or trigger the update prompt in the next.
		/// </summary>
		public void Dispose() {
			SetConfig("LastUpdateCheckTime", null);
		}

		/// <summary>
		/// Sorting makes the file list comparable to a fixed expected array whatever order the
		/// directory returns.
		/// </summary>
		static string[] Downloaded() {
			return Directory.GetFiles(Ground.Downloads).Select(Path.GetFileName).OrderBy(n => n).ToArray();
		}

		/// <summary>
		/// Ground.ForgetSettings runs before the read, so the value checked is the one the window
		/// saved.
		/// </summary>
		static string Config(string key) {
			Ground.ForgetSettings();
			return ConfigurationManager.AppSettings[key];
		}

		/// <summary>
		/// Removing the key first leaves at most one value for it; a null value leaves the key
		/// absent.
		/// </summary>
		static void SetConfig(string key, string value) {
			var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			configuration.AppSettings.Settings.Remove(key);
			if (value != null) configuration.AppSettings.Settings.Add(key, value);
			configuration.Save(ConfigurationSaveMode.Modified);
		}

		[Fact]
		public void Start_fills_the_lists_clears_the_temp_folder_and_adds_the_working_folder_to_PATH() {
			// Creating the temp folder before start lets the test check that start removes it.
			Directory.CreateDirectory(Path.Combine(Ground.Downloads, "~ytDownload"));
			using (var w = new Window()) {
				Assert.Equal(new[] { "SD: 480p", "HD: 720p", "FHD: 1080p", "QHD: 1440p", "UHD: 4K" }, w.UI(() => w.Get<ComboBox>("videoOpt").Items.Cast<string>().ToArray()));
				Assert.Equal("HD: 720p", w.UI(() => w.Get<ComboBox>("videoOpt").Text));
				Assert.Equal("M4A", w.UI(() => w.Get<ComboBox>("audioOpt").Text));
				Assert.False(Directory.Exists(Path.Combine(Ground.Downloads, "~ytDownload")));
				string path = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Environment", "PATH", "");
				Assert.Contains(Ground.Work, path.Split(';'));
			}
		}

		[Fact]
		public void Video_download_moves_the_file_to_Downloads_and_asks_Explorer_to_select_it() {
			using (var w = new Window()) {
				w.Download("videoButton", clip);
				Assert.Contains("Completed!", w.Output);
			}
			Assert.Equal(new[] { "Test Clip (1).mp4" }, Downloaded());
			string file = Path.Combine(Ground.Downloads, "Test Clip (1).mp4");
			Assert.True((DateTime.Now - File.GetLastWriteTime(file)).TotalMinutes < 1);
			Assert.Equal("/select," + file, Ground.Wait(() => File.Exists(explorerLog) ? File.ReadAllText(explorerLog).Trim() : null));
			Assert.False(Directory.Exists(Path.Combine(Ground.Downloads, "~ytDownload")));
		}

		[Theory]
		[InlineData(0, ".mp3")]
		[InlineData(1, ".m4a")]
		public void Audio_download_gets_the_thumbnail_as_cover_art(int audioOption, string extension) {
			using (var w = new Window()) {
				w.UI(() => w.Get<ComboBox>("audioOpt").SelectedIndex = audioOption);
				w.Download("audioButton", clip);
				Assert.Contains("Adding AlbumArt...", w.Output);
			}
			string file = Path.Combine(Ground.Downloads, "Test Clip (1)" + extension);
			Assert.Equal(new[] { Path.GetFileName(file) }, Downloaded());
			Assert.Contains("mjpeg", Ground.Codecs(file));
		}

		[Fact]
		public void Cover_art_is_added_while_ffmpeg_fills_its_error_output() {
			string noisy = Directory.CreateDirectory(Path.Combine(Ground.Home, "noisy")).FullName;
			File.WriteAllText(Path.Combine(noisy, "ffmpeg.exe"), "#!/bin/sh\nhead -c 200000 /dev/zero >&2\nexec ffmpeg \"$@\"\n");
			// Marks the script executable and links the real yt-dlp into the same folder as
			// yt-dlp.exe, so the window finds both tools there.
			Ground.Run("sh", $"-c \"chmod +x '{noisy}/ffmpeg.exe'; ln -sf \\\"$(command -v yt-dlp)\\\" '{noisy}/yt-dlp.exe'\"");
			// The window looks for its tools in the current directory, as the missing yt-dlp test
			// also shows.
			Directory.SetCurrentDirectory(noisy);
			try {
				using (var w = new Window()) {
					w.Download("audioButton", clip);
					Assert.Contains("Completed!", w.Output);
				}
			} finally {
				Directory.SetCurrentDirectory(Ground.Work);
			}
			Assert.Contains("mjpeg", Ground.Codecs(Path.Combine(Ground.Downloads, "Test Clip (1).m4a")));
		}

		/// <summary>
		/// Fills the time range dialog with the given start and end and confirms it.
		/// </summary>
		void SetSection(Window w, string start, string end) {
			// BeginInvoke returns at once, so the test thread is free to find the dialog the click
			// opens.
			w.Form.BeginInvoke(new Action(() => w.Get<Button>("sectionButton").PerformClick()));
			Form dialog = Ground.Wait(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Input Time Range" && f.Visible));
			dialog.Invoke(new Action(() => {
				// The first text box takes the start time and the second the end time.
				TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
				boxes[0].Text = start;
				boxes[1].Text = end;
				dialog.Controls.OfType<Button>().First(b => b.Text == "Confirm").PerformClick();
			}));
			// Returns only once the dialog has closed, so the window has taken the new range.
			Ground.Wait(() => !dialog.Visible);
		}

		[Fact]
		public void Section_downloads_only_the_time_range() {
			using (var w = new Window()) {
				w.UI(() => w.Get<TextBox>("txtUrls").Text = clip);
				SetSection(w, "00:00:01", "00:00:03");
				Assert.StartsWith("Download Section: 00:00:01-00:00:03", w.Output);
				w.Download("videoButton", clip);
				Assert.Contains("Completed!", w.Output);
			}
			// The full clip lasts about six seconds, as the next test shows, so a length between 1
			// and 3.5 seconds proves the cut.
			Assert.InRange(Ground.Duration(Path.Combine(Ground.Downloads, "Test Clip (1).mp4")), 1.0, 3.5);
		}

		[Fact]
		public void Section_with_both_fields_empty_clears_the_range() {
			using (var w = new Window()) {
				w.UI(() => w.Get<TextBox>("txtUrls").Text = clip);
				SetSection(w, "00:00:01", "00:00:03");
				SetSection(w, "", "");
				// Clearing the range writes no output at all, unlike setting one.
				Assert.Equal("", w.Output);
				w.Download("videoButton", clip);
				Assert.StartsWith("Video Downloading...", w.Output);
			}
			Assert.InRange(Ground.Duration(Path.Combine(Ground.Downloads, "Test Clip (1).mp4")), 5.5, 6.5);
		}

		[Fact]
		public void Cancel_kills_yt_dlp_and_moves_nothing() {
			using (var w = new Window()) {
				w.UI(() => w.Get<TextBox>("txtUrls").Text = clip);
				// Cancel is clicked while yt-dlp is still running, so no file reaches Downloads
				// and Explorer is never called.
				w.Click("videoButton", "cancelButton");
				Ground.Wait(() => w.UI(() => w.Get<Button>("videoButton").Enabled));
				Assert.Contains("Download Canceled !!", w.Output);
			}
			Assert.Empty(Downloaded());
			Assert.False(File.Exists(explorerLog));
		}

		[Fact]
		public void A_batch_takes_each_line_in_turn_and_numbers_a_name_clash() {
			using (var w = new Window()) {
				w.Download("videoButton", clip, "", clip);
				Assert.Contains("Trying Next Item...", w.Output);
			}
			// The second copy meets the first one's name and gets " (1)" added, giving "Test Clip
			// (1) (1).mp4"; it sorts first because a space comes before a dot.
			Assert.Equal(new[] { "Test Clip (1) (1).mp4", "Test Clip (1).mp4" }, Downloaded());
			// The log holds one line, so only the last file of the batch is selected in Explorer.
			Assert.Equal(new[] { "/select," + Path.Combine(Ground.Downloads, "Test Clip (1) (1).mp4") },
				Ground.Wait(() => File.Exists(explorerLog) ? File.ReadAllLines(explorerLog) : null));
		}

		[Fact]
		public void Download_buttons_stay_off_without_a_URL_line_and_while_a_download_runs() {
			using (var w = new Window()) {
				// A text of only line breaks counts as no URL.
				w.UI(() => w.Get<TextBox>("txtUrls").Text = "\r\n\r\n");
				Assert.False(w.UI(() => w.Get<Button>("videoButton").Enabled));
				w.UI(() => w.Get<TextBox>("txtUrls").Text = clip);
				// The user comes back to the window while yt-dlp runs.
				Assert.Equal(new[] { false, false, true }, w.UI(() => {
					w.Get<Button>("videoButton").PerformClick();
					typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(w.Form, new object[] { EventArgs.Empty });
					return new[] { w.Get<Button>("videoButton").Enabled, w.Get<Button>("clearButton").Enabled, w.Get<Button>("cancelButton").Enabled };
				}));
				Ground.Wait(() => w.UI(() => w.Get<Button>("videoButton").Enabled), 120);
			}
			Assert.Equal(new[] { "Test Clip (1).mp4" }, Downloaded());
		}

		[Fact]
		public void Paste_is_enabled_by_clipboard_text_and_Clear_empties_both_boxes() {
			using (var w = new Window()) {
				// The text box is changed after the clipboard so the window checks the Paste
				// button again.
				w.UI(() => { Clipboard.Clear(); w.Get<TextBox>("txtUrls").Text = "x"; });
				Assert.False(w.UI(() => w.Get<Button>("pasteButton").Enabled));
				w.UI(() => { Clipboard.SetText(clip); w.Get<TextBox>("txtUrls").Text = "y"; });
				Assert.True(w.UI(() => w.Get<Button>("pasteButton").Enabled));
				w.Click("pasteButton");
				Assert.Equal(clip, w.UI(() => w.Get<TextBox>("txtUrls").Text));
				w.UI(() => w.Get<TextBox>("txtOutput").Text = "old output");
				w.Click("clearButton");
				Assert.Equal("", w.UI(() => w.Get<TextBox>("txtUrls").Text));
				Assert.Equal("", w.Output);
			}
		}

		[Fact]
		public void Check_for_update_shows_the_answer_of_yt_dlp_and_records_the_time() {
			using (var w = new Window()) {
				w.UI(() => w.Get<ToolStripMenuItem>("checkUpdateToolStripMenuItem").PerformClick());
				Assert.StartsWith("yt-dlp Update Check....", w.Output);
				// Waits for a second non-empty line, which is yt-dlp's answer after the header
				// line.
				Ground.Wait(() => w.Output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length > 1);
			}
			Assert.InRange(DateTime.Now - DateTime.Parse(Config("LastUpdateCheckTime")), TimeSpan.Zero, TimeSpan.FromMinutes(1));
		}

		[Fact]
		public void Start_asks_to_check_for_updates_when_the_last_check_is_over_30_days_old() {
			// 31 days back is just past the 30-day limit; the "o" format gives a round-trip time
			// string.
			string old = DateTime.Now.AddDays(-31).ToString("o");
			SetConfig("LastUpdateCheckTime", old);
			using (var w = new Window()) {
				Assert.Contains("more than 30 days", UiThread.Answer(DialogResult.No));
			}
			// Answering No leaves the saved time as it was.
			Assert.Equal(old, Config("LastUpdateCheckTime"));
		}

		[Fact]
		public void Window_position_and_size_are_kept_across_a_close() {
			// Disposing the first window closes it and saves its bounds; the second window must
			// open with them.
			using (var w = new Window()) {
				w.UI(() => { w.Form.Location = new Point(150, 120); w.Form.Size = new Size(600, 400); });
			}
			using (var w = new Window()) {
				Assert.Equal(new Point(150, 120), w.UI(() => w.Form.Location));
				Assert.Equal(new Size(600, 400), w.UI(() => w.Form.Size));
			}
		}

		[Fact]
		public void A_settings_file_that_cannot_be_written_keeps_the_window_working() {
			SetConfig("LastUpdateCheckTime", null);
			string file = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
			// chattr +i makes the config file immutable, so saving fails; the finally block clears
			// the flag even if the test fails.
			Ground.Run("chattr", $"+i \"{file}\"");
			try {
				using (var w = new Window()) {
					w.UI(() => w.Get<ToolStripMenuItem>("checkUpdateToolStripMenuItem").PerformClick());
					Assert.StartsWith("yt-dlp Update Check....", w.Output);
				}
			} finally {
				Ground.Run("chattr", $"-i \"{file}\"");
			}
			// The failed save left no time recorded, yet the window kept working.
			Assert.Null(Config("LastUpdateCheckTime"));
		}

		[Fact]
		public void ParseArguments_keeps_quoted_runs_as_one_argument() {
			using (var w = new Window()) {
				// The double space between arguments yields no empty argument, and the quotes are
				// dropped from "a b.mp4".
				Assert.Equal(new[] { "-o", "a b.mp4", "x" }, w.Form.ParseArguments("-o \"a b.mp4\"  x"));
			}
		}

		[Fact]
		public void About_shows_the_version_and_Exit_ends_the_program() {
			using (var w = new Window()) {
				w.Form.BeginInvoke(new Action(() => w.Get<ToolStripMenuItem>("aboutToolStripMenuItem").PerformClick()));
				// BeginInvoke keeps the About message box from blocking the test thread;
				// UiThread.Answer returns its text and presses OK.
				Assert.Equal("Version: " + typeof(mainFrm).Assembly.GetName().Version, UiThread.Answer(DialogResult.OK));
				w.UI(() => w.Get<ToolStripMenuItem>("exitToolStripMenuItem").PerformClick());
				Assert.True(w.Form.IsDisposed);
			}
		}

		[Fact]
		public void Start_without_yt_dlp_shows_an_error_and_exits() {
			// A new empty folder has no yt-dlp.exe in it, so start must fail.
			string empty = Directory.CreateDirectory(Path.Combine(Ground.Home, "empty")).FullName;
			Directory.SetCurrentDirectory(empty);
			try {
				using (var w = new Window()) {
					Assert.Contains("yt-dlp.exe not found", UiThread.Answer(DialogResult.OK));
					Ground.Wait(() => w.Form.IsDisposed);
					// The quality lists stay empty, so start ended before filling them.
					Assert.Empty(w.Get<ComboBox>("videoOpt").Items);
				}
			} finally {
				Directory.SetCurrentDirectory(Ground.Work);
			}
		}
	}
}
