/*
 * Hosts Worker as a Windows service through Topshelf: HostFactory.Run builds a Worker, calls Start
 * when the service starts and Stop when it stops, and registers it to run as LocalSystem with
 * delayed automatic start. The exit code Topshelf returns becomes the process exit code, and any
 * exception thrown is logged through Broker rather than rethrown.
 */
using System;

using Topshelf;

using Valnezo.Logging;

namespace Valnezo.Service.Sync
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
                        worker.ConstructUsing(instance => new Worker());
                        worker.WhenStarted(instance => instance.Start());
                        worker.WhenStopped(instance => instance.Stop());
                    });

                    service.RunAsLocalSystem();
                    service.StartAutomaticallyDelayed();

                    service.SetServiceName("ValnezoSyncService");
                    service.SetDisplayName("Valnezo Synchronizartion Service");
                    service.SetDescription("Synchronizes the local database with the cloud database.");

                });

                // Converting the enum to its own type code yields its underlying integer value,
                // which is then cast to int for Environment.ExitCode.
                Environment.ExitCode = (int)Convert.ChangeType(exitCode, exitCode.GetTypeCode());
            }
            catch (Exception ex)
            {
                Broker.Drop(new LogMessage("Der Snyc Service hat einen Fehler verursacht und wird beendet", LogMessage.Types.SYSTEM));
            }
        }
    }
}
