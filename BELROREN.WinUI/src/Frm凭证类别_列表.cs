/*
 * Lists voucher categories in a read-only grid bound to a typed data set, and routes the toolbar's
 * query, add, edit, delete and view actions to handlers. Querying goes through a modal criteria
 * dialog: on OK the table is cleared and refilled by the data-access class using LIKE conditions
 * built from the dialog's fields. Add, edit and delete first check the form's permission flags and
 * then open the detail form in the matching mode. That detail form is bound to this form's
 * DataSource. Double-clicking a data cell opens the same detail form in view mode. Rows whose 禁用
 * value is true are painted in a different colour.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BELROREN.DataAccess;
using Pub;
using Pub.WinForm;
using ErpPub.WinSys;

namespace BELROREN.WinUI
{
    // 功  能：凭证类别  列表
    // 类Id：32cfe7e9-b10e-4916-862d-ef1214f96f1c
    public partial class Frm凭证类别_列表 : DataForm
    {
        #region 属性、变量

        //查询窗体
        private Frm凭证类别_查询条件 frm;

        /// <summary>
        /// These values are copied into the criteria dialog only when fn查询 has to create that
        /// dialog itself; they start empty or false.
        /// </summary>
        string _str凭证类别 = string.Empty; // 凭证类别编码
        string _str类别名称 = string.Empty; // 类别名称
        string _str输入码 = string.Empty; // 输入码
        bool _bol禁用 = false; // 禁用

        #endregion

        //转义查询条件中的单引号
        private static string fnSql转义(string str)
        {
            // Doubling each single quote keeps user text inside the quoted SQL literal; for
            // example ab'c becomes ab''c. A null input yields an empty string.
            return str == null ? string.Empty : str.Replace("'", "''");
        }

        //查询
        public void fn查询(bool bln是否弹出查询窗口)
        {
            try
            {
                // Grid events are locked while the table is reloaded; the finally block unlocks
                // them even if the query throws.
                dte凭证类别_列表.EventLock = true;
                if (frm == null)
                {
                    frm = new Frm凭证类别_查询条件();
                    frm.凭证类别编码 = _str凭证类别;
                    frm.凭证类别名称 = _str类别名称;
                    frm.凭证类别输入码 = _str输入码;
                    frm.禁用 = _bol禁用;
                }

                if (bln是否弹出查询窗口)
                {
                    // Cancelling the dialog leaves the rows already shown untouched.
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        if (dataCW凭证类别.CW凭证类别.Rows.Count > 0)
                        {
                            // The table is emptied before the fill so that results from earlier
                            // queries do not accumulate.
                            dataCW凭证类别.CW凭证类别.Clear();
                        }

                        using (daCW凭证类别 da = new daCW凭证类别())
                        {
                            // Each text criterion is passed as a flag plus a LIKE fragment, and
                            // the flag is false when that field is empty; for example, code 01
                            // gives true and " LIKE '%01%'". 禁用 is passed both as the flag and as
                            // a 1 or 0 value, so an unchecked box sends false and 0.
                            da.fn查询CW凭证类别(
                                dataCW凭证类别,
                                frm.凭证类别编码 == string.Empty ? false : true, " LIKE '%" + fnSql转义(frm.凭证类别编码) + "%'",
                                frm.凭证类别名称 == string.Empty ? false : true, " LIKE '%" + fnSql转义(frm.凭证类别名称) + "%'",
                                frm.凭证类别输入码 == string.Empty ? false : true, " LIKE '%" + fnSql转义(frm.凭证类别输入码) + "%'",
                                frm.禁用, frm.禁用 ? 1 : 0
                                );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "查询函数", ex);
            }
            finally
            {
                dte凭证类别_列表.EventLock = false;
            }
        }
        //调用凭证类别窗体
        public void fn调用凭证类别窗体(DataMode mode)
        {
            try
            {
                Frm凭证类别 frm凭证类别 = new Frm凭证类别();
                // The detail form gets this form's DataSource, so it is bound to the same data as
                // the grid.
                frm凭证类别.DataSource = DataSource;
                frm凭证类别.DataMode = mode;
                frm凭证类别.ShowDialog(this);
                // ShowDialog does not dispose the form when it closes, so the form is disposed
                // here once the modal call returns.
                frm凭证类别.Dispose();
                frm凭证类别 = null;
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "调用凭证类别窗体", ex);
            }
        }

        #region 构造函数
        public Frm凭证类别_列表()
        {
            InitializeComponent();
        }
        #endregion

        #region 事件

        // InitializeDataForm 事件
        private void Frm凭证类别_列表_InitializeDataForm(
            object sender,
            EventArgs e)
        {
            try
            {
                dte凭证类别_列表.ReSetColumnsFormat(true);

                // The dialog is kept in a field and reused by later queries, so criteria entered
                // there remain between queries.
                frm = new Frm凭证类别_查询条件();
                this.WindowState = FormWindowState.Maximized;
                this.ResumeLayout(true);

                // The criteria dialog opens as soon as the form is initialised.
                fn查询(true);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }
        }

        //查询
        private void Frm凭证类别_列表_DataQuerying(
            object sender, EventArgs e)
        {
            try
            {
                fn查询(true);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "查询凭证类别", ex);
            }
        }

        //添加
        private void Frm凭证类别_列表_DataAddingNew(
            object sender, EventArgs e)
        {
            try
            {
                // Without add permission a warning is shown and the detail form is never opened.
                if (AllowAddNew == false)
                {
                    Msg.Warning("没有添加权限！");
                    return;
                }
                fn调用凭证类别窗体(DataMode.AddNew);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "添加凭证类别", ex);
            }
        }

        //编辑
        private void Frm凭证类别_列表_DataEditing(
            object sender, EventArgs e)
        {
            try
            {
                if (AllowEdit == false)
                {
                    Msg.Warning("没有修改权限！");
                    return;
                }
                fn调用凭证类别窗体(DataMode.Edit);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "修改凭证类别", ex);
            }
        }

        //删除
        private void Frm凭证类别_列表_DataDeleting(
            object sender, EventArgs e)
        {
            try
            {
                if (AllowDelete == false)
                {
                    Msg.Warning("没有删除权限！");
                    return;
                }
                fn调用凭证类别窗体(DataMode.Delete);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "删除凭证类别", ex);
            }
        }

        //查看
        private void Frm凭证类别_列表_DataViewing(
            object sender, EventArgs e)
        {
            try
            {
                fn调用凭证类别窗体(DataMode.View);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "查看凭证类别", ex);
            }
        }

        // 表格鼠标双击
        private void dte凭证类别_列表_MouseDoubleClick(
            object sender, MouseEventArgs e)
        {
            try
            {
                // An empty grid gives a warning instead of opening the view.
                if (dte凭证类别_列表.HasData)
                {
                    // Only clicks past the row header width and the column header height plus a
                    // 2-pixel margin count. For example, with a 41-pixel row header, X must exceed
                    // 43, so double-clicks on headers are ignored.
                    if (
                        e.X > dte凭证类别_列表.RowHeadersWidth + 2
                        &&
                        e.Y > dte凭证类别_列表.ColumnHeadersHeight + 2
                        )
                    {
                        fn调用凭证类别窗体(DataMode.View);
                    }
                }
                else
                {
                    Msg.Warning("没有数据，不能查看！");
                    return;
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "鼠标双击", ex);
            }
        }

        //画单元格
        private void dte凭证类别_列表_CellPainting(
           object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                // Header cells have index -1 and keep their default painting.
                if (e.RowIndex < 0 || e.ColumnIndex < 0)
                {
                    return;
                }

                // Every cell in the row checks the same 禁用 column, so a disabled row is coloured
                // across its full width. A null value keeps the default colour.
                if (dte凭证类别_列表.Rows[e.RowIndex].Cells["禁用"].Value != null)
                {
                    if (Convert.ToBoolean(dte凭证类别_列表.Rows[e.RowIndex].Cells["禁用"].Value))
                    {
                        e.CellStyle.BackColor = Color.Bisque;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "画单元格", ex);
            }
        }
        #endregion

    }
}
