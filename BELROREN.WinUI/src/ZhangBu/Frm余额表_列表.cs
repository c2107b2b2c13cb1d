/*
 * Shows a balance table that the user queries through a criteria dialog, then filters by subject
 * and drills into ledgers. On InitializeDataForm the form wires a subject picker into the
 * selector, maximizes itself and opens the dialog through fn查询. An accepted dialog calls
 * daCW查询.fn余额表. The returned DataSet's first table is bound to the grid through the shared
 * dataSource, and the criteria are copied into fields. The selector narrows that binding by code
 * prefix. Print and preview feed the same first table to an RDLC report. A double-click or the
 * toolbar button opens a ledger dialog for the current row's subject and period, chosen by the
 * row's cash and bank flags.
 */
using System;
using Pub.WinForm;
using BELROREN.DataAccess;
using Pub;
using System.Data;
using System.Windows.Forms;
using Pub.PrinterEx.RdlcReport;
namespace BELROREN.WinUI.ZhangBu
{
    public partial class Frm余额表_列表 : DataForm
    {
        /// <summary>
        /// Created on the first query and reused afterwards, so each query shows the same dialog
        /// instance.
        /// </summary>
        private Frm余额表_查询条件 frm;
        /// <summary>
        /// Replaced by every accepted query; its first table is both the grid's data and the
        /// report's data source.
        /// </summary>
        private DataSet _ds余额表;//定义 信息集数据源
        /// <summary>
        /// Copies of the last accepted dialog criteria, written at the end of fn查询; bol包含未记账 is
        /// passed on to the ledger forms opened from a row.
        /// </summary>
        private String str开始科目;
        private String str结束科目;
        private String str开始科目编码;
        private String str结束科目编码;
        private DateTime date开始年月;
        private DateTime date结束年月;
        private Int32 _int开始级次;
        private Int32 _int结束级次;
        private Boolean bol末级;
        private Boolean bol包含未记账;
        /// <summary>
        /// Each ledger form is held only while shown modally, then disposed and set back to null.
        /// </summary>
        private Frm明细账_列表 frm明细账_列表;
        private Frm日记账_列表 frm日记账_列表;
        /// <summary>
        /// Picker shared with dst科目; each accepted query sets its start and end subject range.
        /// </summary>
        private CW.WinSys.Select科目 select科目;
        /// <summary>
        /// 初始化查询
        /// </summary>
        private void fn初始化查询()
        {
            using (daCW查询 da = new daCW查询())
            {
                // Every flag is false and every value zero or empty.
                _ds余额表 = da.fn余额表(false, 0, false, 0, false, 0, false, 0, false, "", false, "", false, 0, false, 0, false, 0, false, 0, false, false, false, false);
            }
            // The rows are removed so only the table's columns remain.
            _ds余额表.Tables[0].Rows.Clear();
        }
        /// <summary>
        /// 查询信息集
        /// </summary>
        private void fn查询(Boolean bln是否弹出查询窗口)
        {
            // While EventLock is set the query does nothing, which is why initialization clears it
            // before querying.
            if (this.EventLock)
            {
                return;
            }
            if (bln是否弹出查询窗口)
            {
                if (frm == null)
                {
                    frm = new Frm余额表_查询条件();
                }
                // Only DialogResult.Yes counts as accepting; any other result takes the else
                // branch and returns without touching the grid.
                if (frm.ShowDialog(this) == DialogResult.Yes)
                {
                    if (_ds余额表 == null)
                    {
                        _ds余额表 = new DataSet();
                    }
                    else
                    {
                        _ds余额表.Clear();
                    }
                    using (daCW查询 da = new daCW查询())
                    {
                        // Each criterion is a flag plus a value. The year and month flags are
                        // passed as true. Subject and level flags are true only when the dialog
                        // text is non-empty. Level text is prefixed with "0" so an empty entry
                        // parses: "" gives "0", which is 0, and "3" gives "03", which is 3. The
                        // end-of-level and unposted options are each passed twice.
                        _ds余额表 = da.fn余额表(true, frm.按开始年查询, true, frm.按结束年查询, true, frm.按开始月查询, true, frm.按结束月查询, frm.按开始科目查询 != string.Empty, frm.按开始科目编码查询,
                            frm.按结束科目查询 != string.Empty, frm.按结束科目编码查询, false, 0, false, 0, frm.按级次从 != string.Empty, int.Parse("0" + frm.按级次从),
                            frm.按级次到 != string.Empty, int.Parse("0" + frm.按级次到), frm.按是否末级, frm.按是否末级, frm.按是否保存未记账, frm.按是否保存未记账);
                    }
                    // Cleared before rebinding so a subject prefix from the previous result does
                    // not hide rows of the new one.
                    dataSource.Filter = "";
                    dataSource.DataSource = _ds余额表;
                    dataSource.DataMember = _ds余额表.Tables[0].TableName;
                    dte余额表.DataSource = dataSource;
                    // Reformats columns because the grid is now bound to a new DataSet.
                    dte余额表.ReSetColumnsFormat(true);
                    select科目.起始科目 = frm.按开始科目编码查询;
                    select科目.结束科目 = frm.按结束科目编码查询;
                    // Empties the selector so it matches the cleared filter.
                    dst科目.Text = string.Empty;
                }
                else
                {

                    // On cancel, a start subject left empty by the last accepted query resets the
                    // picker's start to "0". The end subject is handled the same way. The saved
                    // criteria stay unchanged because of the return.
                    if (str开始科目 == string.Empty)
                    {
                        select科目.起始科目 = "0";

                    }
                    if (str结束科目 == string.Empty)
                    {
                        select科目.结束科目 = "0";
                    }
                    return;
                }
                // Criteria of the accepted query, for the drill-down.
                date开始年月 = frm.开始年月;
                date结束年月 = frm.结束年月;
                str开始科目 = frm.按开始科目查询;
                str结束科目 = frm.按结束科目查询;
                str开始科目编码= frm.按开始科目编码查询;
                str结束科目编码= frm.按结束科目编码查询;
                _int开始级次= frm.开始级次;
                _int结束级次 = frm.结束级次;
                bol末级 = frm.按是否末级;
                bol包含未记账 = frm.按是否保存未记账;
            }
        }

