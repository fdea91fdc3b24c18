/*
 * Keeps log messages in a static in-memory dictionary keyed by increasing ids and also writes
 * every non-debug message to a Log table in a SQL Server Compact file. The static constructor
 * opens the one shared connection and creates the file, table and primary key when they are
 * missing. DropMessage stores each message, while GetLastMessageId and GetMessagesAfter let
 * callers poll for entries newer than an id they have already seen. Cleanup trims memory and old
 * rows. All instances share this static state, guarded by locking on messages and on databaseLock.
 */
using Valnezo.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SqlServerCe;
namespace Valnezo.Service.Log
{
	public class BrokerTarget : IBrokerTarget
	{
		/// <summary>
		/// Static, so every instance sees the same entries; ids only grow because new ones are the
		/// largest key plus one, even after Cleanup removes the lowest.
		/// </summary>
		protected static Dictionary<UInt64, LogMessage> messages = new Dictionary<ulong, LogMessage>();
		/// <summary>
		/// Opened once in the static constructor and reused by every insert and delete, which is
		/// why those run under databaseLock.
		/// </summary>
		protected static SqlCeConnection Database;
		private static readonly object databaseLock = new object();

		// Maximum number of entries in a target queue
		private const int maxQueueLength = 100;

		/// <summary>
		/// Resolves to the application data folder of the account the process runs as.
		/// </summary>
		public static string DatabasePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Valnezo GmbH", "Quasimix", "LogStorage.sdf");
        public static string DatabaseConnectionString
        {
            get
            {
                // The same string is used both to create the file and to open it, so both calls
                // agree on path and password.
                SqlCeConnectionStringBuilder connectionString = new SqlCeConnectionStringBuilder
                {
            DataSource = DatabasePath,
            Password = "<database-password>"
                };
                return connectionString.ConnectionString;
            }
        }

        /// <summary>
        /// Runs once, before the first use of BrokerTarget, so the table exists before any insert
        /// or delete.
        /// </summary>
        static BrokerTarget()
		{

			try
			{
				// Check if database exists, if not create it
				if (!File.Exists(DatabasePath))
				{
					SqlCeEngine engine = new SqlCeEngine(DatabaseConnectionString);
					engine.CreateDatabase();

					Database = new SqlCeConnection(DatabaseConnectionString);
					Database.Open();

					// Type holds the integer value of LogMessage.Types; Id is an identity column
					// made primary key by the next command.
					using (var cmd = new SqlCeCommand(@"
CREATE TABLE [Log] (Id int IDENTITY(1,1) NOT NULL,Time datetime NULL,Message ntext NULL,Exception ntext NULL,Stacktrace ntext NULL,Type int NOT NULL DEFAULT 0,[File] ntext NULL,Member ntext NULL,Line int NULL);
", Database))
					{
						cmd.ExecuteNonQuery();
					}

					using (var cmd = new SqlCeCommand(@"
ALTER TABLE [Log] ADD CONSTRAINT  [Log_PK] PRIMARY KEY ([Id]);
", Database))
					{
						cmd.ExecuteNonQuery();
					}
				}
                else
                {
                    Database = new SqlCeConnection(DatabaseConnectionString);
                    Database.Open();

                    // The file may exist without the table, so the schema view is checked and the
                    // same table and key are created when the count is 0.
                    using (var cmd = new SqlCeCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Log'", Database))
                    {
                        var result = cmd.ExecuteScalar();
                        if ((int)result == 0)
                        {
                            using (var cmdCreateTable = new SqlCeCommand(@"
CREATE TABLE [Log] (Id int IDENTITY(1,1) NOT NULL,Time datetime NULL,Message ntext NULL,Exception ntext NULL,Stacktrace ntext NULL,Type int NOT NULL DEFAULT 0,[File] ntext NULL,Member ntext NULL,Line int NULL);
", Database))
                            {
                                cmdCreateTable.ExecuteNonQuery();
                            }

                            using (var cmdAddPrimaryKey = new SqlCeCommand(@"
ALTER TABLE [Log] ADD CONSTRAINT  [Log_PK] PRIMARY KEY ([Id]);
", Database))
                            {
                                cmdAddPrimaryKey.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
			catch { }

		}

		public void DropMessage(LogMessage message)
		{
			lock (messages)
			{
				// Largest key plus one, or 1 when empty; keys {3, 4, 7} give 8. Computing and
				// adding inside one lock keeps two calls from taking the same id.
				UInt64 id = (UInt64)(messages.Count() > 0 ? messages.Keys.Max() + 1 : 1);
				messages.Add(id, message);
			}

			// Debug messages, such as the heartbeat, stay in memory only.
			if (message.Type != LogMessage.Types.Debug)
			{
				var stackString = new List<string>();
				foreach (var stackItem in message.StackTrace)
				{
					// Each frame becomes one text line; the lines are joined with CRLF into the
					// Stacktrace column.
					stackString.Add($"{stackItem.Method} in file {stackItem.File} at line {stackItem.Line}");
				}

				// Runs under the database lock on the single shared connection, which is null if the
				// static constructor failed.
				lock (databaseLock)
				using (var cmd = new SqlCeCommand(@"
INSERT INTO 
    [Log] 
(
    [Time], 
    [Message], 
    [Exception], 
    [Stacktrace], 
    [Type], 
    [File], 
    [Member], 
    [Line]
) VALUES (
    @Time, 
    @Message, 
    @Exception, 
    @Stacktrace, 
    @Type, 
    @File, 
    @Member, 
    @Line
);
", Database))
				{
					cmd.Parameters.Add("@Time", message.Time);
					cmd.Parameters.Add("@Message", message.Message);
					cmd.Parameters.Add("@Exception", string.Join("\r\n", message.Exceptions));
					cmd.Parameters.Add("@Stacktrace", string.Join("\r\n", stackString));
					cmd.Parameters.Add("@Type", ((int)message.Type));
					cmd.Parameters.Add("@File", message.File);
					cmd.Parameters.Add("@Member", message.Member);
					cmd.Parameters.Add("@Line", message.Line);

					cmd.Prepare();
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Static and called every five seconds by Worker's timer.
		/// </summary>
		public static void Cleanup()
		{
			lock (messages)
			{
				// Removes the lowest ids until 100 remain; with keys 1..103, keys 1, 2 and 3 go.
				while (messages.Count() > maxQueueLength)
				{
					messages.Remove(messages.Keys.Min());
				}
			}

			lock (databaseLock)
			using (var cmd = new SqlCeCommand("DELETE FROM [Log] WHERE [Time] < @Time", Database))
			{
				// DateTime.Today is local midnight, so only rows from today are kept.
				cmd.Parameters.Add("@Time", DateTime.Today);
				cmd.Prepare();
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Returns 0 when empty; since ids start at 1, passing 0 to GetMessagesAfter returns
		/// everything stored.
		/// </summary>
		public ulong GetLastMessageId()
		{
			lock(messages)
			{
				UInt64 id = (UInt64)(messages.Count() > 0 ? messages.Keys.Max() : 0);
				return id;
			}
		}

		/// <summary>
		/// Copies entries with keys strictly above index, so the caller can read the result outside
		/// the lock.
		/// </summary>
		public Dictionary<ulong, LogMessage> GetMessagesAfter(ulong index)
		{
			lock(messages)
			{
				Dictionary<ulong, LogMessage> messagesToSend = new Dictionary<ulong, LogMessage>();
				foreach (var item in messages.Where(x => x.Key > index))
				{
					messagesToSend.Add(item.Key, item.Value);
				}
				return messagesToSend;
			}
		}
	}
}
