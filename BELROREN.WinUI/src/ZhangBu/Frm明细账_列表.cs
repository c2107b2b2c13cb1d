/*
 * Lists detail-ledger rows for a period range and an account range, and lets the user filter,
 * print, preview and open the voucher behind a row. Query conditions come from a Frm日记账_查询条件
 * dialog that is created once and kept. After a confirmed query, its values are copied into the
 * private fields. daCW查询.fn明细账 fills _dataset, whose first table is bound through dataSource to
 * the grid. A caller can instead preset the fields through the write-only properties and set
 * 设置窗体调用方式. Initialization then queries directly from those fields without showing the dialog. The
 * account selector only filters rows already loaded. Printing, preview and viewing all read
 * _dataset.Tables[0].
 */
using System;
using System.Data;
using Pub;
using Pub.WinForm;
using BELROREN.DataAccess;
using ErpPub.Sys;
using BELROREN.Common;
using BELROREN.WinUI.PingZheng;
using Pub.PrinterEx.RdlcReport;
using CW.WinSys;

namespace BELROREN.WinUI.ZhangBu
{
    public class Frm明细账_列表 : DataForm
    {
        /// <summary>
        /// Holds the last query result. Each query replaces it with the DataSet returned by fn明细账,
        /// and only its first table is bound, printed or checked for rows.
        /// </summary>
        DataSet _dataset;
        /// <summary>
        /// Kept across queries, so later openings show the dialog's own last state. The defaults
        /// block in fn查询 runs only when the dialog is first created.
        /// </summary>
        Frm日记账_查询条件 frm;
        /// <summary>
        /// Period bounds are always stored as the first day of a month. DateTime.MinValue means no
        /// period has been chosen yet.
        /// </summary>
        DateTime _开始年月, _结束年月;
        string _开始科目, _结束科目, _开始科目编码, _结束科目编码;
        /// <summary>
        /// _bol窗体调用方式 true means the caller has already supplied the conditions. Initialization
        /// then skips the defaults and the dialog and queries at once.
        /// </summary>
        bool _bol是否包含未记账, _bol窗体调用方式;

        /// <summary>
        /// Created on first initialization and handed to dst科目. Its account range is reset after
        /// each confirmed query to the codes just queried.
        /// </summary>
        Select科目 select科目;

        private System.ComponentModel.IContainer components = null;
        private Pub.WinForm.DataToolSctrip bar明细账;
        private System.Windows.Forms.Panel pan条件;
        private Pub.WinForm.DataSelector dst科目;
        private System.Windows.Forms.Label label1;
        private Pub.WinForm.DataTableEditor grid明细账;

