/*
 * Shows per-item download progress by reading the console output of a separately started engine
 * process. On load, each non-null output line is added to a queue from the process's reader
 * thread, and a second thread waits for the process to exit. The UI timer takes lines from that
 * queue and sorts each one by its prefix. A sorted line either picks the row being worked on, sets
 * the status, or is split into size, percent, ETA and speed cells. The static status field is
 * shared by the timer, the waiting thread and the Cancel and closing handlers. When it turns
 * Completed, the finished files are moved to the parent form's folder, and the computer then shuts
 * down or the user is offered that folder.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace WindowsFormsApp1
{
    /// <summary>
    /// Lists one row per queued item and fills the rows from the engine's console output, which is
    /// read as it comes and handled a line per timer tick. _parentForm and _bgProcess must be set
    /// before the form loads, and the process must redirect standard output.
    /// </summary>
    public class DownloadProgressForm : System.Windows.Forms.Form
    {

        /// <summary>
        /// Supplies IsTrialMode and the destination folder _sFolderPath; read in Load and
        /// OnCompleteDownloading, so it must not be null by then.
        /// </summary>
        public Form1 _parentForm;

        public Process _bgProcess;
        /// <summary>
        /// Runs WaitDownloadProcess; both the Cancel button and closing the form abort it.
        /// </summary>
        private Thread _waitThread;
        private System.Windows.Forms.Timer m_progressTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Filled on the process's output thread and emptied on the UI thread, hence a concurrent
        /// queue instead of a plain list.
        /// </summary>
        private ConcurrentQueue<string> _outputLines = new ConcurrentQueue<string>();

        /// <summary>
        /// Row that later output lines update. -1 means no row is chosen yet, and while it is -1
        /// the lines that would write to a row are dropped.
        /// </summary>
        int _indexVideoDownloading = -1;

        /// <summary>
        /// Static because WaitDownloadProcess is static and sets it from its own thread; every
        /// instance of this form shares the one value.
        /// </summary>
        private static DownloadStatus _downloadStatus;
        #region class members
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listViewDownloadList;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.LinkLabel linkLabelBuy;
        private System.Windows.Forms.Label lblUnregisterText;
        private CheckBox checkBoxShutdown;
        #endregion
        public DownloadProgressForm()
        {
            InitializeComponent();
            InitDownloadList();
            // The reset matters because the field is static: a Completed or Cancelled left by an
            // earlier form would make this form's first tick finish or close at once.
            _downloadStatus = DownloadStatus.DownloadStatusIdle;
            // Idle interval of 500 ms; the tick drops it to 1 ms while lines are waiting.
            m_progressTimer.Interval = 500;
            m_progressTimer.Tick += new System.EventHandler(this.M_progressTimer_Tick);
        }
        private void InitDownloadList()
        {
            this.listViewDownloadList.Items.Clear();
            listViewDownloadList.FullRowSelect = true;
            // Column order fixes the sub-item indices used everywhere below: 0 title, 1 size, 2
            // percent, 3 ETA, 4 speed, 5 status.
            this.listViewDownloadList.Columns.Add("Title", 200, System.Windows.Forms.HorizontalAlignment.Left);
            this.listViewDownloadList.Columns.Add("Size", 70, System.Windows.Forms.HorizontalAlignment.Left);
            this.listViewDownloadList.Columns.Add("Percent", 70, System.Windows.Forms.HorizontalAlignment.Left);
            this.listViewDownloadList.Columns.Add("Est. Time", 70, System.Windows.Forms.HorizontalAlignment.Left);
            this.listViewDownloadList.Columns.Add("Speed", 70, System.Windows.Forms.HorizontalAlignment.Left);
            this.listViewDownloadList.Columns.Add("Status", 100, System.Windows.Forms.HorizontalAlignment.Left);
        }
        /// <summary>
        /// Adds a row with all five sub-items, so indices 1 to 5 exist before the tick writes them.
        /// The title is what output lines are later matched against as a substring.
        /// </summary>
        public void AddDownloadItem(string title)
        {
            ListViewItem item = new ListViewItem(title, 0);
            item.SubItems.Add("");
            item.SubItems.Add("");
            item.SubItems.Add("");
            item.SubItems.Add("");
            item.SubItems.Add("Queued");
            this.listViewDownloadList.Items.Add(item);
        }
        /// <summary>
        /// Handles at most one output line per tick, and ticks again at once while more lines wait.
        /// The status checks come first so that the timer stops before any further line.
        /// </summary>
        private void M_progressTimer_Tick(object sender, System.EventArgs e)
        {
            if (_downloadStatus == DownloadStatus.DownloadStatusCompleted)
            {
                m_progressTimer.Stop();
                this.OnCompleteDownloading();

                return;
            }
            if (_downloadStatus == DownloadStatus.DownloadStatusCancelled)
            {
                m_progressTimer.Stop();
                this.Close();
                return;
            }
            // Lines are queued as the engine writes them, so the tick never waits for one.
            string lineOutput;
            if (!_outputLines.TryDequeue(out lineOutput))
            {
                return;
            }
            // Example: if two lines are still queued after this one, the next tick comes after 1
            // ms; once the queue is empty it is back to 500 ms.
            m_progressTimer.Interval = _outputLines.IsEmpty ? 500 : 1;
            // An empty line still uses up a tick.
            if (lineOutput.Length == 0)
            {
                return;
            }
            System.Console.WriteLine(lineOutput);

            int startPercentage;
            string strPercentage;
            string strSpeedETA;
            int startSizePos;
            string strSize_speed_eta, strETA, strSpeed, strSize;

            // For a playlist line, the text between the prefix and the first ": " is looked up as
            // a substring of each row title, and the first row that contains it wins. The index is
            // reset first so an earlier row is never reused.
            if (lineOutput.StartsWith("[youtube:playlist] "))
            {
                _downloadStatus = DownloadStatus.DownloadStatusDownloadingPlayList;
                string linePattern = "[youtube:playlist] ";
                lineOutput = lineOutput.Substring(linePattern.Length);
                int pos = lineOutput.IndexOf(": ");
                if (-1 == pos)
                {
                    return;
                }
                string title = lineOutput.Substring(0, pos);
                _indexVideoDownloading = -1;
                for (int i = 0; i < this.listViewDownloadList.Items.Count; i++)
                {
                    int foundPos = this.listViewDownloadList.Items[i].SubItems[0].Text.IndexOf(title);
                    if (foundPos != -1)
                    {
                        _indexVideoDownloading = i;
                        break;
                    }
                }
                // Stops if no row matches this playlist; its lines then update no row.
                if (_indexVideoDownloading == -1)
                {
                    return;
                }
                // This branch and the next one do not return, so their line also goes through the
                // progress parsing below. Cells change only if the line happens to split into
                // enough space-separated words.
                listViewDownloadList.Items[_indexVideoDownloading].SubItems[5].Text = "Preprocessing";
            }
            else if (lineOutput.StartsWith("[download] Finished downloading playlist:"))
            {
                // Leaving the playlist status lets the "Downloading webpage" branch pick rows
                // again, since that branch is skipped while the status is DownloadingPlayList.
                _downloadStatus = DownloadStatus.DownloadStatusIdle;
            }
            else if (lineOutput.StartsWith("[download] Destination: "))
            {
                // The row title becomes the bare file name. Example: "C:\out\clip.mp4" gives
                // "clip". A forward slash is tried only if there is no backslash, and a leading
                // dot is kept. Later title matches then run against this name.
                _downloadStatus = DownloadStatus.DownloadStatusDownloading;
                string linePattern = "[download] Destination: ";
                lineOutput = lineOutput.Substring(linePattern.Length);
                if (-1 == _indexVideoDownloading)
                {
                    return;
                }
                int slashPos = lineOutput.LastIndexOf("\\");
                if (-1 == slashPos)
                {
                    slashPos = lineOutput.LastIndexOf("/");
                }
                if (-1 != slashPos)
                {
                    lineOutput = lineOutput.Substring(slashPos + 1);
                }
                int dotPos = lineOutput.LastIndexOf(".");
                if (dotPos > 0)
                {
                    lineOutput = lineOutput.Substring(0, dotPos);
                }
                this.listViewDownloadList.Items[_indexVideoDownloading].SubItems[0].Text = lineOutput;
                listViewDownloadList.Items[_indexVideoDownloading].SubItems[5].Text = "Downloading";
                return;
            }
            else if ((_downloadStatus != DownloadStatus.DownloadStatusDownloadingPlayList) && lineOutput.EndsWith(" Downloading webpage"))
            {
                string titlePattern = "] ";
                int pos = lineOutput.IndexOf(titlePattern);
                if (-1 == pos)
                {
                    return;
                }
                lineOutput = lineOutput.Substring(pos + titlePattern.Length);
                int ePos = lineOutput.IndexOf(": ");
                if (ePos == -1)
                {
                    return;
                }

                string title = lineOutput.Substring(0, ePos);
                for (int i = 0; i < this.listViewDownloadList.Items.Count; i++)
                {
                    int foundPos = this.listViewDownloadList.Items[i].SubItems[0].Text.IndexOf(title);
                    if (foundPos != -1)
                    {
                        _indexVideoDownloading = i;
                        break;
                    }
                }
                if (-1 == _indexVideoDownloading)
                {
                    _indexVideoDownloading = 0;
                }
                _downloadStatus = DownloadStatus.DownloadStatusPreprocessing;
                listViewDownloadList.Items[_indexVideoDownloading].SubItems[5].Text = "Preprocessing";
                return;
            }

            // Progress lines are split word by word. Example: "[download]  45.3% of 10.00MiB at
            // 1.20MiB/s ETA 00:05" gives percent "45.3%", size "10.00MiB", speed "1.20MiB/s" and
            // ETA "00:05". If any word is missing, the line is dropped without touching the row.
            startPercentage = lineOutput.IndexOf(' ');
            if (startPercentage == -1)
            {
                return;
            }
            lineOutput = lineOutput.Substring(startPercentage + 1);
            lineOutput = lineOutput.TrimStart();

            startPercentage = lineOutput.IndexOf(' ');
            if (startPercentage == -1)
            {
                return;
            }
            strPercentage = lineOutput.Substring(0, startPercentage);
            // For "45.3%of 10.00MiB ...", the glued "of" is cut from the percent and put back in
            // front of the rest. That keeps the word skipping below in step with the spaced form.
            if (strPercentage.EndsWith("%of"))
            {
                int pos = strPercentage.Length - 2;
                strPercentage = strPercentage.Substring(0, pos);
                strSize_speed_eta = "of " + lineOutput.Substring(startPercentage + 1).TrimStart();
            }
            else
            {
                strSize_speed_eta = lineOutput.Substring(startPercentage + 1);
            }

            // Only the exact text "100%" counts. It clears ETA and speed and keeps the size from
            // the last progress line.
            if (strPercentage.CompareTo("100%") == 0)
            {
                if (-1 == _indexVideoDownloading)
                {
                    return;
                }
                listViewDownloadList.Items[_indexVideoDownloading].SubItems[2].Text = strPercentage;
                listViewDownloadList.Items[_indexVideoDownloading].SubItems[3].Text = "";
                listViewDownloadList.Items[_indexVideoDownloading].SubItems[4].Text = "";
                listViewDownloadList.Items[_indexVideoDownloading].SubItems[5].Text = "Completed";
                return;
            }


            strSize_speed_eta = strSize_speed_eta.TrimStart();
            startSizePos = strSize_speed_eta.IndexOf(' ');
            if (startSizePos == -1)
            {
                return;
            }
            // The first word ("of" in the example) is skipped; the next word is the size.
            strSpeedETA = strSize_speed_eta.Substring(startSizePos + 1);
            strSpeedETA = strSpeedETA.TrimStart();

            startSizePos = strSpeedETA.IndexOf(' ');
            if (startSizePos == -1)
            {
                return;
            }
            strSize = strSpeedETA.Substring(0, startSizePos);

            strSize_speed_eta = strSpeedETA.Substring(startSizePos + 1);
            strSize_speed_eta = strSize_speed_eta.TrimStart();

            startSizePos = strSize_speed_eta.IndexOf(' ');
            if (startSizePos == -1)
            {
                return;
            }

            // Skips the word after the size ("at") so the next word is the speed.
            strSize_speed_eta = strSize_speed_eta.Substring(startSizePos + 1);
            strSize_speed_eta = strSize_speed_eta.TrimStart();
            startSizePos = strSize_speed_eta.IndexOf(' ');
            if (startSizePos == -1)
            {
                return;
            }
            strSpeed = strSize_speed_eta.Substring(0, startSizePos);

            strSize_speed_eta = strSize_speed_eta.Substring(startSizePos + 1);
            strSize_speed_eta = strSize_speed_eta.TrimStart();

            startSizePos = strSize_speed_eta.IndexOf(' ');
            if (startSizePos == -1)
            {
                return;
            }
            // Skips the word after the speed ("ETA"); all that remains, trimmed, is taken as the
            // ETA.
            strSize_speed_eta = strSize_speed_eta.Substring(startSizePos + 1);
            strSize_speed_eta = strSize_speed_eta.TrimStart();

            strETA = strSize_speed_eta;
            strETA = strETA.TrimEnd();

            // The whole line is parsed before this check, but nothing is written while no row is
            // chosen.
            if (-1 == _indexVideoDownloading)
            {
                return;
            }

            listViewDownloadList.Items[_indexVideoDownloading].SubItems[1].Text = strSize;
            listViewDownloadList.Items[_indexVideoDownloading].SubItems[2].Text = strPercentage;
            listViewDownloadList.Items[_indexVideoDownloading].SubItems[3].Text = strETA;
            listViewDownloadList.Items[_indexVideoDownloading].SubItems[4].Text = strSpeed;
        }

        /// <summary>
        /// Runs once, when the timer sees Completed. It marks every row done, whatever its own
        /// lines showed, and then moves the finished files.
        /// </summary>
        private void OnCompleteDownloading()
        {
            int nItems = listViewDownloadList.Items.Count;
            for (int i = 0; i < nItems; i++)
            {
                listViewDownloadList.Items[i].SubItems[2].Text = "100%";
                listViewDownloadList.Items[i].SubItems[3].Text = "";
                listViewDownloadList.Items[i].SubItems[4].Text = "";
                listViewDownloadList.Items[i].SubItems[5].Text = "completed";
            }
            // Files whose names end in ".mp4" or ".webm" move from the program's startup folder
            // into the parent form's folder under the same name. If a move throws, for example
            // because the name already exists there, the error is swallowed and the file stays.
            string[] pathes = Directory.GetFiles(Application.StartupPath);
            foreach (string fileFullName in pathes)
            {
                string fileNameOnly = Path.GetFileName(fileFullName);
                string newFileFullName = System.IO.Path.Combine(_parentForm._sFolderPath, fileNameOnly);

                if (fileNameOnly.EndsWith(".mp4") || fileNameOnly.EndsWith(".webm"))
                {
                    try
                    {
                        System.IO.File.Move(fileFullName, newFileFullName);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            if (checkBoxShutdown.Checked)
            {
                // Shuts Windows down with a zero-second delay, with no prompt and no window.
                ProcessStartInfo info = new ProcessStartInfo("shutdown", "/s /t 0");
                info.CreateNoWindow = true;
                info.UseShellExecute = false;
                System.Diagnostics.Process.Start(info);
            }
            else if (DialogResult.Yes == MessageBox.Show("Downloading completed! Open downloaded files folder?", "Download Complete", MessageBoxButtons.YesNo))
            {
                Process prc = new Process();
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = _parentForm._sFolderPath;
                info.UseShellExecute = true;
                info.Verb = "open";
                info.CreateNoWindow = true;
                prc.StartInfo = info;
                prc.Start();
            }
            // The status is already Completed, so FormClosing skips its prompt here.
            this.Close();

        }
        private void DownloadProgressForm_Load(object sender, EventArgs e)
        {

            // Trial mode disables the shutdown option; otherwise the trial notice and purchase
            // link are hidden.
            if (_parentForm.IsTrialMode())
            {
                checkBoxShutdown.Text = "Auto shutdown computer after dowloading complete. Subscribe to enable!";
                checkBoxShutdown.Enabled = false;
            }
            else
            {
                lblUnregisterText.Visible = false;
                linkLabelBuy.Visible = false;
            }

            if (_bgProcess != null)
            {
                // The handler is attached before BeginOutputReadLine so no line is missed. A null
                // Data marks the end of the stream and is skipped. The process must have been
                // started with redirected output and without shell execute.
                _bgProcess.OutputDataReceived += (s, a) => { if (a.Data != null) _outputLines.Enqueue(a.Data); };
                _bgProcess.BeginOutputReadLine();
                _waitThread = new Thread(new ParameterizedThreadStart(WaitDownloadProcess));
                // The process is passed in as the thread's argument, because the static wait
                // method cannot read the instance field.
                _waitThread.Start(_bgProcess);
            }
            m_progressTimer.Start();

        }
        /// <summary>
        /// Blocks until the engine exits, then sets Completed unless a cancel came first; the timer
        /// acts on that at its next tick.
        /// </summary>
        static void WaitDownloadProcess(Object param)
        {
            Process process = (Process)param;
            process.WaitForExit();
            if (_downloadStatus != DownloadStatus.DownloadStatusCancelled)
            {
                _downloadStatus = DownloadStatus.DownloadStatusCompleted;
            }
        }


        /// <summary>
        /// Confirms only while the status is not Completed, and a Yes sets Cancelled. The form
        /// itself is not closed here: the next tick sees Cancelled and closes it, and the closing
        /// handler then skips its prompt.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (_downloadStatus != DownloadStatus.DownloadStatusCompleted)
            {
                if (DialogResult.No == MessageBox.Show("Downloading in progress, are you sure you want to Cancel?", "Confirm", MessageBoxButtons.YesNo))
                {
                    return;
                }
                else
                {
                    _downloadStatus = DownloadStatus.DownloadStatusCancelled;
                }
            }

            // Kill and Abort errors, such as the process having already exited, are ignored.
            if (_bgProcess != null)
            {
                try
                {
                    _bgProcess.Kill();
                }
                catch (Exception)
                {
                }
            }
            if (_waitThread != null)
            {
                try
                {
                    _waitThread.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        private void DownloadProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks only while the status is neither Completed nor Cancelled, and No keeps the form
            // open. A Yes does not change the status; it only stops the timer and ends the process
            // and the waiting thread.
            if (_downloadStatus != DownloadStatus.DownloadStatusCompleted && _downloadStatus != DownloadStatus.DownloadStatusCancelled)
            {
                if (DialogResult.No == MessageBox.Show("Downloading in progress, are you sure you want to Cancel?", "Confirm", MessageBoxButtons.YesNo))
                {
                    e.Cancel = true;
                    return;
                }
            }
            m_progressTimer.Stop();

            if (_bgProcess != null)
            {
                try
                {
                    _bgProcess.Kill();
                }
                catch (Exception)
                {
                }
            }
            if (_waitThread != null)
            {
                try
                {
                    _waitThread.Abort();
                }
                catch (Exception)
                {
                }
            }

        }

        /// <summary>
        /// Opens the purchase page through the system's default handler.
        /// </summary>
        private void linkLabelBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process myProcess = new Process();
            myProcess.StartInfo.FileName = "http://www.videotools.example/online-video-downloader/buy.html";
            myProcess.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the list, Cancel button, trial label, purchase link and shutdown checkbox. It
        /// wires the Cancel, link, Load and FormClosing handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadProgressForm));
            this.listViewDownloadList = new System.Windows.Forms.ListView();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.linkLabelBuy = new System.Windows.Forms.LinkLabel();
            this.lblUnregisterText = new System.Windows.Forms.Label();
            this.checkBoxShutdown = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // listViewDownloadList
            // 
            this.listViewDownloadList.Location = new System.Drawing.Point(12, 21);
            this.listViewDownloadList.MultiSelect = false;
            this.listViewDownloadList.Name = "listViewDownloadList";
            this.listViewDownloadList.Size = new System.Drawing.Size(609, 125);
            this.listViewDownloadList.TabIndex = 0;
            this.listViewDownloadList.UseCompatibleStateImageBehavior = false;
            this.listViewDownloadList.View = System.Windows.Forms.View.Details;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.buttonCancel.Location = new System.Drawing.Point(542, 171);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // linkLabelBuy
            // 
            this.linkLabelBuy.AutoSize = true;
            this.linkLabelBuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelBuy.Location = new System.Drawing.Point(313, 197);
            this.linkLabelBuy.Name = "linkLabelBuy";
            this.linkLabelBuy.Size = new System.Drawing.Size(192, 17);
            this.linkLabelBuy.TabIndex = 10;
            this.linkLabelBuy.TabStop = true;
            this.linkLabelBuy.Text = "Subscribe to remove this limit";
            this.linkLabelBuy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelBuy_LinkClicked);
            // 
            // lblUnregisterText
            // 
            this.lblUnregisterText.AutoSize = true;
            this.lblUnregisterText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnregisterText.ForeColor = System.Drawing.Color.Red;
            this.lblUnregisterText.Location = new System.Drawing.Point(12, 197);
            this.lblUnregisterText.Name = "lblUnregisterText";
            this.lblUnregisterText.Size = new System.Drawing.Size(294, 17);
            this.lblUnregisterText.TabIndex = 9;
            this.lblUnregisterText.Text = "Free Version Download Speed Limited to 20K";
            // 
            // checkBoxShutdown
            // 
            this.checkBoxShutdown.AutoSize = true;
            this.checkBoxShutdown.Location = new System.Drawing.Point(15, 171);
            this.checkBoxShutdown.Name = "checkBoxShutdown";
            this.checkBoxShutdown.Size = new System.Drawing.Size(246, 17);
            this.checkBoxShutdown.TabIndex = 11;
            this.checkBoxShutdown.Text = "Shutdown computer after download completed";
            this.checkBoxShutdown.UseVisualStyleBackColor = true;
            // 
            // DownloadProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ClientSize = new System.Drawing.Size(633, 230);
            this.Controls.Add(this.checkBoxShutdown);
            this.Controls.Add(this.linkLabelBuy);
            this.Controls.Add(this.lblUnregisterText);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.listViewDownloadList);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DownloadProgressForm";
            this.Text = "DownloadProgressForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DownloadProgressForm_FormClosing);
            this.Load += new System.EventHandler(this.DownloadProgressForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
