using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Valnezo.Tests
{
	/// <summary>
	/// One STA thread with a message loop, alive for the whole test run, for every test that drives forms.
	/// Under Mono a form, its timers and its dialogs belong to the thread that made them, and xunit runs each
	/// test on some pool thread; tests that do all their form work inside <see cref="Run"/> share this one
	/// thread, so timers tick, dialogs get their messages and later tests find earlier forms on their thread.
	/// </summary>
	public static class UiThread
	{
		private static Exception unhandled;
		private static readonly Control marshal = Start();

		private static Control Start()
		{
			Control control = null;
			using (var ready = new ManualResetEventSlim())
			{
				var thread = new Thread(() =>
				{
					control = new Control();
					control.Handle.ToString();   // the handle, and with it the control, belongs to this thread
					// an exception in an event handler fails the running test instead of opening a dialog nobody closes
					Application.ThreadException += (s, e) => unhandled = e.Exception;
					ready.Set();
					Application.Run();
				}) { IsBackground = true, Name = "UiThread" };
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
				ready.Wait();
			}
			return control;
		}

		/// <summary>
		/// Runs the action on the UI thread and waits for it; what it throws, or what an event handler
		/// throws meanwhile, is thrown here.
		/// </summary>
		public static void Run(Action action)
		{
			Exception error = null;
			marshal.Invoke((MethodInvoker)(() =>
			{
				unhandled = null;
				try { action(); } catch (Exception e) { error = e; }
				error = error ?? unhandled;
			}));
			if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
		}
	}
}
