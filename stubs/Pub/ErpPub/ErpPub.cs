// Stands in for the proprietary ERP module ErpPub: the system parameters (ErpPub.Sys.Para), the accounting
// periods (ErpPub.Common.Data期间, ErpPub.DataAccess.da期间) and the pickers of employees and system
// categories (ErpPub.WinSys). Written from the accounting program's calls, over the accounting database.
using System;
using System.Data;
using Pub.DataAccessBase;
using Pub.DataAcess;

namespace ErpPub.Sys
{
    /// <summary>The system parameters (table 系统参数), read on every call: month-end close and reverse posting move them.</summary>
    public static class Para
    {
        /// <summary>Year of the open period.</summary>
        public static int fn获取当前年() { return Convert.ToInt32(Get("当前年")); }

        /// <summary>The open period.</summary>
        public static int fn获取当前期() { return Convert.ToInt32(Get("当前期")); }

        /// <summary>Year of the last closed period.</summary>
        public static int fn获取结账年() { return Convert.ToInt32(Get("结账年")); }

        /// <summary>The last closed period.</summary>
        public static int fn获取结账期() { return Convert.ToInt32(Get("结账期")); }

        /// <summary>Code of the voucher category new vouchers get.</summary>
        public static string 填制凭证默认类别 { get { return Convert.ToString(Get("填制凭证默认类别")); } }

        private static object Get(string column)
        {
            using (daBase da = new daBase())
            {
                return da.DataBase.GetScalarBySql("SELECT " + column + " FROM 系统参数");
            }
        }
    }
}

namespace ErpPub.Common
{
    public class Data期间 : DataSet
    {
        public Data期间()
        {
            DataSetName = "Data期间";
            DataTable t = new DataTable("期间");
            t.Columns.Add("年", typeof(int));
            t.Columns.Add("期", typeof(int));
            t.Columns.Add("开始日期", typeof(DateTime));
            t.Columns.Add("结束日期", typeof(DateTime));
            t.PrimaryKey = new[] { t.Columns["年"], t.Columns["期"] };
            Tables.Add(t);
        }

        public DataTable 期间 { get { return Tables["期间"]; } }
    }
}

namespace ErpPub.DataAccess
{
    using ErpPub.Common;

    public class da期间 : daBase
    {
        /// <summary>Fills 期间 with the periods that match the filters in use, ordered by 年, 期.</summary>
        public void fn查询期间(Data期间 ds, bool bol年, int 年, bool bol期, int 期,
            bool bol开始日期, DateTime 开始日期从, DateTime 开始日期到, bool bol结束日期, DateTime 结束日期从, DateTime 结束日期到)
        {
            string sql = "SELECT 年, 期, 开始日期, 结束日期 FROM 期间 WHERE 1=1";
            DbParameters p = new DbParameters();
            if (bol年) { sql += " AND 年 = @y"; p.Add(new DbParameter("@y", "INT", 4, ParameterDirection.Input, 年)); }
            if (bol期) { sql += " AND 期 = @m"; p.Add(new DbParameter("@m", "INT", 4, ParameterDirection.Input, 期)); }
            if (bol开始日期)
            {
                sql += " AND 开始日期 BETWEEN @s1 AND @s2";
                p.Add(new DbParameter("@s1", "DATETIME", 8, ParameterDirection.Input, 开始日期从.Date));
                p.Add(new DbParameter("@s2", "DATETIME", 8, ParameterDirection.Input, 开始日期到.Date));
            }
            if (bol结束日期)
            {
                sql += " AND 结束日期 BETWEEN @e1 AND @e2";
                p.Add(new DbParameter("@e1", "DATETIME", 8, ParameterDirection.Input, 结束日期从.Date));
                p.Add(new DbParameter("@e2", "DATETIME", 8, ParameterDirection.Input, 结束日期到.Date));
            }
            DataBase.FillDataSetBySql(ds, "期间", sql + " ORDER BY 年, 期", p.ToArray());
        }

        public void fn更新期间(Data期间 ds, bool useTransaction)
        {
            try
            {
                if (useTransaction) DataBase.beginTran();
                DataBase.UpdateTable("SELECT 年, 期, 开始日期, 结束日期 FROM 期间", ds.期间);
                if (useTransaction) DataBase.commitTran();
            }
            catch
            {
                if (useTransaction) DataBase.rollbackTran();
                throw;
            }
        }
    }
}

namespace ErpPub.WinSys
{
    using Pub.WinForm;

    /// <summary>Picks an employee: value 员工ID, text 姓名.</summary>
    public class Select员工 : SelectForm
    {
        public Select员工()
        {
            Text = "选择员工";
            ValueMember = "员工ID";
            DisplayMember = "姓名";
        }

        protected override DataTable Query()
        {
            DataSet ds = new DataSet();
            using (daBase da = new daBase())
            {
                da.DataBase.FillDataSetBySql(ds, "员工", "SELECT 员工ID, 编码, 姓名, 隶属部门 FROM 员工 ORDER BY 编码");
            }
            return ds.Tables["员工"];
        }
    }

    /// <summary>Picks a system category of one kind (限制类别, 项目类别...): value ID, text 名称, row with 编码.</summary>
    public class Select系统口径 : SelectForm
    {
        private readonly string _类别;

        public Select系统口径(string 类别)
        {
            _类别 = 类别;
            Text = "选择" + 类别;
            ValueMember = "ID";
            DisplayMember = "名称";
        }

        protected override DataTable Query()
        {
            DataSet ds = new DataSet();
            using (daBase da = new daBase())
            {
                da.DataBase.FillDataSetBySql(ds, "系统口径", "SELECT ID, 编码, 名称 FROM 系统口径 WHERE 类别 = @c ORDER BY 编码",
                    new DbParameter("@c", "VARCHAR", 50, ParameterDirection.Input, _类别));
            }
            return ds.Tables["系统口径"];
        }
    }
}

namespace XF.WinSys
{
    using Pub.WinForm;

    /// <summary>Picks a student: value 学生ID, text 姓名, row with 班级名称.</summary>
    public class Select学生 : SelectForm
    {
        public Select学生()
        {
            Text = "选择学生";
            ValueMember = "学生ID";
            DisplayMember = "姓名";
        }

        protected override DataTable Query()
        {
            DataSet ds = new DataSet();
            using (daBase da = new daBase())
            {
                da.DataBase.FillDataSetBySql(ds, "学生", "SELECT 学生ID, 学号, 姓名, 班级名称 FROM 学生 ORDER BY 学号");
            }
            return ds.Tables["学生"];
        }
    }
}
