/*
 * Enables visual styles, then runs mainFrm's message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace Youtube_Downloader {
	static class Program {
		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			Application.Run(new mainFrm());
		}
	}
}
