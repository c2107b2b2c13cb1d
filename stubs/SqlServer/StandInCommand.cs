// Stands in for System.Data.SqlClient.SqlCommand: CommandText is T-SQL, turned into PostgreSQL (TSql) when the command
// runs on Npgsql. Parameters are SqlParameters (SqlDbType gives the PostgreSQL type; Size is not passed on, Npgsql would
// cut strings with it). CommandType.StoredProcedure calls the PL/pgSQL function of that name with the input parameters
// in order; ExecuteNonQuery puts the function's result into a ParameterDirection.ReturnValue parameter.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    public class StandInCommand : DbCommand, ICloneable
    {
        // Only its SqlParameterCollection is used.
        readonly SqlCommand holder = new SqlCommand();
        StandInConnection connection;
        StandInTransaction transaction;

        public StandInCommand()
        {
            CommandTimeout = 30;
            CommandType = CommandType.Text;
            UpdatedRowSource = UpdateRowSource.Both;
        }

        public StandInCommand(string commandText, StandInConnection connection) : this()
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        /// <summary>
        /// DesignTimeVisible starts false in this stub, unlike SqlCommand, where it starts true.
        /// </summary>
        public override bool DesignTimeVisible { get; set; }
        public new SqlParameterCollection Parameters { get { return holder.Parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return holder.Parameters; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (StandInConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (StandInTransaction)value; }
        }

        protected override DbParameter CreateDbParameter() { return new SqlParameter(); }
        /// <summary>
        /// Cancel does nothing in this stub, while SqlCommand tries to cancel the command that is
        /// running.
        /// </summary>
        public override void Cancel() { }
        /// <summary>
        /// Prepare does nothing in this stub, while SqlCommand prepares the command on the server.
        /// </summary>
        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            try
            {
                using (var command = ToNpgsql())
                {
                    if (CommandType != CommandType.StoredProcedure) return command.ExecuteNonQuery();
                    var result = Parameters.Cast<SqlParameter>().FirstOrDefault(p => p.Direction == ParameterDirection.ReturnValue);
                    using (var reader = command.ExecuteReader())
                    {
                        object value = reader.Read() ? reader.GetValue(0) : DBNull.Value;
                        if (result != null) result.Value = value;
                    }
                    return -1;
                }
            }
            catch (PostgresException e) when (e.SqlState == "P0001")
            {
                // What a procedure raised (RAISE EXCEPTION) reaches the caller as SQL Server's RAISERROR would, the
                // text alone: Npgsql's message puts the SQLSTATE in front of it.
                throw new DataException(e.MessageText, e);
            }
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteDbDataReader(CommandBehavior.Default))
                return reader.Read() ? reader.GetValue(0) : null;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ToNpgsql().ExecuteReader(behavior);
        }

        public object Clone()
        {
            var clone = new StandInCommand
            {
                CommandText = CommandText, CommandTimeout = CommandTimeout, CommandType = CommandType,
                UpdatedRowSource = UpdatedRowSource, connection = connection, transaction = transaction
            };
            foreach (SqlParameter p in Parameters) clone.Parameters.Add((SqlParameter)((ICloneable)p).Clone());
            return clone;
        }

        NpgsqlCommand ToNpgsql()
        {
            // A command with no connection fails here with a NullReferenceException, where
            // SqlCommand throws InvalidOperationException.
            var command = new NpgsqlCommand { Connection = connection.Inner, CommandTimeout = CommandTimeout };
            if (transaction != null) command.Transaction = transaction.Inner;
            if (CommandType == CommandType.StoredProcedure)
            {
                // Only Input parameters reach the function, so Output and InputOutput parameters
                // are neither sent nor filled, unlike SqlCommand.
                var inputs = Parameters.Cast<SqlParameter>().Where(p => p.Direction == ParameterDirection.Input).ToList();
                command.CommandText = TSql.ToPostgreSql("SELECT * FROM " + CommandText + "(" +
                    string.Join(", ", inputs.Select((p, i) => "@p" + i)) + ")");
                for (int i = 0; i < inputs.Count; i++) command.Parameters.Add(ToNpgsql(inputs[i], "p" + i));
            }
            else
            {
                command.CommandText = TSql.ToPostgreSql(CommandText);
                foreach (SqlParameter p in Parameters) command.Parameters.Add(ToNpgsql(p, p.ParameterName));
            }
            return command;
        }

        static NpgsqlParameter ToNpgsql(SqlParameter p, string name)
        {
            var to = new NpgsqlParameter(name.TrimStart('@'), p.Value ?? DBNull.Value) { Direction = p.Direction };
            switch (p.SqlDbType)
            {
                case SqlDbType.BigInt: to.NpgsqlDbType = NpgsqlDbType.Bigint; break;
                case SqlDbType.Int: to.NpgsqlDbType = NpgsqlDbType.Integer; break;
                case SqlDbType.SmallInt: case SqlDbType.TinyInt: to.NpgsqlDbType = NpgsqlDbType.Smallint; break;
                case SqlDbType.Bit: to.NpgsqlDbType = NpgsqlDbType.Boolean; break;
                case SqlDbType.Decimal: case SqlDbType.Money: case SqlDbType.SmallMoney: to.NpgsqlDbType = NpgsqlDbType.Numeric; break;
                case SqlDbType.Float: to.NpgsqlDbType = NpgsqlDbType.Double; break;
                case SqlDbType.Real: to.NpgsqlDbType = NpgsqlDbType.Real; break;
                case SqlDbType.DateTime: case SqlDbType.DateTime2: case SqlDbType.SmallDateTime: to.NpgsqlDbType = NpgsqlDbType.Timestamp; break;
                case SqlDbType.Date: to.NpgsqlDbType = NpgsqlDbType.Date; break;
                case SqlDbType.Time: to.NpgsqlDbType = NpgsqlDbType.Time; break;
                case SqlDbType.DateTimeOffset: to.NpgsqlDbType = NpgsqlDbType.TimestampTz; break;
                case SqlDbType.UniqueIdentifier: to.NpgsqlDbType = NpgsqlDbType.Uuid; break;
                case SqlDbType.Binary: case SqlDbType.VarBinary: case SqlDbType.Image: case SqlDbType.Timestamp: to.NpgsqlDbType = NpgsqlDbType.Bytea; break;
                case SqlDbType.Char: case SqlDbType.NChar: case SqlDbType.VarChar: case SqlDbType.NVarChar:
                case SqlDbType.Text: case SqlDbType.NText: case SqlDbType.Xml: to.NpgsqlDbType = NpgsqlDbType.Text; break;
            }
            return to;
        }
    }
}
