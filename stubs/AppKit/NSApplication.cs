// Stand-in host for macOS's NSApplication (AppKit can't be had here). Main does the part of the
// real one that this app rests on: it reads Info.plist and the storyboard it names, creates the
// classes registered there and the views, sets the [Outlet] properties, binds the actions, calls
// DidFinishLaunching and ViewDidLoad, then runs the main loop on standard input:
//   NAME = TEXT   types TEXT into the text field of outlet NAME
//   NAME          clicks the button of outlet NAME (a check box toggles) and sends its action
//   selector:     sends the selector as the menu item that has it would
// The end of input closes the window; the app then ends if its delegate says so.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
	public class NSApplication : NSObject
	{
		/// <summary>Input lines, and work sent to the main thread; EndOfInput when input ends.</summary>
		static readonly BlockingCollection<object> mainQueue = new BlockingCollection<object>();
		static readonly object EndOfInput = new object();
		static Thread mainThread;

		/// <summary>
		/// Also lays out the folders as macOS has them, where the Personal folder is the home
		/// folder and Movies is ~/Movies (.NET on Linux reads them from the XDG variables).
		/// </summary>
		public static void Init()
		{
			mainThread = Thread.CurrentThread;
			string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", home);
			Environment.SetEnvironmentVariable("XDG_VIDEOS_DIR", Directory.CreateDirectory(Path.Combine(home, "Movies")).FullName);
		}

		internal static void RunOnMainThread(Action action)
		{
			if (Thread.CurrentThread == mainThread)
			{
				action();
				return;
			}
			using (var done = new ManualResetEventSlim())
			{
				mainQueue.Add(new Action(() => { try { action(); } finally { done.Set(); } }));
				done.Wait();
			}
		}

		/// <summary>The next input line, doing main-thread work while it waits; null at the end.</summary>
		internal static string NextLine()
		{
			while (true)
			{
				object item = mainQueue.Take();
				if (item is Action action)
				{
					action();
				}
				else if (item == EndOfInput)
				{
					mainQueue.Add(EndOfInput);
					return null;
				}
				else
				{
					return (string)item;
				}
			}
		}

		public static void Main(string[] args)
		{
			string contents = Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/'));
			XElement plist = XElement.Load(Path.Combine(contents, "Info.plist")).Element("dict");
			string storyboardName = (string)plist.Elements("key").First(k => k.Value == "NSMainStoryboardFile").ElementsAfterSelf().First();
			XDocument storyboard = XDocument.Load(Path.Combine(contents, "Resources", storyboardName + ".storyboard"));

			var app = new NSApplication();
			Type[] types = Assembly.GetEntryAssembly().GetTypes();
			var objects = new Dictionary<string, object>();
			foreach (XElement element in storyboard.Descendants().Where(e => e.Attribute("id") != null))
			{
				string customClass = (string)element.Attribute("customClass");
				Type registered = customClass == null ? null : types.FirstOrDefault(t => t.GetCustomAttribute<RegisterAttribute>()?.Name == customClass);
				object created = registered != null ? Activator.CreateInstance(registered, registered.IsSubclassOf(typeof(NSViewController)) ? new object[] { IntPtr.Zero } : null) : element.Name.LocalName switch
				{
					"application" => app,
					"textField" => new NSTextField(),
					"button" => new NSButton { IsCheckBox = (string)element.Element("buttonCell")?.Attribute("type") == "check" },
					"scrollView" => new NSScrollView(),
					"tableView" => new NSTableView(),
					"tableColumn" => new NSTableColumn { Title = (string)element.Element("tableHeaderCell")?.Attribute("title") },
					"menuItem" => new NSMenuItem(),
					_ => null
				};
				if (created != null) objects[(string)element.Attribute("id")] = created;
			}
			foreach (XElement table in storyboard.Descendants("tableView"))
			{
				((NSTableView)objects[(string)table.Attribute("id")]).Columns = table.Descendants("tableColumn").Select(c => (NSTableColumn)objects[(string)c.Attribute("id")]).ToArray();
			}

			NSApplicationDelegate appDelegate = null;
			var outlets = new Dictionary<string, NSView>();
			foreach (XElement outlet in storyboard.Descendants("outlet"))
			{
				object owner = objects[(string)outlet.Parent.Parent.Attribute("id")];
				object destination = objects[(string)outlet.Attribute("destination")];
				string property = (string)outlet.Attribute("property");
				if (owner == app && property == "delegate")
				{
					appDelegate = (NSApplicationDelegate)destination;
					continue;
				}
				owner.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Single(p => p.Name == property && p.IsDefined(typeof(OutletAttribute))).SetValue(owner, destination);
				((NSView)destination).Outlet = property;
				outlets[property] = (NSView)destination;
			}

			// The first responder passes a selector along the window's view controller, then the app delegate.
			string firstResponder = (string)storyboard.Descendants().FirstOrDefault(e => (string)e.Attribute("sceneMemberID") == "firstResponder")?.Attribute("id");
			var responders = objects.Values.OfType<NSViewController>().Cast<object>().Append(appDelegate).ToArray();
			var menuActions = new Dictionary<string, Action>();
			foreach (XElement action in storyboard.Descendants("action"))
			{
				object sender = objects[(string)action.Parent.Parent.Attribute("id")];
				string selector = (string)action.Attribute("selector");
				string target = (string)action.Attribute("target");
				object[] chain = target == firstResponder ? responders : new[] { objects[target] };
				Action send = () => Send(selector, chain, sender);
				if (sender is NSButton button) button.Activated = send;
				else menuActions[selector] = send;
			}

			appDelegate?.DidFinishLaunching(new NSNotification());
			foreach (NSViewController controller in objects.Values.OfType<NSViewController>()) controller.ViewDidLoad();

			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) mainQueue.Add(line);
				mainQueue.Add(EndOfInput);
			}) { IsBackground = true }.Start();
			string command;
			while ((command = NextLine()) != null)
			{
				int equals = command.IndexOf(" = ");
				if (equals > 0 && outlets.TryGetValue(command.Substring(0, equals), out NSView field) && field is NSTextField textField)
				{
					textField.StringValue = command.Substring(equals + 3);
				}
				else if (outlets.TryGetValue(command, out NSView view) && view is NSButton button)
				{
					if (button.IsCheckBox) button.State = button.State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
					button.Activated?.Invoke();
				}
				else if (menuActions.TryGetValue(command, out Action send))
				{
					send();
				}
				else
				{
					Console.WriteLine("unknown input: " + command);
				}
			}

			// The end of input closes the last window.
			if (appDelegate != null && appDelegate.ApplicationShouldTerminateAfterLastWindowClosed(app))
			{
				appDelegate.WillTerminate(new NSNotification());
				Environment.Exit(0);
			}
			foreach (object item in mainQueue.GetConsumingEnumerable()) (item as Action)?.Invoke();
		}

		static void Send(string selector, object[] chain, object sender)
		{
			foreach (object target in chain.Where(t => t != null))
			{
				MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.GetCustomAttribute<ExportAttribute>()?.Selector == selector);
				if (method != null)
				{
					method.Invoke(target, new[] { sender });
					return;
				}
			}
			Console.WriteLine("no responder for " + selector);
		}
	}
}
