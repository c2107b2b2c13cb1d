using System;
using System.Data;
using Pub;
using Pub.WinForm;
using System.Windows.Forms;
using BELROREN.DataAccess;
using BELROREN.Common;
using Pub.PrinterEx;
using Pub.PrinterEx.RdlcReport;

namespace BELROREN.WinUI.Zhangbu
{
    public partial class Frm项目余额表_列表 : DataForm
    {
        #region  字段
        /// <summary>
        /// Holds the latest query result. Printing and preview read its first table.
        /// </summary>
        private DataSet _ds项目余额表;
        /// <summary>
        /// Created on the first query and then reused, so the dialog keeps its own field values
        /// between queries.
        /// </summary>
        private Frm项目余额表_查询条件 frm;
        private Frm项目辅助账_列表 frm项目辅助账_列表;

        /// <summary>
        /// The last accepted query criteria, kept as text. An empty string means the criterion is
        /// not used.
        /// </summary>
        private string _项目类别;
        private string _项目;
        private string _项目编码;
        private string _员工;
        private string _开始余额;
        private string _结束余额;
        private string _开始限额;
        private string _结束限额;
        private bool _bol包含未记账;
        #endregion

        /// <summary>
        /// Does nothing while EventLock is set or when called with false. Only a dialog answered
        /// with Yes replaces the grid data.
        /// </summary>
        private void fn查询(bool bol是否弹出查询窗体)
        {
            if (this.EventLock) return;
            if (bol是否弹出查询窗体)
            {
                // Only the first dialog is seeded from the stored criteria. Later calls show the
                // same instance as it was left.
                if (frm == null)
                {
                    frm = new Frm项目余额表_查询条件();
                    frm.按项目类别查询 = _项目类别;
                    frm.按员工查询 = _员工;
                    frm.按包含未记账查询 = _bol包含未记账;
                    frm.按余额开始查询 = _开始余额;
                    frm.按余额结束查询 = _结束余额;
                    frm.按限额开始 = _开始限额;
                    frm.按限额结束 = _结束限额;
                }
                if (frm.ShowDialog(this) == DialogResult.Yes)
                {
                    using (daCW查询 dacw = new daCW查询())
                    {
                        // Each criterion is sent as a flag plus a value. Empty text gives (false,
                        // 0). Otherwise the text is parsed: int for the category code and decimal
                        // for the balance and limit bounds. For example, "1000" gives (true,
                        // 1000m). Non-numeric text throws here, before any state changes. The
                        // unposted-entries flag is passed twice.
                        _ds项目余额表 = dacw.fn项目余额表(
                            (frm.按项目类别查询 == string.Empty ? false : true),
                            (frm.按项目类别查询 == string.Empty ? 0 : int.Parse(frm.按项目类别编码查询)),
                            (frm.按员工查询 == string.Empty ? false : true),
                            frm.按员工查询,
                            frm.按包含未记账查询,
                            frm.按包含未记账查询,
                            (frm.按余额开始查询 == string.Empty ? false : true),
                            (frm.按余额开始查询 == string.Empty ? 0 : decimal.Parse(frm.按余额开始查询)),
                            (frm.按余额结束查询 == string.Empty ? false : true),
                            (frm.按余额结束查询 == string.Empty ? 0 : decimal.Parse(frm.按余额结束查询)),
                            (frm.按限额开始 == string.Empty ? false : true),
                            (frm.按限额开始 == string.Empty ? 0 : decimal.Parse(frm.按限额开始)),
                            (frm.按限额结束 == string.Empty ? false : true),
                            (frm.按限额结束 == string.Empty ? 0 : decimal.Parse(frm.按限额结束)));
                    }
                    // Criteria are saved only after the query succeeds, so a failed parse keeps
                    // the previous ones.
                    _项目类别 = frm.按项目类别查询;
                    _项目编码 = frm.按项目类别编码查询;
                    _员工 = frm.按员工查询;
                    _bol包含未记账 = frm.按包含未记账查询;
                    _开始余额 = frm.按余额开始查询;
                    _结束余额 = frm.按余额结束查询;
                    _开始限额 = frm.按限额开始;
                    _结束限额 = frm.按限额结束;
                    // Clearing the filter keeps an earlier filter from hiding rows of the new
                    // result.
                    dataSource.Filter = "";
                    dataSource.DataSource = _ds项目余额表;
                    dataSource.DataMember = _ds项目余额表.Tables[0].TableName;
                    grid项目余额表.DataSource = this.dataSource;
                    // Every column of the new result is made read-only, and then the grid formats
                    // are rebuilt.
                    for (int i = 0; i < grid项目余额表.Columns.Count; i++)
                    {
                        grid项目余额表.Columns[i].ReadOnly = true;
                    }
                    grid项目余额表.ReSetColumnsFormat(true);
                }
            }
        }

        #region 构造
        public Frm项目余额表_列表()
        {
            InitializeComponent();
        }