        #region fn查询
        /// <summary>
        /// Runs only when EventLock is false. With the dialog, a query happens only when the dialog
        /// returns DialogResult.Yes. Without it, the stored fields are used as they stand.
        /// Exceptions close the progress window and reach the calling handler.
        /// </summary>
        void fn查询(bool bol是否弹出查询窗体)
        {
            try
            {
                #region 如果EventLock=true，则此方法不执行
                //如果EventLock=true，则此方法不执行
                if (EventLock == true) return;
                #endregion
                if (bol是否弹出查询窗体)
                {
                    if (frm == null)
                    {
                        frm = new Frm日记账_查询条件();
                        if (_开始年月 != DateTime.MinValue) //为了避免再次打开时还是上一次的查询条件，增加此处的判断语句
                        {
                            frm.设置开始年月 = _开始年月;
                        }
                        else
                        {
                            // The current year and period become the first day of that month. For
                            // example, period 3 gives the 1st of March. A period outside 1–12
                            // makes the DateTime constructor throw.
                            int intYear = ErpPub.Sys.Para.fn获取当前年();
                            int intMonth = ErpPub.Sys.Para.fn获取当前期();
                            DateTime day;
                            day = new DateTime(intYear, intMonth, 1);
                            frm.设置开始年月 = day;
                        }
                        if (_结束年月 != DateTime.MinValue) //为了避免再次打开时还是上一次的查询条件，增加此处的判断语句
                        {
                            frm.设置结束年月 = _结束年月;
                        }
                        else
                        {
                            int intYear = ErpPub.Sys.Para.fn获取当前年();
                            int intMonth = ErpPub.Sys.Para.fn获取当前期();
                            frm.设置结束年月 = new DateTime(intYear, intMonth, 1);
                        }
                        frm.开始科目 = _开始科目;
                        frm.结束科目 = _结束科目;
                        frm.是否包含未记账 = _bol是否包含未记账;
                    }
                    // Only DialogResult.Yes counts as confirmation; every other result takes the
                    // else branch and leaves the grid unchanged.
                    if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.Yes)
                    {
                        Progress.ShowPorgress(false, "正在查询数据，请稍候...");
                        if (_dataset == null)
                        {
                            _dataset = new DataSet();
                        }
                        else
                            _dataset.Clear();

                        using (daCW查询 dal = new daCW查询())
                        {
                            // Each year and month bound is passed with a true flag. An account
                            // bound gets a false flag when its account text is empty. The
                            // include-unposted choice is passed for both of the last two
                            // arguments.
                            _dataset = dal.fn明细账(true, frm.开始年, true, frm.结束年, true, frm.开始月, true, frm.结束月,
                                 frm.开始科目 == string.Empty ? false : true, frm.开始科目编码, frm.结束科目 == string.Empty ? false : true, frm.结束科目编码, frm.是否包含未记账, frm.是否包含未记账);
                        }
                        // The conditions are stored only after a confirmed query, so direct
                        // queries, printing and the next dialog defaults all reuse them.
                        _开始年月 = frm.设置开始年月;
                        _结束年月 = frm.设置结束年月;
                        _开始科目 = frm.开始科目;
                        _结束科目 = frm.结束科目;
                        _开始科目编码 = frm.开始科目编码;
                        _结束科目编码 = frm.结束科目编码;
                        _bol是否包含未记账 = frm.是否包含未记账;

                        this.dataSource.Filter = "";
                        //要不然查看凭证以后，查询无效
                        this.dataSource.DataSource = _dataset;
                        // Binding the first table by its own name means the grid follows whatever
                        // table name fn明细账 returns.
                        this.dataSource.DataMember = _dataset.Tables[0].TableName;
                        grid明细账.DataSource = this.dataSource;
                        grid明细账.ReSetColumnsFormat(true);
                        select科目.起始科目 = frm.开始科目编码;  //起始科目编码，这时还是旧的编码
                        select科目.结束科目 = frm.结束科目编码;    //结束科目编码，这时还是旧的编码
                        // Clears the account selector so that the shown account matches the
                        // cleared row filter.
                        dst科目.Text = string.Empty;
                        Progress.ClosePorgress();
                    }
                    else
                    {
                        //当点取消时，还是查询“全部”-科目的查询条件为空，但列表的查询条件为ALL，需要重新查询列表。
                        //如果查询条件中科目为空，则列表查询条件为“0”，可以查询所有科目
                        if (_开始科目 == string.Empty)
                        {
                            select科目.起始科目 = "0"; //查询条件查询科目的起始科目，得查询所有科目
                        }
                        if (_结束科目 == string.Empty)
                        {
                            select科目.结束科目 = "0"; //查询条件查询科目的结束科目，得查询所有科目
                        }
                    }
                }
                else//直接查询，故直接调用存储过程
                {
                    // Direct path used when initialization runs in caller mode. Every flag is
                    // passed as true, including the account-code flags. The existing
                    // dataSource.Filter is not reset here.
                    if (_dataset == null)
                    {
                        _dataset = new DataSet();
                    }
                    else
                        _dataset.Clear();

                    using (daCW查询 dal = new daCW查询())
                    {
                        _dataset = dal.fn明细账(true, _开始年月.Year, true, _结束年月.Year, true, _开始年月.Month, true, _结束年月.Month,
                            true, _开始科目编码, true, _结束科目编码, _bol是否包含未记账, _bol是否包含未记账);
                    }
                    this.dataSource.DataSource = _dataset;
                    this.dataSource.DataMember = _dataset.Tables[0].TableName;
                    grid明细账.DataSource = this.dataSource;
                    grid明细账.ReSetColumnsFormat(true);
                }
            }
            catch (Exception ee)
            {
                // Closes the progress window so that a failed query does not leave it on screen,
                // then rethrows to the event handler that shows the message.
                Pub.WinForm.Progress.ClosePorgress();
                throw ee;
            }
        }
        #endregion
        public Frm明细账_列表()
        {
            InitializeComponent();
        }

