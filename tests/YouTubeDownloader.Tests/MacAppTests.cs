/*
 * Tests start the built Mac bundle's executable as a separate process and drive it through input
 * lines. Each test instance gets a fresh temporary HOME, and the bundle's Resources folder is
 * added to PATH. The tests then check the printed output and the settings file the app writes in
 * HOME. The static constructor finds the repository root by walking up from the test binaries
 * until the solution file appears. It also starts the local video site once for all tests and
 * reads its base address from the site's first output line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace YouTubeDownloader.Tests {
	/// <summary>
	/// The Mac version as its bundle starts it on the stand-in AppKit host, with HOME a new temp
	/// folder, the bundled youtube-dl on PATH, and its input and output held by the test.
	/// </summary>
	public class MacAppTests {
		static readonly string contents, site;
		static readonly Process siteProcess;
		/// <summary>
		/// xUnit makes a new instance for each test case, so each test has its own HOME and
		/// settings file, while repeated Run calls within one test share them.
		/// </summary>
		readonly string home = Directory.CreateTempSubdirectory("mac-home-").FullName;

		static MacAppTests() {
			string repo = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(repo, "YoutubeDownloader.slnx"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
			contents = Path.Combine(repo, "src", "YouTubeDownloader", "bin", "YouTubeDownloader.app", "Contents");
			siteProcess = Process.Start(new ProcessStartInfo("python3", Path.Combine(repo, "stubs", "videosite.py")) { RedirectStandardOutput = true, RedirectStandardInput = true });
			// The site's first output line is its base address; tests append page names such as
			// clip.html to it.
			site = siteProcess.StandardOutput.ReadLine();
		}

		/// <summary>Gives the lines, waits for output that matches until, then ends the input.</summary>
		string Run(string until, params string[] lines) {
			var start = new ProcessStartInfo(Path.Combine(contents, "MonoBundle", "YouTubeDownloader")) { RedirectStandardInput = true, RedirectStandardOutput = true };
			start.Environment["HOME"] = home;
			// Appending keeps the system's programs reachable and adds the bundle's own tools
			// after them.
			start.Environment["PATH"] += ":" + Path.Combine(contents, "Resources");
			var output = new StringBuilder();
			using Process app = Process.Start(start);
			// Output arrives on another thread, so the builder is locked here and in Text.
			app.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
			app.BeginOutputReadLine();
			foreach (string line in lines) app.StandardInput.WriteLine(line);
			// Polls every 100 ms for up to 600 tries, about a minute. A null until skips the wait,
			// so the input is closed as soon as the lines are written.
			for (int i = 0; i < 600 && until != null && !Regex.IsMatch(Text(output), until, RegexOptions.Multiline); i++) Thread.Sleep(100);
			// Closing input ends the app's main loop, so Run returns only after the app has
			// exited, and it requires exit code 0.
			app.StandardInput.Close();
			Assert.True(app.WaitForExit(30000));
			Assert.Equal(0, app.ExitCode);
			return Text(output);
		}

		static string Text(StringBuilder output) {
			lock (output) return output.ToString();
		}

		string Setting => File.ReadAllText(Path.Combine(home, ".youtubedownloader"));

		[Fact]
		public void First_start_saves_the_Movies_folder_and_shows_it() {
			string output = Run(null);
			Assert.Equal(Path.Combine(home, "Movies"), Setting);
			Assert.Contains("downloadToText: Download to: " + Path.Combine(home, "Movies"), output);
		}

		[Fact]
		public void Browse_saves_the_chosen_folder_and_a_cancel_keeps_it() {
			string folder = Directory.CreateDirectory(Path.Combine(home, "my videos")).FullName;
			// The first Run types the folder at the open panel, and its output must end with that
			// folder's Download to line. The second Run's empty line cancels the panel.
			Assert.EndsWith("downloadToText: Download to: " + folder + "\n", Run(null, "browseButton", folder));
			Assert.Equal(folder, Setting);
			string output = Run(null, "browseButton", "");
			Assert.Equal(folder, Setting);
			// After a cancel, the output holds only the startup line and the panel's prompt, with
			// no new Download to line.
			Assert.Equal("downloadToText: Download to: " + folder + "\nNSOpenPanel: choose a folder\n", output);
		}

		[Theory]
		[InlineData(false, "Test Clip (1).mp4")]
		[InlineData(true, "Test Clip (1).mp3")]
		public void Download_ends_Completed_with_the_file_in_the_chosen_folder(bool mp3, string file) {
			string folder = Directory.CreateDirectory(Path.Combine(home, "my videos")).FullName;
			File.WriteAllText(Path.Combine(home, ".youtubedownloader"), folder);
			string[] lines = { "urlField = " + site + "clip.html", "mp3CheckBox", "DownloadButtonClick" };
			// Without mp3 the check box line is dropped, so only the URL and the click are sent;
			// the wait ends when any row reports Completed or Failed.
			string output = Run(@" \| (Completed|Failed)$", mp3 ? lines : new[] { lines[0], lines[2] });
			Assert.Matches(@"MainTableView\[0\]: " + Regex.Escape(site) + @"clip\.html \| .* \| Completed", output);
			// The folder must hold only the finished file, so no partial or intermediate files may
			// be left there.
			Assert.Equal(new[] { Path.Combine(folder, file) }, Directory.GetFiles(folder));
		}

		[Fact]
		public void A_URL_that_fails_ends_Failed() {
			string output = Run(@" \| (Completed|Failed)$", "urlField = " + site + "missing.html", "DownloadButtonClick");
			Assert.Matches(@"MainTableView\[0\]: .*missing\.html \| .* \| Failed", output);
		}
	}
}
