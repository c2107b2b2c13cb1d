/*
 * Drives the voucher workflow through the accounting program's forms and data-access classes. A
 * template form generates a voucher that the voucher form saves; the approval and posting forms
 * move it on; the month-end form closes the period. Each test first sets the current year and open
 * period with OpenPeriod, then answers the windows the forms open through Answer. Results are read
 * back from the database with Row or the data-access queries.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BELROREN.Common;
using BELROREN.DataAccess;
using BELROREN.DataAccess.PingZheng;
using BELROREN.WinUI.PingZheng;
using ErpPub.Sys;
using Pub.DataAcess;
using Pub.WinForm;
using Xunit;

namespace BELROREN.Tests
{
    // The vouchers: made from a template and saved through the voucher form, approved, posted, shown in the books,
    // and the month closed. Each test works in a month of its own of the current year (April, March, February).
    public partial class WinUITests
    {
        [Fact]
        public void TemplateVoucherIsSavedWithItsHeaderAndLines()
        {
            int year = Para.fn获取当前年();
            OpenPeriod(year, 4);
            Frm常用凭证_交学杂费 form = new Frm常用凭证_交学杂费();
            Answer(form, frm =>
            {
                if (frm is Frm填制凭证)
                {
                    // The voucher form's binding source sits on a table of the typed voucher set,
                    // so its header and detail tables can be changed and checked directly.
                    DataCW凭证 ds = (DataCW凭证)((Frm填制凭证)frm).DataSource.DataTable.DataSet;
                    // A credit changed by hand no longer matches the debit: the save is refused (a warning).
                    ds.CW凭证明细.Rows[1]["贷方"] = 699m;
                    Tool(frm, "bar填制凭证", "tool保存");
                    // The header row is still Added after the refused save, so nothing was
                    // written.
                    Assert.Equal(DataRowState.Added, ds.CW凭证.Rows[0].RowState);
                    // With the credit back at 700, the credits equal the debit again and the
                    // second save goes through.
                    ds.CW凭证明细.Rows[1]["贷方"] = 700m;
                    Tool(frm, "bar填制凭证", "tool保存");
                    frm.Close();
                }
                else Click(frm, DialogResult.OK);
            }, () =>
            {
                Field<DateTextBox>(form, "txt日期").DateValue = new DateTime(year, 4, 8);
                Field<DataSelector>(form, "txt学院账号").SetRow(Row("SELECT * FROM CW项目 WHERE 项目ID = 3"));
                Field<DataSelector>(form, "txt学生").SetRow(Row("SELECT * FROM 学生 WHERE 学生ID = 1"));
                Field<DataSelector>(form, "txt科目").SetRow(Row("SELECT * FROM CW会计科目 WHERE 科目编码 = '1001'"));
                Field<TextBox>(form, "txt学费").Text = "1000.00";
                Field<TextBox>(form, "txt住宿费").Text = "200.00";
                Field<TextBox>(form, "txt滞纳金").Text = "50.01";
                Tool(form, "bar交学杂费", "btn生成凭证");
            });

            DataRow voucher = Row("SELECT * FROM CW凭证 WHERE 年 = " + year + " AND 期 = 4");
            Assert.Equal("记", voucher["凭证类别"]);
            Assert.Equal(1, voucher["凭证编号"]);
            Assert.Equal((int)enm凭证状态.维护, voucher["状态ID"]);
            Assert.Equal("admin", voucher["制单人"]);
            DataCW凭证 saved = new DataCW凭证();
            using (daCW凭证 da = new daCW凭证())
            {
                da.fn查询CW凭证明细(saved, true, (int)voucher["凭证ID"]);
            }
            // 50.01 split half and half: the lines take 25.01 and 25.00, so the credits still add up to the debit.
            Assert.Equal(new[] { "1 1001 1250.01 0.00 ", "2 500101 0.00 700.00 ", "3 2241 0.00 300.00 3", "4 500102 0.00 200.00 ",
                "5 500104 0.00 25.01 ", "6 2241 0.00 25.00 3" },
                saved.CW凭证明细.Rows.Cast<DataRow>().Select(r => string.Join(" ", r["行次"], r["科目编码"], r["借方"], r["贷方"], r["项目ID"])));
        }

        [Fact]
        public void ApprovedVouchersArePostedInOneBatchAndTheBooksShowThem()
        {
            int year = Para.fn获取当前年();
            OpenPeriod(year, 3);
            Frm常用凭证_发放工资 form = new Frm常用凭证_发放工资();
            Answer(form, frm =>
            {
                if (frm is Frm填制凭证)
                {
                    Tool(frm, "bar填制凭证", "tool保存");
                    frm.Close();
                }
                else Click(frm, DialogResult.OK);
            }, () =>
            {
                Field<DateTextBox>(form, "txt日期").DateValue = new DateTime(year, 3, 25);
                Field<DataSelector>(form, "txt学院账号").SetRow(Row("SELECT * FROM CW项目 WHERE 项目ID = 3"));
                Field<TextBox>(form, "txt工资").Text = "5000.00";
                Field<TextBox>(form, "txt福利费").Text = "300.00";
                Tool(form, "bar科研划拨", "btn生成凭证");
            });
            int id = (int)Row("SELECT * FROM CW凭证 WHERE 年 = " + year + " AND 期 = 3")["凭证ID"];

            // Only approved vouchers wait for posting: approve every voucher the approval dialog shows.
            Frm填制凭证 approval = new Frm填制凭证(enm凭证窗体状态.审批);
            Answer(approval, frm => Click(frm, DialogResult.Yes, DialogResult.OK), () =>
            {
                // The count is read once, before any approval, and the form is approved that many
                // times; windows it opens are answered with Yes or OK.
                for (int i = approval.DataSource.Count; i > 0; i--) Tool(approval, "bar填制凭证", "btn审核");
            });
            Assert.Equal((int)enm凭证状态.审核, Row("SELECT * FROM CW凭证 WHERE 凭证ID = " + id)["状态ID"]);

            Frm凭证记账 posting = new Frm凭证记账();
            Answer(posting, frm => Click(frm, DialogResult.Yes, DialogResult.OK), () =>
            {
                // Exactly one pending row belongs to category 记, and its first pending number is
                // the new voucher's 1. Ending the range at the last pending number posts all of
                // them in one batch.
                DataGridViewRow pending = Field<DataGridView>(posting, "grid凭证记账").Rows.Cast<DataGridViewRow>()
                    .Single(r => (string)r.Cells["凭证类别"].Value == "记");
                Assert.Equal(1, pending.Cells["待记账开始编号"].Value);
                pending.Cells["记账结束编号"].Value = pending.Cells["待记账结束编号"].Value;
                Click(posting, "btn记账");
            });

            DataRow voucher = Row("SELECT * FROM CW凭证 WHERE 凭证ID = " + id);
            Assert.Equal((int)enm凭证状态.记帐, voucher["状态ID"]);
            Assert.Equal("admin", voucher["记账人"]);
            DataRow batch = Row("SELECT * FROM CW凭证本 WHERE 年 = " + year + " AND 期 = 3");
            // One batch, numbered 1, for category 记 covers vouchers 1 to 1.
            Assert.Equal(new object[] { 1, "记", 1, 1 }, new[] { batch["序号"], batch["凭证类别"], batch["开始编号"], batch["结束编号"] });
            using (daCW查询 da = new daCW查询())
            {
                DataTable ledger = da.fn明细账(true, year, true, year, true, 3, true, 3, true, "510101", true, "510101", true, false).Tables[0];
                Assert.Equal(2, ledger.Select("凭证ID = " + id).Length);
            }
        }

        [Fact]
        public void PostingTakesApprovedVouchersOnlyAndTheMonthClosesOncePosted()
        {
            int year = Para.fn获取当前年();
            OpenPeriod(year, 2);
            using (daBase da = new daBase())
            {
                // Two balanced February vouchers: 8001 (状态ID 3) debits 1001 by 100 against 100201,
                // and 8002 (状态ID 1) credits 1001 by 50 against 100201.
                da.DataBase.ExecuteSql(@"
INSERT INTO CW凭证 (凭证ID, 年, 期, 日期, 凭证类别, 凭证编号, 临时编号, 状态ID, 状态编码, 隶属部门) VALUES
 (8001, " + year + ", 2, '" + year + "-02-03', '记', 1, 1, 3, '3', '财务处'), (8002, " + year + ", 2, '" + year + @"-02-04', '记', 2, 2, 1, '1', '财务处');
INSERT INTO CW凭证明细 (ID, 凭证ID, 行次, 摘要, 科目编码, 借方, 贷方) VALUES
 (8001, 8001, 1, '提现', '1001', 100, 0), (8002, 8001, 2, '提现', '100201', 0, 100),
 (8003, 8002, 1, '存现', '100201', 50, 0), (8004, 8002, 2, '存现', '1001', 0, 50);");
            }
            Data凭证本 book = new Data凭证本();
            // One batch row for numbers 1 to 2 of category 记 in period 2, so the batch takes in
            // both vouchers.
            book.CW凭证本.Rows.Add("财务处", year, 2, 1, "记", 1, 2);
            using (da凭证记账 da = new da凭证记账())
            {
                // 记-2 is not approved: nothing of the batch is kept.
                Exception refused = Assert.ThrowsAny<Exception>(() => da.fn凭证记账(book, year, 2, 1, true, "admin"));
                Assert.Contains("记-2 还没有审核", refused.Message);
                // No batch number was stored, so the refused batch left nothing behind.
                Assert.Equal(0, da.fn获取凭证本最大序号(year, 2));
                // Closing is refused too while the month holds unposted vouchers.
                Exception closing = Assert.ThrowsAny<Exception>(() => da.fn月末结账(year, 2, "admin"));
                Assert.Contains("未记账", closing.Message);

                // 状态ID 3 is what 8001 already has; with it, 8002 can be posted.
                da.DataBase.ExecuteSql("UPDATE CW凭证 SET 状态ID = 3, 状态编码 = '3' WHERE 凭证ID = 8002");
                // Drops the batch row added before, which is still Added in the set after the
                // refused call, so the batch is added only once.
                book.RejectChanges();
                book.CW凭证本.Rows.Add("财务处", year, 2, 1, "记", 1, 2);
                da.fn凭证记账(book, year, 2, 1, true, "admin");
            }
            // Posting moved 8002 from 状态ID 3 to 4.
            Assert.Equal(4, Row("SELECT * FROM CW凭证 WHERE 凭证ID = 8002")["状态ID"]);

            Frm月末结账 close = new Frm月末结账();
            // With both vouchers posted, the month closes and the open period moves from 2 to 3.
            Answer(close, frm => Click(frm, DialogResult.Yes, DialogResult.OK), () => Click(close, "btn月结"));
            Assert.Equal(3, Para.fn获取当前期());
            DataRow cash = Row("SELECT * FROM CW发生额余额 WHERE 年 = " + year + " AND 期 = 2 AND 科目编码 = '1001'");
            // The cash account's February totals: 100 debit from 8001 and 50 credit from 8002.
            Assert.Equal(new object[] { 100m, 50m }, new[] { cash["借方发生额"], cash["贷方发生额"] });
        }

        /// <summary>
        /// Fills a new set with the query and returns its first row; a query with no rows throws
        /// instead of returning null.
        /// </summary>
        private static DataRow Row(string sql)
        {
            DataSet ds = new DataSet();
            using (daBase da = new daBase())
            {
                da.DataBase.FillDataSetBySql(ds, "t", sql);
            }
            return ds.Tables["t"].Rows[0];
        }
    }
}
