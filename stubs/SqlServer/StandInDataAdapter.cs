// Stands in for System.Data.SqlClient.SqlDataAdapter and SqlCommandBuilder over the stand-in's commands: Fill fills
// (typed) DataSets from T-SQL; the builder makes the INSERT/UPDATE/DELETE of a one-table SELECT from the schema
// PostgreSQL reports (quoted lower-case names, see TSql), with parameter types from the column types.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace SqlServerStandIn
{
    public class StandInDataAdapter : DbDataAdapter
    {
        public StandInDataAdapter() { }

        public StandInDataAdapter(StandInCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public StandInDataAdapter(string selectCommandText, StandInConnection connection)
            : this(new StandInCommand(selectCommandText, connection)) { }

        public event EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            RowUpdating?.Invoke(this, value);
        }
    }

    public class StandInCommandBuilder : DbCommandBuilder
    {
        public StandInCommandBuilder()
        {
            // Names are quoted with double quotes in this stub, where SqlCommandBuilder uses [ and
            // ].
            QuotePrefix = "\"";
            QuoteSuffix = "\"";
        }

        public StandInCommandBuilder(StandInDataAdapter adapter) : this()
        {
            DataAdapter = adapter;
        }

        /// <summary>
        /// SqlDbType comes only from the column's .NET type here, and types not listed keep the
        /// parameter's default.
        /// </summary>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            var type = (Type)row[SchemaTableColumn.DataType];
            var p = (SqlParameter)parameter;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: p.SqlDbType = SqlDbType.Bit; break;
                case TypeCode.Int16: p.SqlDbType = SqlDbType.SmallInt; break;
                case TypeCode.Int32: p.SqlDbType = SqlDbType.Int; break;
                case TypeCode.Int64: p.SqlDbType = SqlDbType.BigInt; break;
                case TypeCode.Decimal: p.SqlDbType = SqlDbType.Decimal; break;
                case TypeCode.Double: p.SqlDbType = SqlDbType.Float; break;
                case TypeCode.Single: p.SqlDbType = SqlDbType.Real; break;
                case TypeCode.DateTime: p.SqlDbType = SqlDbType.DateTime; break;
                case TypeCode.String: p.SqlDbType = SqlDbType.NVarChar; break;
                default:
                    if (type == typeof(Guid)) p.SqlDbType = SqlDbType.UniqueIdentifier;
                    else if (type == typeof(byte[])) p.SqlDbType = SqlDbType.VarBinary;
                    break;
            }
        }

        protected override string GetParameterName(int parameterOrdinal) { return "@p" + parameterOrdinal; }
        protected override string GetParameterName(string parameterName) { return "@" + parameterName; }
        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "@p" + parameterOrdinal; }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            var standIn = (StandInDataAdapter)adapter;
            // Called with the old adapter (still DataAdapter) to unhook it, then with the new one.
            if (adapter == DataAdapter) standIn.RowUpdating -= OnRowUpdating;
            else standIn.RowUpdating += OnRowUpdating;
        }

        void OnRowUpdating(object sender, RowUpdatingEventArgs e)
        {
            RowUpdatingHandler(e);
        }
    }
}
