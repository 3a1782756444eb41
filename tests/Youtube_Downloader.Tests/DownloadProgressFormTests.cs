/*
 * Tests drive DownloadProgressForm as the example program joins it, but with cat as the engine.
 * Each line written to cat's input comes back on the output the form reads, so a test scripts the
 * engine's progress line by line. Dialog builds the form on the shared UI thread and waits until
 * its handle and waiting thread exist. It then gives reflection access to private fields and
 * helpers that call into the form's thread. The tests cover row parsing, responsiveness, engine
 * exit, cancelling, trial mode, EngineClass's thread bodies and the example run without URLs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WindowsFormsApp1;
using Xunit;

namespace Youtube_Downloader.Tests {
	/// <summary>
	/// DownloadProgressForm joined as the example joins it, with an engine that prints the lines the
	/// test gives it and ends when the test closes its input.
	/// </summary>
	sealed class Dialog : IDisposable {
		public DownloadProgressForm Form;
		public readonly Process Engine;
		/// <summary>
		/// Each dialog gets its own destination folder under the test home, so file checks see only
		/// the files this dialog moved.
		/// </summary>
		public readonly string Folder = Directory.CreateDirectory(Path.Combine(Ground.Home, "dialog-" + Guid.NewGuid())).FullName;
		readonly Task ended;

		public Dialog(params string[] urls) {
			// cat echoes whatever Say writes and exits once its input is closed, which is how a
			// test makes the engine end.
			Engine = Process.Start(new ProcessStartInfo("cat") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
			// The form is created and run on the UI thread. Form is assigned only after every row
			// is added, so the wait below never sees a half-filled form.
			ended = UiThread.Run(() => {
				var form = new DownloadProgressForm();
				form._parentForm = new Form1();
				form._parentForm._sFolderPath = Folder;
				form._bgProcess = Engine;
				foreach (string url in urls) {
					form.AddDownloadItem(url);
				}
				Form = form;
				Application.Run(form);
			});
			// As with the window, Mono can run a call from this thread before Load; Load starts the
			// waiter thread last.
			Ground.Wait(() => Form != null && Form.IsHandleCreated && Get<Thread>("_waitThread") != null);
		}

		public void Say(params string[] lines) {
			foreach (string line in lines) Engine.StandardInput.WriteLine(line);
			// Flush sends the lines at once; without it the writer may hold them and the form
			// would see nothing.
			Engine.StandardInput.Flush();
		}

		public T Get<T>(string field) {
			// The name must match a private instance field exactly; otherwise GetField returns
			// null and the call throws.
			return (T)typeof(DownloadProgressForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}

		public T UI<T>(Func<T> action) {
			return (T)Form.Invoke(action);
		}

		public void Click(string button) {
			// BeginInvoke is used, not Invoke, because the click may open a modal message box, and
			// Invoke would block the test until that box closed.
			Form.BeginInvoke(new Action(() => Get<Button>(button).PerformClick()));
		}

		/// <summary>Title, size, percent, ETA, speed and status of a row, once they fit the test.</summary>
		public string[] Row(int row, Func<string[], bool> fits) {
			// Reads the row's cells on the UI thread every 100 ms and returns them once fits
			// accepts them, or times out after 20 seconds.
			return Ground.Wait(() => {
				string[] cells = UI(() => Get<ListView>("listViewDownloadList").Items[row].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
				return fits(cells) ? cells : null;
			}, 20);
		}

		public bool Ended() {
			return ended.Wait(20000);
		}

		public void Dispose() {
			// Only a dialog still running is ended here. Closing the engine's input finishes the
			// downloads, and No answers the completion question, which declines opening the
			// folder.
			if (!ended.IsCompleted) {
				Engine.StandardInput.Close();
				UiThread.Answer(DialogResult.No);
			}
			Assert.True(Ended());
		}
	}

	public class DownloadProgressFormTests {
		const string Clip = "http://videos.example/clip.html", Other = "http://videos.example/other.html";

		[Fact]
		public void Rows_are_filled_from_the_engine_output() {
			// The second URL ends in other.html, so the [generic] other line selects row 1 while
			// row 0 stays Queued.
			using (var d = new Dialog(Clip, Other)) {
				d.Say("[generic] other: Downloading webpage");
				d.Row(1, r => r[5] == "Preprocessing");
				d.Say("[download] Destination: /tmp/Other Clip [other-1].mp4");
				d.Row(1, r => r[0] == "Other Clip [other-1]" && r[5] == "Downloading");
				d.Say("[download]  45.3% of   10.00MiB at    1.20MiB/s ETA 00:07");
				// Cells are title, size, percent, ETA, speed and status; r[2] != "" waits for the
				// first percent to appear.
				Assert.Equal(new[] { "Other Clip [other-1]", "10.00MiB", "45.3%", "00:07", "1.20MiB/s", "Downloading" }, d.Row(1, r => r[2] != ""));
				d.Say("[download] 100% of   10.00MiB in 00:00:08 at 1.20MiB/s");
				// On 100% the ETA and speed cells are cleared and the status becomes Completed.
				Assert.Equal(new[] { "Other Clip [other-1]", "10.00MiB", "100%", "", "", "Completed" }, d.Row(1, r => r[5] == "Completed"));
				Assert.Equal(new[] { Clip, "", "", "", "", "Queued" }, d.Row(0, r => true));
			}
		}

		[Fact]
		public void The_window_answers_while_the_engine_pauses_and_keeps_up_with_fast_output() {
			using (var d = new Dialog(Clip)) {
				// The engine prints nothing for a second, yet a call posted to the form must still
				// run within 2 seconds.
				Thread.Sleep(1000);
				Assert.True(d.Form.BeginInvoke(new Action(() => { })).AsyncWaitHandle.WaitOne(2000));
				d.Say("[generic] clip: Downloading webpage", "[download] Destination: /tmp/Clip.mp4");
				// A burst of 100 progress lines; the row must reach the last one, 100.0%, and not
				// stop at an earlier value.
				d.Say(Enumerable.Range(1, 100).Select(i => $"[download] {i,4}.0% of   10.00MiB at    1.20MiB/s ETA 00:07").ToArray());
				d.Row(0, r => r[2] == "100.0%");
			}
		}

		[Fact]
		public void Parsing_keeps_to_its_row_rules() {
			using (var d = new Dialog(Clip, "http://videos.example/My List")) {
				// A title that matches no row falls back to the first row.
				d.Say("[generic] nothing: Downloading webpage", "[download] Destination: /tmp/First.mp4", "[download]  45.3% of   10.00MiB at    1.20MiB/s ETA 00:07");
				d.Row(0, r => r[0] == "First" && r[2] == "45.3%");
				// A line that is not a full progress line leaves the row as it is.
				d.Say("[download]  50.0% of   10.00MiB", "[download] Destination: /tmp/Second.mp4");
				Assert.Equal("45.3%", d.Row(0, r => r[0] == "Second")[2]);
				// Within a playlist, the header picks the row and webpage lines are passed over.
				d.Say("[youtube:playlist] My List: Downloading webpage");
				d.Row(1, r => r[5] == "Preprocessing");
				d.Say("[generic] Second: Downloading webpage", "[download] Destination: /tmp/Item.mp4");
				d.Row(1, r => r[0] == "Item");
				Assert.Equal("Second", d.Row(0, r => true)[0]);
			}
		}

		[Fact]
		public void Engine_exit_completes_every_row_and_moves_the_finished_videos() {
			string name = Guid.NewGuid().ToString();
			string[] files = { name + ".mp4", name + ".webm", name + ".part" };
			// Files are placed in the startup folder before the engine ends. The .mp4 and .webm
			// are expected to move to the dialog's folder, and the .part file stays behind, so
			// finally deletes it.
			foreach (string file in files) File.WriteAllText(Path.Combine(Application.StartupPath, file), "");
			try {
				using (var d = new Dialog(Clip, Other)) {
					d.Engine.StandardInput.Close();
					// Engine exit sets every row to lowercase completed at 100%, including row 0,
					// which never received output.
					Assert.Equal("completed", d.Row(1, r => r[5] == "completed")[5]);
					Assert.Equal(new[] { Clip, "", "100%", "", "", "completed" }, d.Row(0, r => true));
					// The completion question appears before the dialog ends; answering No
					// declines opening the folder.
					Assert.Equal("Downloading completed! Open downloaded files folder?", UiThread.Answer(DialogResult.No));
					Assert.True(d.Ended());
					Assert.Equal(files.Take(2).OrderBy(f => f), Directory.GetFiles(d.Folder).Select(Path.GetFileName).OrderBy(f => f));
				}
			} finally {
				File.Delete(Path.Combine(Application.StartupPath, files[2]));
			}
		}

		[Fact]
		public void Cancel_and_closing_ask_first_and_then_kill_the_engine() {
			using (var d = new Dialog(Clip)) {
				d.Click("buttonCancel");
				// Answering No to both the Cancel question and the close question must leave the
				// engine and the form running.
				Assert.Equal("Downloading in progress, are you sure you want to Cancel?", UiThread.Answer(DialogResult.No));
				d.Form.BeginInvoke(new Action(d.Form.Close));
				UiThread.Answer(DialogResult.No);
				Assert.False(d.Engine.HasExited);
				Assert.False(d.Form.IsDisposed);
				d.Click("buttonCancel");
				// Yes ends the dialog and kills the engine; otherwise cat would keep waiting on
				// its open input.
				UiThread.Answer(DialogResult.Yes);
				Assert.True(d.Ended());
				Assert.True(d.Engine.WaitForExit(5000));
			}
		}

		[Fact]
		public void Trial_mode_disables_the_shutdown_option() {
			using (var d = new Dialog(Clip)) {
				CheckBox shutdown = d.Get<CheckBox>("checkBoxShutdown");
				// Form1.IsTrialMode returns true, so the shutdown option is disabled and the buy
				// link and notice are visible.
				Assert.False(d.UI(() => shutdown.Enabled));
				Assert.EndsWith("Subscribe to enable!", d.UI(() => shutdown.Text));
				Assert.True(d.UI(() => d.Get<LinkLabel>("linkLabelBuy").Visible && d.Get<Label>("lblUnregisterText").Visible));
			}
		}

		[Fact]
		public void Engine_thread_bodies_update_the_engine_and_log_through_Utility() {
			string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt");
			File.Delete(log);
			// Four updates run but exactly three log lines are expected: a success, an exception
			// for the missing file, then another success.
			new EngineClass { _engineFile = "/bin/true" }.UpdateEngine();
			new EngineClass { _engineFile = Path.Combine(Ground.Home, "missing.exe") }.UpdateEngine();
			new EngineClass().UpdateEngine();
			// An update that prints more than a pipe holds.
			string chatty = Path.Combine(Ground.Home, "chatty.sh");
			File.WriteAllText(chatty, "#!/bin/sh\nhead -c 200000 /dev/zero\n");
			Ground.Run("chmod", $"+x \"{chatty}\"");
			// The 20-second limit turns a hang on the full output pipe into a test failure.
			Assert.True(Task.Run(() => new EngineClass { _engineFile = chatty }.UpdateEngine()).Wait(20000));
			string[] lines = File.ReadAllLines(log);
			Assert.Equal(3, lines.Length);
			Assert.EndsWith(" Engine update successful", lines[0]);
			Assert.Contains(" Engine update exception: ", lines[1]);
			Assert.EndsWith(" Engine update successful", lines[2]);

			var output = new StringWriter();
			TextWriter console = Console.Out;
			// Console output is captured and restored in finally so that later tests print
			// normally.
			Console.SetOut(output);
			try {
				new EngineClass().ReportWorking();
			} finally {
				Console.SetOut(console);
			}
			Assert.Equal("2nd thread is Working..", output.ToString().Trim());
		}

		[Fact]
		public void Example_without_URLs_shows_a_message_window() {
			// The example's Main runs on the UI thread with an empty argument array, as a start
			// without URLs would.
			Task ended = UiThread.Run(() => Assembly.Load("DownloadProgress").EntryPoint.Invoke(null, new object[] { new string[0] }));
			PelletroMessageBox box = Ground.Wait(() => Application.OpenForms.OfType<PelletroMessageBox>().FirstOrDefault(f => f.IsHandleCreated));
			// The box's text is read from its first control, on the box's own thread.
			Assert.Equal("Give one or more video URLs as arguments.", box.Invoke(new Func<string>(() => box.Controls[0].Text)));
			box.Invoke(new Action(box.Close));
			// Closing the box must end Main, since with no URLs nothing else was started.
			Assert.True(ended.Wait(20000));
		}
	}
}
