// Stand-in for macOS's Foundation (AppKit/Foundation can't be had here): only the types and
// members the Mac version calls.
using System;

namespace Foundation
{
	public class NSObject : IDisposable
	{
		/// <summary>Runs the action on the host's main thread and waits for it.</summary>
		public void InvokeOnMainThread(Action action)
		{
			AppKit.NSApplication.RunOnMainThread(action);
		}

		public void Dispose()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute(string selector) { Selector = selector; }
		public string Selector { get; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ActionAttribute : ExportAttribute
	{
		public ActionAttribute(string selector) : base(selector) { }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class OutletAttribute : Attribute
	{
	}

	public class NSNotification : NSObject
	{
	}

	public class NSUrl : NSObject
	{
		public NSUrl(string path) { Path = path; }
		public string Path { get; }
	}
}
