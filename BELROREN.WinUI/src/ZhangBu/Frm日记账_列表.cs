/*
 * Shows a read-only journal ledger grid for a range of periods and accounts, one account at a
 * time. Opening the form raises InitializeDataForm, which sets defaults and calls fn查询. fn查询 loads
 * rows through daCW查询.fn日记账, either from a criteria dialog or from values a caller preset through
 * the write-only properties. The account selector then filters the bound source to one 科目编码.
 * Viewing or double-clicking opens the current row's voucher read-only, and print and preview pass
 * the whole first table to an RDLC report. The period and start-account fields are shared by the
 * query and the report code.
 */
namespace BELROREN.WinUI.ZhangBu
{
    using BELROREN.Common;
    using BELROREN.DataAccess;
    using Pub;
    using Pub.PrinterEx.RdlcReport;
    using Pub.WinForm;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Every action handler catches its own exceptions and reports them through ExceptionPolicy, so
    /// a failed query, view or print leaves the form open.
    /// </summary>
    public class Frm日记账_列表 : DataForm
    {
        private System.ComponentModel.IContainer components;
        private DataToolSctrip bar日记账;
        private Panel pan条件;
        private DataSelector dst科目;
        private Label label1;
        private DataTableEditor grid日记账;
        private DataSet _dataset;
        /// <summary>
        /// Created on the first dialog query and then reused, so the dialog keeps the user's
        /// previous criteria between queries.
        /// </summary>
        private Frm日记账_查询条件 frm;
        private DateTime _开始年月;
        private DateTime _结束年月;
        private string _开始科目;
        private string _结束科目;
        private string _开始科目编码;
        private string _结束科目编码;
        /// <summary>
        /// Passed twice to fn日记账 in both query paths, so one switch controls both of those
        /// arguments.
        /// </summary>
        private bool _bol是否包含未记账;
        /// <summary>
        /// True when a caller preset the period and account codes. Initialization then skips its
        /// defaults and queries without showing the dialog.
        /// </summary>
        private bool _bol窗体调用方式;
        /// <summary>
        /// Account picker behind dst科目, created once during initialization. fn查询 keeps its account
        /// range in step with each query.
        /// </summary>
        private CW.WinSys.Select科目 select科目;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the toolbar, the account filter panel and the read-only grid. It also wires the
        /// DataForm events (query, view, print, preview, initialize) to this class's handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            this.bar日记账 = new DataToolSctrip();
            this.pan条件 = new Panel();
            this.dst科目 = new DataSelector();
            this.label1 = new Label();
            this.grid日记账 = new DataTableEditor();
            ((System.ComponentModel.ISupportInitialize) this.dataSource).BeginInit();
            this.pan条件.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) this.grid日记账).BeginInit();
            base.SuspendLayout();
            this.bar日记账.CanRaise = false;
            this.bar日记账.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;tool记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;tool查看;tool打印预览;tool打印;tool导出;tool添加;tool修改;tool删除;tool取消;tool关闭";
            this.bar日记账.Location = new Point(0, 0);
            this.bar日记账.Name = "bar日记账";
            this.bar日记账.ShowAddNewButton = false;
            this.bar日记账.ShowAttachmentButton = false;
            this.bar日记账.ShowCancelEditButton = false;
            this.bar日记账.ShowCloseButton = true;
            this.bar日记账.ShowDeleteButton = false;
            this.bar日记账.ShowEditButton = false;
            this.bar日记账.ShowExportButton = false;
            this.bar日记账.ShowFindButton = false;
            this.bar日记账.ShowNavigatorButton = true;
            this.bar日记账.ShowPrintButton = true;
            this.bar日记账.ShowPrintPreviewButton = true;
            this.bar日记账.ShowQueryButton = true;
            this.bar日记账.ShowSaveButton = false;
            this.bar日记账.ShowViewButton = true;
            this.bar日记账.Size = new Size(0x24b, 0x19);
            this.bar日记账.TabIndex = 0;
            this.bar日记账.Text = "dataToolSctrip1";
            this.pan条件.Controls.Add(this.dst科目);
            this.pan条件.Controls.Add(this.label1);
            this.pan条件.Dock = DockStyle.Top;
            this.pan条件.Location = new Point(0, 0x19);
            this.pan条件.Name = "pan条件";
            this.pan条件.Size = new Size(0x24b, 0x24);
            this.pan条件.TabIndex = 10;
            this.dst科目.AllowEmpty = true;
            this.dst科目.DataRow = null;
            this.dst科目.DataSelectForm = null;
            this.dst科目.ImeMode = ImeMode.On;
            this.dst科目.Location = new Point(80, 8);
            this.dst科目.Name = "dst科目";
            this.dst科目.Size = new Size(0xc6, 0x15);
            this.dst科目.TabIndex = 2;
            this.dst科目.ValueText = "";
            this.dst科目.ValueTextChanged += new EventHandler(this.dst科目_ValueTextChanged);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0x21, 11);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x29, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "科目：";
            this.grid日记账.AllowMutiColumnSort = true;
            this.grid日记账.AllowUserToAddRows = false;
            this.grid日记账.AllowUserToDeleteRows = false;
            this.grid日记账.AllowUserToResizeRows = false;
            this.grid日记账.AutoSetColumnsFormat = false;
            this.grid日记账.BackgroundColor = Color.White;
            this.grid日记账.CanSettingFormat = true;
            style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style.BackColor = SystemColors.Control;
            style.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style.ForeColor = SystemColors.WindowText;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.grid日记账.ColumnHeadersDefaultCellStyle = style;
            this.grid日记账.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grid日记账.ColumnTitleHeight = 0x17;
            this.grid日记账.Dock = DockStyle.Fill;
            this.grid日记账.EnterToTab = true;
            this.grid日记账.EventLock = false;
            this.grid日记账.Location = new Point(0, 0x3d);
            this.grid日记账.Name = "grid日记账";
            this.grid日记账.PrintBeginDateString = "";
            this.grid日记账.PrintDepartmentName = "";
            this.grid日记账.PrintEndDateString = "";
            this.grid日记账.ReadOnly = true;
            this.grid日记账.ReadOnlyColumnColor = Color.Moccasin;
            this.grid日记账.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grid日记账.RowTemplate.Height = 0x17;
            this.grid日记账.SafeReadOnly = true;
            this.grid日记账.Size = new Size(0x24b, 0x174);
            this.grid日记账.TabIndex = 11;
            this.grid日记账.TitleHeads = new string[0];
            this.grid日记账.WarningDeleteRows = true;
            this.grid日记账.MouseDoubleClick += new MouseEventHandler(this.grid日记账_MouseDoubleClick);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x24b, 0x1b1);
            base.Controls.Add(this.grid日记账);
            base.Controls.Add(this.pan条件);
            base.Controls.Add(this.bar日记账);
            base.DataToolStrip = this.bar日记账;
            this.MinimumSize = new Size(0, 0);
            base.Name = "Frm日记账_列表";
            this.Text = "日记账";
            base.PrintPreviewing += new EventHandler(this.Frm日记账_列表_PrintPreviewing);
            base.Printing += new EventHandler(this.Frm日记账_列表_Printing);
            base.DataQuerying += new EventHandler(this.Frm日记账_列表_DataQuerying);
            base.InitializeDataForm += new EventHandler(this.Frm日记账_列表_InitializeDataForm);
            base.DataViewing += new EventHandler(this.Frm日记账_列表_DataViewing);
            ((System.ComponentModel.ISupportInitialize) this.dataSource).EndInit();
            this.pan条件.ResumeLayout(false);
            this.pan条件.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) this.grid日记账).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Does nothing while the form's EventLock is set, which is why initialization clears the
        /// lock before calling this.
        /// </summary>
        private void fn查询(bool bol是否弹出查询窗体)
        {
            if (!base.EventLock)
            {
                if (bol是否弹出查询窗体)
                {
                    if (this.frm == null)
                    {
                        this.frm = new Frm日记账_查询条件();
                    }
                    // Only a Yes result runs a query; any other result keeps the current data and
                    // only adjusts the picker range.
                    if (this.frm.ShowDialog(this) == DialogResult.Yes)
                    {
                        if (this._dataset == null)
                        {
                            this._dataset = new DataSet();
                        }
                        else
                        {
                            // The cleared set is replaced on the next step by the one fn日记账
                            // returns, so old rows are dropped either way.
                            this._dataset.Clear();
                        }
                        using (daCW查询 dacw = new daCW查询())
                        {
                            // Each account bound is applied only when its name is non-empty, while
                            // the year and month bounds are always applied.
                            this._dataset = dacw.fn日记账(true, this.frm.开始年, true, this.frm.结束年, true, this.frm.开始月, true, this.frm.结束月, this.frm.开始科目 != string.Empty, this.frm.开始科目编码, this.frm.结束科目 != string.Empty, this.frm.结束科目编码, this.frm.是否包含未记账, this.frm.是否包含未记账);
                        }
                        // The queried period and start account, for the report.
                        this._开始年月 = this.frm.设置开始年月;
                        this._结束年月 = this.frm.设置结束年月;
                        this._开始科目 = this.frm.开始科目;
                        // Columns are generated from the table only on the first bind. Later
                        // queries reuse the existing columns and their format.
                        if (this.grid日记账.ColumnCount == 0)
                        {
                            this.grid日记账.AutoGenerateColumns = true;
                        }
                        else
                        {
                            this.grid日记账.AutoGenerateColumns = false;
                        }
                        // Resetting the filter before rebinding keeps a filter for the previous
                        // account from applying to the new table.
                        this.dataSource.Filter = "";
                        this.dataSource.DataSource = this._dataset;
                        this.dataSource.DataMember = this._dataset.Tables[0].TableName;
                        this.grid日记账.DataSource = this.dataSource;
                        this.grid日记账.ReSetColumnsFormat(true);
                        this.select科目.起始科目 = this.frm.开始科目编码;
                        this.select科目.结束科目 = this.frm.结束科目编码;
                        // On an empty result the selector keeps its previous account and the
                        // filter stays empty. Otherwise the grid is narrowed to the first row's
                        // account, and the selector is set to that account's name and code.
                        if (this._dataset.Tables[0].Rows.Count > 0)
                        {
                            this.dataSource.Filter = "科目编码='" + this._dataset.Tables[0].Rows[0]["科目编码"].ToString() + "'";
                            this.dst科目.Text = this._dataset.Tables[0].Rows[0]["科目名称"].ToString();
                            this.dst科目.ValueText = this._dataset.Tables[0].Rows[0]["科目编码"].ToString();
                        }
                    }
                    else
                    {
                        // After a cancel, an empty account name sets the matching picker bound to
                        // "0".
                        if (this._开始科目 == string.Empty)
                        {
                            this.select科目.起始科目 = "0";
                        }
                        if (this._结束科目 == string.Empty)
                        {
                            this.select科目.结束科目 = "0";
                        }
                    }
                }
                else
                {
                    // Preset path: uses the fields filled through the setters, and both
                    // account-code bounds are always applied.
                    if (this._dataset == null)
                    {
                        this._dataset = new DataSet();
                    }
                    else
                    {
                        this._dataset.Clear();
                    }
                    using (daCW查询 dacw2 = new daCW查询())
                    {
                        this._dataset = dacw2.fn日记账(true, this._开始年月.Year, true, this._结束年月.Year, true, this._开始年月.Month, true, this._结束年月.Month, true, this._开始科目编码, true, this._结束科目编码, this._bol是否包含未记账, this._bol是否包含未记账);
                    }
                    // Same binding steps as the dialog branch, except the picker range comes from
                    // the preset codes.
                    if (this.grid日记账.ColumnCount == 0)
                    {
                        this.grid日记账.AutoGenerateColumns = true;
                    }
                    else
                    {
                        this.grid日记账.AutoGenerateColumns = false;
                    }
                    this.dataSource.Filter = "";
                    this.dataSource.DataSource = this._dataset;
                    this.dataSource.DataMember = this._dataset.Tables[0].TableName;
                    this.grid日记账.DataSource = this.dataSource;
                    this.grid日记账.ReSetColumnsFormat(true);
                    this.select科目.起始科目 = this._开始科目编码;
                    this.select科目.结束科目 = this._结束科目编码;
                    if (this._dataset.Tables[0].Rows.Count > 0)
                    {
                        this.dataSource.Filter = "科目编码='" + this._dataset.Tables[0].Rows[0]["科目编码"].ToString() + "'";
                        this.dst科目.Text = this._dataset.Tables[0].Rows[0]["科目名称"].ToString();
                        this.dst科目.ValueText = this._dataset.Tables[0].Rows[0]["科目编码"].ToString();
                    }
                }
            }
        }

        public Frm日记账_列表()
        {
            this.InitializeComponent();
        }

        private void Frm日记账_列表_DataQuerying(object sender, EventArgs e)
        {
            try
            {
                this.fn查询(true);
            }
            catch (Exception exception)
            {
                ExceptionPolicy.ShowMessage(this, "查询日记账", exception);
            }
        }

        private void Frm日记账_列表_DataViewing(object sender, EventArgs e)
        {
            try
            {
                // Both an empty grid and a missing current row give the same warning. The voucher
                // is taken from the binding source's current row, not from the mouse position.
                if (this.grid日记账.Rows.Count <= 0)
                {
                    Msg.Warning("没有数据，不能查看！");
                }
                else
                {
                    DataRowView current = (DataRowView) this.dataSource.Current;
                    if (current == null)
                    {
                        Msg.Warning("没有数据，不能查看！");
                    }
                    else if (current["凭证ID"].ToString() == "")
                    {
                        Msg.Warning("请先选择凭证！");
                    }
                    else
                    {
                        // Loads the one voucher by ID into a new typed set. It is shown modally in
                        // view mode and then cleared and disposed once the dialog closes.
                        DataCW凭证 istrCW凭证 = new DataCW凭证();
                        using (daCW凭证 dacw = new daCW凭证())
                        {
                            dacw.fn查询CW凭证(istrCW凭证, true, Convert.ToInt32(current["凭证ID"].ToString()));
                        }
                        using (BELROREN.WinUI.PingZheng.Frm填制凭证 frm_1 = new PingZheng.Frm填制凭证(enm凭证窗体状态.见凭证))
                        {
                            frm_1.DataSource.DataSource = istrCW凭证;
                            frm_1.DataSource.DataMember = istrCW凭证.CW凭证.TableName.ToString();
                            frm_1.DataMode = DataMode.View;
                            frm_1.ShowDialog(this);
                        }
                        if (istrCW凭证 != null)
                        {
                            if (istrCW凭证.CW凭证.Rows.Count > 0)
                            {
                                istrCW凭证.Clear();
                            }
                            istrCW凭证.Dispose();
                            istrCW凭证 = null;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionPolicy.ShowMessage(this, "查看数据", exception);
            }
        }

        private void Frm日记账_列表_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                // On a normal open the period defaults to the current year and accounting period.
                // For example, year Y and period 7 build "Y-7-1" and parse to the first day of
                // month 7. A caller that set 设置窗体调用方式 must do so before this event fires, or its
                // preset period is kept but its query dialog is skipped.
                if (!this._bol窗体调用方式)
                {
                    string str = ErpPub.Sys.Para.fn获取当前年().ToString();
                    string s期 = ErpPub.Sys.Para.fn获取当前期().ToString();
                    this._开始年月 = DateTime.Parse(str + "-" + s期 + "-1");
                    this._结束年月 = DateTime.Parse(str + "-" + s期 + "-1");
                    this._dataset = new DataSet();
                    base.ResumeLayout(true);
                    this.grid日记账.ReSetColumnsFormat(true);
                    base.WindowState = FormWindowState.Maximized;
                    this._开始科目 = string.Empty;
                    this._结束科目 = string.Empty;
                    this._bol是否包含未记账 = false;
                }
                // The picker is created only once, restricted to accounts that are not disabled,
                // and attached to the selector only if the selector has none yet.
                if (this.select科目 == null)
                {
                    this.select科目 = new CW.WinSys.Select科目();
                    this.select科目.只查询未禁用科目 = true;
                }
                if (this.dst科目.DataSelectForm == null)
                {
                    this.dst科目.DataSelectForm = this.select科目;
                }
                base.EventLock = false;
                // A normal open shows the criteria dialog. A caller-driven open queries straight
                // from the preset fields.
                this.fn查询(!this._bol窗体调用方式);
            }
            catch (Exception exception)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", exception);
            }
        }

        private void Frm日记账_列表_Printing(object sender, EventArgs e)
        {
            try
            {
                // The report receives all rows of the first table, including accounts hidden by
                // the grid's account filter.
                if (this._dataset.Tables.Count > 0 && this._dataset.Tables[0].Rows.Count > 0)
                {
                    Report report = new Report();
                    report.AppendDataSource("DataCW日记账_CW日记账", this._dataset.Tables[0]);
                    report.ReportName = "日记账";
                    report.ReportPath = Application.StartupPath + @"\Reports\CW\rpt日记账.rdlc";
                    report.AppendParameter("Report年份", this._开始年月.Year.ToString());
                    report.AppendParameter("Report企业名称", AppInfo.EnterpriseName);
                    report.AppendParameter("Report制表", AppInfo.CurrentLoginName.ToString());
                    // Months are not zero-padded. A start of year Y month 3 and an end of year Y
                    // month 5 give "Y.3-Y.5".
                    report.AppendParameter("Report查询月份", this._开始年月.Year.ToString() + "." + this._开始年月.Month.ToString() + "-" + this._结束年月.Year.ToString() + "." + this._结束年月.Month.ToString());
                    report.AppendParameter("Report查询科目", this._开始科目);
                    report.AppendParameter("Report打印日期", DateTime.Now.ToShortDateString());
                    report.AppendParameter("Report报表名称", "现金日记账");
                    report.Print(this);
                }
                else
                {
                    Msg.Warning("没有数据，不能打印！");
                }
            }
            catch (Exception exception)
            {
                ExceptionPolicy.ShowMessage(this, "日记账打印", exception);
            }
        }

        private void Frm日记账_列表_PrintPreviewing(object sender, EventArgs e)
        {
            try
            {
                // Builds the same report with the same parameters as printing; only the final call
                // differs, Preview instead of Print.
                if (this._dataset.Tables.Count > 0 && this._dataset.Tables[0].Rows.Count > 0)
                {
                    Report report = new Report();
                    report.AppendDataSource("DataCW日记账_CW日记账", this._dataset.Tables[0]);
                    report.ReportName = "日记账";
                    report.ReportPath = Application.StartupPath + @"\Reports\CW\rpt日记账.rdlc";
                    report.AppendParameter("Report年份", this._开始年月.Year.ToString());
                    report.AppendParameter("Report企业名称", AppInfo.EnterpriseName);
                    report.AppendParameter("Report制表", AppInfo.CurrentLoginName.ToString());
                    report.AppendParameter("Report查询月份", this._开始年月.Year.ToString() + "." + this._开始年月.Month.ToString() + "-" + this._结束年月.Year.ToString() + "." + this._结束年月.Month.ToString());
                    report.AppendParameter("Report查询科目", this._开始科目);
                    report.AppendParameter("Report打印日期", DateTime.Now.ToShortDateString());
                    report.AppendParameter("Report报表名称", "现金日记账");
                    report.Preview(this);
                }
                else
                {
                    Msg.Warning("没有数据，不能预览！");
                }
            }
            catch (Exception exception)
            {
                ExceptionPolicy.ShowMessage(this, "日记账预览", exception);
            }
        }

        private void dst科目_ValueTextChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty selector text sets the filter "1=0", which no row matches, so the grid
                // shows nothing. Otherwise the filter uses the selected code (ValueText), not the
                // displayed name.
                if (this.dst科目.Text == string.Empty)
                {
                    this.dataSource.Filter = "1=0";
                }
                else
                {
                    this.dataSource.Filter = "科目编码='" + this.dst科目.ValueText.ToString() + "'";
                }
            }
            catch (Exception exception)
            {
                ExceptionPolicy.ShowMessage(this, "改变科目", exception);
            }
        }

        private void grid日记账_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (this.grid日记账.HasData)
                {
                    // Opens the voucher only when the click lies past the row header width plus 2
                    // pixels and below the column header height plus 2 pixels, so double-clicks on
                    // headers are ignored.
                    if ((e.X > (this.grid日记账.RowHeadersWidth + 2)) && (e.Y > (this.grid日记账.ColumnHeadersHeight + 2)))
                    {
                        this.Frm日记账_列表_DataViewing(this.grid日记账, e);
                    }
                }
                else
                {
                    Msg.Warning("没有数据，不能查看！");
                }
            }
            catch (Exception exception)
            {
                ExceptionPolicy.ShowMessage(this, "鼠标双击", exception);
            }
        }

        /// <summary>
        /// The write-only setters below prefill the preset query path. They take effect only
        /// together with 设置窗体调用方式 set to true; a normal open overwrites both periods during
        /// initialization.
        /// </summary>
        public DateTime 设置开始年月
        {
            set
            {
                this._开始年月 = value;
            }
        }

        public DateTime 设置结束年月
        {
            set
            {
                this._结束年月 = value;
            }
        }

        public string 设置开始科目编码
        {
            set
            {
                this._开始科目编码 = value;
            }
        }

        public string 设置结束科目编码
        {
            set
            {
                this._结束科目编码 = value;
            }
        }

        public bool 设置是否包含未记账
        {
            set
            {
                this._bol是否包含未记账 = value;
            }
        }

        /// <summary>
        /// Must be set before the form is shown, because InitializeDataForm reads it to choose
        /// between the dialog and the preset query.
        /// </summary>
        public bool 设置窗体调用方式
        {
            set
            {
                this._bol窗体调用方式 = value;
            }
        }
    }
}
