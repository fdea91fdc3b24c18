/*
 * Base class for records of local MySQL tables. Its Id setter refuses changes once the record is
 * flagged deleted, and it sets ChangesMade only while TrackChanges is on. It also offers a
 * byte-array equality helper built on memcmp, and a generator of random Guid ids that queries a
 * table until it finds one with no existing row.
 */
namespace Valnezo.LocalDatabase
{
    using MySqlConnector;
    using System;
    using System.Runtime.InteropServices;

    public abstract class DatabaseTable
    {
        private uint? id;
        protected bool Deleted = false;

        #region fast memory compare

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int memcmp(Byte[] b1, Byte[] b2, long count);

        /// <summary>
        /// The lengths are compared first, so memcmp runs only on arrays of equal size and never
        /// reads past the shorter one. It returns 0 only when every byte matches.
        /// </summary>
        public static bool ByteArrayCompare(Byte[] b1, Byte[] b2)
        {
            return b1.Length == b2.Length && memcmp(b1, b2, b1.Length) == 0;
        }

        #endregion

        public DateTime? Timestamp { get; protected set; } = null;
        public uint? Id
        {
            get => id; set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                id = value;
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }
        protected uint? OriginalId { get; set; } = null;
        public bool ChangesMade { get; protected set; } = false;

        protected bool TrackChanges
        {
            get;
            set;
        }

        protected DatabaseTable()
        {
        }

        protected static Guid EnsureNonExistingId(string Tablename)
        {
            Guid g = Guid.Empty;
            do
            {
                g = Guid.NewGuid();

                using (MySqlConnection conn = Manager.NewConnection)
                {
                    // Backticks in the table name are doubled and the name is wrapped in
                    // backticks, so a`b becomes `a``b`; a null name becomes an empty identifier.
                    using (MySqlCommand cmd = new MySqlCommand("SELECT id FROM `" + (Tablename ?? string.Empty).Replace("`", "``") + "` WHERE id = @id", conn))
                    {
                        cmd.Parameters.AddWithValue("@id", g.ToByteArray());
                        cmd.Prepare();
                        Manager.DatabaseQuery(null, cmd);
                        MySqlDataReader dr = cmd.ExecuteReader();
                        if (dr.Read())
                        {
                            // Resetting to Guid.Empty is what makes the loop draw another Guid. A
                            // fresh Guid is not empty, so the loop ends as soon as no row matches.
                            g = Guid.Empty;
                        }
                        dr.Close();
                    }
                    Manager.Release(conn);
                }
            } while (g == Guid.Empty);
            return g;
        }
    }
}
