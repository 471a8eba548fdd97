// Stand-in for System.Data.SqlServerCe, an engine that runs only on Windows and that no package
// registry serves. It holds only the members that the program calls and runs their SQL, parameters
// included, on SQLite through Mono.Data.Sqlite: the database file is a SQLite file at the same path.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum ResultSetOptions
    {
        None = 0,
        Updatable = 1,
        Scrollable = 2,
        Sensitive = 4,
        Insensitive = 8
    }

    public class SqlCeEngine : IDisposable
    {
        public SqlCeEngine(string connectionString)
        {
            this.LocalConnectionString = connectionString;
        }

        public string LocalConnectionString { get; set; }

        /// <summary>
        /// SQLite keeps one file format, so there is nothing to convert: it only checks that the
        /// file opens as a database.
        /// </summary>
        public void Upgrade(string destConnectionString)
        {
            using (SqlCeConnection cnn = new SqlCeConnection(destConnectionString))
            {
                cnn.Open();
                new SqlCeCommand("PRAGMA schema_version", cnn).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
        }
    }

    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Conexion;

        /// <summary>
        /// The file path of "Data Source" is passed to SQLite with this system's separators.
        /// </summary>
        public SqlCeConnection(string connectionString)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder(connectionString);
            builder.DataSource = builder.DataSource.Replace('\\', Path.DirectorySeparatorChar);
            builder.FailIfMissing = true;
            this.Conexion = new SqliteConnection(builder.ConnectionString);
        }

        public void Open()
        {
            this.Conexion.Open();
        }

        public void Close()
        {
            this.Conexion.Close();
        }

        public void Dispose()
        {
            this.Conexion.Dispose();
        }
    }

    public class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand comando;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            this.comando = new SqliteCommand(commandText, connection.Conexion);
        }

        public SqlCeParameterCollection Parameters
        {
            get { return new SqlCeParameterCollection(this.comando.Parameters); }
        }

        public int ExecuteNonQuery()
        {
            return this.comando.ExecuteNonQuery();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(this.comando.ExecuteReader());
        }

        /// <summary>
        /// Reads forward only, whatever the options ask.
        /// </summary>
        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            return new SqlCeResultSet(this.comando.ExecuteReader());
        }

        public void Dispose()
        {
            this.comando.Dispose();
        }
    }

    public class SqlCeParameterCollection
    {
        private readonly SqliteParameterCollection parametros;

        internal SqlCeParameterCollection(SqliteParameterCollection parametros)
        {
            this.parametros = parametros;
        }

        public void AddWithValue(string parameterName, object value)
        {
            this.parametros.AddWithValue(parameterName, value);
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        protected readonly SqliteDataReader Lector;

        internal SqlCeDataReader(SqliteDataReader lector)
        {
            this.Lector = lector;
        }

        public bool Read()
        {
            return this.Lector.Read();
        }

        public string GetString(int ordinal)
        {
            return this.Lector.GetString(ordinal);
        }

        public int GetInt32(int ordinal)
        {
            return this.Lector.GetInt32(ordinal);
        }

        public object this[int ordinal]
        {
            get { return this.Lector[ordinal]; }
        }

        public void Dispose()
        {
            this.Lector.Dispose();
        }
    }

    public class SqlCeResultSet : SqlCeDataReader
    {
        internal SqlCeResultSet(SqliteDataReader lector) : base(lector)
        {
        }
    }
}
