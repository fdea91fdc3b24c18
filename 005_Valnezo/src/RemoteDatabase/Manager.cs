/*
 * Hands out opened MySQL connections built from the configured connection string and keeps them in
 * a static list until Release closes them and removes them. When a connection fails to open, the
 * error is reported and callers receive null. The debugging part rebuilds a readable SQL string
 * from a command by substituting its parameter values, writes that string to the debug log, and
 * raises OnDatabaseQuery with a snapshot of the query. The list and the event are static and
 * shared by every caller in the process.
 */
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Valnezo.RemoteDatabase
{
    public static class Manager
    {
        #region DB connections
        private static readonly List<MySqlConnection> connectionPool = new List<MySqlConnection>();

        /// <summary>
        /// Each read of this property opens a new connection. The caller owns it and should hand it
        /// back through Release, as Settings does with conn.Release().
        /// </summary>
        public static MySqlConnection NewConnection  
        { 
            get
            {
                MySqlConnection conn = new MySqlConnection(Config.RemoteDatabase.ConnectionString);

                try
                {
                    conn.Open();
                }
                catch (Exception ex)
                {
                    Global.Error(null, ErrorLevel.CRITICAL, "Es konnte keine Verbindung zur lokalen Datenbank hergestellt werden", ex.Message);
                    // The connection was never added to the list, so Release here only attempts a
                    // close. The object is then disposed and null is returned, so every caller
                    // must check for null.
                    Release(conn);
                    conn.Dispose();
                    return null;
                }

                connectionPool.Add(conn);
                return conn;
            }
        }

        /// <summary>
        /// Extension method, so it can be called as conn.Release(). It starts an asynchronous close
        /// without waiting for it and logs synchronous failures at INFO level. The connection is
        /// removed from the list in every case, including null or already-closed connections.
        /// </summary>
        public static void Release(this MySqlConnection conn)
        {
            if (conn != null && conn.State != ConnectionState.Closed)
            {
                try
                {
                    conn.CloseAsync();
                }
                catch (Exception ex)
                {
                    Global.Error(null, ErrorLevel.INFO, "Die Datenbankverbindung konnte nicht ordnungsgemäß geschlossen werden", ex.Message);
                }
            }

            connectionPool.Remove(conn);
        }
        #endregion DB connections

        #region Debugging
        public static event DatabaseQueryEventHandler OnDatabaseQuery;

        /// <summary>
        /// The plain-text variant does not log. It raises the event with an empty parameter list.
        /// </summary>
        public static void DatabaseQuery(object sender, string query)
        {
            if (OnDatabaseQuery != null) OnDatabaseQuery(sender, new DatabaseQueryEventArgs(query));
        }

        public static void DatabaseQuery(object sender, MySqlCommand command)
        {
            string query = command.CommandText;

            foreach (MySqlParameter param in command.Parameters)
            {
                string value = "";
                if (param.Value == null) value = "NULL";
                else switch (param.DbType)
                {
                    case DbType.AnsiString:
                    case DbType.Date:
                    case DbType.DateTime:
                    case DbType.Guid:
                    case DbType.String:
                    case DbType.Time:
                    case DbType.StringFixedLength:
                    case DbType.Xml:
                        // Text, date, time and GUID values are wrapped in single quotes for
                        // display only, without escaping. For example, abc becomes 'abc'.
                        value = "'" + param.Value.ToString() + "'";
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
                        // ToString follows the current culture, so a decimal printed as 1,5 is
                        // shown as 1.5.
                        value = param.Value.ToString().Replace(",", ".");
                        break;

                    case DbType.Boolean:
                        try
                        {
                            // If a Boolean-typed parameter holds something other than a bool, the
                            // cast throws and the value is shown as 0. A DbType not listed in this
                            // switch leaves value empty.
                            value = (bool)param.Value ? "1" : "0";
                        }
                        catch
                        {
                            value = "0";
                        }
                        break;
                }

                // A name is replaced only where a comma or space follows it. In "... WHERE `id` =
                // @id" the trailing @id stays literal in the logged text. @number_offset is not
                // hit by a shorter name, because the character after the name must match too.
                query = query.Replace(param.ParameterName + ",", value + ",");
                query = query.Replace(param.ParameterName + " ", value + " ");
            }

            Log.Manager.Add("Valnezo.LocalDatabase.Manager.DatabaseQuery", "SQL-Query: " + query, Log.Type.Debug);

            // Listeners get the unsubstituted CommandText and cloned parameters, so later changes
            // to the command do not alter what they received.
            if (OnDatabaseQuery != null) OnDatabaseQuery(sender, new DatabaseQueryEventArgs(command.CommandText, command.Parameters));
        }

        public delegate void DatabaseQueryEventHandler(object sender, DatabaseQueryEventArgs e);

        /// <summary>
        /// Snapshot of one query. Time is the local time at which the event args were built.
        /// </summary>
        public class DatabaseQueryEventArgs
        {
            public DatabaseQueryEventArgs(string query)
            {
                Time = DateTime.Now;
                Query = query;
                Parameters = new List<DbParameter>();
            }

            public DatabaseQueryEventArgs(string query, MySqlParameterCollection parameter)
            {
                Time = DateTime.Now;
                Query = query;

                List<DbParameter> parameters = new List<DbParameter>();

                for (int i = 0; i < parameter.Count; i++)
                {
                    parameters.Add((MySqlParameter)parameter[i].Clone());
                }

                Parameters = parameters;
            }

            public string Query { get; private set; }
            public List<DbParameter> Parameters { get; private set; }
            public DateTime Time { get; private set; }
        }
        #endregion Debugging
    }
}
