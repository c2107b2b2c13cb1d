// Stands in for the message boxes, the "please wait" window and the signed-in user of the "Pub" framework.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Pub.Class;

namespace Pub.WinForm
{
    public static class Msg
    {
        private const string 标题 = "提示";

        public static void Warning(string text)
        {
            MessageBox.Show(text, 标题, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void Information(string text)
        {
            MessageBox.Show(text, 标题, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult Question(string text)
        {
            return MessageBox.Show(text, 标题, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static DialogResult YesNoCancel(string text)
        {
            return MessageBox.Show(text, 标题, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }
    }

    /// <summary>A modeless "please wait" window.</summary>
    public static class Progress
    {
        private static Form _form;

        public static void ShowPorgress(bool canCancel, string text)
        {
            ClosePorgress();
            _form = new Form
            {
                Text = "请稍候",
                FormBorderStyle = FormBorderStyle.FixedDialog,
                ControlBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                ClientSize = new Size(300, 60),
                ShowInTaskbar = false,
            };
            _form.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            _form.Show();
            _form.Refresh();
        }

        public static void ClosePorgress()
        {
            if (_form != null)
            {
                _form.Close();
                _form.Dispose();
                _form = null;
            }
        }
    }

    public static class State
    {
        public static CurrentUser CurrentUser;

        /// <summary>
        /// Signs the login name in: reads the user (用户) and the enterprise name (系统参数) from the accounting
        /// database and fills AppInfo and CurrentUser. An unknown login name throws.
        /// </summary>
        public static void Login(string 登录名)
        {
            using (var da = new Pub.DataAcess.daBase())
            {
                DataSet ds = new DataSet();
                da.DataBase.FillDataSetBySql(ds, "用户", "SELECT 登录名, 姓名, 隶属部门 FROM 用户 WHERE 登录名 = @login",
                    new Pub.DataAccessBase.DbParameter("@login", "VARCHAR", 50, ParameterDirection.Input, 登录名));
                DataTable user = ds.Tables["用户"];
                if (user.Rows.Count == 0)
                {
                    throw new Exception("用户 [" + 登录名 + "] 不存在！");
                }
                CurrentUser = new CurrentUser
                {
                    登录名 = user.Rows[0]["登录名"].ToString(),
                    姓名 = user.Rows[0]["姓名"].ToString(),
                    隶属部门 = user.Rows[0]["隶属部门"].ToString(),
                    工作日期 = DateTime.Today,
                };
                AppInfo.CurrentLoginName = CurrentUser.登录名;
                AppInfo.EnterpriseName = Convert.ToString(da.DataBase.GetScalarBySql("SELECT 企业名称 FROM 系统参数"));
            }
        }
    }
}

namespace Pub.Class
{
    /// <summary>The signed-in user.</summary>
    public class CurrentUser
    {
        public string 登录名;
        public string 姓名;
        public string 隶属部门;
        public DateTime 工作日期;
    }
}
