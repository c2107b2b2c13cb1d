/*
 * Prints or previews one accounting voucher as an RDLC report, doing all the work inside the
 * constructor. The constructor loads the voucher header and its detail rows by ID into a DataCW凭证
 * and stores it in _dataSet. 页面分割 reads that dataset and turns the detail rows into blocks of
 * seven, each block closed by a 合计 row. Header columns become report parameters, with placeholder
 * values where a column is DBNull. The constructor then either prints or previews the report,
 * depending on bol打印或预览. 页面分割 depends on _dataSet, so it can only run after the constructor has
 * loaded it.
 */
using System;
using Pub.WinForm;
using System.Windows.Forms;
using ErpPub.WinSys;
using ErpPub.Common;
using ErpPub.Sys;
using BELROREN.DataAccess;
using BELROREN.Common;
using Pub.PrinterEx.RdlcReport;
using System.Data;

namespace BELROREN.WinUI
{
    public class 记账凭单Class
    {
        private DataSet _dataSet;

        private int PageNum;

        private int ReportYear;

        private int ReportMonth;

        private int ReportDay;

        private String Report复核;

        private String Report制单;

        private String Report出纳;

        private String  Report凭证号;

        private DateTime datetime;

        public 记账凭单Class(int ID,bool bol打印或预览,DataForm dataform)
        {
            DataCW凭证 CW凭证Data = new DataCW凭证();
            using (daCW凭证 da= new daCW凭证())
            {
                // ID is passed with a true flag, and every other flag argument is false.
                da.fn查询CW凭证(CW凭证Data,true ,ID,false ,0,false,0,
                    false,0,false,DateTime.MinValue,false,DateTime.MinValue,false,string.Empty,false,
                    string.Empty,false,0,false,0,false,0,false,string.Empty,false,string.Empty,
                    false,DateTime.MinValue,false,DateTime.MinValue,false,string.Empty,false,DateTime.MinValue,
                    false,DateTime.MinValue,false,string.Empty,false,DateTime.MinValue,false ,
                    DateTime.MinValue,false,string.Empty ,false,DateTime.MinValue,false,DateTime.MinValue,false,
                    0,false,Convert.ToInt32(enm凭证状态.审核).ToString(),false,string.Empty,
                    false,string.Empty,false,0,false,1,false,1);
                da.fn查询CW凭证明细(CW凭证Data, true, ID);

            }

            _dataSet = CW凭证Data;
            Report report = new Report();
            // The data source name "DataCW凭证_CW凭证明细" must match the dataset name used in
            // rpt记账凭单.rdlc.
            report.AppendDataSource("DataCW凭证_CW凭证明细", 页面分割());
            report.ReportName = "记账凭单";
            report.ReportPath = Application.StartupPath + @"\Reports\CW\rpt记账凭单.rdlc";

            DataView dv1 = new DataView(CW凭证Data.Tables["CW凭证"], "凭证ID=" + ID.ToString(), "凭证ID", DataViewRowState.CurrentRows);
            // If no header row matches ID, the report fields keep their defaults: 0 for the
            // numbers and null for the strings.
            if (dv1.Count > 0)
            {
                if (dv1[0]["制单人"] != DBNull.Value)
                {
                    Report制单 = dv1[0]["制单人"].ToString();
                }
                else
                {
                    // A missing name becomes a single space rather than an empty string.
                    Report制单 = " ";
                }

                if (dv1[0]["审核人"] != DBNull.Value)
                {
                    Report复核 = dv1[0]["审核人"].ToString();
                }
                else
                {
                    Report复核 = " ";
                }

                if (dv1[0]["出纳人"] != DBNull.Value)
                {
                    Report出纳 = dv1[0]["出纳人"].ToString();
                }
                else
                {
                    Report出纳 = " ";
                }

                if (dv1[0]["附件张数"] != DBNull.Value)
                {
                    PageNum = Convert.ToInt32(dv1[0]["附件张数"]);
                }
                else
                {
                    PageNum = 0;
                }
                if (dv1[0]["制单时间"] != DBNull.Value)
                {
                    datetime = Convert.ToDateTime(dv1[0]["制单时间"]);
                }
                else
                {
                    // If no preparation time is recorded, the current date fills the report's
                    // year, month and day.
                    datetime = DateTime.Now;
                }
                if (dv1[0]["凭证编号"] != DBNull.Value)
                {
                    // The number goes through Convert.ToInt32, so a stored value of 12 prints as
                    // "12".
                    Report凭证号 = Convert.ToInt32(dv1[0]["凭证编号"]).ToString();
                }
                else
                {
                    Report凭证号 = "";
                }
                ReportYear = datetime.Year;
                ReportMonth = datetime.Month;
                ReportDay = datetime.Day;
            }

            report.AppendParameter("PageNum", PageNum.ToString());
            report.AppendParameter("ReportID", Report凭证号);
            report.AppendParameter("Report复核", Report复核);
            report.AppendParameter("Report制单", Report制单);
            report.AppendParameter("Report出纳", Report出纳);
            report.AppendParameter("ReportYear", ReportYear.ToString());
            report.AppendParameter("ReportMonth", ReportMonth.ToString());
            report.AppendParameter("ReportDay", ReportDay.ToString());
            report.AppendParameter("Report报表名称", "示例单位记账凭单");
            // True prints directly and false opens a preview, each with dataform passed to the
            // call.
            if (bol打印或预览)
            {
                report.Print(dataform);
            }
            else
            {
                report.Preview(dataform);
            }
        }