        public Frm余额表_列表()
        {
            InitializeComponent();
        }

        private void Frm余额表_列表_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                _ds余额表 = new DataSet();
                // Resumes layout and reformats the grid columns before the first query.
                this.ResumeLayout(true);
                dte余额表.ReSetColumnsFormat(true); 
              
                if (select科目 == null)
                {
                    select科目 = new CW.WinSys.Select科目();
                    // The picker is created once, limited to subjects that are not disabled, and
                    // attached to the selector.
                    select科目.只查询未禁用科目 = true;
                }
                if (dst科目.DataSelectForm == null)
                {
                    dst科目.DataSelectForm = select科目;
                }

                this.WindowState = FormWindowState.Maximized;
                this.EventLock = false;
                fn查询(true);
            }
            catch (Exception ex)
            {
                // Any failure during setup is shown to the user with a caption rather than thrown.
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }
        }
        private void Frm余额表_列表_DataQuerying(object sender, EventArgs e)
        {
            try
            {
                fn查询(true);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "查询余额表", ex);
            }
        }
        private void Frm余额表_列表_PrintPreviewing(object sender, EventArgs e)
        {
            try
            {
                // The check counts the grid's rows, but the report receives the whole first table,
                // so rows hidden by the subject filter are still included.
                if (dte余额表.Rows.Count > 0)
                {
                    Report report = new Report();
                    // The data source name must match the dataset name defined inside rpt余额表.rdlc.
                    report.AppendDataSource("DataCW发生额余额_CW发生额余额", _ds余额表.Tables[0]);
                    report.ReportName = "余额表";
                    // The report file is looked up under Reports\CW beside the application's
                    // executable.
                    report.ReportPath = Application.StartupPath + "\\Reports\\CW\\rpt余额表.rdlc";
                    report.AppendParameter("Report企业名称", AppInfo.EnterpriseName);
                    report.AppendParameter("Report报表名称", "余额表");
                    report.AppendParameter("Report打印人", AppInfo.CurrentLoginName);
                    report.AppendParameter("Report打印日期", DateTime.Now.ToShortDateString());
                    report.Preview(this);
                }
                else
                {
                    Msg.Warning("没有数据，不能预览！");
                }

            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "预览余额表", ex);
            }
        }
        /// <summary>
        /// Builds the same report as the preview but sends it straight to Print.
        /// </summary>
        private void Frm余额表_列表_Printing(object sender, EventArgs e)
        {
            try
            {
                if (dte余额表.Rows.Count > 0)
                {
                    Report report = new Report();
                    report.AppendDataSource("DataCW发生额余额_CW发生额余额", _ds余额表.Tables[0]);
                    report.ReportName = "余额表";
                    report.ReportPath = Application.StartupPath + "\\Reports\\CW\\rpt余额表.rdlc";
                    report.AppendParameter("Report企业名称", AppInfo.EnterpriseName);
                    report.AppendParameter("Report报表名称", "余额表");
                    report.AppendParameter("Report打印人", AppInfo.CurrentLoginName);
                    report.AppendParameter("Report打印日期", DateTime.Now.ToShortDateString());
                    report.Print(this);
                }
                else
                {
                    Msg.Warning("没有数据，不能打印！");
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "打印余额表", ex);
            }
        }

        private void dte余额表_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (dte余额表.HasData)
                {
                    // Only clicks inside the cell area count. For example, with a row header 41
                    // pixels wide, a click at X = 43 is ignored and one at X = 44 opens the
                    // ledger.
                    if (e.X > dte余额表.RowHeadersWidth + 2 && e.Y > dte余额表.ColumnHeadersHeight + 2)
                        btn明细账_Click(sender, e);
                }
                else
                {
                    Pub.WinForm.Msg.Warning("没有数据，不能查看！");
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "鼠标双击", ex);
            }
        }

        private void dst科目_ValueTextChanged(object sender, EventArgs e)
        {
            try
            {
                // Clearing the selector removes the filter, so the grid shows the whole result.
                if (dst科目.Text == string.Empty)
                {
                    dataSource.Filter = "";
                }
                else
                {
                    // Matches codes by prefix. A ValueText of "1001" gives 科目编码 LIKE'1001%', which
                    // keeps 1001 and its child codes such as 100101.
                    dataSource.Filter = "科目编码 LIKE'" + dst科目.ValueText.ToString() + "%'";
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "改变科目", ex);
            }
        }

        private void btn明细账_Click(object sender, EventArgs e)
        {
            try
            {
                // RowCount reflects the filtered view, so an empty filter result also stops here.
                if (dte余额表.RowCount == 0)
                {
                    Pub.WinForm.Msg.Warning("没有数据，不能查看明细账！");
                    return;
                }
                // Rows whose 现金科目 and 银行科目 both convert to 0 open the detail ledger; any other row
                // opens the journal.
                if (Convert.ToInt32(dte余额表.CurrentRow.Cells["现金科目"].Value) == 0 && Convert.ToInt32(dte余额表.CurrentRow.Cells["银行科目"].Value) == 0)
                {
                    DateTime date=new DateTime();
                    // 年 and 期 are joined as year-period-1 and parsed, giving the first day of that
                    // row's period.
                    date = DateTime.Parse(dte余额表.CurrentRow.Cells["年"].Value.ToString()+"-"+ dte余额表.CurrentRow.Cells["期"].Value.ToString()+"-1");
                    frm明细账_列表 =new  Frm明细账_列表();
                    // Start and end are the same month, so the ledger covers one period, from the
                    // row's subject code onward, with an empty end code.
                    frm明细账_列表.设置开始年月  = frm明细账_列表.设置结束年月=date;
                    frm明细账_列表.设置开始科目编码=dte余额表.CurrentRow.Cells["科目编码"].Value.ToString();
                    frm明细账_列表.设置结束科目编码= string.Empty;
                    frm明细账_列表.设置是否包含未记账= bol包含未记账;
                    frm明细账_列表.设置窗体调用方式=true;
                    frm明细账_列表.WindowState = FormWindowState.Maximized;
                    // Shown modally over this form; once it closes it is disposed and the field
                    // cleared.
                    frm明细账_列表.ShowDialog(this);
                    frm明细账_列表.Dispose();
                    frm明细账_列表 = null;
                }
                else
                {
                    DateTime date = new DateTime();
                    date = DateTime.Parse(dte余额表.CurrentRow.Cells["年"].Value.ToString() + "-" + dte余额表.CurrentRow.Cells["期"].Value.ToString() + "-1");
                    // Same setup as the detail ledger, applied to the journal form for cash or
                    // bank subjects.
                    frm日记账_列表 = new Frm日记账_列表();
                    frm日记账_列表.设置开始年月 = frm日记账_列表.设置结束年月 = date;
                    frm日记账_列表.设置开始科目编码 = dte余额表.CurrentRow.Cells["科目编码"].Value.ToString();
                    frm日记账_列表.设置结束科目编码 = string.Empty;
                    frm日记账_列表.设置是否包含未记账 = bol包含未记账;
                    frm日记账_列表.设置窗体调用方式 = true;
                    frm日记账_列表.WindowState = FormWindowState.Maximized;
                    frm日记账_列表.ShowDialog(this);
                    frm日记账_列表.Dispose();
                    frm日记账_列表 = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "查看明细", ex);
            }
        }
    }
}
