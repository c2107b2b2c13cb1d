/*
 * Edits the accounting periods of one year in a grid bound to ds期间. A year is loaded through a
 * query dialog, and a new year is generated month by month through an add dialog. Before saving,
 * fn效验数据 checks that each period starts the day after the previous one ends and that the year
 * joins the stored previous and next years; on a gap it asks whether to realign them and records
 * the answer in _bol是否自动保存数据. DataSaving and OnFormClosing read that flag: fn自动保持衔接 moves and
 * stores the neighbouring year's boundary date, clearing the flag when it cannot, and only then is
 * the edited year written through da期间. Cell edits that blank a date or put the start after the
 * end are rolled back to the value captured when editing began.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Pub.WinForm;
using Pub;
using ErpPub.Common;
using ErpPub.DataAccess;
using ErpPub.Sys;

namespace BELROREN.WinUI
{
    /// <summary>
    /// Frm会计期间 会计期间编辑窗口。
    /// </summary>
    public class Frm会计期间 : DataForm
    {
        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region 界面控件变量
        /// <summary>
        /// Typed dataset behind the grid; dataSource binds its 期间 table, and _ds期间 refers to this
        /// same instance once the form is initialized.
        /// </summary>
        private ErpPub.Common.Data期间 ds期间;
        /// <summary>
        /// Grid with read-only 年 and 期 columns and two editable date columns; its edit events
        /// restore invalid dates.
        /// </summary>
        private DataTableEditor grid会计期间;
        /// <summary>
        /// Toolbar whose save button is routed to dts会计期间_保存Click.
        /// </summary>
        private DataToolSctrip bar会计期间;
        private DataGridViewTextBoxColumn 年;
        private DataGridViewTextBoxColumn 期;
        private DataGridViewTextBoxColumn 开始日期;
        private DataGridViewTextBoxColumn 结束日期;
        #endregion

        #region 普通变量
        /// <summary>
        /// 会计期间查询窗口。
        /// </summary>
        private Frm会计期间_查询条件 frm会计期间_查询条件;
        /// <summary>
        /// 会计期间添加窗口。
        /// </summary>
        private Frm会计期间_添加 frm会计期间_添加;
        /// <summary>
        /// Year shown by the add dialog when it is first created; afterwards it follows each year
        /// the user confirms there.
        /// </summary>
        private int _int添加年;
        /// <summary>
        /// Year shown by the query dialog when it is first created; updated after each confirmed
        /// query.
        /// </summary>
        private int _int查询年;
        /// <summary>
        /// Values captured in CellBeginEdit so CellEndEdit can restore them; until a first capture
        /// they hold DateTime.MinValue.
        /// </summary>
        private DateTime _dt开始日期;
        private DateTime _dt结束日期;
        /// <summary>
        /// Set by fn效验数据 when the stored previous year's last period does not end the day before
        /// this year's first period starts; fn自动保持衔接 reads it to decide which neighbour to change
        /// and save.
        /// </summary>
        private bool _bol上一会计年不衔接;
        /// <summary>
        /// Set by fn效验数据 when the stored next year's first period does not start the day after this
        /// year's last period ends.
        /// </summary>
        private bool _bol下一会计年不衔接;
        /// <summary>
        /// True only after the user agreed to realignment in fn效验数据; fn自动保持衔接 clears it when a
        /// neighbour cannot be moved, and both save paths then skip writing the edited year.
        /// </summary>
        private bool _bol是否自动保存数据;
        /// <summary>
        /// View of the 期间 table sorted by 期, created on first validation and reused; being a live
        /// view it follows later clears and reloads of that table.
        /// </summary>
        private DataView _dv期间;
        /// <summary>
        /// Views sorted by 期 over the neighbouring years loaded during validation, used to read the
        /// previous year's last period and the next year's first period.
        /// </summary>
        private DataView _dv上一年期间;
        private DataView _dv下一会计期间;
        /// <summary>
        /// Same dataset as ds期间, taken from dataSource at initialization; this is the dataset
        /// written on save.
        /// </summary>
        private Data期间 _ds期间;
        /// <summary>
        /// Neighbouring years loaded by fn效验数据 and kept for fn自动保持衔接, which edits and saves them;
        /// they are created once and cleared before each reload.
        /// </summary>
        private Data期间 _ds上一会计年;
        private Data期间 _ds下一会计年;
        #endregion

        #region 构造方法
        /// <summary>
        /// 实例化 Frm会计期间。
        /// </summary>
        public Frm会计期间()
        {
            // Builds the controls and wires the grid, toolbar and form events to the handlers
            // below.
            InitializeComponent();
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// 对关闭Form的Closing进行重写。
        /// </summary>
        /// <param name="e">事件变量。</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // 如果数据有改变，询问是否保存。
                if (this.fnHasChange())
                {
                    // Yes validates and saves before closing, No closes without saving, and Cancel
                    // keeps the form open.
                    DialogResult drMsg = Msg.YesNoCancel("数据已经更改。\r\n\r\n是否保存？");
                    if (drMsg == DialogResult.Yes)
                    {
                        //效验数据
                        if (fn效验数据(false))
                        {
                            // When closing, validation runs without forcing a prompt for
                            // period errors. If the user agreed, the neighbouring years are
                            // realigned first; if that fails, or the user declines the prompt,
                            // the data is not saved and the window still closes.
                            bool bol自动衔接 = _bol是否自动保存数据;
                            if (bol自动衔接)
                            {
                                fn自动保持衔接();
                            }
                            if (!bol自动衔接 || _bol是否自动保存数据)
                            {
                                using (da期间 bdHelper = new da期间())
                                {
                                    bdHelper.fn更新期间(_ds期间, true);
                                    // Accepting changes on both the table and the form makes
                                    // fnHasChange report no change afterwards.
                                    this.dataSource.DataTable.AcceptChanges();
                                    this.AcceptChanges();
                                    Msg.Information("保存成功！");
                                }
                            }
                        }
                        else
                        {
                            // The window still closes after this warning, without the edits being
                            // saved.
                            Msg.Warning("数据效验错误，数据没有保存！");
                        }
                    }
                    else if (drMsg == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only reported; base.OnFormClosing still runs, so an exception alone
                // does not keep the form open.
                ExceptionPolicy.ShowMessage(this, "窗口关闭", ex);
            }
            base.OnFormClosing(e);
        }
        #endregion

        #region 使用到的控件事件方法
        /// <summary>
        /// 初始化会计期间表窗口中显示数据的控件。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件变量。</param>
        private void Frm会计期间_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                //获取系统参数
                _int查询年 = Para.fn获取当前年();
                // The query and add dialogs both start from the current year taken from system
                // parameters.
                _int添加年 = Para.fn获取当前年();

                grid会计期间.AddDateTimeValidateRule(false, "开始日期", "开始日期", DateTime.MinValue, DateTime.MaxValue);
                grid会计期间.AddDateTimeValidateRule(false, "结束日期", "结束日期", DateTime.MinValue, DateTime.MaxValue);
                // The cast relies on dataSource pointing at ds期间, as set up in
                // InitializeComponent.
                _ds期间 = (ErpPub.Common.Data期间)this.dataSource.DataTable.DataSet;
                grid会计期间.ReSetColumnsFormat(true);
                this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                this.ResumeLayout(true);
                // Opens the query dialog immediately; nothing is loaded unless the user confirms a
                // year.
                fn查询(true);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }
        }

        /// <summary>
        /// 会计期间表查询方法。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件变量。</param>
        private void Frm会计期间_DataQuerying(object sender, EventArgs e)
        {
            try
            {
                // The toolbar query always shows the dialog rather than reloading silently.
                fn查询(true);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "查询会计期间", ex);
            }
        }

        /// <summary>
        /// 会计期间表添加方法。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件变量。</param>
        private void Frm会计期间_DataAddingNew(object sender, EventArgs e)
        {
            try
            {
                if (!this.AllowAddNew)
                {
                    Msg.Warning("没有添加权限");
                    return;
                }

                // The dialog is created once and reused, so the default year is set only on first
                // use; later it shows whatever year was last entered.
                if (this.frm会计期间_添加 == null)
                {
                    this.frm会计期间_添加 = new Frm会计期间_添加();
                    this.frm会计期间_添加.按年添加 = _int添加年;
                }

                if (this.frm会计期间_添加.ShowDialog(this) == DialogResult.OK)
                {
                    bool bol = false;
                    // This year is both the one checked for existing data and the one whose dates
                    // are generated.
                    int year = frm会计期间_添加.按年添加;
                    _int添加年 = year;
                    DateTime dt上一年结束日期 = DateTime.MinValue;
                    DateTime dt下一年开始日期 = DateTime.MinValue;
                    Data期间 ds查询 = new Data期间();
                    using (da期间 bdHelper = new da期间())
                    {
                        // Any row returned for this year means it already exists.
                        bdHelper.fn查询期间(ds查询, true, year, false, 0, false, DateTime.Now, DateTime.Now, false, DateTime.Now, DateTime.Now);
                        if (ds查询.期间.Rows.Count > 0)
                        {
                            bol = true;
                            Msg.Warning("将要添加的" + year.ToString() + "会计年已经存在！");
                            // An existing year is not regenerated; its stored periods replace what
                            // the grid shows instead.
                            this.ds期间.Clear();
                            bdHelper.fn查询期间(this.ds期间, true, year, false, 0, false, DateTime.Now, DateTime.Now, false, DateTime.Now, DateTime.Now);
                        }
                        else
                        {
                            //取上一会计年的结束日期
                            int int相邻年 = year - 1;
                            // ds查询 is empty here, so the last row returned belongs to year − 1,
                            // and its 结束日期 anchors period 1.
                            bdHelper.fn查询期间(ds查询, true, int相邻年, false, 0, false, DateTime.Now, DateTime.Now, false, DateTime.Now, DateTime.Now);
                            if (ds查询.期间.Rows.Count > 0)
                            {
                                dt上一年结束日期 = (DateTime)ds查询.期间.Rows[ds查询.期间.Rows.Count - 1]["结束日期"];
                            }
                            // Cleared so the next-year query does not mix with the previous year's
                            // rows.
                            ds查询.期间.Rows.Clear();
                            //取下一会计年的开始日期
                            int相邻年 += 2;
                            // int相邻年 is now year + 1; the first row returned supplies the 开始日期
                            // that period 12 must end just before.
                            bdHelper.fn查询期间(ds查询, true, int相邻年, false, 0, false, DateTime.Now, DateTime.Now, false, DateTime.Now, DateTime.Now);
                            if (ds查询.期间.Rows.Count > 0)
                            {
                                dt下一年开始日期 = (DateTime)ds查询.期间.Rows[0]["开始日期"];
                            }
                        }
                    }
                    if (!bol)
                    {
                        // Only the 期间 table is cleared before the generated rows are added, so the
                        // grid shows just the new year.
                        this.ds期间.期间.Clear();
                        string strYear;
                        string strMonth;

                        // Builds one row per calendar month, period i covering month i from day 1
                        // to its last day.
                        for (int i = 1; i < 13; i++)
                        {
                            strYear = "";
                            strMonth = "";
                            DataRow row = this.ds期间.Tables["期间"].NewRow();
                            row["年"] = frm会计期间_添加.按年添加;
                            row["期"] = i;
                            // Dates are built as year-month-day text and turned into DateTime
                            // values with DateTime.Parse when the row is filled.
                            strYear = year.ToString() + "-" + i.ToString() + "-1";
                            switch (i)
                            {
                                case 1:
                                case 3:
                                case 5:
                                case 7:
                                case 8:
                                case 10:
                                case 12:
                                    strMonth = year.ToString() + "-" + i.ToString() + "-31";
                                    break;
                            }
                            switch (i)
                            {
                                case 4:
                                case 6:
                                case 9:
                                case 11:
                                    strMonth = year.ToString() + "-" + i.ToString() + "-30";
                                    break;
                            }
                            // February ends on the 29th in leap years, e.g. 2024, and on the 28th
                            // otherwise, e.g. 2023.
                            if (i == 2)
                            {
                                if (DateTime.IsLeapYear(year))
                                {
                                    strMonth = year.ToString() + "-" + i.ToString() + "-29";
                                }
                                else
                                {
                                    strMonth = year.ToString() + "-" + i.ToString() + "-28";
                                }
                            }
                            //第一期与上一会计年衔接
                            if (i == 1 && dt上一年结束日期 > DateTime.MinValue)
                            {
                                // Period 1 starts the day after the previous year's end: if 2023
                                // ends 2023-12-25, period 1 of 2024 starts 2023-12-26. The
                                // ToShortDateString text is parsed back by DateTime.Parse under
                                // the same culture.
                                dt上一年结束日期 = dt上一年结束日期.AddDays(1);
                                strYear = dt上一年结束日期.ToShortDateString();
                            }
                            //最后一期与下一会计年衔接
                            if (i == 12 && dt下一年开始日期 > DateTime.MinValue)
                            {
                                // Period 12 ends the day before the next year's start: if 2025
                                // starts 2025-01-05, period 12 of 2024 ends 2025-01-04.
                                dt下一年开始日期 = dt下一年开始日期.AddDays(-1);
                                strMonth = dt下一年开始日期.ToShortDateString();
                            }
                            row["开始日期"] = DateTime.Parse(strYear);
                            row["结束日期"] = DateTime.Parse(strMonth);
                            this.ds期间.Tables["期间"].Rows.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "添加会计期间", ex);
            }
        }

        /// <summary>
        /// 会计期间基本表数据效验和设置方法。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件变量。</param>
        private void Frm会计期间_AfterDataValidating(object sender, DataFormDataValidatingEventArgs e)
        {
            try
            {
                //效验数据
                if (!fn效验数据(true))
                {
                    // Failure is reported to the base form through e.Succeed; on success,
                    // validation has also left _bol是否自动保存数据 for DataSaving to read.
                    e.Succeed = false;
                    return;
                }
            }
            catch (Exception ex)
            {
                // An exception here is only reported and leaves e.Succeed unchanged.
                ExceptionPolicy.ShowMessage(this, "数据效验", ex);
            }
        }

        /// <summary>
        /// 保存会计期间数据。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件变量。</param>
        private void Frm会计期间_DataSaving(object sender, DataFormCancelEventArgs e)
        {
            try
            {
                // Without edit rights nothing is written, and e.Cancel is left unset.
                if (!this.AllowEdit)
                {
                    Msg.Warning("没有修改权限！");
                    return;
                }
                // The flag comes from the latest fn效验数据 call; when set, the neighbouring years are
                // realigned and stored first, and the edited year is saved only if that succeeded.
                if (_bol是否自动保存数据)
                {
                    //自动保持衔接
                    fn自动保持衔接();
                    if (_bol是否自动保存数据)
                    {
                        using (da期间 bdHelper = new da期间())
                        {
                            bdHelper.fn更新期间(_ds期间, true);
                            this.dataSource.DataTable.AcceptChanges();
                            this.AcceptChanges();
                            Msg.Information("保存成功！");
                        }
                    }
                }
                else
                {
                    // Without a realignment request, the edited year is written directly.
                    using (da期间 bdHelper = new da期间())
                    {
                        bdHelper.fn更新期间(_ds期间, true);
                        // Accepting changes on the table and the form clears the pending-change
                        // state that fnHasChange checks on closing.
                        this.dataSource.DataTable.AcceptChanges();
                        this.AcceptChanges();
                        Msg.Information("保存成功！");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "保存会计期间", ex);
            }
        }

        /// <summary>
        /// 进入编辑状态，将开始日期或结束日期赋给全局变量。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件变量。</param>
        private void dte会计期间_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            try
            {
                //判断开始日期不等于空
                if (grid会计期间.Columns[e.ColumnIndex].DataPropertyName == "开始日期" && grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != System.DBNull.Value)
                {
                    // Remembers the value before editing so CellEndEdit can restore it; a blank
                    // cell leaves the earlier capture in place.
                    _dt开始日期 = (DateTime)grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                }
                //判断结束日期不等于空
                if (grid会计期间.Columns[e.ColumnIndex].DataPropertyName == "结束日期" && grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != System.DBNull.Value)
                {
                    _dt结束日期 = (DateTime)grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "开始编辑会计期间", ex);
            }
        }

        /// <summary>
        /// 判断开始日期是否大于结束日期和判断结束日期是否为空。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件变量。</param>
        private void dte会计期间_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Setting a cell value below can re-enter this handler; the lock makes such nested
                // calls return at once, and finally releases it even after the early returns.
                if (base.EventLock)
                {
                    return;
                }

                //锁定
                base.EventLock = true;

                //判断开始日期
                if (grid会计期间.Columns[e.ColumnIndex].DataPropertyName == "开始日期")
                {
                    try
                    {
                        if (grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != System.DBNull.Value)
                        {
                            DateTime dt开始日期 = (DateTime)grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                            // A blank or non-date 结束日期 makes this cast throw, and the inner catch
                            // then restores the start date.
                            DateTime dt结束日期 = (DateTime)grid会计期间.Rows[e.RowIndex].Cells["结束日期"].Value;
                            //判断开始日期是否大于结束日期,如果大于将开始日期还原
                            if (dt开始日期 > dt结束日期)
                            {
                                // Example: with 结束日期 2024-03-31, entering 2024-04-02 as 开始日期
                                // restores the value captured when editing began.
                                grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _dt开始日期;
                                return;
                            }
                        }
                        else
                        {
                            // A cleared start date is not accepted; the captured value is put
                            // back.
                            grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _dt开始日期;
                            return;
                        }
                    }
                    catch
                    {
                        // Any cast or read failure also restores the captured start date.
                        grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _dt开始日期;
                        return;
                    }
                }

                //判断结束日期
                if (grid会计期间.Columns[e.ColumnIndex].DataPropertyName == "结束日期")
                {
                    try
                    {
                        if (grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != System.DBNull.Value)
                        {
                            DateTime dt结束日期 = (DateTime)grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                            DateTime dt开始日期 = (DateTime)grid会计期间.Rows[e.RowIndex].Cells["开始日期"].Value;
                            //判断结束日期是否小于开始日期,如果小于将结束日期还原
                            if (dt结束日期 < dt开始日期)
                            {
                                // Example: with 开始日期 2024-03-01, entering 2024-02-28 as 结束日期
                                // restores the captured end date.
                                grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _dt结束日期;
                                return;
                            }
                        }
                        else
                        {
                            grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _dt结束日期;
                            return;
                        }
                    }
                    catch
                    {
                        // Any cast or read failure also restores the captured end date.
                        grid会计期间.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _dt结束日期;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "结束编辑会计期间", ex);
            }
            finally
            {
                //解锁
                base.EventLock = false;
            }
        }

        /// <summary>
        /// 给编辑单元格的键盘事件加上数据类型效验。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件变量。</param>
        private void dte会计期间_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                // Attaches EditKeyPress to the editing control, so typing in any column is limited
                // to digits, '-' and backspace.
                e.Control.KeyPress += new KeyPressEventHandler(this.EditKeyPress);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "添加键盘事件", ex);
            }
        }

        /// <summary>
        /// 保存当前会计年。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件变量。</param>
        private void dts会计期间_保存Click(object sender, System.ComponentModel.HandledEventArgs e)
        {
            try
            {
                // Saving is delegated to the DataForm base class.
                base.Save();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "保存会计期间", ex);
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 会计期间表查询方法。
        /// </summary>
        /// <param name="bln是否弹出查询窗体">是否弹出查询窗体。</param>
        private void fn查询(bool bln是否弹出查询窗体)
        {
            // EventLock is held while the table is cleared and reloaded, so the grid's CellEndEdit
            // handler ignores those changes.
            try
            {
                //锁定
                base.EventLock = true;

                //初始化查询窗体
                if (this.frm会计期间_查询条件 == null)
                {
                    // Created once; later calls reopen the same dialog with the year last entered.
                    this.frm会计期间_查询条件 = new Frm会计期间_查询条件();
                    frm会计期间_查询条件.按年查询 = _int查询年.ToString();
                }

                //查询
                if (bln是否弹出查询窗体)
                {
                    // The dialog must return Yes for a load to happen; any other result leaves the
                    // current data as it is.
                    if (this.frm会计期间_查询条件.ShowDialog(this) == DialogResult.Yes)
                    {
                        // Text that int.Parse rejects throws here, and the catch reports it with
                        // the loaded data unchanged.
                        _int查询年 = int.Parse(frm会计期间_查询条件.按年查询);
                        //清空数据集
                        if (ds期间.期间.Rows.Count > 0)
                        {
                            // Cleared before loading so only the queried year's rows remain.
                            ds期间.期间.Clear();
                        }
                        using (da期间 bdHelper = new da期间())
                        {
                            bdHelper.fn查询期间(ds期间, this.frm会计期间_查询条件.按年查询.Trim() == string.Empty ? false : true, int.Parse(frm会计期间_查询条件.按年查询.Trim()), false, 0, false, DateTime.Now, DateTime.Now, false, DateTime.Now, DateTime.Now);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "初始化查询窗体", ex);
            }
            finally
            {
                //解锁
                base.EventLock = false;
            }
        }

        /// <summary>
        /// 效验数据。
        /// </summary>
        private bool fn效验数据(bool bol弹出错误提示)
        {
            // Returns false on any period error or when the user declines realignment; a true
            // result with _bol是否自动保存数据 set means realignment was accepted.
            bool bol = true;
            string strMsg = string.Empty;
            //初始化全局变量
            _bol上一会计年不衔接 = false;
            _bol下一会计年不衔接 = false;
            // All three flags are reset so a previous validation's answer never carries over.
            _bol是否自动保存数据 = false;
            bol = true;
            DateTime startTime = new DateTime();
            DateTime endTime = new DateTime();
            if (_dv期间 == null)
            {
                // Sorting by 期 makes consecutive view rows consecutive periods, whatever the table
                // order.
                _dv期间 = new DataView(ds期间.期间, "", "期", DataViewRowState.CurrentRows);
            }
            //效验截至日期和效验日期的衔接
            for (int i = 0; i < _dv期间.Count; i++)
            {
                // Dates are read through ToString and Convert.ToDateTime, so a blank date cell
                // throws a FormatException to the caller.
                startTime = Convert.ToDateTime(_dv期间[i]["开始日期"].ToString());
                //效验开始时间小于截至时间
                if (startTime.CompareTo(Convert.ToDateTime(_dv期间[i]["结束日期"].ToString())) > 0)
                {
                    strMsg += _dv期间[i]["年"].ToString() + "会计年第 " + _dv期间[i]["期"].ToString() + " 会计期的开始日期大于结束日期！\r\n";
                    bol = false;
                }
                if (i > 0)
                {
                    // Example: period 3 ending 2024-03-31 requires period 4 to start 2024-04-01; a
                    // start of 2024-04-03 adds a gap message.
                    endTime = Convert.ToDateTime(_dv期间[i - 1]["结束日期"].ToString());
                    System.DateTime tempTime = startTime.AddDays(-1);
                    //效验会计期开始日期和结束日期衔接
                    if (tempTime.CompareTo(endTime) != 0)
                    {
                        strMsg += _dv期间[i]["年"].ToString() + "会计年第 " + _dv期间[i]["期"].ToString() + " 会计期的开始日期与第 " + _dv期间[i - 1]["期"].ToString() + " 会计期的结束日期不衔接！\r\n";
                        bol = false;
                    }
                }
            }
            // Neighbouring years are checked only when every period inside the year is valid; this
            // step reads rows [0] and [Count − 1] of the view, so it expects at least one row.
            if (bol)
            {
                if (_ds上一会计年 == null)
                {
                    _ds上一会计年 = new Data期间();
                }
                else
                {
                    if (_ds上一会计年.Tables["期间"].Rows.Count > 0)
                    {
                        _ds上一会计年.Tables["期间"].Clear();
                    }
                }
                //效验上一会计年
                using (da期间 bdHelper = new da期间())
                {
                    // The previous year is taken as the first row's 年 minus one.
                    bdHelper.fn查询期间(_ds上一会计年, true, int.Parse(_dv期间[0]["年"].ToString()) - 1, false, 0, false, DateTime.Now, DateTime.Now, false, DateTime.Now, DateTime.Now);
                    if (_ds上一会计年.Tables["期间"].Rows.Count > 0)
                    {
                        _dv上一年期间 = new DataView(_ds上一会计年.期间, "", "期", DataViewRowState.CurrentRows);
                        // Compares the previous year's last period by 期 with the day before this
                        // year's first start: 2023 ending 2023-12-31 joins 2024 starting
                        // 2024-01-01.
                        DateTime temp1 = Convert.ToDateTime(_dv上一年期间[_dv上一年期间.Count - 1]["结束日期"]);
                        DateTime temp2 = DateTime.Parse(_dv期间[0]["开始日期"].ToString());
                        //与上一会计年衔接
                        if (temp1.CompareTo(temp2.AddDays(-1)) == 0)
                        {
                            _bol上一会计年不衔接 = false;
                        }
                        else//与上一会计年不衔接
                        {
                            _bol上一会计年不衔接 = true;
                        }
                    }
                    else//该会计年是第一次录入的时候
                    {
                        // A year with no stored predecessor counts as joined, so the earliest year
                        // entered never triggers the prompt for that side.
                        _bol上一会计年不衔接 = false;
                    }
                }
                if (_ds下一会计年 == null)
                {
                    _ds下一会计年 = new Data期间();
                }
                else
                {
                    if (_ds下一会计年.Tables["期间"].Rows.Count > 0)
                    {
                        _ds下一会计年.Tables["期间"].Clear();
                    }
                }
                //效验下一会计年
                using (da期间 bdHelper = new da期间())
                {
                    // The next year is taken as the last row's 年 plus one.
                    bdHelper.fn查询期间(_ds下一会计年, true, int.Parse(_dv期间[_dv期间.Count - 1]["年"].ToString()) + 1, false, 0, false, DateTime.Now, DateTime.Now, false, DateTime.Now, DateTime.Now);
                    //下一会计年有数据
                    if (_ds下一会计年.Tables["期间"].Rows.Count > 0)
                    {
                        _dv下一会计期间 = new DataView(_ds下一会计年.期间, "", "期", DataViewRowState.CurrentRows);
                        DateTime temp = Convert.ToDateTime(_dv下一会计期间[0]["开始日期"]);
                        // Joined only when the next year's first period starts exactly one day
                        // after this year's last period ends.
                        if (temp.CompareTo(DateTime.Parse(_dv期间[_dv期间.Count - 1]["结束日期"].ToString()).AddDays(1)) == 0)
                        {
                            _bol下一会计年不衔接 = false;
                        }
                        else
                        {
                            _bol下一会计年不衔接 = true;
                        }
                    }
                    else//下一年还没有录入期间数据
                    {
                        // A missing next year counts as joined.
                        _bol下一会计年不衔接 = false;
                    }
                }
                //如果有会计年不衔接的时候,提示是否自动保持衔接
                if (_bol上一会计年不衔接 || _bol下一会计年不衔接)
                {
                    string strMessage;
                    DialogResult drMessage;

                    strMessage = "";
                    if (_bol上一会计年不衔接)
                    {
                        strMessage = strMessage + _dv期间[0]["年"].ToString() + "会计年开始日期与" + (int.Parse(_dv期间[0]["年"].ToString()) - 1).ToString() + "会计年结束日期不衔接。\r\n";
                    }
                    if (_bol下一会计年不衔接)
                    {
                        // Both messages name the first row's 年 and its neighbours.
                        strMessage = strMessage + _dv期间[0]["年"].ToString() + "会计年结束日期与" + (int.Parse(_dv期间[0]["年"].ToString()) + 1).ToString() + "会计年开始日期不衔接。\r\n";
                    }
                    strMessage = strMessage + "\r\n是否让系统自动修改保持衔接？";
                    drMessage = Msg.Question(strMessage);
                    // Yes keeps the result true and turns on realignment; any other answer fails
                    // validation.
                    if (drMessage == DialogResult.Yes)
                    {
                        _bol是否自动保存数据 = true;
                    }
                    else
                    {
                        _bol是否自动保存数据 = false;
                        bol = false;
                    }
                }
            }
            //显示提示语句
            if (strMsg != string.Empty)
            {
                // Period errors collected in strMsg are shown together in one warning.
                Msg.Warning(strMsg);
            }
            return bol;
        }

        /// <summary>
        /// 自动修改上下会计年的期间日期保持衔接。
        /// </summary>
        private void fn自动保持衔接()
        {
            //取当年年份
            string currYear = _dv期间[0]["年"].ToString();
            // Must run after fn效验数据, whose flags and neighbour datasets it uses; currYear is the
            // first row's 年.
            string upYear;
            DateTime upTime;
            //判断必须不衔接
            if (_bol上一会计年不衔接)
            {
                //计算上一会计年
                upYear = (int.Parse(_dv期间[0]["年"].ToString()) - 1).ToString();
                //计算上一年日期（当前年的开始日期来与上一年的结束日期相比）
                upTime = DateTime.Parse(_dv期间[0]["开始日期"].ToString()).AddDays(-1);
                //当上一年最后一期的开始日期小于衔接日期时保持衔接
                if (upTime > (DateTime)_ds上一会计年.期间.Rows[_ds上一会计年.期间.Rows.Count - 1]["开始日期"])
                {
                    // The previous year's last table row now ends the day before this year starts,
                    // e.g. 2023-12-31 when 2024 starts 2024-01-01, as long as that row starts
                    // before the new end date.
                    _ds上一会计年.期间.Rows[_ds上一会计年.期间.Rows.Count - 1]["结束日期"] = upTime;
                }
                else//提示系统无法自动衔接
                {
                    int qi = (int)_ds上一会计年.期间.Rows[_ds上一会计年.期间.Rows.Count - 1]["期"];
                    // Clearing the flag stops this method's saves and the caller's save of the
                    // edited year.
                    _bol是否自动保存数据 = false;
                    Msg.Warning(currYear + "会计年的开始日期小于" + upYear + "会计年第" + qi.ToString() + "会计期的开始日期！\r\n\r\n系统无法进行自动衔接，请手动衔接。");
                }
            }
            if (_bol下一会计年不衔接)
            {
                string downYear = (int.Parse(_dv期间[0]["年"].ToString()) + 1).ToString();
                DateTime downTime = DateTime.Parse(_dv期间[_dv期间.Count - 1]["结束日期"].ToString()).AddDays(1);
                // The next year's first table row gets the day after this year ends as its start,
                // as long as that stays before its own end date.
                if (downTime < (DateTime)_ds下一会计年.期间.Rows[0]["结束日期"])
                {
                    _ds下一会计年.期间.Rows[0]["开始日期"] = downTime;
                }
                else//提示系统无法自动衔接
                {
                    int qi = (int)_ds下一会计年.期间.Rows[0]["期"];
                    // As on the previous-year side, clearing the flag blocks every save that
                    // depends on it.
                    _bol是否自动保存数据 = false;
                    Msg.Warning(currYear + "会计年的结束日期大于" + downYear + "会计年第" + qi.ToString() + "会计期的结束日期！\r\n\r\n系统无法进行自动衔接，请手动衔接。");
                }
            }
            //相邻会计年都能衔接时才保存
            if (_bol是否自动保存数据)
            {
                // Each neighbour is written only if it was found out of line, and only when no
                // side failed above.
                using (da期间 bdHelper = new da期间())
                {
                    if (_bol上一会计年不衔接)
                    {
                        bdHelper.fn更新期间(_ds上一会计年, true);
                    }
                    if (_bol下一会计年不衔接)
                    {
                        bdHelper.fn更新期间(_ds下一会计年, true);
                    }
                }
            }
        }

        /// <summary>
        /// 数据类型效验。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件变量。</param>
        private void EditKeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Characters outside '0' to '9', other than '-' and backspace (char 8), are
                // replaced with '\0'.
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    //可以输入的特殊字符减号和后退
                    if (e.KeyChar != '-' && e.KeyChar != (char)8)
                    {
                        e.KeyChar = '\0';
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "键盘数据效验", ex);
            }
        }

        /// <summary>
        /// 判断是否有数据变化。
        /// </summary>
        private bool fnHasChange()
        {
            // Reports a change if either the form's own change tracking or the ds期间 dataset has
            // pending changes.
            bool bln状态 = false;
            if (this.HasChanges())
            {
                bln状态 = true;
            }
            if (ds期间.HasChanges())
            {
                bln状态 = true;
            }
            return bln状态;
        }
        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Disposes the designer components, then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // 释放所有正在使用的资源。
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // 释放相关资源。
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();

            this.ds期间 = new ErpPub.Common.Data期间();
            this.grid会计期间 = new DataTableEditor();
            this.年 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.期 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.开始日期 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.结束日期 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bar会计期间 = new DataToolSctrip();

            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds期间)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid会计期间)).BeginInit();
            this.SuspendLayout();
            // 
            // dataSource
            // 
            this.dataSource.DataMember = "期间";
            this.dataSource.DataSource = this.ds期间;
            // 
            // ds期间
            // 
            this.ds期间.DataSetName = "Data期间";
            this.ds期间.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // grid会计期间
            // 
            this.grid会计期间.AllowMutiColumnSort = true;
            this.grid会计期间.AllowUserToAddRows = false;
            this.grid会计期间.AllowUserToDeleteRows = false;
            this.grid会计期间.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grid会计期间.AutoGenerateColumns = false;
            this.grid会计期间.AutoSetColumnsFormat = false;
            this.grid会计期间.BackgroundColor = System.Drawing.Color.White;
            this.grid会计期间.CanSettingFormat = true;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid会计期间.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.grid会计期间.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.年,
            this.期,
            this.开始日期,
            this.结束日期});
            this.grid会计期间.ColumnTitleHeight = 23;
            this.grid会计期间.DataSource = this.dataSource;
            this.grid会计期间.EnterToTab = true;
            this.grid会计期间.EventLock = false;
            this.grid会计期间.Location = new System.Drawing.Point(0, 28);
            this.grid会计期间.Name = "dte会计期间";
            this.grid会计期间.PrintBeginDateString = "";
            this.grid会计期间.PrintDepartmentName = "";
            this.grid会计期间.PrintEndDateString = "";
            this.grid会计期间.ReadOnlyColumnColor = System.Drawing.Color.Moccasin;
            this.grid会计期间.RowTemplate.Height = 23;
            this.grid会计期间.SafeReadOnly = false;
            this.grid会计期间.Size = new System.Drawing.Size(652, 407);
            this.grid会计期间.TabIndex = 0;
            this.grid会计期间.TitleHeads = new string[0];
            this.grid会计期间.WarningDeleteRows = true;
            this.grid会计期间.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dte会计期间_CellBeginEdit);
            this.grid会计期间.CellEndEdit += new DataGridViewCellEventHandler(this.dte会计期间_CellEndEdit);
            this.grid会计期间.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dte会计期间_EditingControlShowing);
            // 
            // 年
            // 
            this.年.DataPropertyName = "年";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Moccasin;
            dataGridViewCellStyle1.Format = "#0.####";
            this.年.DefaultCellStyle = dataGridViewCellStyle1;
            this.年.HeaderText = "年";
            this.年.Name = "年";
            this.年.ReadOnly = true;
            this.年.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.年.Width = 72;
            // 
            // 期
            // 
            this.期.DataPropertyName = "期";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Moccasin;
            dataGridViewCellStyle2.Format = "#0.####";
            this.期.DefaultCellStyle = dataGridViewCellStyle2;
            this.期.HeaderText = "期";
            this.期.Name = "期";
            this.期.ReadOnly = true;
            this.期.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.期.Width = 72;
            // 
            // 开始日期
            // 
            this.开始日期.DataPropertyName = "开始日期";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            this.开始日期.DefaultCellStyle = dataGridViewCellStyle3;
            this.开始日期.HeaderText = "开始日期";
            this.开始日期.Name = "开始日期";
            this.开始日期.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 结束日期
            // 
            this.结束日期.DataPropertyName = "结束日期";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            this.结束日期.DefaultCellStyle = dataGridViewCellStyle4;
            this.结束日期.HeaderText = "结束日期";
            this.结束日期.Name = "结束日期";
            this.结束日期.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // bar会计期间
            // 
            this.bar会计期间.CanRaise = false;
            this.bar会计期间.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;tool记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool" +
                "添加;tool保存;tool打印预览;tool打印;tool导出;tool修改;tool删除;tool查看;tool取消;tool关闭";
            this.bar会计期间.Location = new System.Drawing.Point(0, 0);
            this.bar会计期间.Name = "dts会计期间";
            this.bar会计期间.ShowAddNewButton = true;
            this.bar会计期间.ShowAttachmentButton = false;
            this.bar会计期间.ShowCancelEditButton = false;
            this.bar会计期间.ShowCloseButton = true;
            this.bar会计期间.ShowDeleteButton = false;
            this.bar会计期间.ShowEditButton = false;
            this.bar会计期间.ShowExportButton = false;
            this.bar会计期间.ShowFindButton = false;
            this.bar会计期间.ShowNavigatorButton = true;
            this.bar会计期间.ShowPrintButton = false;
            this.bar会计期间.ShowPrintPreviewButton = false;
            this.bar会计期间.ShowQueryButton = true;
            this.bar会计期间.ShowSaveButton = true;
            this.bar会计期间.ShowViewButton = false;
            this.bar会计期间.Size = new System.Drawing.Size(652, 25);
            this.bar会计期间.TabIndex = 1;
            this.bar会计期间.Text = "dataToolSctrip1";
            this.bar会计期间.保存Click += new System.ComponentModel.HandledEventHandler(this.dts会计期间_保存Click);
            // 
            // Frm会计期间
            // 
            this.AllowAddNew = false;
            this.AllowDelete = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(652, 436);
            this.Controls.Add(this.bar会计期间);
            this.Controls.Add(this.grid会计期间);
            this.CurrentRecordPosition = -1;
            this.DataMode = Pub.DataMode.Edit;
            this.DataToolStrip = this.bar会计期间;
            this.DetailEditor = this.grid会计期间;
            this.IsMainTableEditor = true;
            this.MinimumSize = new System.Drawing.Size(660, 463);
            this.Name = "Frm会计期间";
            this.Text = "会计期间";
            this.AfterDataValidating += new Pub.WinForm.DataForm.DataFormValidatingEventHandler(this.Frm会计期间_AfterDataValidating);
            this.DataAddingNew += new System.EventHandler(this.Frm会计期间_DataAddingNew);
            this.DataQuerying += new System.EventHandler(this.Frm会计期间_DataQuerying);
            this.DataSaving += new Pub.WinForm.DataForm.DataFormCancelEventHandler(this.Frm会计期间_DataSaving);
            this.InitializeDataForm += new System.EventHandler(this.Frm会计期间_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds期间)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid会计期间)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
