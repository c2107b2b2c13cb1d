using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BELROREN.Common;
using BELROREN.DataAccess;
using BELROREN.WinUI;
using BELROREN.WinUI.PingZheng;
using ErpPub.Common;
using ErpPub.DataAccess;
using ErpPub.Sys;
using Pub.DataAcess;
using Xunit;

namespace BELROREN.Tests
{
    // The accounting program's setup jobs, through its forms as the main menu opens them (under Xvfb: scripts/test.sh
    // starts one where there is no display) on the accounting database that scripts/test.sh reloads. Each modal dialog
    // or message box a form opens is answered by the handler the test gives, when the program goes idle.
    public partial class WinUITests
    {
        public WinUITests()
        {
            daBase.ConnectionString = "Data Source=127.0.0.1;Initial Catalog=belroren_cw;User ID=belroren;Password=belroren";
            Pub.WinForm.State.Login("admin");
        }

        [Fact]
        public void VoucherCategoryAddedFromTheListIsSavedAndFoundAgain()
        {
            Frm凭证类别_列表 list = new Frm凭证类别_列表();
            Answer(list, frm =>
            {
                if (frm is Frm凭证类别_查询条件) Click(frm, "btn确定");
                else if (frm is Frm凭证类别)
                {
                    Field<TextBox>(frm, "txt凭证类别编码").Text = "T9";
                    Field<TextBox>(frm, "txt凭证类别名称").Text = "现金收款";
                    Pub.WinForm.DataSelector limit = Field<Pub.WinForm.DataSelector>(frm, "dst凭证限制类别");
                    limit.Text = "借方必有";
                    limit.ValueText = "2";
                    Tool(frm, "dts凭证类别管理", "tool保存");
                    frm.DialogResult = DialogResult.Cancel;
                }
                else Click(frm, DialogResult.OK);
            }, () =>
            {
                Assert.Equal(4, Field<DataCW凭证类别>(list, "dataCW凭证类别").CW凭证类别.Rows.Count);
                Tool(list, "dts凭证类别列表", "tool添加");
            });

            DataCW凭证类别 found = new DataCW凭证类别();
            using (daCW凭证类别 da = new daCW凭证类别())
            {
                da.fn查询CW凭证类别(found, true, "T9", false, null, false, null, false, 0);
            }
            DataRow row = found.CW凭证类别.Rows.Cast<DataRow>().Single();
            Assert.Equal("XJSK", row["输入码"]);
            Assert.Equal("T9,现金收款,XJSK", row["查询码"]);
            Assert.Equal("借方必有", row["限制类别名称"]);
            Assert.Equal("财务处", row["隶属部门"]);
            Assert.Equal(5, row["序号"]);
        }

        // The detail editor's 取消 after a save its field rules refused (the blank row that a save leaves for the next
        // category): no row is added, and the editor closes.
        [Fact]
        public void ARefusedSaveAddsNoRowAndCancelClosesTheEditor()
        {
            Frm凭证类别_列表 list = new Frm凭证类别_列表();
            bool closed = false;
            Answer(list, frm =>
            {
                if (frm is Frm凭证类别_查询条件) Click(frm, "btn确定");
                else if (frm is Frm凭证类别)
                {
                    Field<TextBox>(frm, "txt凭证类别编码").Text = "T8";
                    Field<TextBox>(frm, "txt凭证类别名称").Text = "转账";
                    Pub.WinForm.DataSelector limit = Field<Pub.WinForm.DataSelector>(frm, "dst凭证限制类别");
                    limit.Text = "无限制";
                    limit.ValueText = "1";
                    Tool(frm, "dts凭证类别管理", "tool保存");
                    Tool(frm, "dts凭证类别管理", "tool保存");
                    Tool(frm, "dts凭证类别管理", "tool取消");
                    // Left open, the editor's modal loop would never end: the test closes it so as to fail.
                    frm.BeginInvoke((Action)(() =>
                    {
                        closed = !frm.Visible;
                        if (!closed) frm.DialogResult = DialogResult.Cancel;
                    }));
                }
                else Click(frm, DialogResult.OK);
            }, () =>
            {
                DataCW凭证类别 ds = Field<DataCW凭证类别>(list, "dataCW凭证类别");
                int before = ds.CW凭证类别.Rows.Count;
                Tool(list, "dts凭证类别列表", "tool添加");
                Assert.True(closed);
                Assert.Equal(before + 1, ds.CW凭证类别.Rows.Count);
                Assert.DoesNotContain(ds.CW凭证类别.Rows.Cast<DataRow>(), r => r.IsNull("类别编码"));
            });
        }

