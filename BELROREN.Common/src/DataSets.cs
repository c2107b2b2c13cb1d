/*
 * Builds empty ADO.NET DataSets for vouchers, voucher categories, voucher templates, voucher
 * books, journal slips, projects and chart-of-accounts rows. Each schema is a single column-list
 * string parsed by DataSetColumns.Add. Each DataSet constructor sets its name, builds its tables
 * through that helper and adds them. The table properties only look the tables up again by name,
 * so the name a table is created with and the name its property reads must stay equal. The voucher
 * set also has a typed header table whose rows expose a few columns as typed properties. The two
 * line tables end their own lists with the shared 科目标志 flag columns.
 */
using System;
using System.Data;

namespace BELROREN.Common
{
    // The typed DataSets that BELROREN.DataAccess fills and BELROREN.WinUI binds: tables and columns as their users read them.

    internal static class DataSetColumns
    {
        /// <summary>
        /// Adds columns written as "name" (string) or "name:type" (int, decimal, bool, date), comma separated.
        /// </summary>
        internal static DataTable Add(DataTable t, string columns, params string[] key)
        {
            // The list is split only on commas, so a column name can't hold a comma, and each
            // piece is trimmed. For example, "a, b:int" gives column a (string) and column b
            // (int). A trailing comma would leave an empty piece, which the column collection
            // gives a generated ColumnN name instead of rejecting.
            foreach (string c in columns.Split(','))
            {
                string[] p = c.Trim().Split(':');
                // A piece with no colon, or with a type word outside the four cases below, stays a
                // string column. The match is exact and case-sensitive, so "Int" also gives a
                // string.
                Type type = typeof(string);
                if (p.Length > 1)
                {
                    switch (p[1])
                    {
                        case "int": type = typeof(int); break;
                        case "decimal": type = typeof(decimal); break;
                        case "bool": type = typeof(bool); break;
                        case "date": type = typeof(DateTime); break;
                    }
                }
                // Adding the same name twice throws DuplicateNameException, so a shared list such
                // as 科目标志 must not repeat a column that the table's own list already has.
                t.Columns.Add(p[0], type);
            }
            if (key.Length > 0)
            {
                // Key columns are looked up by name only after every column exists, so a key may
                // name any column of the list. Setting PrimaryKey also makes those columns unique
                // and non-null.
                t.PrimaryKey = Array.ConvertAll(key, k => t.Columns[k]);
            }
            return t;
        }

        /// <summary>
        /// The shared flag columns for voucher lines and template lines. The string has no leading
        /// or trailing comma, so each caller ends its own list with a comma before appending it.
        /// The last two entries have no type and are strings.
        /// </summary>
        internal const string 科目标志 = "银行科目:bool,部门核算:bool,供应商往来:bool,客户往来:bool,个人往来:bool,项目核算:bool,"
            + "账户匹配:bool,限制余额:bool,余额下限:decimal,逐笔对应:bool,金额限制:bool,科目类别,余额方向";
    }

    public class DataCW凭证类别 : DataSet
    {
        public DataCW凭证类别()
        {
            DataSetName = "DataCW凭证类别";
            DataTable t = DataSetColumns.Add(new DataTable("CW凭证类别"),
                "类别编码,类别名称,输入码,查询码,限制类别ID:int,限制类别名称,限制科目,禁用:bool,隶属部门,序号:int,收费类别编码,收费类别名称",
                "类别编码");
            // 禁用 refuses DBNull and defaults to false, so a new row that never sets it reads false
            // instead of null.
            t.Columns["禁用"].AllowDBNull = false;
            t.Columns["禁用"].DefaultValue = false;
            Tables.Add(t);
        }

        public DataTable CW凭证类别 { get { return Tables["CW凭证类别"]; } }
    }

    public class DataCW凭证 : DataSet
    {
        public DataCW凭证()
        {
            DataSetName = "DataCW凭证";
            // Passing a CW凭证DataTable rather than a plain DataTable is what makes the row
            // overrides below apply to this table.
            Tables.Add(DataSetColumns.Add(new CW凭证DataTable(),
                "凭证ID:int,年:int,期:int,日期:date,凭证类别,凭证类别名称,凭证编号:int,临时编号:int,附件张数:int,主管,制单人,制单时间:date,"
                + "出纳人,出纳时间:date,审核人,审核时间:date,记账人,记账时间:date,状态ID:int,状态编码,来源,隶属部门", "凭证ID"));
            // No key and no foreign key on the lines: callers add lines (凭证ID 0, no ID yet) before they relax constraints.
            Tables.Add(DataSetColumns.Add(new DataTable("CW凭证明细"),
                "ID:int,凭证ID:int,行次:int,摘要,科目编码,科目名称,对方科目,借方:decimal,贷方:decimal,项目ID:int,项目编码,项目名称,员工ID:int,"
                + DataSetColumns.科目标志));
        }

