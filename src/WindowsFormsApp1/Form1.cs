using System.Windows.Forms;

namespace WindowsFormsApp1
{
    /// <summary>
    /// The calling program's main form, as DownloadProgressForm sees it: the folder finished files
    /// go to, and whether the program runs as a trial.
    /// </summary>
    public class Form1 : Form
    {
        public string _sFolderPath;

        /// <summary>
        /// Nothing records a subscription (the only purchase path is the web page the buy link
        /// opens), so the program always runs as a trial.
        /// </summary>
        public bool IsTrialMode()
        {
            return true;
        }
    }
}