        #endregion

        private void Frm项目余额表_列表_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
				//初始化
                _ds项目余额表 = new DataSet();
                //调整窗体布局
                base.ResumeLayout(true);
                grid项目余额表.ReSetColumnsFormat(true);
                this.WindowState = FormWindowState.Maximized;
                _项目类别 = string.Empty;
                _项目 = string.Empty;
                _员工 = string.Empty;
                _开始余额 = string.Empty;
                _结束余额 = string.Empty;
                _开始限额 = string.Empty;
                _结束限额 = string.Empty;
                _项目编码 = string.Empty;
                // EventLock must be cleared before the query, because fn查询 returns immediately
                // while it is set.
                this.EventLock = false;
                fn查询(true);
            }
            catch (Exception ex)
            {
                // Any failure during setup, including a parse error from the first query, is shown
                // to the user rather than closing the form.
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }
        }
        //预览
        private void Frm项目余额表_列表_PrintPreviewing(object sender, EventArgs e)
        {
            try
            {
                // The check uses the grid's row count, but the report is fed the whole first table
                // of the last result. The data source name and the parameter names must match
                // those in the RDLC file, which is loaded from the Reports\CW folder under the
                // startup path.
                if (grid项目余额表.RowCount > 0)
                {

                    Report rpt = new Report();
                    rpt.AppendDataSource("Data项目余额表_CW项目余额表", _ds项目余额表.Tables[0]);
                    rpt.ReportName = "项目余额表";
                    rpt.ReportPath = Application.StartupPath + @"\Reports\CW\rpt项目余额表.rdlc";
                    rpt.AppendParameter("Report企业名称", AppInfo.EnterpriseName);
                    rpt.AppendParameter("Report制表", AppInfo.CurrentLoginName.ToString());//制表人
                    rpt.AppendParameter("Report打印日期", DateTime.Now.ToShortDateString());
                    rpt.AppendParameter("Report报表名称", "项目余额表");//报表名称
                    rpt.Preview(this);
                }
                else
                {
                    Msg.Warning("没有数据,不能预览！");
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "预览项目余额表", ex);
            }
        }
        //打印
        private void Frm项目余额表_列表_Printing(object sender, EventArgs e)
        {
            try
            {
                // Same report setup as the preview, but sent straight to the printer.
                if (grid项目余额表.RowCount > 0)
                {
                    Report rpt = new Report();
                    rpt.AppendDataSource("Data项目余额表_CW项目余额表", _ds项目余额表.Tables[0]);
                    rpt.ReportName = "项目余额表";
                    rpt.ReportPath = Application.StartupPath + @"\Reports\CW\rpt项目余额表.rdlc";
                    rpt.AppendParameter("Report企业名称", AppInfo.EnterpriseName);
                    rpt.AppendParameter("Report制表", AppInfo.CurrentLoginName.ToString());//制表人
                    rpt.AppendParameter("Report打印日期", DateTime.Now.ToShortDateString());
                    rpt.AppendParameter("Report报表名称", "项目余额表");//报表名称
                    rpt.Print(this);
                }
                else
                {
                    Msg.Warning("没有数据，不能打印！");
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "打印项目余额表", ex);
            }
        }
        //查询
        private void Frm项目余额表_列表_DataQuerying(object sender, EventArgs e)
        {
            try
            {
                fn查询(true);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "查询项目余额表", ex);
            }
        }
        //项目余额表Grid双击事件
        private void grid项目余额表_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (grid项目余额表.HasData)
                {
                    // Only double-clicks inside the cell area, more than 2 pixels past the row and
                    // column headers, open the ledger. Clicks on the headers do nothing.
                    if (e.X > grid项目余额表.RowHeadersWidth + 2 && e.Y > grid项目余额表.ColumnHeadersHeight + 2)
                        btn辅助账_Click(sender, e);
                }
                else
                {
                    Msg.Warning("没有数据，不能查看辅助账！");
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "鼠标双击", ex);
            }
        }

        private void btn辅助账_Click(object sender, EventArgs e)
        {
            try
            {
                if (grid项目余额表.HasData)
                {
                    frm项目辅助账_列表 = new Frm项目辅助账_列表();
                    frm项目辅助账_列表.设置窗体调用方式 = true;
                    // Needs a 项目ID column in the query result and a current row. If either is
                    // missing, the exception goes to the handler below.
                    frm项目辅助账_列表.设置项目编码 = this.grid项目余额表.CurrentRow.Cells["项目ID"].Value.ToString();

                    // The ledger form is shown modally, then disposed, and the field is cleared,
                    // so each click opens a fresh instance.
                    frm项目辅助账_列表.ShowDialog(this);
                    frm项目辅助账_列表.Dispose();
                    frm项目辅助账_列表 = null;
                }
                else
                {
                    Msg.Warning("没有数据，不能查看辅助账！");
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "项目辅助账", ex);
            }
        }
    }
}
