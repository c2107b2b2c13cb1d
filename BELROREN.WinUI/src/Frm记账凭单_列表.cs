/*
 * Shows the CW记账凭单 table of a Data记账凭单 dataset in a grid bound through dataSource, and fills it
 * with fifty generated rows when the data form initializes. fnProcessReportData reshapes any table
 * into fixed-size pages for printing. Each page holds PageRowCount minus one data rows followed by
 * one summary row. The summary row is built from per-column expressions.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using BELROREN.Common;
using BELROREN.DataAccess;
using Pub.PrinterEx;

namespace BELROREN.WinUI
{
    public partial class Frm记账凭单_列表 : DataForm
    {
        public Frm记账凭单_列表()
        {
            InitializeComponent();
        }

        private void Frm记账凭单_列表_PrintPreviewing(object sender, EventArgs e)
        {
        }

        private void Frm记账凭单_列表_InitializeDataForm(object sender, EventArgs e)
        {
            // Each generated row gets 凭证ID 0, numbered 摘要 and 科目名称 texts, and equal debit and
            // credit of i*100, so row 3 carries 300 on both sides.
            for (int i = 0; i < 50; i++)
            {
                DataRow _dr = data记账凭单.Tables["CW记账凭单"].NewRow();
                _dr[0] = 0;
                _dr[1] = "摘要"+i.ToString();
                _dr[2] = "科目名称"+i.ToString();
                _dr[3] = i * 100;
                _dr[4] = i * 100;
                data记账凭单.Tables[0].Rows.Add(_dr);
            }
        }
        
        public DataTable fnProcessReportData(DataTable source
        , int PageRowCount, string[] 列表达式)
        {
            //
            //这个函数负责将源数据表填充至打印表中
            //
            DataTable TempTable = source.Clone();
            // The copy drops keys and allows nulls, so blank padding rows and partly filled
            // summary rows can be added without violating the source schema.
            TempTable.Constraints.Clear();
            int i;
            for (i = 0; i < TempTable.Columns.Count; i++)
            {
                TempTable.Columns[i].AllowDBNull = true;
            }

            DataTable Dest_Table = TempTable.Clone();//用于保存目标表
            int RecCount = PageRowCount;//每页数据行数
            DataRow newDR = null;
            for (int rows = 0; rows < source.Rows.Count; rows++)
            {
                // A page is full at RecCount-1 rows because the summary row takes the last slot.
                // With PageRowCount 5 and 10 source rows, rows 0-3 plus a summary form page one,
                // and rows 4-7 plus a summary form page two.
                if (TempTable.Rows.Count == (RecCount - 1))
                {
                    for (int j = 0; j < TempTable.Rows.Count; j++)
                    {
                        Dest_Table.Rows.Add(TempTable.Rows[j].ItemArray);
                    }
                    newDR = Dest_Table.NewRow();
                    // Entry ii fills column ii. An expression containing SUM in any case is
                    // evaluated over the current page only. A null or empty entry leaves the cell
                    // DBNull. Any other text is stored as-is.
                    for (int ii = 0; ii < 列表达式.Length; ii++)
                    {
                        string 表达式 = 列表达式[ii] == null ? "" : 列表达式[ii];
                        if (表达式.ToUpper().IndexOf("SUM") >= 0)
                        {
                            newDR[ii] = TempTable.Compute(表达式, "");
                        }
                        else if (表达式 == "") newDR[ii] = System.DBNull.Value;
                        else newDR[ii] = 表达式;
                    }
                    Dest_Table.Rows.Add(newDR);
                    TempTable.Rows.Clear();
                    TempTable.AcceptChanges();
                    // The row that triggered the flush starts the next page, so no source row is
                    // skipped.
                    TempTable.Rows.Add(source.Rows[rows].ItemArray);
                }
                else
                {
                    TempTable.Rows.Add(source.Rows[rows].ItemArray);
                }
            }
            // Handles the last, partly filled page, and yields nothing for an empty source. In the
            // 10-row example, rows 8 and 9 get two blank rows and a summary, giving 15 rows in
            // all.
            if (TempTable.Rows.Count > 0)
            {
                int RemainRow = RecCount - TempTable.Rows.Count - 1;//补齐数据表行数
                //补齐数据表行数
                if (RemainRow < 0) RemainRow = 0;
                for (int i1 = 0; i1 < RemainRow; i1++)
                {
                    newDR = TempTable.NewRow();
                    TempTable.Rows.Add(newDR);
                }
                for (int j = 0; j < TempTable.Rows.Count; j++)
                {
                    Dest_Table.Rows.Add(TempTable.Rows[j].ItemArray);
                }
                newDR = Dest_Table.NewRow();
                for (int ii = 0; ii < 列表达式.Length; ii++)
                {
                    string 表达式 = 列表达式[ii] == null ? "" : 列表达式[ii];
                    if (表达式.ToUpper().IndexOf("SUM") >= 0)
                    {
                        newDR[ii] = TempTable.Compute(表达式, "");
                    }
                    else if (表达式 == "") newDR[ii] = System.DBNull.Value;
                    else newDR[ii] = 表达式;
                }
                Dest_Table.Rows.Add(newDR);
                TempTable.Rows.Clear();
                TempTable.AcceptChanges();
            }
            return Dest_Table;

        }
    }
}
