/*
 * Captures one log entry: its text, severity, creation time, calling location, the messages of any
 * exception chain and a stack trace whose frames become StackItem objects. The constructor fills
 * everything when the entry is created. ToString(bool, bool, bool) renders the entry as indented
 * multi-line text. Both classes convert to and from XML strings with XmlSerializer. Broker sends
 * these objects to the log service and hands received ones to subscribers.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.Reflection;

namespace Valnezo.Logging
{
    [Serializable]
    public sealed class LogMessage
    {
        /// <summary>
        /// Values are powers of two so they can be combined as flags; SYSTEM shares the value of
        /// Error.
        /// </summary>
        [Flags]
        public enum Types
        {
            None = 0,
            Debug = 1,
            Info = 2,
            Warning = 4,
            Error = 8,
            Critical = 16,
            SYSTEM = Error
        }

        [Serializable()]
        public class StackItem
        {
            public string File { get; set; }
            public int Line { get; set; }
            public string Method { get; set; }
            public List<string> Parameters { get; private set; } = new List<string>();

            private StackItem()
            {
            }

            /// <summary>
            /// File name and line come from debug symbols; without them File is null or empty and
            /// ToString leaves the item out.
            /// </summary>
            public StackItem(StackFrame frame)
            {
                File = frame.GetFileName();
                Line = frame.GetFileLineNumber();
                Method = frame.GetMethod().ToString();
                foreach (ParameterInfo parameter in frame.GetMethod().GetParameters())
                    Parameters.Add(parameter.ToString());
            }

            /// <summary>
            /// Produces the XML text of this frame; UnserializeFromString reads the same format
            /// back.
            /// </summary>
            public string SerializeToString()
            {
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                using (StringWriter textWriter = new StringWriter())
                {
                    serializer.Serialize(textWriter, this);
                    return textWriter.ToString();
                }
            }

            public static LogMessage.StackItem UnserializeFromString(string serialized)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LogMessage.StackItem));
                using (StringReader textReader = new StringReader(serialized))
                {
                    return (LogMessage.StackItem)serializer.Deserialize(textReader);
                }
            }

        }
        public DateTime Time { get; set; }
        public string Message { get; set; }
        public List<string> Exceptions { get; } = new List<string>();
        public string File { get; set; }
        public string Member { get; set; }
        public int Line { get; set; }
        /// <summary>
        /// Built on each read from File, Member and Line, for example "path\Program.cs(Main:12)";
        /// it has no setter and holds no state of its own.
        /// </summary>
        public string Source => $"{File}({Member}:{Line})";
        public Types Type { get; set; }
        public List<StackItem> StackTrace { get; } = new List<StackItem>();

        private LogMessage()
        {
        }

        /// <summary>
        /// When these arguments are left out, the caller attributes let the compiler fill File,
        /// Member and Line with the calling site.
        /// </summary>
        public LogMessage(string Message, Types Type, Exception Exception = null, [CallerFilePath] string File = "", [CallerMemberName] string Member = "", [CallerLineNumber] int Line = 0)
        {
            Time = DateTime.Now;
            this.Message = Message;
            this.Type = Type;
            this.File = File;
            this.Member = Member;
            this.Line = Line;
            if (Exception != null)
            {
                // Walks the InnerException chain outermost first: an exception A wrapping B gives
                // Exceptions = [A.Message, B.Message].
                var exc = Exception;
                while (exc != null)
                {
                    Exceptions.Add(exc.Message);
                    exc = exc.InnerException;
                }

                // With an exception, the frames describe where it was thrown, including file and
                // line information.
                foreach (StackFrame frame in new StackTrace(Exception, true).GetFrames())
                    StackTrace.Add(new StackItem(frame));
            }
            else
            {
                // Otherwise the current call stack is used, skipping one frame so this constructor
                // itself is not listed.
                foreach (StackFrame frame in new StackTrace(1, true).GetFrames())
                    StackTrace.Add(new StackItem(frame));
            }

        }

        public string ToString(bool printExceptions, bool printStacktrace, bool stackOnlyInAssembly)
        {
            // For an Info entry the prefix is "[time] [INFO    ] ": the name is padded to eight
            // characters and then upper-cased.
            string output = $"[{Time.ToString()}] [{Enum.GetName(typeof(Types), this.Type).PadRight(8, ' ').ToUpper()}] ";
            // Spaces as wide as the prefix, so every continuation line starts under the message
            // text.
            var padding = string.Empty.PadRight(output.Length, ' ');
            output += Message;
            if (printExceptions)
            {
                string exceptSpacer = "";
                foreach (string exc in Exceptions)
                {
                    // Each further exception is indented two more spaces; without the stack trace
                    // the method returns after adding the first, outermost one.
                    output += $"\r\n{padding}{exceptSpacer}{exc}";
                    if (!printStacktrace) return output;
                    else exceptSpacer += "  ";

                }
            }

            // A "--" line separates the exception list from the frames.
            if (printExceptions && printStacktrace)
                output += $"\r\n{padding}--";
            if (printStacktrace)
            {
                string stackSpacer = "";
                foreach (var stackItem in StackTrace)
                {
                    // Frames without a file name, such as those lacking debug symbols, are
                    // skipped; each shown frame is indented two more spaces than the one before.
                    if (string.IsNullOrEmpty(stackItem.File)) continue;

                    output += $"\r\n{padding}{stackSpacer} Method: {stackItem.Method}";
                    output += $"\r\n{padding}{stackSpacer} File: {stackItem.File}";
                    output += $"\r\n{padding}{stackSpacer} Line: {stackItem.Line.ToString()}";
                    output += $"\r\n{padding}{stackSpacer} Params: {string.Join(", ", stackItem.Parameters)}";
                    stackSpacer += $"  ";
                    
                }
            }

            return output;
        }

        public override string ToString()
        {
            // The default text includes both the exceptions and the stack trace.
            return this.ToString(true, true, true);
        }

        /// <summary>
        /// Serializes with the runtime type, which is always LogMessage because the class is
        /// sealed; UnserializeFromString reverses it.
        /// </summary>
        public string SerializeToString()
        {
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                serializer.Serialize(textWriter, this);
                return textWriter.ToString();
            }
        }

        public static LogMessage UnserializeFromString(string serialized)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LogMessage));
            using (StringReader textReader = new StringReader(serialized))
            {
                return (LogMessage)serializer.Deserialize(textReader);
            }
        }
    }
}
