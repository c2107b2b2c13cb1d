/*
 * Checks the ledger queries of daCW查询 and daCW凭证, and the book list forms, against the small
 * voucher set described below with hand-worked expected figures. WithBookVouchers clears the
 * 2000–2001 book data, inserts the set, and moves the open and closed periods in 系统参数. It then
 * restores the saved period values in a finally block, even when the test fails. Form tests pass
 * Answer one callback for each window the form opens and a second action to run against the loaded
 * form. The callbacks fill the query dialog's controls by field name and click its confirm button.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BELROREN.DataAccess;
using BELROREN.WinUI.ZhangBu;
using BELROREN.WinUI.Zhangbu;
using Pub.DataAcess;
using Pub.WinForm;
using Xunit;

namespace BELROREN.Tests
{
    // The books: the ledger procedures through BELROREN.DataAccess's calls, and the book forms through their query dialogs, on a small
    // set of vouchers of year 2001 counted by hand (its own periods, project 99, cash 500 and fund 500 carried from
    // 2000-12; the open period is 2001-02 meanwhile):
    //   9001 2001-01-05 记-1 posted    1001 借 1000 / 3001 贷 1000
    //   9002 2001-01-20 记-2 posted    100201 借 5000 / 500101 贷 5000 (posting batch 1)
    //   9003 2001-02-10 记-1 posted    510102 借 300 (project 99) / 1001 贷 300
    //   9004 2001-02-15 记-2 posted    122101 借 200 (project 99, employee 1) / 1001 贷 200
    //   9005 2001-02-20 记-3 audited   1001 借 100 / 3001 贷 100
    public partial class WinUITests
    {
        /// <summary>
        /// Period end dates are the first day plus one month minus one day: for month 2 this gives
        /// 2001-02-28. Voucher 9005 has status 3 where the others have 4; it is the audited,
        /// unposted one the queries include only on request. The voucher book row records numbers 2
        /// to 2 as batch 1 of 2001-01. The last statement makes 2001-02 the current period and
        /// 2001-01 the closed one.
        /// </summary>
        private const string BookVouchers = @"
INSERT INTO 期间 (年, 期, 开始日期, 结束日期) SELECT 2001, m, make_date(2001, m, 1), (make_date(2001, m, 1) + interval '1 month - 1 day')::date FROM generate_series(1, 12) m;
INSERT INTO CW项目 (项目ID, 项目编码, 项目名称, 隶属部门, 项目类别ID, 员工ID, 限额) VALUES (99, 'T99', '测试项目', '财务处', 1, 1, 1000);
INSERT INTO CW发生额余额 (年, 期, 科目编码, 期初余额, 期末余额) VALUES (2000, 12, '1001', 500, 500), (2000, 12, '3001', 500, 500);
INSERT INTO CW凭证 (凭证ID, 年, 期, 日期, 凭证类别, 凭证编号, 临时编号, 状态ID, 状态编码, 隶属部门) VALUES
 (9001, 2001, 1, '2001-01-05', '记', 1, 1, 4, '4', '财务处'), (9002, 2001, 1, '2001-01-20', '记', 2, 2, 4, '4', '财务处'),
 (9003, 2001, 2, '2001-02-10', '记', 1, 1, 4, '4', '财务处'), (9004, 2001, 2, '2001-02-15', '记', 2, 2, 4, '4', '财务处'),
 (9005, 2001, 2, '2001-02-20', '记', 3, 3, 3, '3', '财务处');
INSERT INTO CW凭证明细 (ID, 凭证ID, 行次, 摘要, 科目编码, 借方, 贷方, 项目ID, 员工ID) VALUES
 (9001, 9001, 1, '收到拨款', '1001', 1000, 0, NULL, NULL), (9002, 9001, 2, '收到拨款', '3001', 0, 1000, NULL, NULL),
 (9003, 9002, 1, '收学费', '100201', 5000, 0, NULL, NULL), (9004, 9002, 2, '收学费', '500101', 0, 5000, NULL, NULL),
 (9005, 9003, 1, '购材料', '510102', 300, 0, 99, NULL), (9006, 9003, 2, '购材料', '1001', 0, 300, NULL, NULL),
 (9007, 9004, 1, '张明借款', '122101', 200, 0, 99, 1), (9008, 9004, 2, '张明借款', '1001', 0, 200, NULL, NULL),
 (9009, 9005, 1, '收回现金', '1001', 100, 0, NULL, NULL), (9010, 9005, 2, '收回现金', '3001', 0, 100, NULL, NULL);
INSERT INTO CW凭证本 (隶属部门, 年, 期, 序号, 凭证类别, 开始编号, 结束编号) VALUES ('财务处', 2001, 1, 1, '记', 2, 2);
UPDATE 系统参数 SET 当前年 = 2001, 当前期 = 2, 结账年 = 2001, 结账期 = 1;";

        /// <summary>
        /// Also runs before BookVouchers, so rows left by an earlier failed run do not collide with
        /// the fixed ids.
        /// </summary>
        private const string BookCleanup = @"
DELETE FROM CW凭证 WHERE 年 = 2001; DELETE FROM CW凭证本 WHERE 年 = 2001; DELETE FROM CW发生额余额 WHERE 年 IN (2000, 2001);
DELETE FROM 期间 WHERE 年 = 2001; DELETE FROM CW项目 WHERE 项目ID = 99;";

        [Fact]
        public void AccountBooksGiveTheHandCountedBalancesAndLines()
        {
            WithBookVouchers(() =>
            {
                using (daCW查询 da = new daCW查询())
                {
                    // Balance sheet: opening carried from 2000-12, parents add up their sub-accounts, credit accounts count
                    // credit minus debit; the audited voucher only when asked for.
                    DataTable t = da.fn余额表(true, 2001, true, 2001, true, 1, true, 2, false, "", false, "", false, 0, false, 0,
                        false, 0, false, 0, false, false, true, false).Tables[0];
                    AssertBalance(Row(t, "期 = 1 AND 科目编码 = '1001'"), 500, 1000, 0, 1500);
                    AssertBalance(Row(t, "期 = 2 AND 科目编码 = '1001'"), 1500, 0, 500, 1000);
                    AssertBalance(Row(t, "期 = 1 AND 科目编码 = '1002'"), 0, 5000, 0, 5000);
                    AssertBalance(Row(t, "期 = 1 AND 科目编码 = '3001'"), 500, 0, 1000, 1500);
                    // Account 1001 alone in period 2, this time with the audited voucher: 1500 +
                    // 100 − 500 = 1100.
                    t = da.fn余额表(true, 2001, true, 2001, true, 2, true, 2, true, "1001", true, "1001", false, 0, false, 0,
                        false, 0, false, 0, false, false, true, true).Tables[0];
                    AssertBalance(t.Rows.Cast<DataRow>().Single(), 1500, 100, 500, 1100);

                    // General ledger of the open year: the year's debit and credit so far.
                    t = da.fn总账(true, "1001", true, "1001", false, 0, false, 0, true, false).Tables[0];
                    DataRow february = Row(t, "期 = 2");
                    Assert.Equal(1000m, february["本年借方"]);
                    Assert.Equal(500m, february["本年贷方"]);

                    // Cash journal: opening, lines with the running balance, month and year totals.
                    t = da.fn日记账(true, 2001, true, 2001, true, 1, true, 2, true, "1001", true, "1001", true, false).Tables[0];
                    Assert.Equal(new[] { "期初余额", "收到拨款", "本月合计", "本年累计", "购材料", "张明借款", "本月合计", "本年累计" },
                        t.Rows.Cast<DataRow>().Select(r => (string)r["摘要"]));
                    Assert.Equal(new object[] { 500m, 1500m, 1500m, 1500m, 1200m, 1000m, 1000m, 1000m },
                        t.Rows.Cast<DataRow>().Select(r => r["余额"]));
                    Assert.Equal(DBNull.Value, t.Rows[0]["凭证ID"]);
                    Assert.Equal(9003, t.Rows[4]["凭证ID"]);

                    // Subject summary of January: at level 1, by number range, by posting batch.
                    t = da.fn凭证汇总(true, 2001, true, 1, false, null, true, 1, false, "", false, "", 0).Tables[0];
                    Assert.Equal(new[] { "1001:1000.00:0.00", "1002:5000.00:0.00", "3001:0.00:1000.00", "5001:0.00:5000.00" },
                        t.Rows.Cast<DataRow>().Select(r => r["科目编码"] + ":" + r["借方金额"] + ":" + r["贷方金额"]));
                    // Category 记 with numbers 1 to 1 selects only voucher 9001, hence its two
                    // accounts 1001 and 3001.
                    t = da.fn凭证汇总(true, 2001, true, 1, true, "记", false, 0, true, "1", true, "1", 0).Tables[0];
                    Assert.Equal(new[] { "1001", "3001" }, t.Rows.Cast<DataRow>().Select(r => (string)r["科目编码"]));
                    // Batch 1 selects voucher 9002, listed at its own sub-accounts rather than
                    // rolled up.
                    t = da.fn凭证汇总(true, 2001, true, 1, false, null, false, 0, false, "", false, "", 1).Tables[0];
                    Assert.Equal(new[] { "100201", "500101" }, t.Rows.Cast<DataRow>().Select(r => (string)r["科目编码"]));
                }
            });
        }

        [Fact]
        public void ProjectBooksAndVoucherChecksGiveTheHandCountedBalances()
        {
            WithBookVouchers(() =>
            {
                using (daCW查询 da = new daCW查询())
                {
                    // Project 99 carries debits of 300 + 200 = 500, so its direction is 借.
                    DataRow project = da.fn项目余额表(true, 1, true, "张明", true, false, true, 100, false, 0, false, 0, false, 0)
                        .Tables[0].Rows.Cast<DataRow>().Single();
                    Assert.Equal(99, project["项目ID"]);
                    Assert.Equal("借", project["方向"]);
                    Assert.Equal(500m, project["余额"]);

                    // The February sub-ledger builds 0 + 300 = 300, then 300 + 200 = 500, and the
                    // month total repeats 500.
                    DataTable t = da.fn项目辅助账(true, 2001, true, 2001, true, 2, true, 2, true, 99).Tables[0];
                    Assert.Equal(new[] { "期初余额:0", "购材料:300.00", "张明借款:500.00", "本月合计:500.00" },
                        t.Rows.Cast<DataRow>().Select(r => r["摘要"] + ":" + r["余额"]));

                    // The employee loan comes only from voucher 9004's 200 line and takes that
                    // voucher's date.
                    DataRow loan = da.fn员工借款余额表(true, 1, true, 99, false, 0, false, null, false, 0, false, 0)
                        .Tables[0].Rows.Cast<DataRow>().Single();
                    Assert.Equal(200m, loan["余额"]);
                    Assert.Equal(new DateTime(2001, 2, 15), loan["借款日期"]);
                }
                using (daCW凭证 da = new daCW凭证())
                {
                    // The checks of voucher entry count the voucher not yet posted and leave out the one being edited.
                    Assert.Equal(500m, da.fn查询单项目余额(true, 99, false, 0).Tables[0].Rows[0]["余额"]);
                    // Leaving out voucher 9003 removes its 300 from the project's 500.
                    Assert.Equal(200m, da.fn查询单项目余额(true, 99, true, 9003).Tables[0].Rows[0]["余额"]);
                    Assert.Equal(200m, da.fn查询一一对应余额(true, "1221", true, 99, true, 1, false, 0).Tables[0].Rows[0]["余额"]);
                    decimal cash = (decimal)da.fn查询单笔余额(true, "1001", false, 0, false, 0).Tables[0].Rows[0]["余额"];
                    // Leaving out voucher 9005 lowers cash by exactly its 100 debit, which shows
                    // the unposted voucher is counted in the full figure.
                    Assert.Equal(100m, cash - (decimal)da.fn查询单笔余额(true, "1001", true, 9005, false, 0).Tables[0].Rows[0]["余额"]);
                    // Sub-account 122101 on project 99 has one debit line (voucher 9004) and no
                    // credit line.
                    DataRow lines = da.fnPCW是否存在借贷(true, "122101", true, 99, true, 1).Tables[0].Rows[0];
                    Assert.Equal(new object[] { 1, 0 }, new[] { lines["借方笔数"], lines["贷方笔数"] });

                    // The audited voucher 9005 is 记 number 3 of 2001-02, so the pending range is 3
                    // to 3 in batch 1.
                    DataRow pending = Row(da.fn查询待记账凭证("admin").Tables[0], "凭证类别 = '记'");
                    Assert.Equal(new object[] { 2001, 2, 1, 3, 3 }, new[] { pending["年"], pending["期"], pending["序号"],
                        pending["待记账开始编号"], pending["待记账结束编号"] });
                }
            });
        }

        [Fact]
        public void BalanceSheetDrillsDownIntoTheLedgerOfItsRow()
        {
            WithBookVouchers(() =>
            {
                DataTable ledger = null;
                Frm余额表_列表 list = new Frm余额表_列表();
                Answer(list, frm =>
                {
                    if (frm is Frm余额表_查询条件)
                    {
                        // January only; the query's confirm button accepts the dialog so the list
                        // loads its rows.
                        YearMonths(frm, new DateTime(2001, 1, 1), new DateTime(2001, 1, 1));
                        Click(frm, "btn确定");
                    }
                    else if (frm is Frm明细账_列表)
                    {
                        // The ledger's data is captured before closing, so its ShowDialog returns
                        // and the drill-down can finish.
                        ledger = Field<DataSet>(frm, "_dataset").Tables[0];
                        frm.Close();
                    }
                    else Unexpected(frm);
                }, () =>
                {
                    DataTableEditor grid = Field<DataTableEditor>(list, "dte余额表");
                    // The 科目 box narrows the list to an account and its sub-accounts; cleared, it shows them all again.
                    DataSelector account = Field<DataSelector>(list, "dst科目");
                    int all = grid.Rows.Count;
                    // The ValueText 1001 filters the grid with LIKE '1001%', which keeps 1001 but
                    // not 1002.
                    account.Text = "库存现金";
                    account.ValueText = "1001";
                    Assert.Equal(new[] { "1001" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["科目编码"].Value));
                    // Emptying the text removes the filter, so the row count returns to the saved
                    // total.
                    account.Text = "";
                    account.ValueText = "";
                    Assert.Equal(all, grid.Rows.Count);
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["科目编码"].Value == "3001").Cells[0];
                    // Row 3001 is neither a cash nor a bank account, so the ledger form opens; the
                    // journal form would reach Unexpected.
                    Tool(list, "dts余额表", "btn明细账");
                });
                // January from the row's account on (no end account): the account's own lines first, ending on the
                // closing balance the row shows.
                DataRow[] fund = ledger.Select("科目编码 = '3001'");
                Assert.Equal("3001", ledger.Rows[0]["科目编码"]);
                Assert.Equal(9001, fund[1]["凭证ID"]);
                Assert.Equal(1000m, fund[1]["贷方"]);
                Assert.Equal("贷", fund.Last()["方向"]);
                Assert.Equal(1500m, fund.Last()["余额"]);
            });
        }

        [Fact]
        public void AccountBookListsQueryThroughTheirDialogs()
        {
            WithBookVouchers(() =>
            {
                Frm日记账_列表 journal = new Frm日记账_列表();
                Answer(journal, frm =>
                {
                    YearMonths(frm, new DateTime(2001, 1, 1), new DateTime(2001, 2, 1));
                    Account(frm, "txt开始科目", "1001", "库存现金");
                    Account(frm, "txt结束科目", "1001", "库存现金");
                    Click(frm, "btn确定");
                }, () => { });
                // Gives the same eight rows as the direct journal query, ending on the balance of
                // 1000.
                DataTable t = Field<DataSet>(journal, "_dataset").Tables[0];
                Assert.Equal(8, t.Select("科目编码 = '1001'").Length);
                Assert.Equal(1000m, t.Rows[7]["余额"]);

                Frm明细账_列表 ledger = new Frm明细账_列表();
                Answer(ledger, frm =>
                {
                    YearMonths(frm, new DateTime(2001, 2, 1), new DateTime(2001, 2, 1));
                    Account(frm, "txt开始科目", "3001", "事业基金");
                    // With unposted vouchers included, 3001 goes from 1500 to 1500 + 100 = 1600.
                    Field<CheckBox>(frm, "che包含未记账").Checked = true;
                    Click(frm, "btn确定");
                }, () => { });
                t = Field<DataSet>(ledger, "_dataset").Tables[0];
                Assert.Equal(new[] { "期初余额:1500.00", "收回现金:1600.00", "本月合计:1600.00", "本年累计:1600.00" },
                    t.Select("科目编码 = '3001'").Select(r => r["摘要"] + ":" + r["余额"]));

                Frm凭证汇总_列表 summary = new Frm凭证汇总_列表();
                Answer(summary, frm =>
                {
                    Field<DateTextBox>(frm, "txt年月").DateValue = new DateTime(2001, 1, 1);
                    Click(frm, "btn确定");
                }, () => { });
                // The total row has no account code, so its name is compared instead. Its debit is
                // 1000 + 5000 = 6000.
                t = Field<DataSet>(summary, "_ds凭证汇总").Tables[0];
                Assert.Equal(new[] { "1001", "1002", "3001", "5001", "合计" }, t.Rows.Cast<DataRow>().Select(r => r["科目编码"] is string
                    ? (string)r["科目编码"] : (string)r["科目名称"]));
                Assert.Equal(6000m, t.Rows[4]["借方金额"]);
            });
        }

        [Fact]
        public void ProjectBalanceListQueriesAndDrillsDownIntoTheSubLedger()
        {
            WithBookVouchers(() =>
            {
                DataTable subLedger = null;
                Frm项目余额表_列表 list = new Frm项目余额表_列表();
                Answer(list, frm =>
                {
                    if (frm is Frm项目余额表_查询条件)
                    {
                        // Only the employee is filled in, so the list shows the projects with
                        // loans to 张明.
                        Field<DataSelector>(frm, "txt员工").Text = "张明";
                        Click(frm, "btn确定");
                    }
                    else if (frm is Frm项目辅助账_列表)
                    {
                        subLedger = Field<DataSet>(frm, "_ds项目辅助账").Tables[0];
                        frm.Close();
                    }
                    else Unexpected(frm);
                }, () =>
                {
                    DataTableEditor grid = Field<DataTableEditor>(list, "grid项目余额表");
                    DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (int)r.Cells["项目ID"].Value == 99);
                    Assert.Equal(500m, row.Cells["余额"].Value);
                    grid.CurrentCell = row.Cells[0];
                    // The drill-down opens with the selected row's project; its window is captured
                    // and closed by the callback above.
                    Tool(list, "bar项目余额表", "btn辅助账");
                });
                // The whole open year of the row's project.
                Assert.Equal(new[] { "期初余额", "购材料", "张明借款", "本月合计" }, subLedger.Rows.Cast<DataRow>().Select(r => (string)r["摘要"]));

                Frm项目辅助账_列表 ledger = new Frm项目辅助账_列表();
                Answer(ledger, frm =>
                {
                    YearMonths(frm, new DateTime(2001, 2, 1), new DateTime(2001, 2, 1));
                    Account(frm, "txt项目", "99", "测试项目");
                    Click(frm, "btn确定");
                }, () => { });
                // The opening and month total rows have no voucher id; between them come vouchers
                // 9003 and 9004.
                Assert.Equal(new object[] { DBNull.Value, 9003, 9004, DBNull.Value },
                    Field<DataSet>(ledger, "_ds项目辅助账").Tables[0].Rows.Cast<DataRow>().Select(r => r["凭证ID"]));
            });
        }

        private static void WithBookVouchers(Action test)
        {
            DataRow para;
            using (daBase da = new daBase())
            {
                // The period settings are saved first, because BookVouchers overwrites them and
                // the finally block writes them back.
                para = da.DataBase.GetDataSetBySql("SELECT * FROM 系统参数", "系统参数").Tables[0].Rows[0];
                da.DataBase.ExecuteSql(BookCleanup + BookVouchers);
            }
            try
            {
                test();
            }
            finally
            {
                using (daBase da = new daBase())
                {
                    da.DataBase.ExecuteSql(BookCleanup + "UPDATE 系统参数 SET 当前年 = " + para["当前年"] + ", 当前期 = " + para["当前期"]
                        + ", 结账年 = " + para["结账年"] + ", 结账期 = " + para["结账期"]);
                }
            }
        }

        private static DataRow Row(DataTable table, string filter)
        {
            // Single throws when the filter matches no row or more than one, so every lookup also
            // asserts that its row is unique.
            return table.Select(filter).Single();
        }

        private static void AssertBalance(DataRow row, decimal opening, decimal debit, decimal credit, decimal closing)
        {
            // Boxed values compare through Equals, so the columns must be decimal. Scale does not
            // matter: 500m equals 500.00m.
            Assert.Equal(new object[] { opening, debit, credit, closing },
                new[] { row["期初余额"], row["借方发生额"], row["贷方发生额"], row["期末余额"] });
        }

        // The year-month boxes of a query dialog.
        private static void YearMonths(Form dialog, DateTime from, DateTime to)
        {
            Field<DateTextBox>(dialog, "txt开始年月").DateValue = from;
            Field<DateTextBox>(dialog, "txt结束年月").DateValue = to;
        }

        // A picker box as a pick leaves it.
        private static void Account(Form dialog, string box, string value, string text)
        {
            // Sets the shown text and then the value, as a pick does, before the dialog reads
            // either.
            DataSelector selector = Field<DataSelector>(dialog, box);
            selector.Text = text;
            selector.ValueText = value;
        }

        private static void Unexpected(Form form)
        {
            // The message includes the window's type, title and control texts, so a failing test
            // names the stray window.
            throw new Exception("unexpected window: " + form.GetType().Name + " " + form.Text + ": "
                + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
        }
    }
}
