using System.Collections.Generic;
using System.ServiceModel;
using System.Timers;
using System.Linq;

namespace Valnezo.Logging
{
    public static class Broker
    {
        public delegate void NewMessagesHandler(Dictionary<ulong, LogMessage> messages);

        private static IBrokerTarget brokerProxy;
        private static bool hasRecipient = false;
        private static ulong lastIndex;
        private static Timer timer;
        private static readonly double timerInterval = 100;
        
        private static event NewMessagesHandler NewMessages;

        // The log service on this machine, over HTTP: Mono's WCF cannot call named pipes. Large enough for GetMessagesAfter.
        public const string Address = "http://127.0.0.1:50211/";
        public static BasicHttpBinding Binding => new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue };

        static Broker()
        {
            // The channel is created once per process and reused for every call, and nothing here
            // opens or closes it explicitly.
            ChannelFactory<IBrokerTarget> factory = new ChannelFactory<IBrokerTarget>(Binding, new EndpointAddress(Address + "LogBrokerPipe"));
            brokerProxy = factory.CreateChannel();
        }

        /// <summary>
        /// Any failure to reach the broker is swallowed, so logging never throws into the caller
        /// and the message is lost.
        /// </summary>
        public static void Drop(LogMessage message)
        {
            try
            {
                brokerProxy.DropMessage(message);
            }
            catch { }
        }

        public static void Subscribe(NewMessagesHandler handler)
        {
            // Only the first subscriber starts polling; it begins after the broker's current last
            // id, so earlier messages are never delivered.
            if (!hasRecipient)
            {
                lastIndex = brokerProxy.GetLastMessageId();
                timer = new Timer(timerInterval);
                timer.Elapsed += CheckForMessages;
                timer.Start();
            }

            hasRecipient = true;

            NewMessages += handler;
        }

        /// <summary>
        /// Runs on a timer thread every 100 ms. Stopping the timer while fetching keeps ticks from
        /// overlapping; it is started again even when the fetch or a handler throws.
        /// </summary>
        private static void CheckForMessages(object sender, ElapsedEventArgs e)
        {
            if (NewMessages != null)
            {
                timer.Stop();
                try
                {
                    var messages = brokerProxy.GetMessagesAfter(lastIndex);
                    if (messages.Count() > 0)
                    {
                        // The highest returned key becomes the next cursor, so ids are assumed to
                        // increase.
                        lastIndex = messages.Keys.Max();
                        NewMessages(messages);
                    }
                }
                finally
                {
                    timer.Start();
                }
            }
        }

    }

}
