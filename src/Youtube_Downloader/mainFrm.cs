/*
 * Downloads each line of txtUrls as video or audio by running an external yt-dlp executable (with
 * ffmpeg), first into a hidden temp folder under Downloads and then into Downloads itself. A click
 * on Video or Audio fills downloadUrls, sets waitingItemCount, starts a 500 ms UI timer and calls
 * downloadYoutubeLink for the first item. That process's Exited handler counts the item as done,
 * runs UpdateTimestampsAndMove (album art for audio, then a numbered move), and then either starts
 * the next item on the UI thread or ends the run. Worker threads only append to outputText, which
 * the timer copies into txtOutput. Cancel marks waitingItemCount as -1 and kills the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Youtube_Downloader {
	public partial class mainFrm : PersistentForm {
		/// <summary>
		/// Set in mainFrm_Load to the copy in the working directory if there is one, otherwise to
		/// the copy in the Windows directory; ffmpegPath is found the same way.
		/// </summary>
		private string ytDlpPath;
		private string ffmpegPath;
		/// <summary>
		/// "~ytDownload" under Downloads; deleted and recreated for each item, so it holds only the
		/// current item's files.
		/// </summary>
		private string tempPath;
		/// <summary>
		/// Runs as a static initializer, so a missing Downloads folder makes GetDownloadsFolderPath
		/// throw during type initialization, before the form exists.
		/// </summary>
		private static string downloadsPath = GetDownloadsFolderPath();
		private string currentDirectory = Directory.GetCurrentDirectory();
		private string windowsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
		/// <summary>
		/// Holds "start-end" from the section dialog, or "" for the whole media. Exited clears it
		/// after each item, so it applies only to the first item of a run.
		/// </summary>
		private string startEndTime = "";
		/// <summary>
		/// Appended to by process threads and by UpdateTimestampsAndMove, and shown by
		/// timerOutputProc.
		/// </summary>
		private string outputText;
		/// <summary>
		/// Taken by the two stream handlers, which run on different threads.
		/// </summary>
		private readonly object outputLock = new object();

		/// <summary>
		/// Items not yet finished. The current item's index is downloadUrls.Count -
		/// waitingItemCount: with 3 URLs, 3 gives index 0 and, after one exit, 2 gives index 1. A
		/// value of -1 marks a cancel.
		/// </summary>
		private int waitingItemCount;

		/// <summary>
		/// Win32 message telling top-level windows that a setting changed; with "Environment" as
		/// lParam it announces the new PATH.
		/// </summary>
		private const uint WM_SETTINGCHANGE = 0x001A;
		/// <summary>
		/// Makes SendMessageTimeout skip windows that are hung instead of waiting for them.
		/// </summary>
		private const uint SMTO_ABORTIFHUNG = 0x0002;
		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint Msg, IntPtr wParam, string lParam, uint fuFlags, uint uTimeout, out IntPtr lpdwResult);
		/// <summary>
		/// Broadcast handle, which addresses every top-level window.
		/// </summary>
		static readonly IntPtr HWND_BROADCAST = new IntPtr(0xffff);

		/// <summary>
		/// Returns the new path, or "" when the source or folder is missing or the move throws.
		/// Taken names get a counter: if "a.mp4" and "a (1).mp4" exist, the loop tries "a (1).mp4"
		/// and then lands on "a (2).mp4".
		/// </summary>
		public string MoveFileWithNumbering(string sourceFilePath, string destinationDirectory) {
			try {
				// Check if the source file exists
				if (!File.Exists(sourceFilePath)) {
					Console.WriteLine($"Source file '{sourceFilePath}' does not exist.");
					return "";
				}

				// Check if the destination directory exists
				if (!Directory.Exists(destinationDirectory)) {
					Console.WriteLine($"Destination directory '{destinationDirectory}' does not exist.");
					return "";
				}

				// Get the filename and extension from the source file path
				string fileName = Path.GetFileNameWithoutExtension(sourceFilePath);
				string fileExtension = Path.GetExtension(sourceFilePath);

				// Construct the initial destination file path
				string destinationFilePath = Path.Combine(destinationDirectory, fileName + fileExtension);

				// Check if a file with the same name exists
				int count = 1;
				while (File.Exists(destinationFilePath)) {
					// Increment the count and create a new destination file path with the incremented value
					destinationFilePath = Path.Combine(destinationDirectory, $"{fileName} ({count}){fileExtension}");
					count++;
				}

				// Move the file to the newly constructed destination file path
				File.Move(sourceFilePath, destinationFilePath);
				Console.WriteLine($"File moved to '{destinationFilePath}'.");
				return destinationFilePath;
			} catch (Exception e) {
				Console.WriteLine($"Error moving file: {e.Message}");
				return "";
			}
		}

		/// <summary>
		/// Opens Explorer with the file selected; a missing file is only logged to the console.
		/// </summary>
		public void ShowFileInExplorer(string filePath) {
			if (System.IO.File.Exists(filePath)) {
				// Start Windows Explorer and select the file
				Process.Start("explorer.exe", $"/select,\"{filePath}\"");
			} else {
				Console.WriteLine("File does not exist.");
			}
		}
		/// <summary>
		/// Handles just the first .m4a, .mp3 or .mp4 it finds: adds album art for audio, stamps it
		/// with the current time so it sorts as newest, and moves it into Downloads. Leftover files
		/// such as the thumbnail stay in the temp folder, which is deleted at the end of the run.
		/// </summary>
		public void UpdateTimestampsAndMove(string directoryPath) {
			try {
				if (Directory.Exists(directoryPath)) {
					DateTime now = DateTime.Now;

					string[] files = Directory.GetFiles(directoryPath);
					string filePath = "";
					foreach (string file in files) {
						string fileExtension = Path.GetExtension(file).ToLower();
						bool isMediaFile = false;
						if (fileExtension == ".m4a" || fileExtension == ".mp3") {
							// The thumbnail is the jpg written by --write-thumbnail beside the
							// audio: "song.m4a" pairs with "song.jpg".
							string thumbName = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file)) + ".jpg";
							addAlbumArt(file, thumbName);
							isMediaFile = true;
						} else if (fileExtension == ".mp4") {
							isMediaFile = true;
						}

						if (isMediaFile) {
							File.SetCreationTime(file, now);
							File.SetLastWriteTime(file, now);
							File.SetLastAccessTime(file, now);

							filePath = MoveFileWithNumbering(file, downloadsPath);
							Console.WriteLine("Updated timestamps for file: " + file);
							outputText += "Completed!\r\n";
							// Only one file is moved per call, and each item has its own fresh
							// temp folder.
							break;
						}
					}
					// Exited has already decremented waitingItemCount before calling here, so 0
					// means this was the last item and Explorer opens just once per run.
					if (filePath.Length > 0 && waitingItemCount <= 0) {
						ShowFileInExplorer(filePath);
					}
				} else {
					Console.WriteLine($"Directory '{directoryPath}' does not exist.");
				}
			} catch (Exception e) {
				Console.WriteLine("Error updating timestamps: " + e.Message);
			}
		}

		/// <summary>
		/// Deletes recursively; a failure is written to the console and not rethrown.
		/// </summary>
		public void DeleteDirectory(string directoryPath) {
			try {
				if (Directory.Exists(directoryPath)) {
					Directory.Delete(directoryPath, true);
				}
			} catch (Exception e) {
				Console.WriteLine("Error deleting directory: " + e.Message);
			}
		}

		/// <summary>
		/// Builds the path as the user profile folder plus "Downloads" and throws if that folder
		/// does not exist.
		/// </summary>
		public static string GetDownloadsFolderPath() {
			string downloadsFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");

			if (Directory.Exists(downloadsFolderPath)) {
				return downloadsFolderPath;
			} else {
				throw new DirectoryNotFoundException("Downloads folder not found.");
			}
		}

		/// <summary>
		/// Splits on whitespace but keeps a double-quoted run as one argument without its quotes:
		/// -o "a b" x gives -o, a b and x.
		/// </summary>
		public List<string> ParseArguments(string input) {
			// Regular expression to match arguments, considering quotes
			var pattern = @"""[^""]+""|\S+";
			var matches = Regex.Matches(input, pattern);

			List<string> arguments = new List<string>();
			foreach (Match match in matches) {
				// Remove the quotes from the matched value
				arguments.Add(match.Value.Trim('"'));
			}

			return arguments;
		}

		/// <summary>
		/// Adds the working directory to the per-user PATH in the registry if no entry matches it
		/// ignoring case, e.g. "C:\a;C:\b" becomes "C:\a;C:\b;C:\app". Errors while saving or
		/// broadcasting are swallowed.
		/// </summary>
		private void AddCurrentDirectoryToPath() {
			string currentDir = Directory.GetCurrentDirectory();
			string envPath = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Environment", "PATH", string.Empty);

			if (!envPath.Split(';').Contains(currentDir, StringComparer.OrdinalIgnoreCase)) {
				if (!string.IsNullOrEmpty(envPath) && !envPath.EndsWith(";")) {
					envPath += ";";
				}
				envPath += currentDir;
				try {
					Registry.SetValue(@"HKEY_CURRENT_USER\Environment", "PATH", envPath);
					IntPtr result;
					// Waits at most 100 ms per window so a slow window cannot hold up loading.
					var broadcastResult = SendMessageTimeout(HWND_BROADCAST, WM_SETTINGCHANGE, IntPtr.Zero, "Environment", SMTO_ABORTIFHUNG, 100, out result);
					if (broadcastResult == IntPtr.Zero) {
						int lastError = Marshal.GetLastWin32Error();
					}
				} catch (Exception) {
				}
			}
		}

		/// <summary>
		/// Order matters: the temp folder is cleared of leftovers and both executables are found
		/// before any control is filled, and a missing executable exits before the rest of the
		/// setup.
		/// </summary>
		private void mainFrm_Load(object sender, EventArgs e) {
			AddCurrentDirectoryToPath();

			currentDirectory = Directory.GetCurrentDirectory();
			windowsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
			ytDlpPath = Path.Combine(currentDirectory, "yt-dlp.exe");
			ffmpegPath = Path.Combine(currentDirectory, "ffmpeg.exe");
			tempPath = Path.Combine(downloadsPath, "~ytDownload");
			DeleteDirectory(tempPath);

			if (!File.Exists(ytDlpPath)) {
				ytDlpPath = Path.Combine(windowsDirectory, "yt-dlp.exe");
				if (!File.Exists(ytDlpPath)) {
					MessageBox.Show("Error: yt-dlp.exe not found in the current directory or Windows directory.");
					// Application.Exit does not stop this method, so the return is what skips the
					// remaining setup.
					Application.Exit();
					return;
				}
			}
			if (!File.Exists(ffmpegPath)) {
				ffmpegPath = Path.Combine(windowsDirectory, "ffmpeg.exe");
				if (!File.Exists(ffmpegPath)) {
					MessageBox.Show("Error: ffmpeg.exe not found in the current directory or Windows directory.");
					Application.Exit();
					return;
				}
			}
			videoOpt.Items.Add("SD: 480p");
			videoOpt.Items.Add("HD: 720p");
			videoOpt.Items.Add("FHD: 1080p");
			videoOpt.Items.Add("QHD: 1440p");
			videoOpt.Items.Add("UHD: 4K");
			// Index 1 is 720p; the item order must match the switch in downloadYoutubeLink.
			videoOpt.SelectedIndex = 1;

			audioOpt.Items.Add("MP3");
			audioOpt.Items.Add("M4A");
			// Index 1 selects M4A, which downloadYoutubeLink maps to the m4a format.
			audioOpt.SelectedIndex = 1;

			progIndicator.Visible = false;
			updateControls();

			// With no stored record GetLastUpdateCheckTime returns the current time, so the
			// difference is 0 days and no prompt appears; the prompt only comes after a stored
			// time more than 30 days old.
			Common.Async_Call(500, new Action(() => {
				DateTime lastCheckTime = GetLastUpdateCheckTime();
				if ((DateTime.Now - lastCheckTime).TotalDays > 30 && MessageBox.Show(this, "It has been more than 30 days since the last update check. Would you like to check for updates now?", "Update Check", MessageBoxButtons.YesNo) == DialogResult.Yes) {
					checkUpdateYtDlp();
				}
			}));
		}

		private void pasteButton_Click(object sender, EventArgs e) {
			// An empty clipboard leaves the existing URL text alone.
			string clipboardText = Clipboard.GetText();
			if (!string.IsNullOrEmpty(clipboardText)) {
				txtUrls.Text = clipboardText;
			}
		}

		private void clearButton_Click(object sender, EventArgs e) {
			// Also drops the log and the section, so the next run starts without a section header.
			outputText = "";
			txtOutput.Text = "";
			txtUrls.Text = "";
			startEndTime = "";
		}

		/// <summary>
		/// A WinForms timer, so its Tick runs on the UI thread; a new one is made per run and set
		/// to null in Exited.
		/// </summary>
		private Timer timerOutput;
		private List<string> downloadUrls = new List<string>();
		public mainFrm() {
			InitializeComponent();
		}

		/// <summary>
		/// Copies only when the text differs, then moves the caret to the end so the box scrolls to
		/// the newest line.
		/// </summary>
		private void timerOutputProc(object sender, EventArgs e) {
			if (txtOutput.Text != outputText) {
				txtOutput.Text = outputText;
				txtOutput.SelectionStart = txtOutput.Text.Length;
				txtOutput.ScrollToCaret();
			}
		}

		/// <summary>
		/// Runs one yt-dlp process for the current item and returns at once; the chain to later
		/// items goes through the Exited handler.
		/// </summary>
		private void downloadYoutubeLink(bool audio) {
			DeleteDirectory(tempPath);
			if (!Directory.Exists(tempPath)) {
				Directory.CreateDirectory(tempPath);
			}
			// The hidden attribute keeps the working folder out of normal folder views of
			// Downloads.
			File.SetAttributes(tempPath, File.GetAttributes(tempPath) | FileAttributes.Hidden);

			string url = downloadUrls[downloadUrls.Count - waitingItemCount];
			string height = "720";
			switch (videoOpt.SelectedIndex) {
			case 0:
				height = "480";
				break;
			case 1:
				height = "720";
				break;
			case 2:
				height = "1080";
				break;
			case 3:
				height = "1440";
				break;
			case 4:
				// "UHD: 4K" maps to a height cap of 2160. The filter is "height<=" and only mp4
				// with avc1 video is asked for, so the result can be lower than the chosen
				// resolution.
				height = "2160";
				break;
			default:
				height = "720";
				break;
			}

			try {
				Process p = new Process();
				p.StartInfo.FileName = ytDlpPath;
				// yt-dlp fills in %(title)s and %(ext)s, so files land in the temp folder named
				// after the media title.
				string args = "-o \"" + Path.Combine(tempPath, "%(title)s.%(ext)s") + "\"" + " --ffmpeg-location \"" + ffmpegPath + "\"";
				if (audio) {
					string fileType = audioOpt.SelectedIndex == 0 ? "mp3" : "m4a";
					// MP3 leaves the format choice to yt-dlp before conversion; M4A asks for the
					// best audio that already is m4a.
					string m4aArg = audioOpt.SelectedIndex == 0 ? "" : "-f bestaudio[ext=m4a]";
					// The thumbnail is converted to jpg because addAlbumArt looks for a .jpg
					// beside the audio file.
					p.StartInfo.Arguments = args + " " + m4aArg + " --extract-audio --audio-format " + fileType + " --write-thumbnail --convert-thumbnails jpg";
				} else {
					// Takes the best avc1 mp4 video no taller than height plus the best mp4a m4a
					// audio, merged into an mp4.
					p.StartInfo.Arguments = args + " -f bestvideo[vcodec^=avc1][height<=" + height + "][ext=mp4]+bestaudio[acodec^=mp4a][ext=m4a] --merge-output-format mp4";
				}
				if (!string.IsNullOrEmpty(startEndTime)) {
					// A start "00:01:00" and end "00:02:00" give --download-sections
					// "*00:01:00-00:02:00"; double quotes are removed so the value stays one
					// argument.
					p.StartInfo.Arguments += " --download-sections \"*" + startEndTime.Replace("\"", "") + "\"";
				}
				// %22 is the URL encoding of a double quote, so the URL stays one quoted argument.
				p.StartInfo.Arguments += " \"" + url.Replace("\"", "%22") + "\"";
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.RedirectStandardOutput = true;
				p.StartInfo.RedirectStandardError = true;
				p.StartInfo.CreateNoWindow = true;
				// Exited is raised only when this is true.
				p.EnableRaisingEvents = true;
				// The handlers only append to outputText, one at a time, since the two streams are
				// read on different threads. The UI timer copies that text into txtOutput every
				// 500 ms, so these worker threads never touch controls.
				p.OutputDataReceived += (sender, e) => {
					if (!string.IsNullOrEmpty(e.Data)) {
						lock (outputLock) {
							outputText += e.Data + Environment.NewLine;
						}
					}
				};
				p.ErrorDataReceived += (sender, e) => {
					if (!string.IsNullOrEmpty(e.Data)) {
						lock (outputLock) {
							outputText += e.Data + Environment.NewLine;
						}
					}
				};
				// Runs on a thread-pool thread. Cancel sets -1, so the decrement gives -2 and
				// marks the run canceled; a normal last item goes from 1 to 0.
				p.Exited += (sender, e) => {
					startEndTime = "";
					waitingItemCount--;
					bool canceled = waitingItemCount < 0;
					if (!canceled) {
						UpdateTimestampsAndMove(tempPath);
					}
					if (waitingItemCount <= 0) {
						currentTask = null;
						waitingItemCount = 0;
						if (timerOutput != null) {
							timerOutput.Stop();
							timerOutput = null;
							// The final copy of outputText runs before the cancel notice, so the
							// notice is appended after the last log lines.
							mainUICodeBlock(() => {
								timerOutputProc(null, null);
								if (canceled) {
									txtOutput.AppendText($"{Environment.NewLine}Download Canceled !!{Environment.NewLine}");
								}
							});
						}
						endDownloading();
						File.SetAttributes(tempPath, File.GetAttributes(tempPath) | FileAttributes.Hidden);
						// The folder is only removed once the whole run has ended; between items
						// downloadYoutubeLink deletes and recreates it.
						DeleteDirectory(tempPath);
					} else {
						outputText += $"{Environment.NewLine}Trying Next Item...{Environment.NewLine}";
						// The next item starts on the UI thread because downloadYoutubeLink reads
						// videoOpt and audioOpt.
						mainUICodeBlock(() => {
							downloadYoutubeLink(audio);
						});
					}
				};

				startDownloading();
				p.Start();
				// Stored so cancelButton_Click can kill it.
				currentTask = p;
				// Asynchronous reads must start after Start; from here the stream handlers fire.
				p.BeginOutputReadLine();
				p.BeginErrorReadLine();
			} catch (Exception ex) {
				// The run ends here: the count and the timer are reset as after the last item,
				// and the error goes into outputText, which the timer would otherwise write over.
				waitingItemCount = 0;
				timerOutput.Stop();
				outputText += "Error running yt-dlp: " + ex.Message;
				timerOutputProc(null, null);
				endDownloading();
			}
		}

		/// <summary>
		/// Writes a "temp_" copy with the cover embedded and then puts it in place of the original.
		/// Without a thumbnail it does nothing, and a failing ffmpeg run throws before the delete,
		/// so the original file is kept.
		/// </summary>
		private void addAlbumArt(string audioFilePath, string thumbnailFilePath) {
			if (!System.IO.File.Exists(thumbnailFilePath)) {
				return;
			}
			outputText += "Adding AlbumArt...\r\n";
			try {
				string fileExtension = Path.GetExtension(audioFilePath).ToLower();
				string outputFilePath = Path.Combine(Path.GetDirectoryName(audioFilePath), "temp_" + Path.GetFileName(audioFilePath));
				string arguments;
				if (fileExtension == ".mp3") {
					// Construct ffmpeg arguments for MP3
					arguments = $"-i \"{audioFilePath}\" -i \"{thumbnailFilePath}\" -map 0 -map 1 -c copy -id3v2_version 3 -metadata:s:v title=\"Album cover\" -metadata:s:v comment=\"Cover (front)\" \"{outputFilePath}\"";
				} else {
					// Construct ffmpeg arguments for other formats
					arguments = $"-i \"{audioFilePath}\" -i \"{thumbnailFilePath}\" -map 0 -map 1 -c copy -id3v2_version 3 -disposition:v:0 attached_pic -metadata:s:v title=\"Album cover\" -metadata:s:v comment=\"Cover (front)\" \"{outputFilePath}\"";
				}

				// Initialize process start info
				ProcessStartInfo startInfo = new ProcessStartInfo {
					FileName = ffmpegPath,
					Arguments = arguments,
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					UseShellExecute = false,
					CreateNoWindow = true
				};

				// Initialize and start ffmpeg process
				using (Process process = new Process()) {
					process.StartInfo = startInfo;
					process.Start();

					// Read and capture ffmpeg output and error; the error stream is read on its
					// own task so that neither pipe fills up while the other is read.
					Task<string> errorRead = process.StandardError.ReadToEndAsync();
					string output = process.StandardOutput.ReadToEnd();
					string error = errorRead.Result;

					// ExitCode can only be read once the process has exited.
					process.WaitForExit();

					Console.WriteLine($"FFmpeg Output: {output}");
					Console.WriteLine($"FFmpeg Error: {error}");
					// Check for errors
					if (process.ExitCode != 0) {
						throw new Exception($"FFmpeg exited with code {process.ExitCode}");
					}
				}

				// Replace the original audio file with the new file
				File.Delete(audioFilePath);
				// The original was deleted first because File.Move does not overwrite an existing
				// file.
				File.Move(outputFilePath, audioFilePath);

				Console.WriteLine($"Album art added successfully. Updated file: {audioFilePath}");
			} catch (Exception ex) {
				Console.WriteLine($"An error occurred: {ex.Message}");
			}
		}

		/// <summary>
		/// Invoke is synchronous, so a worker thread waits here until the UI thread has run the
		/// block.
		/// </summary>
		public void mainUICodeBlock(Action codeBlock) {
			if (this.InvokeRequired) {
				// Use Invoke to execute code on the UI thread
				this.Invoke(codeBlock);
			} else {
				// Execute the code block directly
				codeBlock();
			}
		}

		/// <summary>
		/// Locks every input during a run and leaves only Cancel and the progress marquee active.
		/// </summary>
		private void startDownloading() {
			mainUICodeBlock(() => {
				pasteButton.Enabled = false;
				clearButton.Enabled = false;
				videoButton.Enabled = false;
				audioButton.Enabled = false;
				sectionButton.Enabled = false;
				videoOpt.Enabled = false;
				audioOpt.Enabled = false;
				cancelButton.Enabled = true;
				txtUrls.ReadOnly = true;
				progIndicator.Visible = true;
				progIndicator.MarqueeAnimationSpeed = 50;
			});
		}

		/// <summary>
		/// Undoes startDownloading; the marquee speed of 0 stops its animation.
		/// </summary>
		private void endDownloading() {
			mainUICodeBlock(() => {
				pasteButton.Enabled = true;
				clearButton.Enabled = true;
				videoButton.Enabled = true;
				audioButton.Enabled = true;
				sectionButton.Enabled = true;
				videoOpt.Enabled = true;
				audioOpt.Enabled = true;
				cancelButton.Enabled = false;
				txtUrls.ReadOnly = false;
				progIndicator.Visible = false;
				progIndicator.MarqueeAnimationSpeed = 0;
			});
		}

		/// <summary>
		/// Resets the count and timer, starts the log with the section if one is set, and keeps
		/// each non-empty line as a URL: "a\r\n\r\nb" gives a and b. updateControls keeps this
		/// button disabled unless the text has more than line breaks.
		/// </summary>
		private void videoButton_Click(object sender, EventArgs e) {
			waitingItemCount = 0;
			if (timerOutput != null) {
				timerOutput.Stop();
			}
			if (startEndTime.Length > 1) {
				outputText = $"Download Section: {startEndTime}{Environment.NewLine}";
			} else {
				outputText = "";
			}
			outputText += "Video Downloading...\r\n";
			timerOutput = new Timer();
			timerOutput.Interval = 500;
			timerOutput.Tick += new EventHandler(timerOutputProc);
			timerOutput.Start();
			downloadUrls.Clear();
			string[] urls = txtUrls.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
			foreach (string url in urls) {
				if (!string.IsNullOrEmpty(url)) {
					downloadUrls.Add(url);
				}
			}
			waitingItemCount = downloadUrls.Count;
			downloadYoutubeLink(false);
		}

		/// <summary>
		/// Same as videoButton_Click, except that it starts an audio run.
		/// </summary>
		private void audioButton_Click(object sender, EventArgs e) {
			waitingItemCount = 0;
			if (timerOutput != null) {
				timerOutput.Stop();
			}
			if (startEndTime.Length > 1) {
				outputText = $"Download Section: {startEndTime}{Environment.NewLine}";
			} else {
				outputText = "";
			}
			outputText += "Audio Downloading...\r\n";
			timerOutput = new Timer();
			timerOutput.Interval = 500;
			timerOutput.Tick += new EventHandler(timerOutputProc);
			timerOutput.Start();
			downloadUrls.Clear();
			string[] urls = txtUrls.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
			foreach (string url in urls) {
				if (!string.IsNullOrEmpty(url)) {
					downloadUrls.Add(url);
				}
			}
			waitingItemCount = downloadUrls.Count;
			downloadYoutubeLink(true);
		}

		/// <summary>
		/// Reads the clipboard outside the UI block; if reading throws, the error is logged and an
		/// empty clipboard is assumed.
		/// </summary>
		private void updateControls() {
			string clipboardText = "";
			try {
				clipboardText = Clipboard.GetText();
			} catch (Exception ex) {
				Console.WriteLine(ex.Message);
			} finally {
				mainUICodeBlock(() => {
					// While items are still waiting, only Cancel is enabled, as startDownloading
					// left it. The download buttons need at least one line that is not empty.
					bool downloading = waitingItemCount > 0;
					pasteButton.Enabled = !downloading && !string.IsNullOrEmpty(clipboardText);
					// Text holding only "\r\n" trims to empty, so Section, Video and Audio stay
					// disabled.
					sectionButton.Enabled = videoButton.Enabled = audioButton.Enabled = !downloading && txtUrls.Text.Trim('\r', '\n').Length > 0;
					clearButton.Enabled = !downloading && (txtUrls.Text.Length > 0 || txtOutput.Text.Length > 0);
					cancelButton.Enabled = downloading;
				});
			}
		}

		/// <summary>
		/// Holds the running yt-dlp process of a download run; null while none is running.
		/// </summary>
		private Process currentTask = null;
		/// <summary>
		/// Does nothing without a running process. Setting -1 makes the Exited decrement go
		/// negative, which that handler treats as a cancel and stops the chain.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e) {
			if (currentTask != null) {
				waitingItemCount = -1;
				downloadUrls.Clear();
				currentTask.Kill();
				currentTask = null;
			}
		}

		private void videoOpt_SelectedIndexChanged(object sender, EventArgs e) {

		}

		private void audioOpt_SelectedIndexChanged(object sender, EventArgs e) {

		}

		private void txtUrls_TextChanged(object sender, EventArgs e) {
			updateControls();
		}

		/// <summary>
		/// Runs on activation so Paste reflects clipboard changes made while another window was
		/// active.
		/// </summary>
		private void mainFrm_Activated(object sender, EventArgs e) {
			updateControls();
		}

		/// <summary>
		/// The stored text is ISO 8601 ("o") as written by SetLastUpdateCheckTime, which
		/// DateTime.Parse reads back.
		/// </summary>
		private DateTime GetLastUpdateCheckTime() {
			var settings = System.Configuration.ConfigurationManager.AppSettings;
			if (settings["LastUpdateCheckTime"] != null) {
				return DateTime.Parse(settings["LastUpdateCheckTime"]);
			}
			return DateTime.Now; // Default to now if no record found
		}

		/// <summary>
		/// Remove before Add keeps one entry for the key; RefreshSection makes the next read of
		/// AppSettings see the new value.
		/// </summary>
		private void SetLastUpdateCheckTime(DateTime dateTime) {
			var configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
			configFile.AppSettings.Settings.Remove("LastUpdateCheckTime");
			configFile.AppSettings.Settings.Add("LastUpdateCheckTime", dateTime.ToString("o")); // ISO 8601 format
			try {
				configFile.Save(System.Configuration.ConfigurationSaveMode.Modified);
			} catch (Exception) {
				// A program folder the user can't write to keeps no record of the check.
				return;
			}
			System.Configuration.ConfigurationManager.RefreshSection("appSettings");
		}

		/// <summary>
		/// Runs "yt-dlp --update" and streams its lines straight into txtOutput through Invoke, not
		/// through timerOutput. The time is recorded after the try block, so it is also stored when
		/// the process cannot be started.
		/// </summary>
		private void checkUpdateYtDlp() {
			try {
				Process p = new Process();
				p.StartInfo.FileName = ytDlpPath;
				p.StartInfo.Arguments = "--update";
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.RedirectStandardOutput = true;
				p.StartInfo.RedirectStandardError = true;
				p.StartInfo.CreateNoWindow = true;
				p.EnableRaisingEvents = true;
				p.OutputDataReceived += (sender, e) => {
					if (!string.IsNullOrEmpty(e.Data)) {
						mainUICodeBlock(() => {
							txtOutput.AppendText(e.Data + Environment.NewLine);
						});
					}
				};
				p.ErrorDataReceived += (sender, e) => {
					if (!string.IsNullOrEmpty(e.Data)) {
						mainUICodeBlock(() => {
							txtOutput.AppendText(e.Data + Environment.NewLine);
						});
					}
				};
				p.Start();

				// Set before the reads begin, so no streamed line can land ahead of this header.
				txtOutput.Text = "yt-dlp Update Check....\r\n";
				p.BeginOutputReadLine();
				p.BeginErrorReadLine();
			} catch (Exception ex) {
				mainUICodeBlock(() => {
					txtOutput.AppendText("Error running yt-dlp: " + ex.Message + Environment.NewLine);
				});
			}
			SetLastUpdateCheckTime(DateTime.Now);
		}

		private void checkUpdateToolStripMenuItem_Click(object sender, EventArgs e) {
			checkUpdateYtDlp();
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
			Application.Exit();
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
			// Reads the version of the running assembly for the About box.
			var version = Assembly.GetExecutingAssembly().GetName().Version;
			MessageBox.Show("Version: " + version.ToString(), "Youtube Downloader");
		}

		/// <summary>
		/// Builds a modal dialog in code for the time range. Confirm stores "start-end": start
		/// "1:00" with no end gives "1:00-", and two empty boxes give "-", which is one character
		/// long and resets the section.
		/// </summary>
		private void sectionButton_Click(object sender0, EventArgs e0) {
			Form timeInputForm = new Form {
				Width = 350,
				Height = 220,
				Text = "Input Time Range",
				StartPosition = FormStartPosition.Manual,
				KeyPreview = true
			};

			timeInputForm.StartPosition = FormStartPosition.Manual;
			// Centers the dialog over the main form: a form at X 100 and 600 wide gives X = 100 +
			// (600 - 350) / 2 = 225.
			timeInputForm.Location = new Point(this.Location.X + (this.Width - timeInputForm.Width) / 2, this.Location.Y + (this.Height - timeInputForm.Height) / 2);

			Label infoLabel = new Label {
				Text = "Please enter the start and end times for the video/music.\n\nIf you do not enter a start/end time, it will be considered from/to the beginning/end.",
				Width = 300,
				Height = 60,
				Top = 10,
				Left = 20
			};
			timeInputForm.Controls.Add(infoLabel);

			Label startTimeLabel = new Label {
				Text = "Start Time (HH:MM:SS)",
				Top = 80,
				Left = 20,
				Width = 130
			};
			TextBox startTimeTextBox = new TextBox {
				Top = 80,
				Left = 160,
				Width = 150
			};
			timeInputForm.Controls.Add(startTimeLabel);
			timeInputForm.Controls.Add(startTimeTextBox);

			Label endTimeLabel = new Label {
				Text = "End Time (HH:MM:SS)",
				Top = 110,
				Left = 20,
				Width = 130
			};
			TextBox endTimeTextBox = new TextBox {
				Top = 110,
				Left = 160,
				Width = 150
			};
			timeInputForm.Controls.Add(endTimeLabel);
			timeInputForm.Controls.Add(endTimeTextBox);

			Button confirmButton = new Button {
				Text = "Confirm",
				Top = 140,
				Left = 130,
				Width = 80
			};
			confirmButton.Click += (sender, e) => {
				string startTime = startTimeTextBox.Text.Trim();
				string endTime = endTimeTextBox.Text.Trim();

				if (string.IsNullOrEmpty(startTime)) {
					startTime = "";
				}

				if (string.IsNullOrEmpty(endTime)) {
					endTime = "";
				}

				startEndTime = startTime + "-" + endTime;
				if (startEndTime.Length > 1) {
					txtOutput.Text = $"Download Section: {startEndTime}{Environment.NewLine}";
				} else {
					startEndTime = "";
					txtOutput.Text = "";
				}
				timeInputForm.Close();
			};
			timeInputForm.Controls.Add(confirmButton);

			Button cancelButton = new Button {
				Text = "Cancel",
				Top = 140,
				Left = 230,
				Width = 80
			};
			cancelButton.Click += (sender, e) => {
				timeInputForm.Close();
			};
			timeInputForm.Controls.Add(cancelButton);

			// KeyPreview lets the form see Enter and Escape before the focused text box.
			timeInputForm.KeyDown += (sender, e) => {
				if (e.KeyCode == Keys.Enter) {
					confirmButton.PerformClick(); // Simulate Confirm button click
				} else if (e.KeyCode == Keys.Escape) {
					cancelButton.PerformClick(); // Simulate Cancel button click
				}
			};

			// Blocks until Confirm, Cancel or the close box shuts the dialog.
			timeInputForm.ShowDialog();
		}
	}
}