        public DataTable 页面分割()
        {
            // The clone copies the detail table's columns but no rows.
            DataTable dt打印 = _dataSet.Tables["CW凭证明细"].Clone();
            // Padding rows and 合计 rows have no 行次, so that column must accept nulls, and
            // constraints are cleared so these extra rows can be added.
            dt打印.Columns["行次"].AllowDBNull = true;
            dt打印.Constraints.Clear();
            decimal debit = 0;
            decimal credit = 0;
            int 明细行数 = 0;
            for (int i1 = 0; i1 < _dataSet.Tables["CW凭证"].Rows.Count; i1++)
            {
                // Both totals are built from the whole voucher before any row is copied, so every
                // 合计 row, including the ones in the middle, shows the full voucher total rather
                // than a per-block subtotal.
                debit = 0;
                credit = 0;
                int int凭证ID = Convert.ToInt32(_dataSet.Tables["CW凭证"].Rows[0]["凭证ID"]);
                DataView dv = new DataView(_dataSet.Tables["CW凭证明细"], "凭证ID=" + int凭证ID.ToString(), "凭证ID", DataViewRowState.CurrentRows);
                for (int j = 0; j < dv.Count; j++)
                {
                    if (dv[j]["借方"] != DBNull.Value)
                    {
                        debit += Convert.ToDecimal(dv[j]["借方"]);
                    }
                    if (_dataSet.Tables["CW凭证明细"].Rows[j]["贷方"] != DBNull.Value)
                    {
                        credit += Convert.ToDecimal(dv[j]["贷方"]);
                    }
                }
                for (int i = 0; i < dv.Count; i++)
                {
                    dt打印.Rows.Add(dv[i].Row.ItemArray);
                    明细行数++;
                    if (i != dv.Count - 1)
                    {
                        // A mid-voucher 合计 is added after every seventh copied row, but never
                        // after the last row. The last row is closed by the block below instead.
                        if (明细行数 % 7 == 0)
                        {
                            DataRow dr1 = dt打印.NewRow();
                            dr1["凭证ID"] = int凭证ID;
                            dr1["摘要"] = "合计";
                            dr1["科目名称"] = "";
                            dr1["借方"] = debit;
                            dr1["贷方"] = credit;
                            dt打印.Rows.Add(dr1);
                            明细行数 = 0;
                        }
                    }
                    if(i==_dataSet.Tables["CW凭证明细"].Rows.Count-1)
                    {
                        // Blank rows pad the final block up to seven lines. With 10 detail rows: a
                        // 合计 follows row 7 and 明细行数 resets to 0, rows 8 to 10 bring it to 3,
                        // (7-3)%7 gives 4 blank rows, and a final 合计 follows, for 16 rows in all.
                        // With exactly 7 rows, 明细行数 is 7, so no padding is added, and only the
                        // final 合计 follows.
                        for(int j=0;j<(7-明细行数%7)%7;j++)
                        {
                            DataRow dr1 = dt打印.NewRow();
                            dr1["凭证ID"] = int凭证ID;
                            dt打印.Rows.Add(dr1);
                        }
                        DataRow dr2 = dt打印.NewRow();
                        dr2["凭证ID"] = int凭证ID;
                        dr2["摘要"] = "合计";
                        dr2["科目名称"] = "";
                        dr2["借方"] = debit;
                        dr2["贷方"] = credit;
                        dt打印.Rows.Add(dr2);
                    }
                }
            }
            return dt打印;
        }
    }
}
