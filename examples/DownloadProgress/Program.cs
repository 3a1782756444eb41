/*
 * Starts the download progress dialog from the command line. With no URLs it shows only a message
 * window. Otherwise it sets up an EngineClass on the executable in the program's folder and runs
 * two of its methods on their own threads. It then starts that executable on all the URLs and
 * hands the process to a DownloadProgressForm with one row per URL.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsApp1;

namespace DownloadProgress
{
    /// <summary>
    /// Example of a calling program for the download progress dialog: downloads the URLs given as
    /// arguments with the yt-dlp.exe beside it and shows their progress.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] urls)
        {
            // With no URLs the message window's loop is the whole run, and no engine or thread is
            // started.
            if (urls.Length == 0)
            {
                Application.Run(new PelletroMessageBox("Give one or more video URLs as arguments."));
                return;
            }
            EngineClass engine = new EngineClass();
            engine._engineFile = Path.Combine(Application.StartupPath, "yt-dlp.exe");
            new Thread(engine.UpdateEngine).Start();
            new Thread(engine.ReportWorking).Start();

            Process download = new Process();
            download.StartInfo.FileName = engine._engineFile;
            // Each URL is wrapped in quotes and any quote inside it becomes %22, so no URL splits
            // into extra arguments: a"b and c give "a%22b" "c".
            download.StartInfo.Arguments = string.Join(" ", urls.Select(url => "\"" + url.Replace("\"", "%22") + "\""));
            download.StartInfo.WorkingDirectory = Application.StartupPath;
            download.StartInfo.UseShellExecute = false;
            // The dialog reads the engine's progress lines from this stream through _bgProcess, so
            // it must be redirected before Start.
            download.StartInfo.RedirectStandardOutput = true;
            download.StartInfo.CreateNoWindow = true;
            download.Start();

            // Form1 is never shown here; it is the dialog's parent and carries the folder finished
            // files go to.
            Form1 parent = new Form1();
            parent._sFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
            DownloadProgressForm progress = new DownloadProgressForm();
            progress._parentForm = parent;
            progress._bgProcess = download;
            foreach (string url in urls)
            {
                progress.AddDownloadItem(url);
            }
            Application.Run(progress);
        }
    }
}
