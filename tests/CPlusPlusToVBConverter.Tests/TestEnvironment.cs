using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Keeps the settings store of the tests in a folder of their own, runs the window's code on a thread of its own and
/// answers the message boxes that the window shows.
/// </summary>
internal static class TestEnvironment
{
	/// <summary>
	/// A fresh GUID per run gives every run an empty settings store that no earlier run has written
	/// to.
	/// </summary>
	public static readonly string Folder = Path.Combine(Path.GetTempPath(), "CPlusPlusToVBConverter.Tests." + Guid.NewGuid().ToString("N"));

	private static readonly System.Collections.Concurrent.BlockingCollection<Action> uiWork = new System.Collections.Concurrent.BlockingCollection<Action>();

	static TestEnvironment()
	{
		Directory.CreateDirectory(Folder);
		// Both variables point at Folder before any test touches the program, so the settings
		// store lands here whichever of them is read.
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
		Environment.SetEnvironmentVariable("APPDATA", Folder);
		System.Threading.Thread uiThread = new System.Threading.Thread(() =>
		{
			foreach (Action work in uiWork.GetConsumingEnumerable())
			{
				work();
			}
		});
		// Background, so the test process can exit while this thread still waits on the empty
		// queue.
		uiThread.IsBackground = true;
		// Windows Forms needs a single-threaded apartment.
		uiThread.SetApartmentState(System.Threading.ApartmentState.STA);
		uiThread.Start();
	}

	/// <summary>
	/// Runs the action on the one thread of the tests that uses Windows Forms, as the program uses its main thread:
	/// the forms, their message loop and the BackgroundWorkers of the conversions reporting back to it.
	/// </summary>
	public static void OnUiThread(Action action)
	{
		Exception failure = null;
		using (System.Threading.ManualResetEventSlim done = new System.Threading.ManualResetEventSlim())
		{
			uiWork.Add(() =>
			{
				try
				{
					action();
				}
				catch (Exception exception)
				{
					failure = exception;
				}
				finally
				{
					done.Set();
				}
			});
			// The caller blocks until the action has run on the UI thread; its exception is
			// rethrown below with the original stack trace.
			done.Wait();
		}
		if (failure != null)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
		}
	}

	/// <summary>
	/// Empty on purpose: calling it makes the static constructor run before a test uses the
	/// program.
	/// </summary>
	public static void Use()
	{
	}

	public static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}

	public static void Call(object owner, string name)
	{
		// The owner is passed as sender, matching the (object, EventArgs) signature of the event
		// handlers this invokes.
		owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { owner, EventArgs.Empty });
	}

	/// <summary>
	/// Runs the action and returns the texts of the message boxes it showed, closing each one.
	/// </summary>
	public static List<string> MessagesShownBy(Action action)
	{
		List<string> messages = new List<string>();
		// A Windows Forms timer ticks on this thread while a message box runs its modal loop, so
		// it can close the box.
		Timer timer = new Timer { Interval = 100 };
		timer.Tick += (sender, e) =>
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.GetType().Name == "MessageBoxForm")
				{
					messages.Add(Field<string>(form, "msgbox_text"));
					form.Close();
					// One box per tick: closing a form changes OpenForms, which is being
					// enumerated.
					break;
				}
			}
		};
		timer.Start();
		try
		{
			action();
		}
		finally
		{
			timer.Stop();
		}
		return messages;
	}

	/// <summary>
	/// Starts the program without arguments, as a user does, runs the actions in its open main window and closes it.
	/// </summary>
	public static void RunWindow(Action<MainForm> actions)
	{
		OnUiThread(() =>
		{
			Exception failure = null;
			Timer start = new Timer { Interval = 100 };
			start.Tick += (sender, e) =>
			{
				// Stopped first, so the actions run only once even if they pump messages.
				start.Stop();
				try
				{
					actions(Startup.MainForm);
				}
				catch (Exception exception)
				{
					failure = exception;
				}
				// Closed even after a failure, otherwise Main never returns and the UI thread
				// hangs.
				Startup.MainForm.Close();
			};
			start.Start();
			Startup.Main(new string[0]);
			if (failure != null)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
			}
		});
	}

	/// <summary>
	/// Reads a static property of the program in a fresh application domain, as the program reads it after a restart.
	/// </summary>
	public static object ReadAfterRestart(string typeName, string propertyName)
	{
		// A new domain loads the program again, so its static state starts fresh and is read back
		// from the settings store.
		AppDomain domain = AppDomain.CreateDomain("restart", null, AppDomain.CurrentDomain.SetupInformation);
		try
		{
			RestartProbe probe = (RestartProbe)domain.CreateInstanceAndUnwrap(typeof(RestartProbe).Assembly.FullName, typeof(RestartProbe).FullName);
			return probe.Read(typeName, propertyName);
		}
		finally
		{
			AppDomain.Unload(domain);
		}
	}
}

/// <summary>
/// A MarshalByRefObject runs Read inside the other domain; the returned value has to cross back to
/// the caller.
/// </summary>
public class RestartProbe : MarshalByRefObject
{
	public object Read(string typeName, string propertyName)
	{
		return typeof(App).Assembly.GetType(typeName).GetProperty(propertyName, BindingFlags.Static | BindingFlags.Public).GetValue(null);
	}
}
