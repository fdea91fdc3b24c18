namespace Valnezo.Log
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Logger factory.
    /// </summary>
    public static class Manager
    {
        #region Interface

        /// <summary>
        /// This event is raised whenever an output channel was detached
        /// from the logging component. The event is raised after the
        /// output channel was detached.
        /// </summary>
        public static event DetachOutputChannelHandler OutputChannelDetached;

        /// <summary>
        /// This event is raised whenever an output channel was attached
        /// to the logging component. The event is raised after the
        /// output channel was attached.
        /// </summary>
        public static event AttachOutputChannelHandler OutputChannelAttached;

        #region Channel management

        /// <summary>
        /// Attach an output channel.
        /// </summary>
        /// <param name="Channel">The channel to attach.</param>
        public static void AttachChannel(IOutputChannel Channel)
        {
            // The channel is registered and announced first. The cache is then replayed into it,
            // so a late channel still receives recent history.
            channels.Add(Channel);
            OutputChannelAttached?.Invoke(Channel);
            // Replays oldest first, with each item's original time. At most MaximumLogCacheItems
            // entries reach the channel.
            for (int i = 0; i < logCache.Count; i++)
            {
                Channel.Add(logCache.ElementAt(i));
            }
        }

        /// <summary>
        /// Detaches an output channel.
        /// </summary>
        /// <param name="Channel">The output channel to detach.</param>
        public static void DetachChannel(IOutputChannel Channel)
        {
            channels.Remove(Channel);
            OutputChannelDetached?.Invoke(Channel);
        }
        #endregion

        #region Logging

        /// <summary>
        /// Send a log message.
        /// </summary>
        /// <param name="Exception">An exception, which should be logged.</param>
        /// <param name="Type">The type of the log message.</param>
        /// <param name="Module">The name of the calling module/method.</param>
        /// <param name="Message">The log message.</param>
        public static void Add(string Module, string Message, Exception Exception, Type Type)
        {
            // Incremented before use, so the first item gets index 1. Indexes increase strictly as
            // long as the counter does not wrap.
            logCounter++;
            DateTime t = DateTime.Now;
            logCache.Enqueue(new CachedItem(logCounter, t, Module, Message, Exception, Type));
            // The limit is checked right after adding. The queue therefore never holds more than
            // MaximumLogCacheItems items; with a limit of 100, item 101 pushes out item 1.
            if (logCache.Count > Config.MaximumLogCacheItems)
            {
                logCache.Dequeue();
            }
            // Channels receive the same timestamp as the cached copy.
            foreach (IOutputChannel i in channels)
            {
                i.Add(t, Module, Message, Exception, Type);
            }
        }

        /// <summary>
        /// Send a log message.
        /// </summary>
        /// <param name="Type">The type of the log message.</param>
        /// <param name="Module">The name of the calling module/method.</param>
        /// <param name="Message">The log message.</param>
        public static void Add(string Module, string Message, Type Type)
        {
            logCounter++;
            DateTime t = DateTime.Now;
            logCache.Enqueue(new CachedItem(logCounter, t, Module, Message, Type));
            if (logCache.Count > Config.MaximumLogCacheItems)
            {
                logCache.Dequeue();
            }
            foreach (IOutputChannel i in channels)
            {
                i.Add(t, Module, Message, Type);
            }
        }

        /// <summary>
        /// Send an informational log message.
        /// </summary>
        /// <param name="en">The name of the calling module/method.</param>
        /// <param name="message">The log message.</param>
        public static void Add(string en, string message)
        {
            Add(en, message, Type.Info);
        }
        #endregion

        #endregion

        #region Private fields
        static List<IOutputChannel> channels = new List<IOutputChannel>();
        private static Queue<CachedItem> logCache = new Queue<CachedItem>();
        private static ulong logCounter = 0;
        #endregion
    }
}
