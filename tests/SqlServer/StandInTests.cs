using System;
using System.Data;
using System.Data.SqlClient;
using SqlServerStandIn;
using Xunit;

namespace BELROREN.Tests
{
    // The T-SQL shapes EF6 and the accounting data access send, run on the PostgreSQL of scripts/db.sh (loaded by
    // scripts/test.sh) over objects made for each test (committed: Npgsql reads key columns on a second connection).
    public class StandInTests : IDisposable
    {
        readonly StandInConnection connection = new StandInConnection(
            "Data Source=127.0.0.1;Initial Catalog=belroren_cw;User ID=belroren;Password=belroren");
        const string Drop = "DROP FUNCTION IF EXISTS FT项目, PT记账, PT查询; DROP TABLE IF EXISTS T项目;";

        public StandInTests()
        {
            connection.Open();
            Run(Drop + @"CREATE TABLE T项目 (项目ID serial PRIMARY KEY, Value varchar(50), 禁用 boolean NOT NULL, ParentId int NULL);
                  CREATE FUNCTION FT项目(登录名 varchar) RETURNS SETOF T项目 LANGUAGE sql AS 'SELECT * FROM T项目';
                  CREATE FUNCTION PT记账(年 int, 操作员 varchar) RETURNS int LANGUAGE sql AS 'SELECT 年 - 2015';
                  CREATE FUNCTION PT查询(开始科目 varchar, 结束科目 varchar, 包含未记账 int, 操作员 varchar)
                    RETURNS TABLE(""科目编码"" varchar) LANGUAGE sql AS $$ SELECT coalesce(开始科目, '') || coalesce(结束科目, '-') || 包含未记账 || 操作员 $$;");
        }

        public void Dispose()
        {
            Run(Drop);
            connection.Dispose();
        }

        object Run(string sql, params SqlParameter[] parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            command.Parameters.AddRange(parameters);
            return command.ExecuteScalar();
        }

        [Fact]
        public void EfIdentityInsertReturnsTheKeyUnderItsModelName()
        {
            var command = connection.CreateCommand();
            command.CommandText = "INSERT [dbo].[T项目]([Value], [禁用], [ParentId])\nVALUES (@0, @1, NULL)\nSELECT [项目ID]\nFROM [dbo].[T项目]\nWHERE @@ROWCOUNT > 0 AND [项目ID] = scope_identity()";
            command.Parameters.Add(new SqlParameter("@0", SqlDbType.NVarChar, 50) { Value = "a" });
            command.Parameters.Add(new SqlParameter("@1", SqlDbType.Bit) { Value = true });
            using (var reader = command.ExecuteReader())
            {
                Assert.True(reader.Read());
                Assert.Equal("项目ID", reader.GetName(0));
                Assert.Equal(1, reader.GetInt32(0));
            }
            Run("DELETE [dbo].[T项目]\nWHERE ([项目ID] = @0)", new SqlParameter("@0", SqlDbType.Int) { Value = 1 });
            Assert.Equal(0L, Run("SELECT COUNT(*) FROM T项目"));
        }

        [Fact]
        public void TopLimitsItsOwnSelectInsideDerivedTablesAndApply()
        {
            Run("INSERT INTO T项目 (Value, 禁用, ParentId) VALUES ('b', false, NULL), ('a', true, 1), ('c', true, 1)");
            Assert.Equal(2L, Run(@"SELECT COUNT(*) FROM ( SELECT TOP (2) [Extent1].[Value] AS [Value]
                FROM [dbo].[T项目] AS [Extent1] ORDER BY [Extent1].[Value] ASC )  AS [Limit1]"));
            Assert.Equal("a", Run(@"SELECT string_agg([Limit1].[Value], ',') FROM [dbo].[T项目] AS [Extent1]
                OUTER APPLY  (SELECT TOP (1) [Project1].[Value] AS [Value] FROM ( SELECT [Extent2].[Value] AS [Value]
                    FROM [dbo].[T项目] AS [Extent2] WHERE [Extent1].[项目ID] = [Extent2].[ParentId] )  AS [Project1]
                    ORDER BY [Project1].[Value] ASC ) AS [Limit1]
                WHERE CASE WHEN ([Limit1].[Value] IS NULL) THEN cast(0 as bit) ELSE cast(1 as bit) END = 1"));
        }

        [Fact]
        public void AccountingCallsReachTheirFunctions()
        {
            Run("INSERT INTO T项目 (Value, 禁用) VALUES ('x', false), ('y', true)");
            Assert.Equal(1L, Run("SELECT COUNT(*) FROM dbo.FT项目('ad''min')   CWXM WHERE 1=1 AND CWXM.禁用=0"));
            Assert.Equal("1001-0ad'min", Run(" EXEC PT查询 '1001',null,0,'ad''min' "));
            Assert.Equal("1001" + "1002" + "1admin", Run(" EXEC  dbo.PT查询 '1001','1002',1,'admin'"));

            var command = (StandInCommand)connection.CreateCommand();
            command.CommandText = "PT记账";
            command.CommandType = CommandType.StoredProcedure;
            var result = new SqlParameter("ReturnValue", SqlDbType.Int, 4) { Direction = ParameterDirection.ReturnValue, Value = 0 };
            command.Parameters.Add(result);
            command.Parameters.Add(new SqlParameter("@年", SqlDbType.Int, 4) { Value = 2016 });
            command.Parameters.Add(new SqlParameter("@操作员", SqlDbType.VarChar, 2) { Value = "admin" });
            command.ExecuteNonQuery();
            Assert.Equal(1, result.Value);
        }

        [Fact]
        public void CommandBuilderSavesTypedTableChanges()
        {
            Run("INSERT INTO T项目 (Value, 禁用) VALUES ('x', false), ('y', true)");
            var table = new DataTable("T项目");
            table.Columns.Add("项目ID", typeof(int));
            table.Columns.Add("Value", typeof(string));
            table.Columns.Add("禁用", typeof(bool));
            table.Columns.Add("ParentId", typeof(int));
            var adapter = new StandInDataAdapter(new StandInCommand(" SELECT CWXM.* FROM T项目   CWXM", connection));
            new StandInCommandBuilder(adapter);
            adapter.Fill(table);
            table.Rows[0]["Value"] = "x2";
            table.Rows[0]["ParentId"] = 2;
            table.Rows[1].Delete();
            table.Rows.Add(3, "z", true, DBNull.Value);
            adapter.Update(table);
            Assert.Equal("x2,2;z,", Run("SELECT string_agg(Value || ',' || coalesce(ParentId::text, ''), ';' ORDER BY 项目ID) FROM T项目"));
        }
    }
}
