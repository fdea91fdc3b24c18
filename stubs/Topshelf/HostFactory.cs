// Stand-in for Topshelf (HostFactory, HostConfigurator, ServiceConfigurator<T>, TopshelfExitCode), which is not
// served here. Only the members the services call. The service always runs as a console program: it is
// constructed, started, runs until Ctrl+C or the end of standard input, and is stopped.
using System;
using System.Threading;

namespace Topshelf
{
	public enum TopshelfExitCode
	{
		Ok = 0,
		StartServiceFailed = 5,
		StopServiceFailed = 6
	}

	public class HostSettings
	{
		public string ServiceName { get; internal set; }
		public string DisplayName { get; internal set; }
		public string Description { get; internal set; }
	}

	public static class HostFactory
	{
		public static TopshelfExitCode Run(Action<HostConfigurator> configure)
		{
			var host = new HostConfigurator();
			configure(host);
			return host.Run();
		}
	}

	public class HostConfigurator
	{
		private readonly HostSettings settings = new HostSettings();
		private Func<HostSettings, Action> startService;

		public void Service<T>(Action<ServiceConfigurator<T>> configure) where T : class
		{
			var service = new ServiceConfigurator<T>();
			configure(service);
			startService = service.Start;
		}

		// Account and start mode only matter to the Windows service manager; a console run has neither.
		public void RunAsLocalSystem() { }
		public void StartAutomaticallyDelayed() { }

		public void SetServiceName(string name) => settings.ServiceName = name;
		public void SetDisplayName(string name) => settings.DisplayName = name;
		public void SetDescription(string description) => settings.Description = description;

		internal TopshelfExitCode Run()
		{
			Action stopService;
			try
			{
				stopService = startService(settings);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine($"{settings.ServiceName}: start failed: {ex}");
				return TopshelfExitCode.StartServiceFailed;
			}

			Console.WriteLine($"The {settings.DisplayName} ({settings.ServiceName}) is now running, press Control+C or end the input to exit.");
			var stopRequested = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopRequested.Set(); };
			new Thread(() => { while (Console.In.ReadLine() != null) { } stopRequested.Set(); }) { IsBackground = true }.Start();
			stopRequested.WaitOne();

			try
			{
				stopService();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine($"{settings.ServiceName}: stop failed: {ex}");
				return TopshelfExitCode.StopServiceFailed;
			}
			Console.WriteLine($"The {settings.DisplayName} ({settings.ServiceName}) has stopped.");
			return TopshelfExitCode.Ok;
		}
	}

	public class ServiceConfigurator<T> where T : class
	{
		private Func<HostSettings, T> factory;
		private Action<T> started;
		private Action<T> stopped;

		public void ConstructUsing(Func<HostSettings, T> factory) => this.factory = factory;
		public void WhenStarted(Action<T> started) => this.started = started;
		public void WhenStopped(Action<T> stopped) => this.stopped = stopped;

		// Constructs and starts the service; returns how to stop that instance.
		internal Action Start(HostSettings settings)
		{
			T service = factory(settings);
			started(service);
			return () => stopped(service);
		}
	}
}
