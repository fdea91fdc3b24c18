namespace Valnezo.Log
{
    using System;

    /// <summary>
    /// A cachable log item.
    /// </summary>
    public class CachedItem
    {
        /// <summary>
        /// The index of the item.
        /// </summary>
        public ulong Index { get; }

        /// <summary>
        /// The date and time of this log item.
        /// </summary>
        public DateTime Time { get; }

        /// <summary>
        /// The log message.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// The module the item was logged in.
        /// </summary>
        public string Module { get; }

        /// <summary>
        /// The type of this log item.
        /// </summary>
        public Type Type { get; }

        /// <summary>
        /// The appeared exception.
        /// </summary>
        public Exception Exception { get; }

        /// <summary>
        /// Creates a new cached log item with an exception object.
        /// </summary>
        /// <param name="Index"> The index of the item.</param>
        /// <param name="Time">The time of the appearance.</param>
        /// <param name="Module">The name of the application's module.</param>
        /// <param name="Message">The actual log message.</param>
        /// <param name="Exception">The exception object.</param>
        /// <param name="Type">The type of the log.</param>
        public CachedItem(ulong Index, DateTime Time, string Module, string Message, Exception Exception, Type Type)
        {
            // Same field set as the shorter constructor, plus the exception. A non-null Exception
            // is what makes FileLogger.Add(CachedItem) take the stack-trace overload.
            this.Index = Index;
            this.Time = Time;
            this.Module = Module;
            this.Message = Message;
            this.Exception = Exception;
            this.Type = Type;
        }

        /// <summary>
        /// Creates a new cached log item.
        /// </summary>
        /// <param name="Index"> The index of the item.</param>
        /// <param name="Time">The time of the appearance.</param>
        /// <param name="Module">The name of the application's module.</param>
        /// <param name="Message">The actual log message.</param>
        /// <param name="Type">The type of the log.</param>
        public CachedItem(ulong Index, DateTime Time, string Module, string Message, Type Type)
        {
            // Exception is never assigned here, so it stays null. Replayed items from this
            // constructor are written without exception details.
            this.Index = Index;
            this.Time = Time;
            this.Module = Module;
            this.Message = Message;
            this.Type = Type;
        }
    }
}
