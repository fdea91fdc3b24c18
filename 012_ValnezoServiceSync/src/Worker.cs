/*
 * Logs a debug heartbeat through Broker once a second between Start and Stop using a repeating
 * timer, and logs info messages when starting and stopping.
 */
using System.Timers;

using Valnezo.Logging;

namespace Valnezo.Service.Sync
{
    public class Worker
    {
        private readonly Timer timer;
        private const double timerInterval = 1000;

        public Worker()
        {
            // AutoReset keeps Elapsed firing every 1000 ms; a new Timer starts disabled, so
            // nothing ticks before Start.
            timer = new Timer(timerInterval)
            {
                AutoReset = true
            };
            timer.Elapsed += Work;
        }

        private void Work(object sender, ElapsedEventArgs e)
        {
            Broker.Drop(new LogMessage("Sync Service Heartbeat", LogMessage.Types.Debug));
        }

        public void Start() {
            timer.Start();
            Broker.Drop(new LogMessage("Sync Service started", LogMessage.Types.Info));
        }
        
        public void Stop()
        {
            timer.Stop();
            Broker.Drop(new LogMessage("Sync Service stopped", LogMessage.Types.Info));
        }
    }
}
