// Stands in for System.Data.SqlClient.SqlConnection and SqlTransaction: a connection to the PostgreSQL server that
// stands in for SQL Server (scripts/db.sh), over Npgsql. Takes a SQL Server connection string
// ("Data Source=127.0.0.1;Initial Catalog=belroren_cw;User ID=belroren;Password=belroren") or an Npgsql one.
// One open data reader at a time per connection (no MARS).
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace SqlServerStandIn
{
    public class StandInConnection : DbConnection
    {
        readonly NpgsqlConnection inner = new NpgsqlConnection();
        string connectionString = "";

        public StandInConnection()
        {
            inner.StateChange += (sender, e) => OnStateChange(e);
        }

        public StandInConnection(string connectionString) : this()
        {
            ConnectionString = connectionString;
        }

        internal NpgsqlConnection Inner { get { return inner; } }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? "";
                inner.ConnectionString = ToNpgsql(connectionString);
            }
        }

        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }
        protected override DbProviderFactory DbProviderFactory { get { return StandInFactory.Instance; } }

        public override void ChangeDatabase(string databaseName) { inner.ChangeDatabase(databaseName); }
        public override void Open() { inner.Open(); }
        public override void Close() { inner.Close(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new StandInTransaction(this, inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new StandInCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>The Npgsql form of a SQL Server (or Npgsql) connection string; keys Npgsql lacks are dropped.</summary>
        static string ToNpgsql(string sqlServer)
        {
            var from = new DbConnectionStringBuilder { ConnectionString = sqlServer };
            var to = new NpgsqlConnectionStringBuilder();
            foreach (string key in from.Keys)
            {
                string value = Convert.ToString(from[key]);
                // A key not listed below is dropped without error, where SqlConnection throws
                // ArgumentException for a keyword it does not support.
                switch (key.ToLowerInvariant())
                {
                    case "data source": case "server": case "address": case "addr": case "network address": case "host":
                        value = value.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase) ? value.Substring(4) : value;
                        int comma = value.IndexOf(',');
                        if (comma >= 0) { to.Port = int.Parse(value.Substring(comma + 1)); value = value.Substring(0, comma); }
                        // A named instance after the backslash is dropped here, where
                        // SqlConnection connects to that instance.
                        value = value.Split('\\')[0];
                        to.Host = value == "." || value == "(local)" || value == "localhost" ? "127.0.0.1" : value;
                        break;
                    case "port": to.Port = int.Parse(value); break;
                    case "initial catalog": case "database": to.Database = value; break;
                    case "user id": case "uid": case "user": case "username": case "user name": to.Username = value; break;
                    case "password": case "pwd": to.Password = value; break;
                    case "connect timeout": case "connection timeout": case "timeout": to.Timeout = int.Parse(value); break;
                    case "command timeout": to.CommandTimeout = int.Parse(value); break;
                    // Only true or false parse here, where SqlConnection also takes yes and no.
                    case "pooling": to.Pooling = bool.Parse(value); break;
                    case "application name": case "app": to.ApplicationName = value; break;
                }
            }
            return to.ConnectionString;
        }
    }

    public class StandInTransaction : DbTransaction
    {
        readonly StandInConnection connection;

        internal StandInTransaction(StandInConnection connection, NpgsqlTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        internal NpgsqlTransaction Inner { get; private set; }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
