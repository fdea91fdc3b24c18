/*
 * Hosts BrokerTarget as a WCF service at Broker.Address with an IBrokerTarget endpoint. Every five
 * seconds it trims stored messages and sends a debug heartbeat. Start opens the host before
 * logging and starting the timer; Stop reverses that order.
 */
using Valnezo.Logging;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Timers;
namespace Valnezo.Service.Log
{
	public class Worker
	{
		private readonly Timer timer;
		private const double timerInterval = 5000D;
		private ServiceHost host;

		public Worker()
		{
			timer = new Timer(timerInterval) { AutoReset = true };
			timer.Elapsed += Work;

			// WCF creates BrokerTarget instances itself; they share data only through its static
			// fields.
			host = new ServiceHost(typeof(BrokerTarget), new Uri(Broker.Address));
			host.AddServiceEndpoint(typeof(IBrokerTarget), Broker.Binding, "LogBrokerPipe");
		}

		private void Work(object sender, ElapsedEventArgs e)
		{
			BrokerTarget.Cleanup();
			Broker.Drop(new LogMessage("Log Service Heartbeat", LogMessage.Types.Debug));
		}

		public void Start()
		{
			host.Open();
            Broker.Drop(new LogMessage("Log Service started", LogMessage.Types.Info));
			timer.Start();
		}

		public void Stop()
		{
			timer.Stop();
			Broker.Drop(new LogMessage("Log Service stopped", LogMessage.Types.Info));
			host.Close();
		}
	}
}
