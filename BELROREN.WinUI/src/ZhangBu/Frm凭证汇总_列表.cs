/*
 * Lists an account-level summary of vouchers for a chosen year, month and set of filters, adds a
 * grand-total row, and prints or previews the list as an RDLC report. Initialization sets the
 * default period from Para and summary level 1, then opens the condition dialog at once; the
 * toolbar's query button reopens it. Each confirmed query replaces _ds凭证汇总, appends a 合计 row and
 * rebinds the grid. It also stores the conditions in fields that the print and preview handlers
 * read. The dialog is created once and reused, so it keeps the user's last entries between
 * queries.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using BELROREN.DataAccess;
using ErpPub.Sys;
using Pub.PrinterEx.RdlcReport;

namespace BELROREN.WinUI.ZhangBu
{
    /// <summary>
    /// 凭证汇总_列表
    /// </summary>
    public class Frm凭证汇总_列表 : DataForm
    {
        #region 私有变量

        private IContainer components;
        private DataToolSctrip bar凭证汇总;
        private DataTableEditor grid凭证汇总;
        private Frm凭证汇总_查询条件 frm;

        private DataSet _ds凭证汇总;
        /// <summary>
        /// Holds the year and month of the last query, always on day 1; only Year and Month are
        /// read, to build the report's period parameter.
        /// </summary>
        private DateTime _年月;

        private string _开始编号;
        private string _结束编号;
        private string _凭证类别;
        private string _凭证类别编码;
        private string _汇总级别;
        private string _序号;

        #endregion

        #region Dispose

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 窗体设计器生成的代码
        
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.bar凭证汇总 = new Pub.WinForm.DataToolSctrip();
            this.grid凭证汇总 = new Pub.WinForm.DataTableEditor();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid凭证汇总)).BeginInit();
            this.SuspendLayout();
            // 
            // bar凭证汇总
            // 
            this.bar凭证汇总.CanRaise = false;
            this.bar凭证汇总.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;to" +
                "ol记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;tool打印预览;tool打印;tool导出;tool添加;" +
                "tool修改;tool删除;tool查看;tool取消;tool关闭";
            this.bar凭证汇总.Location = new System.Drawing.Point(0, 0);
            this.bar凭证汇总.Name = "bar凭证汇总";
            this.bar凭证汇总.ShowAddNewButton = false;
            this.bar凭证汇总.ShowAttachmentButton = false;
            this.bar凭证汇总.ShowCancelEditButton = false;
            this.bar凭证汇总.ShowCloseButton = true;
            this.bar凭证汇总.ShowDeleteButton = false;
            this.bar凭证汇总.ShowEditButton = false;
            this.bar凭证汇总.ShowExportButton = false;
            this.bar凭证汇总.ShowFindButton = false;
            this.bar凭证汇总.ShowNavigatorButton = true;
            this.bar凭证汇总.ShowPrintButton = true;
            this.bar凭证汇总.ShowPrintPreviewButton = true;
            this.bar凭证汇总.ShowQueryButton = true;
            this.bar凭证汇总.ShowSaveButton = false;
            this.bar凭证汇总.ShowViewButton = false;
            this.bar凭证汇总.Size = new System.Drawing.Size(596, 25);
            this.bar凭证汇总.TabIndex = 1;
            this.bar凭证汇总.Text = "dataToolSctrip1";
            // 
            // grid凭证汇总
            // 
            this.grid凭证汇总.AllowMutiColumnSort = true;
            this.grid凭证汇总.AllowUserToAddRows = false;
            this.grid凭证汇总.AllowUserToDeleteRows = false;
            this.grid凭证汇总.AllowUserToResizeRows = false;
            this.grid凭证汇总.AutoSetColumnsFormat = true;
            this.grid凭证汇总.BackgroundColor = System.Drawing.Color.White;
            this.grid凭证汇总.CanSettingFormat = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid凭证汇总.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid凭证汇总.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grid凭证汇总.ColumnTitleHeight = 23;
            this.grid凭证汇总.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid凭证汇总.EnterToTab = true;
            this.grid凭证汇总.EventLock = false;
            this.grid凭证汇总.Location = new System.Drawing.Point(0, 25);
            this.grid凭证汇总.Name = "grid凭证汇总";
            this.grid凭证汇总.PrintBeginDateString = "";
            this.grid凭证汇总.PrintDepartmentName = "";
            this.grid凭证汇总.PrintEndDateString = "";
            this.grid凭证汇总.ReadOnly = true;
            this.grid凭证汇总.ReadOnlyColumnColor = System.Drawing.Color.Moccasin;
            this.grid凭证汇总.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grid凭证汇总.RowTemplate.Height = 23;
            this.grid凭证汇总.SafeReadOnly = true;
            this.grid凭证汇总.Size = new System.Drawing.Size(596, 397);
            this.grid凭证汇总.TabIndex = 2;
            this.grid凭证汇总.TitleHeads = new string[0];
            this.grid凭证汇总.WarningDeleteRows = true;
            // 
            // Frm凭证汇总_列表
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 422);
            this.Controls.Add(this.grid凭证汇总);
            this.Controls.Add(this.bar凭证汇总);
            this.DataToolStrip = this.bar凭证汇总;
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "Frm凭证汇总_列表";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
            this.Text = "科目汇总";
            this.TopMost = true;
            this.PrintPreviewing += new System.EventHandler(this.Frm凭证汇总_列表_PrintPreviewing);
            this.Printing += new System.EventHandler(this.Frm凭证汇总_列表_Printing);
            this.DataQuerying += new System.EventHandler(this.Frm凭证汇总_列表_DataQuerying);
            this.InitializeDataForm += new System.EventHandler(this.Frm凭证汇总_列表_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid凭证汇总)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public Frm凭证汇总_列表()
        {
            InitializeComponent();
        }

        #endregion
        #region 初始化窗体

        /// <summary>
        /// 初始化窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm凭证汇总_列表_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                string year = Para.fn获取当前年().ToString(); //格式化Int类型为String类型。 
                string period = Para.fn获取当前期().ToString(); //格式化Int类型为String类型。 
                // Builds the first day of the current period; for example, period 7 gives "Y-7-1".
                // DateTime.Parse throws if Para returns a period outside 1–12, and the catch
                // reports it.
                _年月 = DateTime.Parse(year + "-" + period + "-1");

                _ds凭证汇总 = new DataSet();

                this.ResumeLayout(true);
                grid凭证汇总.ReSetColumnsFormat(true);//自动调整大小
                this.WindowState = FormWindowState.Maximized;//窗体弹出后最大化
                // This is the default summary level handed to the dialog when it is first created.
                _汇总级别 = "1";

                // EventLock must be false here, or fn查询 returns at once without showing the
                // dialog.
                this.EventLock = false;
                fn查询(true);
            }
            catch (System.Exception exc)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", exc);
            }
        }

        #endregion
        #region 查询方法
        /// <summary>
        /// 查询方法
        /// </summary>
        /// <param name="bol是否弹出查询窗体"></param>
        private void fn查询(bool bol是否弹出查询窗体)
        {
            // While EventLock is set, the method returns with no dialog and no change to the data.
            if (this.EventLock) return;
            if (bol是否弹出查询窗体==true)
            {
                //查询窗体
                if (frm == null)
                {
                    frm = new Frm凭证汇总_查询条件();
                    frm.按汇总级别查询 = _汇总级别;
                    frm.按序号查询 = _序号;
                    frm.按开始编号查询 = _开始编号;
                    frm.按结束编号查询 = _结束编号;
                    frm.设置年月 = _年月;
                }
                // Only Yes runs the query; cancelling leaves the current grid and the stored
                // conditions unchanged.
                if (frm.ShowDialog(this) == DialogResult.Yes)
                {
                    if (_ds凭证汇总 == null)
                    {
                        _ds凭证汇总 = new DataSet();
                    }
                    else
                    {
                        _ds凭证汇总.Clear();
                    }

                    using (BELROREN.DataAccess.daCW查询 dao = new BELROREN.DataAccess.daCW查询())
                    {
                        // Each empty-string filter is passed with a false flag so the data layer
                        // can ignore it, while the year and month flags are always true. Summary
                        // level and sequence number are parsed to int, with 0 for empty; for
                        // example, level "" gives false and 0, and level "2" gives true and 2. A
                        // non-numeric level or sequence makes int.Parse throw out of fn查询 to the
                        // caller's catch.
                        _ds凭证汇总 = dao.fn凭证汇总(true, frm.按年查询, true, frm.按月查询, frm.按凭证类别查询 == string.Empty ? false : true, frm.按凭证类别编码查询, frm.按汇总级别查询 == string.Empty ? false : true,frm.按汇总级别查询 == string.Empty ?0:int.Parse(frm.按汇总级别查询), frm.按开始编号查询 == string.Empty ? false : true, frm.按开始编号查询, frm.按结束编号查询 == string.Empty ? false : true, frm.按结束编号查询, frm.按序号查询 == string.Empty ? 0 : int.Parse(frm.按序号查询));
                    }
                    // The conditions of this query, for the report.
                    _年月 = new DateTime(frm.按年查询, frm.按月查询, 1);
                    _凭证类别 = frm.按凭证类别查询;
                    _开始编号 = frm.按开始编号查询;
                    _结束编号 = frm.按结束编号查询;
                    _序号 = frm.按序号查询;

                    //* 开始Decimal类型判空 *//
                    Decimal sum_借方金额 = new Decimal(0);
                    // Compute over an empty table returns DBNull, so each sum is taken only when
                    // rows exist and otherwise stays 0.
                    if (_ds凭证汇总.Tables[0].Rows.Count > 0)
                    {
                        sum_借方金额 = ConvertEx.ToDecimal(_ds凭证汇总.Tables[0].Compute("Sum(借方金额)", ""));
                    }
                    Decimal sum_贷方金额 = new Decimal(0);
                    if (_ds凭证汇总.Tables[0].Rows.Count > 0)
                    {
                        sum_贷方金额 = ConvertEx.ToDecimal(_ds凭证汇总.Tables[0].Compute("Sum(贷方金额)", ""));
                    }

                    //* 结束Decimal类型判空 *//

                    DataRow dr = _ds凭证汇总.Tables[0].NewRow();
                    // The totals row is added to the same table, so the grid, the row-count checks
                    // and the report data all include it. After any confirmed query the table has
                    // at least this row.
                    dr["科目名称"] = "合计";
                    dr["借方金额"] = sum_借方金额;
                    dr["贷方金额"] = sum_贷方金额;

                    _ds凭证汇总.Tables[0].Rows.Add(dr);

                    // Clearing the filter stops an earlier filter from hiding rows of the new
                    // result.
                    dataSource.Filter = "";
                    dataSource.DataSource = _ds凭证汇总;
                    // Binding by table name shows the first table, which is the one the totals row
                    // was added to.
                    dataSource.DataMember = _ds凭证汇总.Tables[0].TableName;
                    grid凭证汇总.DataSource = dataSource;
                }
            }
        }

        #endregion

        #region 预览
        /// <summary>
        /// 预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm凭证汇总_列表_PrintPreviewing(object sender, EventArgs e)
        {
            try
            {
                // Rows.Count is 0 before any confirmed query because the grid has no data source
                // yet. After a query it counts the totals row, so an empty result still previews a
                // report holding only 合计.
                if (this.grid凭证汇总.Rows.Count > 0)
                {
                    Report rep = new Report();
                    // This data source name must match the dataset name that the report file
                    // expects.
                    rep.AppendDataSource("ID_DataCW科目汇总_DataCW科目汇总", _ds凭证汇总.Tables[0]);
                    rep.ReportName = "科目汇总";
                    rep.ReportPath = Application.StartupPath + @"\Reports\CW\rpt科目汇总表.rdlc";
                    // _年月 is the year and month of the last query; month 7 of year Y prints as "Y年7期".
                    rep.AppendParameter("Report年期", _年月.Year.ToString() + "年" + _年月.Month.ToString() + "期");
                    rep.AppendParameter("Report企业名称", AppInfo.EnterpriseName);
                    // The print date is taken when the preview runs, not when the query ran.
                    rep.AppendParameter("Report打印日期", DateTime.Now.ToLongDateString());
                    rep.AppendParameter("Report报表名称", "科目汇总表");
                    rep.AppendParameter("Report制表", AppInfo.CurrentLoginName.ToString());
                    // These four parameters come from the last query, not from the dialog's current
                    // values.
                    rep.AppendParameter("Report开始号", _开始编号);
                    rep.AppendParameter("Report结束号", _结束编号);
                    rep.AppendParameter("Report序号", _序号);
                    rep.AppendParameter("Report凭证类别", _凭证类别);
                    rep.Preview(this);
                }
                else
                {
                    Msg.Warning("没有数据，不能预览！");
                }
            }
            catch (System.Exception exc)
            {
                ExceptionPolicy.ShowMessage(this, "预览凭证汇总", exc);
            }
        }

        #endregion
        #region 打印
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm凭证汇总_列表_Printing(object sender, EventArgs e)
        {
            try
            {
                // Uses the same parameter set as the preview handler; the two differ only in
                // calling Print instead of Preview, so a change to one belongs in both.
                if (this.grid凭证汇总.Rows.Count > 0)
                {
                    Report rep = new Report();
                    rep.AppendDataSource("ID_DataCW科目汇总_DataCW科目汇总", _ds凭证汇总.Tables[0]);
                    rep.ReportName = "科目汇总";
                    rep.ReportPath = Application.StartupPath + @"\Reports\CW\rpt科目汇总表.rdlc";
                    rep.AppendParameter("Report年期", _年月.Year.ToString() + "年" + _年月.Month.ToString() + "期");
                    rep.AppendParameter("Report企业名称", AppInfo.EnterpriseName);
                    rep.AppendParameter("Report打印日期", DateTime.Now.ToLongDateString());
                    rep.AppendParameter("Report报表名称", "科目汇总表");
                    rep.AppendParameter("Report制表", AppInfo.CurrentLoginName.ToString());
                    rep.AppendParameter("Report开始号", _开始编号);
                    rep.AppendParameter("Report结束号", _结束编号);
                    rep.AppendParameter("Report序号", _序号);
                    rep.AppendParameter("Report凭证类别", _凭证类别);
                    rep.Print(this);
                }
                else
                {
                    Msg.Warning("没有数据，不能打印！");
                }
            }
            catch (System.Exception exc)
            {
                ExceptionPolicy.ShowMessage(this, "打印凭证汇总", exc);
            }
        }

       #endregion
        #region 窗体时间响应

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm凭证汇总_列表_DataQuerying(object sender, EventArgs e)
        {
            try
            {
                // Always shows the dialog; exceptions from the query, such as a failed parse or a
                // data access error, are reported here.
                fn查询(true);
            }
            catch (System.Exception exc)
            {
                ExceptionPolicy.ShowMessage(this, "查询凭证汇总", exc);
            }
        }

        #endregion
    }
}
