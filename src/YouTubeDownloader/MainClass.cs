/*
 * Entry point: initializes AppKit, then hands control to its event loop.
 */
using AppKit;
using Foundation;

namespace YouTubeDownloader
{
	static class MainClass
	{
		static void Main(string[] args)
		{
			NSApplication.Init();
			NSApplication.Main(args);
		}
	}
}
