/*
 * Shows a read-only grid of the project auxiliary ledger that can be queried, previewed, printed
 * and drilled into a single voucher. The caller sets the call-mode and project-code properties
 * before the form initialises. Initialisation then runs one query: with call mode true, it runs
 * silently over months 1 to 12 of the current year, filtered by the preset code; with call mode
 * false, it goes through the query-condition dialog. Each query replaces the shared dataset, whose
 * first table feeds the grid through the form's dataSource binding and is also the data handed to
 * the report. Double-clicking a data cell or pressing the toolbar button opens the voucher of the
 * current row in view mode.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace BELROREN.WinUI.Zhangbu
{
    public partial class Frm项目辅助账_列表 : Pub.WinForm.DataForm
    {
        #region 属性

          /// <summary>
          /// 显示窗体方式，True 时为ERP系统调用，False为CW系统调用
          /// </summary>
        public bool 设置窗体调用方式
        {
            // Must be set before InitializeDataForm runs, since only that first query reads it;
            // left unset it is false, which shows the query dialog.
            set
            {
                _bol窗体调用方式 = value;
            }
        }

         /// <summary>
        /// 设置项目编码
        /// </summary>
        public string 设置项目编码
        {
            set
            {
                // Read only by the silent query path; an empty string turns the project filter
                // off.
                _项目编码 = value;
            }
        }

        #endregion 

        #region 变量

         /// <summary>
        /// 报表数据集
        /// </summary>
        DataSet _ds项目辅助账;

        /// <summary>
        /// 开始年月
        /// </summary>
        DateTime _dt开始年月;

        /// <summary>
        /// 结束年月
        /// </summary>
        DateTime _dt结束年月;

        /// <summary>
        /// 项目
        /// </summary>
        string _项目;

        /// <summary>
        /// 项目编码
        /// </summary>
        private string _项目编码;

        /// <summary>
        /// 查询窗体
        /// </summary>
        Frm项目辅助账_查询条件 frm;

        private bool _bol窗体调用方式 ;

        #endregion 

        public Frm项目辅助账_列表()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 主窗体载入后事件，设置网格及参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm项目辅助账_列表_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {

                string strYear = ErpPub.Sys.Para.fn获取当前年().ToString();
                string strMonth = ErpPub.Sys.Para.fn获取当前期().ToString();
                // Start and end both begin at day 1 of the current period; for example, period 3
                // gives day 1 of month 3 for both. They are used only to seed the query dialog.
                _dt开始年月 = DateTime.Parse(strYear + "-" + strMonth + "-1");
                _dt结束年月 = DateTime.Parse(strYear + "-" + strMonth + "-1");
                _ds项目辅助账 = new DataSet();


                this.ResumeLayout(true);
                this.grid项目辅助账.ReSetColumnsFormat(true);
                this.WindowState = FormWindowState.Maximized;//默认全屏打开窗体             

                // Cleared before querying because fn查询 returns without doing anything while
                // EventLock is true.
                this.EventLock = false;

                // Call mode true skips the dialog and queries the current year directly; false
                // opens the query dialog.
                fn查询(!_bol窗体调用方式);
            }
            catch (Exception ex)
            {
                Pub.ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="bol是否弹出查询窗体"></param>
        private void fn查询(bool bol是否弹出查询窗体)
        {

            if (this.EventLock) return;
            if (bol是否弹出查询窗体)
            {
                // The dialog is created once and then reused, so later queries reopen it with its
                // last entries; the stored dates and project seed it only on this first creation.
                if (frm == null)
                {
                    frm = new Frm项目辅助账_查询条件();
                    frm.设置开始年月 = _dt开始年月;
                    frm.设置结束年月 = _dt结束年月;
                    frm.按项目查询 = _项目;
                }

                // Only a Yes result runs the query; any other result leaves the dataset and grid
                // as they were.
                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.Yes)
                {
                    using (BELROREN.DataAccess.daCW查询 dal = new BELROREN.DataAccess.daCW查询())
                    {
                        // Arguments come as flag/value pairs for start year, end year, start
                        // month, end month and project. An empty project name turns the project
                        // filter off and passes 0 as the code, otherwise the dialog's project code
                        // is parsed as an integer.
                        _ds项目辅助账 = dal.fn项目辅助账(true,
                                           frm.按开始年查询, true,
                                           frm.按结束年查询, true,
                                           frm.按开始月查询, true,
                                           frm.按结束月查询, (frm.按项目查询 == string.Empty ? false : true),
                                           (frm.按项目查询 == string.Empty ? 0 : int.Parse(frm.按项目编码查询)));
                    }
                    // Keeps the form's fields in step with the values of the last accepted query.
                    _dt开始年月 = frm.设置开始年月;
                    _dt结束年月 = frm.设置结束年月;
                    _项目 = frm.按项目查询;

                    // The old filter is cleared before rebinding so it cannot hide rows of the new
                    // result, and the dataset's first table becomes the bound member.
                    dataSource.Filter = "";
                    dataSource.DataSource = _ds项目辅助账;
                    dataSource.DataMember = _ds项目辅助账.Tables[0].ToString();
                    grid项目辅助账.DataSource = dataSource;
                    // Each bound column is made read-only before the shared column formatting is
                    // reapplied.
                    for (int i = 0; i < grid项目辅助账.Columns.Count; i++)
                    {
                        grid项目辅助账.Columns[i].ReadOnly = true;
                    }
                    grid项目辅助账.ReSetColumnsFormat(true);
                }
            }
            else
            {

                using (BELROREN.DataAccess.daCW查询 dal = new BELROREN.DataAccess.daCW查询())
                {
                    // Silent path: the whole current year, months 1 to 12, with the project filter
                    // on only when the preset code is non-empty; the code is parsed as an integer.
                    _ds项目辅助账 = dal.fn项目辅助账(true,
                                       ErpPub.Sys.Para.fn获取当前年(), true,
                                       ErpPub.Sys.Para.fn获取当前年(), true,
                                       1, true,
                                       12, (_项目编码 == string.Empty ? false : true),
                                       (_项目编码 == string.Empty ? 0 : int.Parse(_项目编码)));
                }

                dataSource.Filter = "";
                dataSource.DataSource = _ds项目辅助账;
                dataSource.DataMember = _ds项目辅助账.Tables[0].ToString();
                grid项目辅助账.DataSource = dataSource;
                for (int i = 0; i < grid项目辅助账.Columns.Count; i++)
                {
                    grid项目辅助账.Columns[i].ReadOnly = true;
                }
                grid项目辅助账.ReSetColumnsFormat(true);

            }
        }

        #region 工具栏事件

        /// <summary>
        /// 工具条查询按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm项目辅助账_列表_DataQuerying(object sender, EventArgs e)
        {
            try
            {
                fn查询(true);
            }
            catch (Exception ex)
            {
                Pub.ExceptionPolicy.ShowMessage(this, "查询辅助账", ex);
            }
        }

        /// <summary>
        /// 工具条预览按钮事件,进行预览打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm项目辅助账_列表_PrintPreviewing(object sender, EventArgs e)
        {
            try
            {
                // At least one grid row is required. The report reads the dataset's first table
                // directly rather than the grid's view of it.
                if (grid项目辅助账.RowCount > 0)
                {
                    Pub.PrinterEx.RdlcReport.Report report = new Pub.PrinterEx.RdlcReport.Report();

                    // This name must match the data source declared inside the rdlc file, or the
                    // report cannot bind the table.
                    report.AppendDataSource("Data项目辅助账_CW项目辅助账", _ds项目辅助账.Tables[0]);

                    report.ReportName = "项目辅助账";
                    // The report file is located relative to the executable's startup folder.
                    report.ReportPath = Application.StartupPath + @"\Reports\CW\rpt项目辅助账.rdlc";

                    report.AppendParameter("Report企业名称", Pub.AppInfo.EnterpriseName);
                    report.AppendParameter("Report制表", Pub.AppInfo.CurrentLoginName.ToString());
                    report.AppendParameter("Report打印日期", DateTime.Now.ToShortDateString());
                    report.AppendParameter("Report报表名称", "项目辅助账");
                    report.Preview(this);
                }
                else
                {
                    Pub.WinForm.Msg.Warning("没有数据，不能预览！");
                }
            }
            catch (Exception ex)
            {
                Pub.ExceptionPolicy.ShowMessage(this, "预览项目辅助账", ex);
            }
        }

        /// <summary>
        /// 工具条打印按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm项目辅助账_列表_Printing(object sender, EventArgs e)
        {
            try
            {
                // Same report setup as the preview handler, ending in Print instead of Preview.
                if (grid项目辅助账.RowCount > 0)
                {

                    Pub.PrinterEx.RdlcReport.Report report = new Pub.PrinterEx.RdlcReport.Report();

                    report.AppendDataSource("Data项目辅助账_CW项目辅助账", _ds项目辅助账.Tables[0]);

                    report.ReportName = "项目辅助账";
                    report.ReportPath = Application.StartupPath + @"\Reports\CW\rpt项目辅助账.rdlc";

                    report.AppendParameter("Report企业名称", Pub.AppInfo.EnterpriseName);
                    report.AppendParameter("Report制表", Pub.AppInfo.CurrentLoginName.ToString());
                    report.AppendParameter("Report打印日期", DateTime.Now.ToShortDateString());
                    report.AppendParameter("Report报表名称", "项目辅助账");
                    report.Print(this);
                }
                else
                {
                    Pub.WinForm.Msg.Warning("没有数据，不能打印！");
                }
            }
            catch (Exception ex)
            {
                Pub.ExceptionPolicy.ShowMessage(this, "打印项目辅助账", ex);
            }
        }

        #endregion 

          /// <summary>
        /// DataGridView双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid项目辅助账_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (this.grid项目辅助账.HasData)
                {
                    // The +2 pixel margins exclude the row header and the column header, so
                    // double-clicking a header does not open a voucher.
                    if (e.X > grid项目辅助账.RowHeadersWidth + 2 && e.Y > grid项目辅助账.ColumnHeadersHeight + 2)
                    {
                        // The mouse arguments are passed through unchanged; the handler ignores
                        // them and works from the binding source's current row.
                        btn查看凭证_Click(sender, e);
                    }
                }
                else
                {
                    Pub.WinForm.Msg.Warning("没有数据，不能查看凭证！");
                }
            }
            catch (Exception ex)
            {
                Pub.ExceptionPolicy.ShowMessage(this, "鼠标双击", ex);
            }
        }

        /// <summary>
        /// 查看凭证事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn查看凭证_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (grid项目辅助账.Rows.Count > 0)
                {
                    // The binding source's current row, which follows the selected grid row.
                    DataRowView drv = (DataRowView)dataSource.Current;

                    if (drv == null)
                    {
                        Pub.WinForm.Msg.Warning("没有数据，不能查看！");
                        return;
                    }

                    // A row whose voucher ID is empty has no voucher to open, so the user is asked
                    // to pick another row.
                    if (drv["凭证ID"].ToString() == "")
                    {
                        Pub.WinForm.Msg.Warning("请选择有凭证编号的数据！");
                        return;

                    }

                    using (BELROREN.Common.DataCW凭证 data凭证 = new BELROREN.Common.DataCW凭证())
                    {
                        using (BELROREN.DataAccess.daCW凭证 dal凭证 = new BELROREN.DataAccess.daCW凭证())
                        {
                            // Loads the voucher with this ID into the data object that the entry
                            // form then displays.
                            dal凭证.fn查询CW凭证(data凭证, true, Convert.ToInt32(drv["凭证ID"].ToString()));
                        }

                        // Opened in the view-voucher state with DataMode View, so the toolbar is
                        // set for viewing; the dialog is modal and is disposed once it closes.
                        using (PingZheng.Frm填制凭证 frm填制凭证 = new BELROREN.WinUI.PingZheng.Frm填制凭证(BELROREN.Common.enm凭证窗体状态.查看凭证))
                        {
                            frm填制凭证.DataSource.DataSource = data凭证;
                            frm填制凭证.DataSource.DataMember = data凭证.CW凭证.TableName.ToString();

                            //工具栏按钮显示类型为查看
                            frm填制凭证.DataMode = Pub.DataMode.View;

                            frm填制凭证.ShowDialog(this);
                        }

                        // Clears the loaded voucher rows once the dialog has closed, before the
                        // data object is disposed.
                        if (data凭证.CW凭证.Rows.Count > 0)
                        {
                            data凭证.Clear();
                        }
                    }
                }
                else
                {
                    Pub.WinForm.Msg.Warning("没有数据，不能查看凭证！");
                }
            }
            catch (Exception ex)
            {
                Pub.ExceptionPolicy.ShowMessage(this, "查看数据", ex);
            }
        }
    }
}
