// Stands in for the proprietary module CW.WinSys: the pickers of accounts, voucher categories and projects,
// over the accounting program's own BELROREN.DataAccess queries.
using System.Data;
using BELROREN.Common;
using BELROREN.DataAccess;
using Pub.WinForm;

namespace CW.WinSys
{
    /// <summary>Picks an account: value 科目编码, text 科目名称. "0" as 起始科目/结束科目 means no bound.</summary>
    public class Select科目 : SelectForm
    {
        public Select科目()
        {
            Text = "选择科目";
            ValueMember = "科目编码";
            DisplayMember = "科目名称";
            起始科目 = 结束科目 = "0";
        }

        public string 起始科目 { get; set; }
        public string 结束科目 { get; set; }
        public bool 只查询未禁用科目 { get; set; }
        public bool 只能选末级科目 { get; set; }

        protected override DataTable Query()
        {
            DataCW会计科目 ds = new DataCW会计科目();
            bool from = !string.IsNullOrEmpty(起始科目) && 起始科目 != "0";
            bool to = !string.IsNullOrEmpty(结束科目) && 结束科目 != "0";
            using (daCW会计科目 da = new daCW会计科目())
            {
                da.fn查询CW会计科目(ds, false, null, false, null, false, null, false, 0, false, enm科目类别.None, false, enm余额方向.None,
                    from, 起始科目, to, 结束科目, false, false, false, false, false, 0, false, 0, 只查询未禁用科目, false);
            }
            if (只能选末级科目)
            {
                foreach (DataRow row in ds.CW会计科目.Select("末级 = false")) row.Delete();
                ds.CW会计科目.AcceptChanges();
            }
            return ds.CW会计科目;
        }
    }

    /// <summary>Picks a voucher category in use: value 类别编码, text 类别名称.</summary>
    public class Select凭证类别 : SelectForm
    {
        public Select凭证类别()
        {
            Text = "选择凭证类别";
            ValueMember = "类别编码";
            DisplayMember = "类别名称";
        }

        protected override DataTable Query()
        {
            DataCW凭证类别 ds = new DataCW凭证类别();
            using (daCW凭证类别 da = new daCW凭证类别())
            {
                da.fn查询CW凭证类别(ds, false, null, false, null, false, null, true, 0);
            }
            return ds.CW凭证类别;
        }
    }

    /// <summary>Picks a project: value 项目ID, text 项目名称, row with 项目编码.</summary>
    public class Select项目 : SelectForm
    {
        public Select项目()
        {
            Text = "选择项目";
            ValueMember = "项目ID";
            DisplayMember = "项目名称";
        }

        protected override DataTable Query()
        {
            DataCW项目 ds = new DataCW项目();
            using (daCW项目 da = new daCW项目())
            {
                da.fn查询CW项目(ds, false, null, false, 0, false, null, false, null, false, null, false, 0, false, 0);
            }
            return ds.CW项目;
        }
    }
}
