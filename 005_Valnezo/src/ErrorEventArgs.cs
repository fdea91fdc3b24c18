/*
 * An immutable record of one reported error, stamped with the local time at construction; Handled
 * starts false and is the only property a handler can change.
 */
using System;

namespace Valnezo
{
    public class ErrorEventArgs
    {
        public ErrorEventArgs(ErrorLevel level, string message, string details)
        {
            this.Time = DateTime.Now;
            this.Message = message;
            this.Details = details;
            this.Level = level;
            this.Handled = false;
        }
        public string Message { get; private set; }
        public string Details { get; private set; }
        public Valnezo.ErrorLevel Level{ get; private set; }
        public DateTime Time { get; private set; }
        public bool Handled { get; set; } 
    }
}
