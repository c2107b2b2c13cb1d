/*
 * Lists the voucher categories waiting to be posted for the current login, lets the user set how
 * far each one is posted, and posts the chosen ranges as one voucher-book batch. Data is loaded by
 * fn查询 when the form initializes and again after each posting. CellBeginEdit records which column
 * and row is being edited, and EditingControlShowing attaches EditKeyPress and EditLeave to the
 * cell editor, so only digits are typed and the value is checked against the pending range when
 * the editor loses focus. On the post button, fn效验记账 builds _ds凭证本 from the complete rows, and
 * btn记账_Click sends it to the data layer after two confirmations.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using BELROREN.Common;
using BELROREN.DataAccess;
using BELROREN.DataAccess.PingZheng;
using ErpPub.Sys;

namespace BELROREN.WinUI.PingZheng
{
    /// <summary>
    /// 凭证记账
    /// </summary>
    public partial class Frm凭证记账 : DataForm
    {
        /// <summary>
        /// Pending vouchers returned by fn查询待记账凭证 and bound to the grid through dataSource;
        /// replaced on every query.
        /// </summary>
        private DataSet _ds凭证记账;
        /// <summary>
        /// Voucher-book batch built by fn效验记账 and consumed by btn记账_Click; disposed and set to null
        /// before each rebuild and after posting.
        /// </summary>
        private Data凭证本 _ds凭证本;
        /// <summary>
        /// DataPropertyName of the column being edited, set in CellBeginEdit and read by EditLeave
        /// to choose which range rule applies.
        /// </summary>
        private string _str标题栏;
        /// <summary>
        /// Receives the validation text from fn效验记账 through its ref parameter.
        /// </summary>
        private string _str错误;
        /// <summary>
        /// Row index of the cell being edited, set together with _str标题栏.
        /// </summary>
        private int _intRi;

        #region 私有方法
        /// <summary>
        /// 查询凭证记账
        /// </summary>
        private void fn查询()
        {
            // While EventLock is set, the reload is skipped and the grid keeps its current data.
            if (EventLock == true)
                return;

            if (_ds凭证记账 == null)
                _ds凭证记账 = new DataSet();
            else
                _ds凭证记账.Clear();

            using (daCW凭证 da = new daCW凭证())
            {
                // The returned DataSet replaces the one that was just created or cleared.
                _ds凭证记账 = da.fn查询待记账凭证(AppInfo.CurrentLoginName);
            }

            // Clears any filter so every pending row shows after rebinding.
            dataSource.Filter = "";
            dataSource.DataSource = _ds凭证记账;
            dataSource.DataMember = _ds凭证记账.Tables[0].TableName;
            grid凭证记账.DataSource = dataSource;
            // These key columns are hidden but still bound; fn效验记账 reads them from the cells to
            // fill the voucher-book rows.
            grid凭证记账.Columns["年"].Visible = false;
            grid凭证记账.Columns["期"].Visible = false;
            grid凭证记账.Columns["隶属部门"].Visible = false;
            grid凭证记账.Columns["序号"].Visible = false;

            // Only 记账结束编号 is editable, so the user only chooses how far each category is posted.
            grid凭证记账.Columns["凭证类别"].ReadOnly = true;
            grid凭证记账.Columns["待记账开始编号"].ReadOnly = true;
            grid凭证记账.Columns["待记账结束编号"].ReadOnly = true;
            grid凭证记账.Columns["记账开始编号"].ReadOnly = true;
            grid凭证记账.Columns["记账结束编号"].ReadOnly = false;
            grid凭证记账.Columns["年"].ReadOnly = true;
            grid凭证记账.Columns["期"].ReadOnly = true;
            grid凭证记账.Columns["隶属部门"].ReadOnly = true;
            grid凭证记账.Columns["序号"].ReadOnly = true;

            // Shows the 序号 of the first row in the display-only box; the box keeps its old text
            // when no rows come back.
            if (_ds凭证记账.Tables[0].Rows.Count > 0)
                txt凭证记账.Text = _ds凭证记账.Tables[0].Rows[0]["序号"].ToString();

            // An empty posting start defaults to the pending start, e.g. pending 5 to 12 with no
            // start gives a start of 5, so the user only needs to enter the end.
            for (int i = 0; i < grid凭证记账.Rows.Count; i++)
            {
                if (grid凭证记账.Rows[i].Cells["记账开始编号"].Value == System.DBNull.Value)
                {
                    grid凭证记账.Rows[i].Cells["记账开始编号"].Value = grid凭证记账.Rows[i].Cells["待记账开始编号"].Value;
                }
            }

            // Shows the closed year and period from Para below the grid.
            lab结账年期.Text = "已结账年期： " + ErpPub.Sys.Para.fn获取结账年().ToString() + " 年 " + ErpPub.Sys.Para.fn获取结账期().ToString()  +" 期";

            // 重设列属性
            grid凭证记账.ReSetColumnsFormat();
            // Headers are passed as one comma-separated string in column order, with a caption
            // repeated over each start/end pair.
            grid凭证记账.TitleHeads = new string[] { "隶属部门,年,期,序号,凭证类别,已审批未记账,已审批未记账,记账范围,记账范围" };
        }

        /// <summary>
        /// 编辑框键盘事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void EditKeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Digits and backspace pass through; any other key is replaced by '\0' and is not
                // entered. Because of this, int.Parse in EditLeave normally gets digits, and its
                // catch clears the text otherwise.
                if (e.KeyChar >= '0' && e.KeyChar <= '9' || e.KeyChar == '\b')
                    return;
                e.KeyChar = '\0';
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "键盘数据效验", ex);
            }
        }

        /// <summary>
        /// 编辑框失去焦点事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void EditLeave(object sender, EventArgs e)
        {
            try
            {
                // An empty value is left as it is; fn效验记账 later reports the missing field.
                if ((sender as TextBox).Text.Trim() == string.Empty)
                    return;

                if (_str标题栏 == "记账开始编号")
                {
                    if (Convert.ToInt32(grid凭证记账.Rows[_intRi].Cells["开始编号"].Value) != int.Parse((sender as TextBox).Text.Trim()))
                    {
                        Msg.Warning("“开始记账编号”必须和“开始编号”相等！");
                        (sender as TextBox).Text = string.Empty;
                        grid凭证记账.Rows[_intRi].Cells["记账开始编号"].Value = System.DBNull.Value;
                    }
                }
                else if (_str标题栏 == "记账结束编号")
                {
                    // The end must lie within the pending range. Example: with pending 5 to 12, an
                    // end of 15 or 3 is cleared and the cell set to DBNull, while any end from 5
                    // to 12 is kept, including one equal to the start.
                    if (Convert.ToInt32(grid凭证记账.Rows[_intRi].Cells["待记账结束编号"].Value) < int.Parse((sender as TextBox).Text.Trim()))
                    {
                        Msg.Warning("“记账结束编号”必须小于等于“待记账结束编号”！");
                        (sender as TextBox).Text = string.Empty;
                        grid凭证记账.Rows[_intRi].Cells["记账结束编号"].Value = System.DBNull.Value;
                    }
                    else if (int.Parse((sender as TextBox).Text.Trim()) < Convert.ToInt32(grid凭证记账.Rows[_intRi].Cells["待记账开始编号"].Value))
                    {
                        Msg.Warning("“记账结束编号”必须大于“待记账开始编号”！");
                        (sender as TextBox).Text = string.Empty;
                        grid凭证记账.Rows[_intRi].Cells["记账结束编号"].Value = System.DBNull.Value;
                    }
                }
            }
            catch
            {
                (sender as TextBox).Text = string.Empty;
            }
        }

        /// <summary>
        /// 效验凭证记账
        /// </summary>
        /// <param name="str错误">提示信息</param>
        /// <returns>效验结果</returns>
        private bool fn效验记账(ref string str错误)
        {
            // Becomes true as soon as one complete row has been added to the batch.
            bool _b有记账 = false;
            str错误 = string.Empty;
            int _int最大 = 0;
           

            if (grid凭证记账.Rows.Count == 0)
            {
                Msg.Warning("没有数据，不能记账！");
                return false;
            }

            using (da凭证记账 da = new da凭证记账())
            {
                // Every row in this batch gets the same new sequence number, the current maximum
                // for the current year and period plus one; e.g. a maximum of 7 gives 8.
                _int最大 = da.fn获取凭证本最大序号(Para.fn获取当前年(), Para.fn获取当前期()) + 1;
            }

            // Drops the batch from an earlier attempt so that a retry does not carry old rows.
            if (_ds凭证本 != null)
            {
                _ds凭证本.Dispose();
                _ds凭证本 = null;
            }

            _ds凭证本 = new Data凭证本();
                       
            for (int i = 0; i < grid凭证记账.Rows.Count; i++)
            {
                // Rows with no pending range are skipped without any message.
                if (grid凭证记账.Rows[i].Cells["待记账开始编号"].Value != System.DBNull.Value && grid凭证记账.Rows[i].Cells["待记账结束编号"].Value != System.DBNull.Value)
                {
                    // A row with both posting numbers becomes one book row; its start and end come
                    // from the posting columns, not the pending ones.
                    if (grid凭证记账.Rows[i].Cells["记账开始编号"].Value != System.DBNull.Value &&
                        grid凭证记账.Rows[i].Cells["记账结束编号"].Value != System.DBNull.Value)
                    {
                        DataRow dr = _ds凭证本.Tables[0].NewRow();

                        dr["隶属部门"] = grid凭证记账.Rows[i].Cells["隶属部门"].Value;
                        dr["年"] = grid凭证记账.Rows[i].Cells["年"].Value;
                        dr["期"] = grid凭证记账.Rows[i].Cells["期"].Value;
                        dr["序号"] = _int最大;
                        dr["凭证类别"] = grid凭证记账.Rows[i].Cells["凭证类别"].Value;
                        dr["开始编号"] = grid凭证记账.Rows[i].Cells["记账开始编号"].Value;
                        dr["结束编号"] = grid凭证记账.Rows[i].Cells["记账结束编号"].Value;

                        _ds凭证本.CW凭证本.Rows.Add(dr);

                        _b有记账 = true;
                    }
                    else
                    {
                        // Each missing field adds a line. These lines are seen only when no row
                        // was complete, because the caller displays str错误 only when the result is
                        // false.
                        if (grid凭证记账.Rows[i].Cells["记账开始编号"].Value == System.DBNull.Value)
                        {
                            str错误 += "凭证类别：" + grid凭证记账.Rows[i].Cells["凭证类别"].Value.ToString() + " 的开始编号不能为空！\r\n";
                        }
                        if (grid凭证记账.Rows[i].Cells["记账结束编号"].Value == System.DBNull.Value)
                        {
                            str错误 += "凭证类别：" + grid凭证记账.Rows[i].Cells["凭证类别"].Value.ToString() + " 的结束编号不能为空！\r\n";
                        }
                    }
                }
            }

            // When nothing was added and no row has an end number, the collected lines are
            // replaced by a single "no range selected" message.
            if (!_b有记账)
            {
                bool _b是 = true;
                for (int i = 0; i < grid凭证记账.Rows.Count; i++)
                {
                    if (grid凭证记账.Rows[i].Cells["记账结束编号"].Value != System.DBNull.Value)
                    {
                        _b是 = false;
                        break;
                    }
                }

                if (_b是)
                {
                    str错误 = "没有选择记账范围，不能记账！";
                }
            }

            return _b有记账;
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public Frm凭证记账()
        {
            InitializeComponent();
        }
        #endregion

        #region 窗体事件
        /// <summary>
        /// 窗体初始化事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void Frm凭证记账_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                _ds凭证记账 = new DataSet();

                ResumeLayout(true);

                // Unlocks events so that fn查询 does not return before loading.
                EventLock = false;

                fn查询();

                grid凭证记账.ReSetColumnsFormat();

                ResumeLayout(true);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }
        }
        #endregion

        #region 网格事件
        /// <summary>
        /// 开始编辑表格
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void grid凭证记账_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            try
            {
                // Saved before the editor appears, because EditLeave has no direct access to the
                // cell it is checking.
                _str标题栏 = (sender as DataGridView).Columns[e.ColumnIndex].DataPropertyName;
                _intRi = e.RowIndex;
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "开始编辑表格", ex);
            }
        }

        /// <summary>
        /// 添加键盘事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void grid凭证记账_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                // Adds key filtering and the range check to the editor control the grid shows for
                // this cell.
                e.Control.Leave += new EventHandler(EditLeave);
                e.Control.KeyPress += new KeyPressEventHandler(EditKeyPress); 
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "添加键盘事件", ex);
            }
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// 记账按钮
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void btn记账_Click(object sender, EventArgs e)
        {
            try
            {
                // Validation also builds _ds凭证本. An empty message means the warning was already
                // shown, as in the no-data case, so nothing more is displayed.
                if (fn效验记账(ref _str错误) == false)
                {
                    if(_str错误 != String.Empty)
                        Msg.Warning(_str错误);
                    return;
                }

                // Posting needs two separate confirmations.
                if (Msg.Question("确认要记账吗？") == DialogResult.Yes)
                {
                    if (Msg.Question("再次确认要记账吗？") == DialogResult.Yes)
                    {
                        Progress.ShowPorgress(false, "正在凭证记账，请稍候...");
                        using (da凭证记账 da = new da凭证记账())
                        {
                            // Year, period and sequence are taken from the first book row; 序号 is
                            // the same in every row, and 年 and 期 are copied from the grid.
                            int _int年 = Convert.ToInt32(_ds凭证本.CW凭证本.Rows[0]["年"]);
                            int _int期 = Convert.ToInt32(_ds凭证本.CW凭证本.Rows[0]["期"]);
                            int _int序号 = Convert.ToInt32(_ds凭证本.CW凭证本.Rows[0]["序号"]);
                            // After posting, the batch is released and the grid is reloaded so
                            // that only the ranges still pending remain.
                            da.fn凭证记账(_ds凭证本, _int年, _int期, _int序号, true,AppInfo.CurrentLoginName);
                            _ds凭证本.Dispose();
                            _ds凭证本 = null;
                            fn查询();
                        }
                        Progress.ClosePorgress();
                        Msg.Information("记账成功！");
                    }
                }


            }
            catch (Exception ex)
            {
                // Closes the progress display on failure so that it does not stay open over the
                // error message.
                Progress.ClosePorgress();
                ExceptionPolicy.ShowMessage(this, "记账按钮", ex);
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void btn关闭_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "关闭按钮", ex);
            }
        }
        #endregion

        private void txt凭证记账_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Swallows every typed character, so the sequence box only displays the value set
                // by fn查询.
                if (e.KeyChar != '\0')
                    e.KeyChar = '\0';
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "键盘按下", ex);
            }
        }

    }
}
