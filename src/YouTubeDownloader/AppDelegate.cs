/*
 * Application delegate whose only behavior is telling AppKit to quit the app once its last window
 * closes; launch and termination hooks do nothing.
 */
using AppKit;
using Foundation;

namespace YouTubeDownloader
{
	[Register("AppDelegate")]
	public class AppDelegate : NSApplicationDelegate
	{
		public AppDelegate()
		{
		}

		public override void DidFinishLaunching(NSNotification notification)
		{
		}

		public override void WillTerminate(NSNotification notification)
		{
		}

		[Export("applicationShouldTerminateAfterLastWindowClosed:")]
		public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
		{
			return true;
		}
	}
}