        public CW凭证DataTable CW凭证 { get { return (CW凭证DataTable)Tables["CW凭证"]; } }

        public DataTable CW凭证明细 { get { return Tables["CW凭证明细"]; } }

        public class CW凭证DataTable : DataTable
        {
            public CW凭证DataTable() : base("CW凭证") { }

            public CW凭证Row NewCW凭证Row() { return (CW凭证Row)NewRow(); }

            /// <summary>
            /// NewRow calls this override, so rows created by NewRow or NewCW凭证Row are CW凭证Row and
            /// the cast in NewCW凭证Row holds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CW凭证Row(builder); }

            protected override Type GetRowType() { return typeof(CW凭证Row); }

            /// <summary>
            /// Clone and Copy create their new table through CreateInstance, so copies of this
            /// table keep the typed rows.
            /// </summary>
            protected override DataTable CreateInstance() { return new CW凭证DataTable(); }
        }

        public class CW凭证Row : DataRow
        {
            internal CW凭证Row(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Each getter casts the stored value directly, so reading a column that holds DBNull
            /// throws InvalidCastException instead of returning a default.
            /// </summary>
            public int 凭证ID { get { return (int)this["凭证ID"]; } set { this["凭证ID"] = value; } }
            public int 年 { get { return (int)this["年"]; } set { this["年"] = value; } }
            public int 期 { get { return (int)this["期"]; } set { this["期"] = value; } }
            public DateTime 日期 { get { return (DateTime)this["日期"]; } set { this["日期"] = value; } }
            public string 凭证类别 { get { return (string)this["凭证类别"]; } set { this["凭证类别"] = value; } }
            public string 凭证类别名称 { get { return (string)this["凭证类别名称"]; } set { this["凭证类别名称"] = value; } }
            public string 隶属部门 { get { return (string)this["隶属部门"]; } set { this["隶属部门"] = value; } }
        }
    }

    public class DataCW凭证模板明细 : DataSet
    {
        public DataCW凭证模板明细()
        {
            DataSetName = "DataCW凭证模板明细";
            Tables.Add(DataSetColumns.Add(new DataTable("CW凭证模板明细"),
                "ID:int,模板ID:int,类别,摘要,科目编码,对方科目,科目名称,序号:int,比例:decimal,项目ID:int,项目编码,借贷,项目名称,备注,"
                + DataSetColumns.科目标志));
        }

        public DataTable CW凭证模板明细 { get { return Tables["CW凭证模板明细"]; } }
    }

    public class Data凭证本 : DataSet
    {
        public Data凭证本()
        {
            DataSetName = "Data凭证本";
            // This table has no key, so several rows with the same department, period and category
            // are accepted.
            Tables.Add(DataSetColumns.Add(new DataTable("CW凭证本"), "隶属部门,年:int,期:int,序号:int,凭证类别,开始编号:int,结束编号:int"));
        }

        public DataTable CW凭证本 { get { return Tables["CW凭证本"]; } }
    }

    public class Data记账凭单 : DataSet
    {
        public Data记账凭单()
        {
            DataSetName = "Data记账凭单";
            Tables.Add(DataSetColumns.Add(new DataTable("CW记账凭单"), "凭证ID:int,摘要,科目名称,借方:decimal,贷方:decimal"));
        }

        public DataTable CW记账凭单 { get { return Tables["CW记账凭单"]; } }
    }

    public class DataCW项目 : DataSet
    {
        public DataCW项目()
        {
            DataSetName = "DataCW项目";
            Tables.Add(DataSetColumns.Add(new DataTable("CW项目"),
                "项目ID:int,项目编码,项目名称,查询码,隶属部门,项目类别ID:int,员工ID:int,限额:decimal", "项目ID"));
        }

        public DataTable CW项目 { get { return Tables["CW项目"]; } }
    }

    public class DataCW会计科目 : DataSet
    {
        public DataCW会计科目()
        {
            DataSetName = "DataCW会计科目";
            Tables.Add(DataSetColumns.Add(new DataTable("CW会计科目"),
                "科目编码,科目名称,查询码,科目类别ID:int,科目类别名称,余额方向,级别:int,末级:bool,现金科目:bool,银行科目:bool,禁用:bool,"
                + "部门核算:bool,供应商往来:bool,客户往来:bool,个人往来:bool,项目核算:bool,账户匹配:bool,限制余额:bool,余额下限:decimal,"
                + "逐笔对应:bool,金额限制:bool", "科目编码"));
        }

        public DataTable CW会计科目 { get { return Tables["CW会计科目"]; } }
    }
}