        #region 窗体初始化事件
        /// <summary>
        /// Outside caller mode, this seeds the period to the current year and period and clears the
        /// account and unposted settings. For example, year text Y and period "3" give "Y-3-1" for
        /// both bounds, parsed with DateTime.Parse. EventLock is cleared before the query because
        /// fn查询 returns at once while it is set. The argument means a normal opening shows the
        /// dialog, while caller mode queries directly.
        /// </summary>
        private void Frm明细账_列表_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                if (!_bol窗体调用方式)
                {
                    string year = ErpPub.Sys.Para.fn获取当前年().ToString();
                    string month = ErpPub.Sys.Para.fn获取当前期().ToString();
                    _开始年月 = DateTime.Parse(year + "-" + month + "-1");
                    _结束年月 = DateTime.Parse(year + "-" + month + "-1");
                    _dataset = new DataSet();
                    ResumeLayout(true);
                    grid明细账.ReSetColumnsFormat(true);
                    WindowState = System.Windows.Forms.FormWindowState.Maximized;
                    _开始科目 = string.Empty;
                    _结束科目 = string.Empty;
                    _bol是否包含未记账 = false;
                }

                if (select科目 == null)
                {
                    select科目 = new Select科目();
                    select科目.只查询未禁用科目 = true;
                }
                if (dst科目.DataSelectForm == null)
                {
                    dst科目.DataSelectForm = select科目;
                }
                EventLock = false;
                this.fn查询(!_bol窗体调用方式);
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ee);
            }
        }
        #endregion

        #region 查询数据事件
        private void Frm明细账_列表_DataQuerying(object sender, EventArgs e)
        {
            try
            {
                // Toolbar queries always go through the dialog, even when the form was opened in
                // caller mode.
                fn查询(true);
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this, "查询明细账", ee);
            }
        }
        #endregion

        #region 打印预览事件
        private void Frm明细账_列表_PrintPreviewing(object sender, EventArgs e)
        {
            try
            {
                // Preview needs at least one row in the first table; otherwise only a warning is
                // shown.
                if (_dataset != null && _dataset.Tables.Count > 0 && _dataset.Tables[0].Rows.Count > 0)
                {
                    Report ar = new Report();
                    ar.AppendDataSource("Data明细账_CW明细账", _dataset.Tables[0]);
                    ar.ReportName = "明细账";
                    // The report definition is loaded from Reports\CW under the application's
                    // startup folder, and its data source name must match "Data明细账_CW明细账".
                    ar.ReportPath = System.Windows.Forms.Application.StartupPath + "\\Reports\\CW\\rpt明细账.rdlc";
                    ar.AppendParameter("Report年份", _开始年月.Year.ToString());
                    ar.AppendParameter("Report企业名称", AppInfo.EnterpriseName);
                    ar.AppendParameter("Report制表", AppInfo.CurrentLoginName.ToString());
                    // Formats the range as year.month-year.month without zero padding. For
                    // example, year Y from month 3 to month 5 gives "Y.3-Y.5".
                    ar.AppendParameter("Report查询月份", _开始年月.Year.ToString() + "." + _开始年月.Month.ToString() + "-" + _结束年月.Year.ToString() + "." + _结束年月.Month.ToString());
                    // Only the start account name is passed, so a range of accounts shows just its
                    // first account on the report.
                    ar.AppendParameter("Report查询科目", _开始科目);
                    ar.AppendParameter("Report打印日期", System.DateTime.Now.ToShortDateString());
                    ar.AppendParameter("Report报表名称", "明细账");
                    ar.Preview(this);
                }
                else
                {
                    Msg.Warning("没有数据，不能预览！");
                }
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this, "明细账预览", ee);
            }
        }
        #endregion

        #region 打印事件
        private void Frm明细账_列表_Printing(object sender, EventArgs e)
        {
            try
            {
                // Same checks and parameters as the preview handler; only the final call differs,
                // so changes to the report parameters belong in both places.
                if (_dataset != null && _dataset.Tables.Count > 0 && _dataset.Tables[0].Rows.Count > 0)
                {
                    Report ar = new Report();
                    ar.AppendDataSource("Data明细账_CW明细账", _dataset.Tables[0]);
                    ar.ReportName = "明细账";
                    ar.ReportPath = System.Windows.Forms.Application.StartupPath + "\\Reports\\CW\\rpt明细账.rdlc";
                    ar.AppendParameter("Report年份", _开始年月.Year.ToString());
                    ar.AppendParameter("Report企业名称", AppInfo.EnterpriseName);
                    ar.AppendParameter("Report制表", AppInfo.CurrentLoginName.ToString());
                    ar.AppendParameter("Report查询月份", _开始年月.Year.ToString() + "." + _开始年月.Month.ToString() + "-" + _结束年月.Year.ToString() + "." + _结束年月.Month.ToString());
                    ar.AppendParameter("Report查询科目", _开始科目);
                    ar.AppendParameter("Report打印日期", System.DateTime.Now.ToShortDateString());
                    ar.AppendParameter("Report报表名称", "明细账");
                    ar.Print(this);
                }
                else
                {
                    Msg.Warning("没有数据，不能打印！");
                }
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this, "明细账打印", ee);
            }
        }
        #endregion

        #region 查看数据事件
        private void Frm明细账_列表_DataViewing(object sender, EventArgs e)
        {
            try
            {
                if (_dataset != null && _dataset.Tables.Count > 0 && _dataset.Tables[0].Rows.Count > 0)
                {
                    // Uses the binding source's current row, which may be hidden by an active
                    // account filter only if that filter excludes it.
                    DataRowView rowview = (DataRowView)this.dataSource.Current;
                    if (rowview == null)
                    {
                        Msg.Warning("没有数据，不能查看！");
                        return;
                    }
                    #region...凭证ID为空...
                    // Rows with an empty 凭证ID cannot be opened, so the user gets a warning
                    // instead.
                    if (rowview["凭证ID"].ToString() == "")
                    {
                        Msg.Warning("请先选择凭证！");
                        return;
                    }
                    #endregion
                    DataCW凭证 dset之前 = new DataCW凭证();
                    using (daCW凭证 dalCW凭证 = new daCW凭证())
                    {
                        // Loads the single voucher by ID; a 凭证ID that is not an integer makes
                        // Convert.ToInt32 throw, which the catch below reports.
                        dalCW凭证.fn查询CW凭证(dset之前, true, System.Convert.ToInt32(rowview["凭证ID"].ToString()));
                    }
                    // The voucher form is created in its audit state and switched to View mode,
                    // and the dataset it showed is cleared and disposed once the dialog closes.
                    using (Frm填制凭证 frm填制凭证 = new Frm填制凭证(enm凭证窗体状态.审核))
                    {
                        frm填制凭证.DataSource.DataSource = dset之前;
                        frm填制凭证.DataSource.DataMember = dset之前.CW凭证.TableName.ToString();
                        frm填制凭证.DataMode = DataMode.View;
                        frm填制凭证.ShowDialog(this);
                        if (dset之前 != null)
                        {
                            if (dset之前.CW凭证.Rows.Count > 0)
                            {
                                dset之前.Clear();
                            }
                            dset之前.Dispose();
                            dset之前 = null;
                        }
                    }
                }
                else
                {
                    Msg.Warning("没有数据，不能查看！");
                }
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this, "查看数据", ee);
            }
        }
        #endregion

        #region 选择科目值改变事件
        private void dst科目_ValueTextChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty selection removes the filter. If nothing is bound yet, it clears the
                // grid rows instead.
                if (dst科目.Text == string.Empty)
                {
                    if (grid明细账.DataSource == null)
                        grid明细账.Rows.Clear();
                    else
                        this.dataSource.Filter = "";
                    return;
                }
                // Filters the loaded rows by exact account code. For example, ValueText "1001"
                // gives the filter 科目编码='1001'.
                this.dataSource.Filter = "科目编码='" + dst科目.ValueText + "'";
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this, "改变科目", ee);
            }
        }
        #endregion

        #region 鼠标双击事件
        private void grid明细账_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (!grid明细账.HasData)
                {
                    Msg.Warning("没有数据，不能查看！");
                    return;
                }
                // Only double-clicks inside the cell area open a voucher. The click must fall more
                // than 2 pixels right of the row headers and more than 2 pixels below the column
                // headers.
                if (e.X > grid明细账.RowHeadersWidth + 2 && e.Y > grid明细账.ColumnHeadersHeight + 2)
                {
                    Frm明细账_列表_DataViewing(grid明细账, e);
                }
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this, "鼠标双击", ee);
            }
        }
        #endregion

        //给子窗体赋值开始年月
        public DateTime 设置开始年月
        {
            set
            {
                // These write-only setters fill the fields that the direct query path reads. They
                // must be set before InitializeDataForm fires to take effect there.
                _开始年月 = value;
            }
        }

        //给子窗体赋值结束年月
        public DateTime 设置结束年月
        {
            set
            {
                _结束年月 = value;
            }
        }

        //给子窗体赋值开始科目编码
        public string 设置开始科目编码
        {
            set
            {
                _开始科目编码 = value;
            }
        }

        //给子窗体赋值结束科目编码
        public string 设置结束科目编码
        {
            set
            {
                _结束科目编码 = value;
            }
        }

        //给子窗体赋值是否包含未记账
        public bool 设置是否包含未记账
        {
            set
            {
                _bol是否包含未记账 = value;
            }
        }

        //给子窗体赋值窗体调用方式
        public bool 设置窗体调用方式
        {
            // Set to true before the form initializes to skip the default period, the dialog and
            // the field resets.
            set
            {
                _bol窗体调用方式 = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region -- InitializeComponent() --
        /// <summary>
        /// The toolbar shows only query, navigation, view, print, preview and close. The grid is
        /// read-only. The base form's DataQuerying, DataViewing, PrintPreviewing, Printing and
        /// InitializeDataForm events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.bar明细账 = new Pub.WinForm.DataToolSctrip();
            this.pan条件 = new System.Windows.Forms.Panel();
            this.dst科目 = new Pub.WinForm.DataSelector();
            this.label1 = new System.Windows.Forms.Label();
            this.grid明细账 = new Pub.WinForm.DataTableEditor();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.pan条件.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid明细账)).BeginInit();
            this.SuspendLayout();
            // 
            // bar明细账
            // 
            this.bar明细账.CanRaise = false;
            this.bar明细账.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;tool记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;tool查看;tool打印预览;tool打印;tool导出;tool添加;tool修改;tool删除;tool取消;tool关闭";
            this.bar明细账.Location = new System.Drawing.Point(0, 0);
            this.bar明细账.Name = "bar明细账";
            this.bar明细账.ShowAddNewButton = false;
            this.bar明细账.ShowAttachmentButton = false;
            this.bar明细账.ShowCancelEditButton = false;
            this.bar明细账.ShowCloseButton = true;
            this.bar明细账.ShowDeleteButton = false;
            this.bar明细账.ShowEditButton = false;
            this.bar明细账.ShowExportButton = false;
            this.bar明细账.ShowFindButton = false;
            this.bar明细账.ShowNavigatorButton = true;
            this.bar明细账.ShowPrintButton = true;
            this.bar明细账.ShowPrintPreviewButton = true;
            this.bar明细账.ShowQueryButton = true;
            this.bar明细账.ShowSaveButton = false;
            this.bar明细账.ShowViewButton = true;
            this.bar明细账.Size = new System.Drawing.Size(579, 25);
            this.bar明细账.TabIndex = 0;
            this.bar明细账.Text = "dataToolSctrip1";
            // 
            // pan条件
            // 
            this.pan条件.Controls.Add(this.dst科目);
            this.pan条件.Controls.Add(this.label1);
            this.pan条件.Dock = System.Windows.Forms.DockStyle.Top;
            this.pan条件.Location = new System.Drawing.Point(0, 25);
            this.pan条件.Name = "pan条件";
            this.pan条件.Size = new System.Drawing.Size(579, 36);
            this.pan条件.TabIndex = 11;
            // 
            // dst科目
            // 
            this.dst科目.AllowEmpty = true;
            this.dst科目.DataRow = null;
            this.dst科目.DataSelectForm = null;
            this.dst科目.ImeMode = System.Windows.Forms.ImeMode.On;
            this.dst科目.Location = new System.Drawing.Point(80, 8);
            this.dst科目.Name = "dst科目";
            this.dst科目.Size = new System.Drawing.Size(198, 21);
            this.dst科目.TabIndex = 1;
            this.dst科目.ValueText = "";
            this.dst科目.ValueTextChanged += new System.EventHandler(this.dst科目_ValueTextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "科目：";
            // 
            // grid明细账
            // 
            this.grid明细账.AllowMutiColumnSort = true;
            this.grid明细账.AllowUserToAddRows = false;
            this.grid明细账.AllowUserToDeleteRows = false;
            this.grid明细账.AllowUserToResizeRows = false;
            this.grid明细账.AutoSetColumnsFormat = false;
            this.grid明细账.BackgroundColor = System.Drawing.Color.White;
            this.grid明细账.CanSettingFormat = true;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid明细账.ColumnHeadersDefaultCellStyle = headerStyle;
            this.grid明细账.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grid明细账.ColumnTitleHeight = 23;
            this.grid明细账.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid明细账.EnterToTab = true;
            this.grid明细账.EventLock = false;
            this.grid明细账.Location = new System.Drawing.Point(0, 61);
            this.grid明细账.Name = "grid明细账";
            this.grid明细账.PrintBeginDateString = "";
            this.grid明细账.PrintDepartmentName = "";
            this.grid明细账.PrintEndDateString = "";
            this.grid明细账.ReadOnly = true;
            this.grid明细账.ReadOnlyColumnColor = System.Drawing.Color.Moccasin;
            this.grid明细账.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grid明细账.RowTemplate.Height = 23;
            this.grid明细账.SafeReadOnly = true;
            this.grid明细账.Size = new System.Drawing.Size(579, 360);
            this.grid明细账.TabIndex = 2;
            this.grid明细账.TitleHeads = new string[0];
            this.grid明细账.WarningDeleteRows = true;
            this.grid明细账.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.grid明细账_MouseDoubleClick);
            // 
            // Frm明细账_列表
            // 
            this.AllowAddNew = false;
            this.AllowDelete = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(579, 421);
            this.Controls.Add(this.grid明细账);
            this.Controls.Add(this.pan条件);
            this.Controls.Add(this.bar明细账);
            this.DataToolStrip = this.bar明细账;
            this.MinimumSize = new System.Drawing.Size(583, 448);
            this.Name = "Frm明细账_列表";
            this.Text = "明细账";
            this.PrintPreviewing += new System.EventHandler(this.Frm明细账_列表_PrintPreviewing);
            this.Printing += new System.EventHandler(this.Frm明细账_列表_Printing);
            this.DataQuerying += new System.EventHandler(this.Frm明细账_列表_DataQuerying);
            this.InitializeDataForm += new System.EventHandler(this.Frm明细账_列表_InitializeDataForm);
            this.DataViewing += new System.EventHandler(this.Frm明细账_列表_DataViewing);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.pan条件.ResumeLayout(false);
            this.pan条件.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid明细账)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
