// Stand-in for macOS's AppKit (AppKit/Foundation can't be had here): only the types and members
// the Mac version calls. Views hold their values; the host (NSApplication.cs) shows them as text.
using System;
using Foundation;

namespace AppKit
{
	public class NSApplicationDelegate : NSObject
	{
		public virtual void DidFinishLaunching(NSNotification notification) { }
		public virtual void WillTerminate(NSNotification notification) { }
		public virtual bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender) { return false; }
	}

	public class NSViewController : NSObject
	{
		public NSViewController(IntPtr handle) { }
		public virtual void ViewDidLoad() { }
		public virtual NSObject RepresentedObject { get; set; }
	}

	public class NSView : NSObject
	{
		/// <summary>The outlet the storyboard connects the view to, if any.</summary>
		internal string Outlet;
		public string Identifier { get; set; }
	}

	public class NSColor : NSObject
	{
		public static readonly NSColor Clear = new NSColor();
	}

	public class NSTextField : NSView
	{
		string stringValue = "";
		/// <summary>Shown as "OUTLET: TEXT" when it belongs to an outlet of the storyboard.</summary>
		public string StringValue
		{
			get { return stringValue; }
			set
			{
				stringValue = value ?? "";
				if (Outlet != null) Console.WriteLine(Outlet + ": " + stringValue);
			}
		}
		public NSColor BackgroundColor { get; set; }
		public bool Bordered { get; set; }
		public bool Selectable { get; set; }
		public bool Editable { get; set; }
	}

	public enum NSCellStateValue : long
	{
		Off = 0,
		On = 1
	}

	public class NSButton : NSView
	{
		internal bool IsCheckBox;
		internal Action Activated;
		public NSCellStateValue State { get; set; }
	}

	public class NSScrollView : NSView
	{
	}

	public class NSTableColumn : NSObject
	{
		public string Title { get; set; }
	}

	public class NSTableViewDataSource : NSObject
	{
		public virtual nint GetRowCount(NSTableView tableView) { return 0; }
	}

	public class NSTableViewDelegate : NSObject
	{
		public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) { return null; }
	}

	public class NSTableView : NSView
	{
		internal NSTableColumn[] Columns = new NSTableColumn[0];
		public NSTableViewDataSource DataSource { get; set; }
		public NSTableViewDelegate Delegate { get; set; }

		/// <summary>No views are kept for reuse.</summary>
		public NSView MakeView(string identifier, NSObject owner) { return null; }

		/// <summary>Shows every row as "OUTLET[ROW]: CELL | CELL | ...", cells made by the delegate.</summary>
		public void ReloadData()
		{
			for (nint row = 0; row < DataSource.GetRowCount(this); row++)
			{
				var cells = Array.ConvertAll(Columns, column => (Delegate.GetViewForItem(this, column, row) as NSTextField)?.StringValue);
				Console.WriteLine(Outlet + "[" + row + "]: " + string.Join(" | ", cells));
			}
		}
	}

	public class NSMenuItem : NSObject
	{
	}

	public class NSOpenPanel : NSObject
	{
		public bool CanChooseDirectories { get; set; }
		public bool CanChooseFiles { get; set; }
		public NSUrl Url { get; private set; }

		/// <summary>The chosen folder is the next input line; an empty line cancels (0), else 1.</summary>
		public nint RunModal()
		{
			Console.WriteLine("NSOpenPanel: choose a folder");
			string path = NSApplication.NextLine();
			if (string.IsNullOrEmpty(path)) return 0;
			Url = new NSUrl(path);
			return 1;
		}
	}

	public class NSAlert : NSObject
	{
		public string MessageText { get; set; }
		public string InformativeText { get; set; }

		public nint RunModal()
		{
			Console.WriteLine("NSAlert: " + MessageText + ": " + InformativeText);
			return 1000;
		}
	}
}
