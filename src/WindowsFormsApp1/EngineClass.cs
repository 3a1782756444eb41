/*
 * Updates the engine by running its executable with the "-U" argument and no window, then reads
 * all its output and waits for it to exit. If the process fails to start, the error is logged and
 * nothing is waited on; otherwise success is logged once it exits, whatever its exit code.
 */
using System;
using System.Diagnostics;

namespace WindowsFormsApp1
{
    public class EngineClass
    {
        /// <summary>
        /// Path of the engine executable; while it is null, UpdateEngine returns at once.
        /// </summary>
        public string _engineFile;
        public void UpdateEngine()
        {
            if (_engineFile == null)
            {
                return;
            }

            Process prc = new Process();
            prc.StartInfo.FileName = _engineFile;

            prc.StartInfo.Arguments = "-U";
            prc.StartInfo.CreateNoWindow = true;
            prc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            prc.StartInfo.UseShellExecute = false;
            prc.StartInfo.Verb = "runas";
            prc.StartInfo.RedirectStandardOutput = true;

            bool started = false;
            try
            {
                started = prc.Start();
            }
            catch (Exception ex)
            {
                Utility.LogMessage("Engine update exception: " + ex.Message);
            }
            if (started)
            {
                // The output is read to its end so that the engine never blocks on a full pipe.
                prc.StandardOutput.ReadToEnd();
                prc.WaitForExit();
                Utility.LogMessage("Engine update successful");
            }
            // The process object is disposed whether or not it started.
            prc.Dispose();

        }

        public void ReportWorking()
        {
            Console.WriteLine("2nd thread is Working..");
        }


    }
}
