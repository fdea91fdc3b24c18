/*
 * Runs Worker as a Windows service through Topshelf, under LocalSystem with delayed automatic
 * start. The exit code Topshelf returns becomes the process exit code, and an exception escaping
 * the host is reported through Broker as an error.
 */
using System;
using Valnezo.Logging;
using Topshelf;
namespace Valnezo.Service.Log
{
	class Program
	{
		static void Main(string[] args)
		{
			try
			{
				var exitCode = HostFactory.Run(service =>
				{
					service.Service<Worker>(worker =>
					{
						worker.ConstructUsing(
							instance => new Worker());

						worker.WhenStarted(
							instance => instance.Start());
						worker.WhenStopped(
							instance => instance.Stop());
					});

					service.RunAsLocalSystem();
					service.StartAutomaticallyDelayed();

					service.SetServiceName("ValnezoLogService");
					service.SetDisplayName("Valnezo Logging Service");
					service.SetDescription("Provides the system wide logging channel and binds the available plugins.");
				});

				// HostFactory.Run returns an enum; converting it with its own type code yields its
				// integer value.
				int exitCodeValue = (int)Convert.ChangeType(exitCode, exitCode.GetTypeCode());
				Environment.ExitCode = exitCodeValue;
			}
			catch (Exception)
			{
				Broker.Drop(new LogMessage("Der Logging Service hat einen Fehler verursacht und wird beendet", LogMessage.Types.Error));
			}
		}
	}
}
