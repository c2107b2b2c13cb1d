// Stands in for the data access base of the "Pub" framework (Pub.DataAcess.daBase and its DataBase helper,
// Pub.DataAccessBase.DbParameter/DbParameters). The original ran T-SQL on SQL Server; this one runs it through
// the SQL Server stand-in (stubs/SqlServer) on the accounting database named by the connection string "CW" of
// the program's config.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Pub.DataAccessBase;
using SqlServerStandIn;

namespace Pub.DataAccessBase
{
    /// <summary>A procedure parameter: name, SQL Server type name ("INT", "VARCHAR"...), size, direction, value.</summary>
    public class DbParameter
    {
        public DbParameter(string name, string dbType, int size, ParameterDirection direction, object value)
        {
            Name = name;
            DbType = dbType;
            Size = size;
            Direction = direction;
            Value = value;
        }

        public string Name { get; private set; }
        public string DbType { get; private set; }
        public int Size { get; private set; }
        public ParameterDirection Direction { get; private set; }
        public object Value { get; set; }
    }

    public class DbParameters : List<DbParameter>
    {
    }

    /// <summary>The SQL helper of a daBase: one connection, an optional transaction.</summary>
    public class DataBase : IDisposable
    {
        private readonly StandInConnection _connection;
        private StandInTransaction _transaction;

        public DataBase(string connectionString)
        {
            _connection = new StandInConnection(connectionString);
        }

        /// <summary>Fills the named table of ds from the SQL; values given as parameters are named @name in the text.</summary>
        public void FillDataSetBySql(DataSet ds, string table, string sql, params DbParameter[] parameters)
        {
            StandInCommand command = Command(sql);
            foreach (DbParameter p in parameters) command.Parameters.Add(ToSql(p));
            using (StandInDataAdapter adapter = new StandInDataAdapter(command))
            {
                adapter.Fill(ds, table);
            }
        }

        public DataSet GetDataSetBySql(string sql, string table)
        {
            DataSet ds = new DataSet();
            FillDataSetBySql(ds, table, sql);
            return ds;
        }

        public object GetScalarBySql(string sql)
        {
            return Command(sql).ExecuteScalar();
        }

        public int ExecuteSql(string sql)
        {
            return Command(sql).ExecuteNonQuery();
        }

        /// <summary>Writes the table's changes to the table that selectSql reads, in the current transaction.</summary>
        public void UpdateTable(string selectSql, DataTable table)
        {
            using (StandInDataAdapter adapter = new StandInDataAdapter(Command(selectSql)))
            using (StandInCommandBuilder builder = new StandInCommandBuilder(adapter))
            {
                adapter.Update(table);
            }
        }

        public void beginTran()
        {
            Open();
            _transaction = (StandInTransaction)_connection.BeginTransaction();
        }

        public void commitTran()
        {
            _transaction.Commit();
            _transaction = null;
        }

        public void rollbackTran()
        {
            if (_transaction == null) return;
            _transaction.Rollback();
            _transaction = null;
        }

        /// <summary>Runs the procedure; its return code goes into the ReturnValue parameter.</summary>
        public void RunSQLProcedure(string name, DbParameters parameters)
        {
            StandInCommand command = Command(name);
            command.CommandType = CommandType.StoredProcedure;
            List<SqlParameter> sqlParameters = parameters.Select(ToSql).ToList();
            foreach (SqlParameter p in sqlParameters) command.Parameters.Add(p);
            command.ExecuteNonQuery();
            for (int i = 0; i < parameters.Count; i++)
            {
                if (parameters[i].Direction != ParameterDirection.Input) parameters[i].Value = sqlParameters[i].Value;
            }
        }

        public void Dispose()
        {
            if (_transaction != null) rollbackTran();
            _connection.Dispose();
        }

        private void Open()
        {
            if (_connection.State != ConnectionState.Open) _connection.Open();
        }

        private StandInCommand Command(string sql)
        {
            Open();
            return new StandInCommand(sql, _connection) { Transaction = _transaction };
        }

        private static SqlParameter ToSql(DbParameter p)
        {
            SqlDbType type;
            if (!Enum.TryParse(p.DbType, true, out type)) type = SqlDbType.VarChar;
            return new SqlParameter(p.Name, type, p.Size) { Direction = p.Direction, Value = p.Value ?? DBNull.Value };
        }
    }
}

namespace Pub.DataAcess
{
    /// <summary>Base of the data access classes: one DataBase (one connection) per instance, closed on Dispose.</summary>
    public class daBase : IDisposable
    {
        private DataBase _dataBase;

        /// <summary>The accounting database: the connection string "CW" of the program's config.</summary>
        public static string ConnectionString = ConfigurationManager.ConnectionStrings["CW"] == null
            ? null : ConfigurationManager.ConnectionStrings["CW"].ConnectionString;

        public DataBase DataBase
        {
            get { return _dataBase ?? (_dataBase = new DataBase(ConnectionString)); }
        }

        public void Dispose()
        {
            if (_dataBase != null) _dataBase.Dispose();
            _dataBase = null;
        }
    }
}
