using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Youtube_Downloader.Tests {
	/// <summary>
	/// What every test stands on: HOME (set by test.runsettings) with a Downloads folder, a working
	/// folder holding yt-dlp.exe, ffmpeg.exe and an explorer.exe that logs its arguments, and the
	/// video-site stand-in.
	/// </summary>
	static class Ground {
		public static readonly string Repo, Home, Downloads, Work, Site;
		/// <summary>Held for the whole run: the stand-in stops when its standard input closes.</summary>
		static readonly Process site;

		static Ground() {
			Repo = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(Repo, "YoutubeDownloader.slnx"))) {
				Repo = Path.GetDirectoryName(Repo.TrimEnd('/'));
			}
			Home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			Assert.Contains("youtube-downloader-tests", Home);
			if (Directory.Exists(Home)) {
				Directory.Delete(Home, true);
			}
			Downloads = Directory.CreateDirectory(Path.Combine(Home, "Downloads")).FullName;
			Work = Directory.CreateDirectory(Path.Combine(Home, "work")).FullName;
			File.WriteAllText(Path.Combine(Work, "explorer.exe"), "#!/bin/sh\necho \"$*\" >> explorer.log\n");
			Run("sh", "-c \"ln -s \\\"$(command -v yt-dlp)\\\" yt-dlp.exe; ln -s \\\"$(command -v ffmpeg)\\\" ffmpeg.exe; chmod +x explorer.exe\"");
			Directory.SetCurrentDirectory(Work);
			site = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Repo, "stubs", "videosite.py") + "\"") {
				UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true
			});
			Site = site.StandardOutput.ReadLine();
		}

		public static string Run(string program, string arguments) {
			var p = Process.Start(new ProcessStartInfo(program, arguments) {
				UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Work
			});
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}

		/// <summary>Seconds of media in a file, as ffprobe reads them.</summary>
		public static double Duration(string file) {
			return double.Parse(Run("ffprobe", $"-v error -show_entries format=duration -of csv=p=0 \"{file}\""), System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>The codec of each stream in a file, as ffprobe reads them.</summary>
		public static string Codecs(string file) {
			return Run("ffprobe", $"-v error -show_entries stream=codec_name -of csv=p=0 \"{file}\"");
		}

		/// <summary>
		/// Mono's ConfigurationManager keeps the settings it read for the whole process, and its
		/// RefreshSection does not drop them; a new start of the program reads them afresh.
		/// </summary>
		public static void ForgetSettings() {
			object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(system, null);
		}

		public static T Wait<T>(Func<T> probe, int seconds = 60) {
			for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds; Thread.Sleep(100)) {
				T value = probe();
				if (value != null && !value.Equals(false)) {
					return value;
				}
			}
			throw new TimeoutException("waited " + seconds + " s");
		}
	}

	/// <summary>
	/// The one UI thread of the test run: every form runs on it, one message loop after another,
	/// as in a program, which has one UI thread for its life. Mono's
	/// WindowsFormsSynchronizationContext posts to the first thread that used it.
	/// </summary>
	static class UiThread {
		static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

		static UiThread() {
			var ui = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true };
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
		}

		/// <summary>Runs main (a message loop) on the UI thread; the task ends when it returns.</summary>
		public static Task Run(Action main) {
			var ended = new TaskCompletionSource<bool>();
			work.Add(() => {
				try {
					main();
					ended.SetResult(true);
				} catch (Exception e) {
					ended.SetException(e);
				}
			});
			return ended.Task;
		}

		/// <summary>Waits for a message box, answers it and returns its text.</summary>
		public static string Answer(DialogResult answer) {
			Form box = Ground.Wait(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible));
			string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
			box.Invoke(new Action(() => box.DialogResult = answer));
			// The box's own message loop must end before the window closes, or it takes the quit.
			Ground.Wait(() => Application.OpenForms.Cast<Form>().All(f => f != box && f.Enabled));
			return text;
		}
	}

	/// <summary>The window as Program.Main starts it, driven from the test.</summary>
	sealed class Window : IDisposable {
		public readonly mainFrm Form;
		readonly SynchronizationContext uiThread;
		readonly Task ended;

		public Window() {
			Assert.NotNull(Ground.Site);
			Ground.ForgetSettings();
			ended = UiThread.Run(() => typeof(mainFrm).Assembly.EntryPoint.Invoke(null, null));
			Form = Ground.Wait(() => Application.OpenForms.OfType<mainFrm>().FirstOrDefault(f => f.IsHandleCreated));
			// Mono can run a call from this thread before the form's Load has begun. Once Load has
			// set the temp folder, it lets such calls in only at its message box or its last step.
			Ground.Wait(() => Get<string>("tempPath") != null);
			uiThread = UI(() => SynchronizationContext.Current);
		}

		/// <summary>Whether Program.Main returned within the time.</summary>
		bool Ended(int milliseconds = 20000) {
			return ended.Wait(milliseconds);
		}

		public T Get<T>(string field) {
			return (T)typeof(mainFrm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}

		public T UI<T>(Func<T> action) {
			return (T)Form.Invoke(action);
		}

		public void UI(Action action) {
			Form.Invoke(action);
		}

		public string Output => UI(() => Get<TextBox>("txtOutput").Text);

		public void Click(params string[] buttons) {
			UI(() => { foreach (string b in buttons) Get<Button>(b).PerformClick(); });
		}

		/// <summary>Puts the URLs in the box, clicks the button and waits until the controls unlock.</summary>
		public void Download(string button, params string[] urls) {
			UI(() => Get<TextBox>("txtUrls").Text = string.Join("\r\n", urls));
			Click(button);
			Ground.Wait(() => UI(() => Get<Button>("videoButton").Enabled), 120);
		}

		public void Dispose() {
			if (!Form.IsDisposed) {
				UI(() => Form.Close());
			}
			if (!Ended(5000)) {
				// Mono posts Application.Exit's quit to the main form, which Exit has already
				// destroyed, so that message loop goes on; end it as Exit means to.
				uiThread.Post(_ => {
					((ApplicationContext)typeof(Form).GetField("context", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form)).MainForm = null;
					Application.ExitThread();
				}, null);
			}
			Assert.True(Ended());
		}
	}
}
