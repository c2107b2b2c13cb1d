// Stands in for EF6's SQL Server provider (System.Data.Entity.SqlServer.SqlProviderServices) on PostgreSQL: EF6's own
// SQL Server generation (manifest token "2008") makes the T-SQL; StandInCommand turns it into PostgreSQL and runs it.
// A program registers it in its config file (section entityFramework of EntityFramework 6):
//   <entityFramework><providers>
//     <provider invariantName="System.Data.SqlClient" type="SqlServerStandIn.StandInProviderServices, SqlServerStandIn" />
//   </providers></entityFramework>
// and its EF connection strings keep provider=System.Data.SqlClient and a SQL Server provider connection string.
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.SqlServer;
using System.Data.SqlClient;
using Npgsql;

namespace SqlServerStandIn
{
    public sealed class StandInProviderServices : DbProviderServices
    {
        public const string InvariantName = "System.Data.SqlClient";
        public static readonly StandInProviderServices Instance = new StandInProviderServices();

        StandInProviderServices()
        {
            // Mono ignores a DbProviderFactories remap of System.Data.SqlClient, so EF is told here.
            AddDependencyResolver(new SingletonDependencyResolver<DbProviderFactory>(StandInFactory.Instance, InvariantName));
            AddDependencyResolver(new SingletonDependencyResolver<IProviderInvariantName>(new Name(), StandInFactory.Instance));
        }

        sealed class Name : IProviderInvariantName
        {
            string IProviderInvariantName.Name { get { return InvariantName; } }
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var sql = (SqlCommand)SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            var command = new StandInCommand { CommandText = sql.CommandText, CommandType = sql.CommandType };
            foreach (SqlParameter p in sql.Parameters) command.Parameters.Add((SqlParameter)((System.ICloneable)p).Clone());
            return CreateCommandDefinition(command);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection) { return "2008"; }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, System.Lazy<System.Data.Entity.Core.Metadata.Edm.StoreItemCollection> storeItemCollection)
        {
            if (connection.State == ConnectionState.Open) return true;
            try
            {
                connection.Open();
                connection.Close();
                return true;
            }
            catch (PostgresException e) when (e.SqlState == "3D000")
            {
                return false;
            }
        }
    }
}
