/*
 * Opens and tracks connections to the local MySQL database, renders commands as readable SQL for
 * the debug log, and raises an event for every query reported to it. NewConnection opens a
 * connection from the configured connection string and adds it to a private list. Release closes a
 * connection and drops it from that list, so each obtained connection should be paired with a
 * Release. DatabaseQuery accepts either raw text or a parameterized command; the command form
 * substitutes parameter values into a copy of the text for logging, then passes the unchanged text
 * and cloned parameters to OnDatabaseQuery subscribers. The record collections are dictionaries
 * keyed by uint, ulong or Guid that save all their IRecord values in one call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Reflection;
using MySqlConnector;
using static Valnezo.Configuration;
using Valnezo.Log;

namespace Valnezo.LocalDatabase
{
    /// <summary>
    /// Klasse für den Datenaustausch mit der lokalen Datenbank
    /// </summary>
    public static class Manager
    {
        /// <summary>
        /// Erzeugt eine neue Datenbank-Connection
        /// </summary>
        public static MySqlConnection NewConnection
        {
            // Each read opens a new connection. On failure it logs a critical error and returns
            // null, so callers must check for null before using the result.
            get
            {
                //Verbindung erzeugen und öffnen
                MySqlConnection conn = new MySqlConnection(Config.LocalDatabase.ConnectionString);
                // Open runs inside the try, so a connection that fails to open is never added to
                // the tracking list.
                try
                {
                    conn.Open();
                }
                catch (Exception ex)
                {
                    Global.Error(null, ErrorLevel.CRITICAL, "Es konnte keine Verbindung zur lokalen Datenbank hergestellt werden", ex.Message);
                    // Release closes any partly opened state; its removal from the list finds
                    // nothing, since this connection was never added.
                    Release(conn);
                    conn.Dispose();
                    return null;
                }

                //Log erzeugen
                connectionPool.Add(conn);

                //Resultat zurückgeben
                return conn;
            }
        }

        /// <summary>
        /// Gibt eine Connection wieder frei
        /// </summary>
        public static void Release(this MySqlConnection conn)
        {
            //Verbindung schliessen
            if (conn != null && conn.State != ConnectionState.Closed)
            {
                // A failure while closing is only logged at info level. The connection is removed
                // from the tracking list either way, and a null connection just makes Remove find
                // nothing.
                try
                {
                    conn.CloseAsync();
                }
                catch (Exception ex)
                {
                    Global.Error(null, ErrorLevel.INFO, "Die Datenbankverbindung konnte nicht ordnungsgemäß geschlossen werden", ex.Message);
                }
            }

            //Log löschen
            connectionPool.Remove(conn);
        }

        /// <summary>
        /// Event, dass beim Senden einer Datenbank-Query ausgelöst wird
        /// </summary>
        public static event DatabaseQueryEventHandler OnDatabaseQuery;

        //SQL-Befehl versenden
        public static void DatabaseQuery(object sender, string query)
        {
            //Event auslösen
            if (OnDatabaseQuery != null)
            {
                // Text-only queries reach handlers with an empty parameter list.
                OnDatabaseQuery(sender, new DatabaseQueryEventArgs(query));
            }
        }

        //SQL-Befehl versenden
        public static void DatabaseQuery(object sender, MySqlCommand command)
        {
            //Query kopieren
            string cmd = command.CommandText;

            //Platzhalter ersetzen
            foreach (MySqlParameter parameter in command.Parameters)
            {
                //Wert in Datenbankformat konvertieren
                string value = "";
                if (parameter.Value == null)
                    value = "NULL";
                else
                {
                    // Chooses the textual form by DbType. Text, date, time and Guid values are
                    // quoted, so a string Anna becomes 'Anna'. Binary and object values are
                    // replaced by a marker, and any type not listed leaves value empty.
                    switch (parameter.DbType)
                    {
                        case DbType.AnsiString:
                        case DbType.Date:
                        case DbType.DateTime:
                        case DbType.Guid:
                        case DbType.String:
                        case DbType.Time:
                        case DbType.StringFixedLength:
                        case DbType.Xml:
                            value = "'" + parameter.Value.ToString() + "'";
                            break;
                        case DbType.Binary:
                        case DbType.Object:
                            value = "'[BINÄRDATEN]'";
                            break;
                        case DbType.Byte:
                        case DbType.Currency:
                        case DbType.Decimal:
                        case DbType.Double:
                        case DbType.Int16:
                        case DbType.Int32:
                        case DbType.Int64:
                        case DbType.SByte:
                        case DbType.Single:
                        case DbType.UInt16:
                        case DbType.UInt32:
                        case DbType.UInt64:
                        case DbType.VarNumeric:
                            // Numbers are written with a dot, so a double formatted as 1,5 under a
                            // comma-decimal culture is logged as 1.5.
                            value = parameter.Value.ToString().Replace(",", ".");
                            break;
                        case DbType.Boolean:
                            try
                            {
                                value = ((bool)parameter.Value ? "0" : "1");
                            }
                            catch
                            {
                                // A value that is not a boxed bool makes the cast throw, and 0 is
                                // logged instead.
                                value = "0";
                            }
                            break;
                    }
                }

                //Query bearbeiten
                cmd = cmd.Replace(parameter.ParameterName + ",", value + ",");
                // A placeholder is replaced only where a comma or a space follows it, so @a does
                // not match inside @ab. With "UPDATE t SET a=@a, b=@b WHERE id=@id" and @id=7, the
                // trailing @id has neither, and the EndsWith check below turns the end into id=7.
                cmd = cmd.Replace(parameter.ParameterName + " ", value + " ");
                // Once the text ends with the name, Replace substitutes every remaining
                // occurrence, not only the last one.
                if (cmd.EndsWith(parameter.ParameterName))
                    cmd = cmd.Replace(parameter.ParameterName, value);
            }

            //Query loggen
            Log.Manager.Add(
                "Valnezo.LocalDatabase.Manager.DatabaseQuery",
                "SQL-Query: " + cmd,
                Log.Type.Debug
            );

            //Event auslösen
            if (OnDatabaseQuery != null)
            {
                // Handlers receive the original text with its placeholders and copies of the
                // parameters, not the substituted text that was logged.
                OnDatabaseQuery(sender, new DatabaseQueryEventArgs(command.CommandText, command.Parameters));
            }
        }

        //Datenbank-Abfrage-Event
        public class DatabaseQueryEventArgs
        {
            //Konstruktor
            public DatabaseQueryEventArgs(string query)
            {
                // Time records when the query was reported, because the args are built at that
                // moment.
                Time = DateTime.Now;
                Query = query;
                Parameters = new List<DbParameter>();
            }
            public DatabaseQueryEventArgs(string query, MySqlParameterCollection parameter)
            {
                Time = DateTime.Now;
                Query = query;

                //Parameter kopieren
                List<DbParameter> c = new List<DbParameter>();
                for (int i = 0; i < parameter.Count; i++)
                {
                    // Each parameter is cloned, so handlers keep the parameters as they were when
                    // reported even if the command's parameter collection is changed afterwards.
                    c.Add((DbParameter)parameter[i].Clone());
                }
                Parameters = c;
            }

            //Eigenschaften
            public string Query { get; private set; }
            /// <summary>
            /// Set only by the constructors; it holds an empty list for text-only queries.
            /// </summary>
            public List<DbParameter> Parameters { get; private set; }
            public DateTime Time { get; private set; }
        }
        public delegate void DatabaseQueryEventHandler(object sender, DatabaseQueryEventArgs e);

        //Eigenschaften
        public static bool PauseSync = false;
        /// <summary>
        /// Public flags for other code; nothing in this class reads them or changes them after
        /// initialization.
        /// </summary>
        public static bool Syncing = false;

        //Liste von offenen Verbindungen
        private static readonly List<MySqlConnection> connectionPool = new List<MySqlConnection>();
    }

    /// <summary>
    /// Ermöglicht die Verwaltung von mehreren Datensätzen von gelichem Typ
    /// </summary>
    public class RecordCollection<T> : Dictionary<uint, T>
    {
        /// <summary>
        /// Saves values only when T implements IRecord; for any other T the call does nothing. Null
        /// values are skipped by the null-conditional call.
        /// </summary>
        public void SaveAll()
        {
            if (typeof(IRecord).IsAssignableFrom(typeof(T)))
            {
                foreach (KeyValuePair<uint, T> rec in this)
                {
                    (rec.Value as IRecord)?.Save();
                }
            }
        }
    }

    /// <summary>
    /// Works like RecordCollection but is keyed by ulong, for ids larger than the uint range.
    /// </summary>
    public class LargeRecordCollection<T> : Dictionary<ulong, T>
    {
        public void SaveAll()
        {
            if (typeof(IRecord).IsAssignableFrom(typeof(T)))
            {
                foreach (KeyValuePair<ulong, T> rec in this)
                {
                    (rec.Value as IRecord)?.Save();
                }
            }
        }
    }

    /// <summary>
    /// Same save behaviour, keyed by Guid.
    /// </summary>
    public class GuidRecordCollection<T> : Dictionary<Guid, T>
    {
        public void SaveAll()
        {
            if (typeof(IRecord).IsAssignableFrom(typeof(T)))
            {
                foreach (KeyValuePair<Guid, T> rec in this)
                {
                    (rec.Value as IRecord)?.Save();
                }
            }
        }
    }

    /// <summary>
    /// Exception wenn ein Datensatze bearbeitet werden soll, der nicht mehr in der Datenbank existiert
    /// </summary>
    public class RecordDeletedException : Exception
    {
        //Standard-Konstruktor
        public RecordDeletedException()
        {
        }

        //Konstruktor mit Nachricht
        public RecordDeletedException(string message)
        : base(message)
        {
        }

        //Konstruktor mit Nachricht und innerer Exception
        public RecordDeletedException(string message, Exception inner)
        : base(message, inner)
        {
        }
    }
}
