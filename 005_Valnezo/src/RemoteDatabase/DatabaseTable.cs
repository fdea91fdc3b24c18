/*
 * Base class for row objects that carry a nullable id, an optional timestamp and a change flag.
 * Assigning Id sets ChangesMade only while TrackChanges is on. A static helper compares byte
 * arrays through the C runtime memcmp.
 */
using System;
using System.Runtime.InteropServices;

namespace Valnezo.RemoteDatabase
{
    public abstract class DatabaseTable
    {
        private uint? id;

        [DllImport("msvcrt.dll", EntryPoint = "memcmp", CallingConvention = CallingConvention.Cdecl)]
        public static extern int memcmp(byte[] b1, byte[] b2, long count);

        public static bool ByteArrayCompare(byte[] b1, byte[] b2)
        {
            // The length test runs first, so memcmp only runs on arrays of equal length. A null
            // argument throws on its Length.
            return b1.Length == b2.Length && memcmp(b1, b2, b1.Length) == 0;
        }

        public DateTime? Timestamp { get; protected set; }

        public uint? Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        protected uint? OriginalId { get; set; }

        public bool ChangesMade { get; protected set; }

        protected bool TrackChanges { get; set; }

        protected DatabaseTable()
        {
        }
    }
}
