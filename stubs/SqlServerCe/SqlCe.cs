// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which does not exist on Linux. Only the members the
// log service calls. The rows are really stored: in an SQLite file at the data source path, through Mono's
// Mono.Data.Sqlite. The few T-SQL forms the callers use are translated to SQLite; the password is not used
// (the file is not encrypted).
using System;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeConnectionStringBuilder : DbConnectionStringBuilder
	{
		public string DataSource
		{
			get => TryGetValue("Data Source", out object value) ? (string)value : null;
			set => this["Data Source"] = value;
		}

		public string Password
		{
			get => TryGetValue("Password", out object value) ? (string)value : null;
			set => this["Password"] = value;
		}
	}

	public class SqlCeEngine
	{
		private readonly string path;

		public SqlCeEngine(string connectionString)
		{
			path = new SqlCeConnectionStringBuilder { ConnectionString = connectionString }.DataSource;
		}

		// Like SQL CE: fails if the file is already there or its folder is missing.
		public void CreateDatabase()
		{
			if (IO.File.Exists(path)) throw new InvalidOperationException($"The database file {path} already exists.");
			SqliteConnection.CreateFile(path);
		}
	}

	public class SqlCeConnection : IDisposable
	{
		internal readonly SqliteConnection Sqlite;

		public SqlCeConnection(string connectionString)
		{
			var path = new SqlCeConnectionStringBuilder { ConnectionString = connectionString }.DataSource;
			Sqlite = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ConnectionString);
		}

		public void Open() => Sqlite.Open();

		public void Dispose() => Sqlite.Dispose();
	}

	public class SqlCeParameterCollection
	{
		private readonly SqliteCommand command;

		internal SqlCeParameterCollection(SqliteCommand command)
		{
			this.command = command;
		}

		public void Add(string parameterName, object value)
		{
			command.Parameters.Add(new SqliteParameter(parameterName, value ?? DBNull.Value));
		}
	}

	public class SqlCeCommand : IDisposable
	{
		private readonly SqliteCommand command;

		public SqlCeParameterCollection Parameters { get; }

		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			command = new SqliteCommand(Translate(commandText), connection.Sqlite);
			Parameters = new SqlCeParameterCollection(command);
		}

		public void Prepare() => command.Prepare();

		public int ExecuteNonQuery() => command.ExecuteNonQuery();

		// SQLite hands back every integer as Int64; SQL CE gives an int column or COUNT(*) as Int32.
		public object ExecuteScalar()
		{
			object result = command.ExecuteScalar();
			return result is long number && number >= int.MinValue && number <= int.MaxValue ? (int)number : result;
		}

		public void Dispose() => command.Dispose();

		// The T-SQL the callers use, in SQLite's words ([brackets], ntext and datetime SQLite reads as they are):
		// - an IDENTITY(1,1) column is SQLite's auto-numbered key, INTEGER PRIMARY KEY AUTOINCREMENT;
		// - ALTER TABLE t ADD CONSTRAINT n PRIMARY KEY (c), which SQLite lacks, is a unique index n on t (c);
		// - INFORMATION_SCHEMA.TABLES is the list of tables in sqlite_master.
		private static string Translate(string sql)
		{
			sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"ALTER\s+TABLE\s+(\S+)\s+ADD\s+CONSTRAINT\s+(\S+)\s+PRIMARY\s+KEY\s*(\([^)]*\))", "CREATE UNIQUE INDEX $2 ON $1 $3", RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"\bINFORMATION_SCHEMA\.TABLES\b", "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table')", RegexOptions.IgnoreCase);
			return sql;
		}
	}
}
