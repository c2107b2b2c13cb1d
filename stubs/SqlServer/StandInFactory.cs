// Stands in for System.Data.SqlClient.SqlClientFactory: the ADO.NET factory of the SQL Server stand-in on PostgreSQL.
// EF6 finds it under the invariant name System.Data.SqlClient through StandInProviderServices (Mono keeps its own
// SqlClient row in DbProviderFactories whatever a config file says).
using System.Data.Common;
using System.Data.SqlClient;

namespace SqlServerStandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        public override DbConnection CreateConnection() { return new StandInConnection(); }
        public override DbCommand CreateCommand() { return new StandInCommand(); }
        public override DbParameter CreateParameter() { return new SqlParameter(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new DbConnectionStringBuilder(); }
        public override DbDataAdapter CreateDataAdapter() { return new StandInDataAdapter(); }
        public override DbCommandBuilder CreateCommandBuilder() { return new StandInCommandBuilder(); }
    }
}