        [Fact]
        public void YearOfPeriodsIsAddedAndThePreviousYearRealigned()
        {
            int year = Para.fn获取当前年() + 1;
            Frm会计期间 form = new Frm会计期间();
            Answer(form, frm =>
            {
                if (frm is Frm会计期间_查询条件) Click(frm, "btn确定");
                else if (frm is Frm会计期间_添加)
                {
                    ((Frm会计期间_添加)frm).按年添加 = year;
                    Click(frm, "btn确定");
                }
                else Click(frm, DialogResult.Yes, DialogResult.OK);
            }, () =>
            {
                Tool(form, "dts会计期间", "tool添加");
                Data期间 ds = Field<Data期间>(form, "ds期间");
                Assert.Equal(12, ds.期间.Rows.Count);
                Assert.Equal(new DateTime(year, 1, 1), ds.期间.Rows[0]["开始日期"]);
                // Starting the year four days later leaves a gap the save offers to close (answered Yes).
                ds.期间.Rows[0]["开始日期"] = new DateTime(year, 1, 5);
                Tool(form, "dts会计期间", "tool保存");
            });

            Data期间 saved = new Data期间();
            using (da期间 da = new da期间())
            {
                da.fn查询期间(saved, true, year, false, 0, false, DateTime.Now, DateTime.Now, false, DateTime.Now, DateTime.Now);
                Assert.Equal(12, saved.期间.Rows.Count);
                Assert.Equal(new DateTime(year, 1, 5), saved.期间.Rows[0]["开始日期"]);
                saved.Clear();
                da.fn查询期间(saved, true, year - 1, true, 12, false, DateTime.Now, DateTime.Now, false, DateTime.Now, DateTime.Now);
                Assert.Equal(new DateTime(year, 1, 4), saved.期间.Rows[0]["结束日期"]);
            }
        }

        [Fact]
        public void MonthEndCloseAndReversePostingMoveThePeriod()
        {
            int year = Para.fn获取当前年();
            OpenPeriod(year, 6);

            Frm月末结账 close = new Frm月末结账();
            Answer(close, frm => Click(frm, DialogResult.Yes, DialogResult.OK), () => Click(close, "btn月结"));
            Assert.Equal(7, Para.fn获取当前期());
            Assert.Equal(6, Para.fn获取结账期());

            Frm凭证撤销记账 reverse = new Frm凭证撤销记账();
            Answer(reverse, frm => Click(frm, DialogResult.Yes, DialogResult.OK), () =>
            {
                Field<Pub.WinForm.DateTextBox>(reverse, "txt开始年月").DateValue = new DateTime(year, 6, 1);
                Click(reverse, "btn反记账");
            });
            Assert.Equal(6, Para.fn获取当前期());
            Assert.Equal(5, Para.fn获取结账期());
        }

        [Fact]
        public void ProcedureRefusalsComeBackAsTheirText()
        {
            int year = Para.fn获取当前年();
            OpenPeriod(year, 6);
            using (daCW凭证 da = new daCW凭证())
            {
                // RunSQLProcedure: only the open period can be closed.
                Exception closing = Assert.ThrowsAny<Exception>(() => da.fn月末结账(year, 5, "admin"));
                Assert.StartsWith("只能结当前会计期间", closing.Message);
                // EXEC dbo.PCW反记账 (ExecuteSql): not past the open period.
                Exception reversing = Assert.ThrowsAny<Exception>(() => da.fn撤消凭证记帐(year, 7, "admin"));
                Assert.Matches(@"^\d+年7月在当前会计期间", reversing.Message);
            }
            Assert.Equal(6, Para.fn获取当前期());
        }

        private static void OpenPeriod(int year, int period)
        {
            using (daBase da = new daBase())
            {
                da.DataBase.ExecuteSql("UPDATE 系统参数 SET 当前年 = " + year + ", 当前期 = " + period + ", 结账年 = " + year + ", 结账期 = " + (period - 1));
            }
        }

        // Shows the form, runs the action once it is shown (the form's own start-up dialogs answered first), closes it.
        // Every other form (dialog, message box) that opens meanwhile goes to answer once.
        private static void Answer(Form form, Action<Form> answer, Action action)
        {
            var answered = new System.Collections.Generic.HashSet<Form>();
            Exception failure = null;
            EventHandler idle = (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (open == form || !open.Visible || !open.IsHandleCreated || !answered.Add(open)) continue;
                    // Answered from the message loop once the window has finished showing: an answer may open a
                    // modal window itself.
                    Form target = open;
                    target.BeginInvoke((Action)(() =>
                    {
                        try { answer(target); }
                        catch (Exception ex) { failure = failure ?? ex; target.Close(); }
                    }));
                }
            };
            form.Shown += (s, e) =>
            {
                try { action(); }
                catch (Exception ex) { failure = failure ?? ex; }
                form.Close();
            };
            Application.Idle += idle;
            form.ShowDialog();
            Application.Idle -= idle;
            form.Dispose();
            if (failure != null) throw new Exception("form job failed", failure);
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Click(Form form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }

        // A message box: the button that gives one of the results (a window without buttons, the progress window, is left).
        private static void Click(Form form, params DialogResult[] results)
        {
            if (!form.Controls.OfType<Button>().Any()) return;
            foreach (Control c in form.Controls)
            {
                Button b = c as Button;
                // Mono's message box leaves DialogResult unset on some buttons: their text names the result.
                if (b != null && results.Any(r => b.DialogResult == r || b.Text.Replace("&", "") == r.ToString()))
                {
                    b.PerformClick();
                    return;
                }
            }
            throw new Exception("unexpected window: " + form.GetType().Name + " " + form.Text + ": "
                + string.Join(",", form.Controls.OfType<Button>().Select(b => b.Text + "=" + b.DialogResult)));
        }

        private static void Tool(Form form, string toolStrip, string item)
        {
            ToolStrip bar = form.Controls.OfType<ToolStrip>().Single(t => t.Name == toolStrip);
            bar.Items[item].PerformClick();
        }
    }
}
