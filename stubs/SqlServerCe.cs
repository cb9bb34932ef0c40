// Stand-in for System.Data.SqlServerCe (SQL Server Compact) over SQLite (Mono.Data.Sqlite). It rewrites the
// few SQL CE forms MiviLor sends and hands values back as SQL CE would; every engine error is a SqlCeException.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : DbException
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    static class Ce
    {
        static readonly string[] dateFormats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy/MM/dd HH:mm", "yyyy/MM/dd HH:mm:ss" };

        /// <summary>"Data Source=path" with the device's backslashes turned into this machine's separator.</summary>
        public static string FileOf(string connectionString)
        {
            return new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"].ToString().Replace('\\', '/');
        }

        public static T Run<T>(Func<T> f)
        {
            try
            {
                return f();
            }
            catch (SqlCeException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        /// <summary>SQL CE forms to SQLite; null for a statement SQLite needs no counterpart of.</summary>
        public static string Rewrite(string sql)
        {
            // A primary key added by ALTER TABLE is never run in this stub and ExecuteNonQuery
            // reports 0, while SQL Server Compact adds the key.
            if (Regex.IsMatch(sql, @"^\s*ALTER\s+TABLE\s.*\sADD\s+CONSTRAINT\s.*\sPRIMARY\s+KEY\b", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                return null;
            sql = Regex.Replace(sql, @"\bint\s+NOT\s+NULL\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"\bINFORMATION_SCHEMA\.TABLES\b", "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table')", RegexOptions.IgnoreCase);
        }

        /// <summary>Integers as Int32, datetime columns as DateTime, NULL as DBNull.</summary>
        public static object Value(SqliteDataReader r, int i)
        {
            if (r.IsDBNull(i))
                return DBNull.Value;
            if ((r.GetDataTypeName(i) ?? "").ToLowerInvariant().Contains("date"))
            {
                string s = r.GetString(i);
                DateTime d;
                return DateTime.TryParseExact(s, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                    ? d : DateTime.Parse(s, CultureInfo.InvariantCulture);
            }
            object v = r.GetValue(i);
            // Every integer comes back as Int32, where SQL Server Compact gives Int64 for a bigint
            // column; a value outside Int32 range throws, reported as SqlCeException.
            return v is long ? (object)checked((int)(long)v) : v;
        }
    }

    public class SqlCeEngine : IDisposable
    {
        readonly string file;

        public SqlCeEngine(string connectionString)
        {
            file = Ce.FileOf(connectionString);
        }

        public void CreateDatabase()
        {
            Ce.Run(() =>
            {
                if (File.Exists(file))
                    throw new IOException("The database file already exists: " + file);
                SqliteConnection.CreateFile(file);
                return 0;
            });
        }

        public void Dispose()
        {
        }
    }

    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            Inner = new SqliteConnection("Data Source=" + Ce.FileOf(connectionString));
        }

        public ConnectionState State { get { return Inner.State; } }
        public void Open() { Ce.Run(() => { Inner.Open(); return 0; }); }
        public void Close() { Inner.Close(); }
        public void Dispose() { Inner.Dispose(); }
    }

    public class SqlCeParameterCollection
    {
        readonly SqliteCommand command;
        internal SqlCeParameterCollection(SqliteCommand command) { this.command = command; }

        public void AddWithValue(string name, object value)
        {
            command.Parameters.AddWithValue(name, value);
        }
    }

    public class SqlCeCommand : IDisposable
    {
        readonly SqliteCommand inner;
        readonly string sql;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            sql = Ce.Rewrite(commandText);
            inner = new SqliteCommand(sql ?? "", connection.Inner);
            Parameters = new SqlCeParameterCollection(inner);
        }

        public SqlCeParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            return sql == null ? 0 : Ce.Run(() => inner.ExecuteNonQuery());
        }

        public object ExecuteScalar()
        {
            return Ce.Run(() =>
            {
                using (SqliteDataReader r = inner.ExecuteReader())
                    return r.Read() ? Ce.Value(r, 0) : null;
            });
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(Ce.Run(() => inner.ExecuteReader()));
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        readonly SqliteDataReader inner;
        internal SqlCeDataReader(SqliteDataReader inner) { this.inner = inner; }

        public int FieldCount { get { return inner.FieldCount; } }
        public bool Read() { return Ce.Run(() => inner.Read()); }
        public string GetName(int i) { return inner.GetName(i); }
        public object GetValue(int i) { return Ce.Run(() => Ce.Value(inner, i)); }
        public void Close() { inner.Close(); }
        public void Dispose() { inner.Dispose(); }
    }
}
