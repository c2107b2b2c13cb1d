/*
 * Main MDI window of the desktop client. The constructor builds the menus from form factories.
 * Each item made by fn菜单 passes its factory to fn打开, which keeps at most one open form per form
 * type in _窗口 and activates that form instead of opening a second one. 审核凭证 bypasses this and
 * shows a new modal dialog on each click. The status bar shows the company, the user and the
 * current period. It is refreshed when the window is shown or activated, and when a child opened
 * from the menu closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using ErpPub.Sys;
using BELROREN.WinUI.PingZheng;
using BELROREN.Common;

namespace BELROREN.WinUI
{
    /// <summary>
    /// 主窗口：菜单按组（基础设置、凭证、账簿）打开各功能窗口，窗口在主窗口内打开，同一功能只开一个。
    /// </summary>
    public class Frm主窗口 : Form
    {
        private readonly MenuStrip menu主菜单 = new MenuStrip();
        private readonly StatusStrip bar状态 = new StatusStrip();
        private readonly ToolStripStatusLabel lab状态 = new ToolStripStatusLabel();
        /// <summary>
        /// Maps each form type to the child last opened for it. Entries stay after the form closes,
        /// and fn打开 treats a disposed entry as absent.
        /// </summary>
        private readonly Dictionary<Type, Form> _窗口 = new Dictionary<Type, Form>();

        public Frm主窗口()
        {
            this.Text = "财务系统 - " + AppInfo.EnterpriseName;
            this.IsMdiContainer = true;
            this.WindowState = FormWindowState.Maximized;
            this.ClientSize = new System.Drawing.Size(1000, 700);

            ToolStripMenuItem mnu设置 = new ToolStripMenuItem("基础设置(&S)");
            mnu设置.DropDownItems.Add(fn菜单("凭证类别", () => new Frm凭证类别_列表()));
            mnu设置.DropDownItems.Add(fn菜单("会计期间", () => new Frm会计期间()));
            ToolStripMenuItem mnu凭证 = new ToolStripMenuItem("凭证(&P)");
            mnu凭证.DropDownItems.Add(fn菜单("填制凭证", () => new Frm填制凭证(enm凭证窗体状态.添加)));
            ToolStripMenuItem mnu常用凭证 = new ToolStripMenuItem("常用凭证");
            mnu常用凭证.DropDownItems.Add(fn菜单("发放工资", () => new Frm常用凭证_发放工资()));
            mnu常用凭证.DropDownItems.Add(fn菜单("交学杂费", () => new Frm常用凭证_交学杂费()));
            mnu常用凭证.DropDownItems.Add(fn菜单("科研划拨", () => new Frm常用凭证_科研划拨()));
            mnu凭证.DropDownItems.Add(mnu常用凭证);
            // 审核：对话框依次显示未审核的凭证（填制凭证的窗口可以同时开着）。
            mnu凭证.DropDownItems.Add("审核凭证", null, (s, e) => { using (Frm填制凭证 frm = new Frm填制凭证(enm凭证窗体状态.审批)) frm.ShowDialog(this); });
            mnu凭证.DropDownItems.Add(fn菜单("凭证记账", () => new Frm凭证记账()));
            mnu凭证.DropDownItems.Add(fn菜单("撤销记账", () => new Frm凭证撤销记账()));
            mnu凭证.DropDownItems.Add(fn菜单("月末结账", () => new Frm月末结账()));
            mnu凭证.DropDownItems.Add(fn菜单("记账凭单", () => new Frm记账凭单_列表()));
            ToolStripMenuItem mnu账簿 = new ToolStripMenuItem("账簿(&Z)");
            mnu账簿.DropDownItems.Add(fn菜单("余额表", () => new ZhangBu.Frm余额表_列表()));
            mnu账簿.DropDownItems.Add(fn菜单("凭证汇总", () => new ZhangBu.Frm凭证汇总_列表()));
            mnu账簿.DropDownItems.Add(fn菜单("项目余额表", () => new Zhangbu.Frm项目余额表_列表()));
            mnu账簿.DropDownItems.Add(fn菜单("日记账", () => new ZhangBu.Frm日记账_列表()));
            mnu账簿.DropDownItems.Add(fn菜单("明细账", () => new ZhangBu.Frm明细账_列表()));
            mnu账簿.DropDownItems.Add(fn菜单("项目辅助账", () => new Zhangbu.Frm项目辅助账_列表()));
            ToolStripMenuItem mnu窗口 = new ToolStripMenuItem("窗口(&W)");
            ToolStripMenuItem mnu退出 = new ToolStripMenuItem("退出(&X)");
            mnu退出.Click += (s, e) => this.Close();
            menu主菜单.Items.AddRange(new ToolStripItem[] { mnu设置, mnu凭证, mnu账簿, mnu窗口, mnu退出 });
            // The 窗口 menu lists the open MDI children so the user can switch between them.
            menu主菜单.MdiWindowListItem = mnu窗口;
            bar状态.Items.Add(lab状态);

            this.MainMenuStrip = menu主菜单;
            this.Controls.Add(menu主菜单);
            this.Controls.Add(bar状态);
            // The status is rebuilt on every activation as well as on first showing, so it
            // reflects Para's current period at that moment.
            this.Activated += (s, e) => fn显示状态();
            this.Shown += (s, e) => fn显示状态();
        }

        /// <summary>
        /// 菜单项：点击时打开（或激活已打开的）窗口。
        /// </summary>
        private ToolStripMenuItem fn菜单(string text, Func<Form> create)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            item.Click += (s, e) => fn打开(create);
            return item;
        }

        private void fn打开(Func<Form> create)
        {
            try
            {
                // The form is built before the duplicate check because the lookup key is its
                // runtime type. A duplicate is disposed right away.
                Form frm = create();
                Form opened;
                // A closed modeless child is disposed, so IsDisposed separates a closed entry from
                // an open one. A closed entry is then overwritten by the new form.
                if (_窗口.TryGetValue(frm.GetType(), out opened) && !opened.IsDisposed)
                {
                    frm.Dispose();
                    opened.Activate();
                    return;
                }
                _窗口[frm.GetType()] = frm;
                frm.MdiParent = this;
                frm.FormClosed += (s, e) => fn显示状态();
                frm.Show();
            }
            catch (Exception ex)
            {
                // An error in the factory or in Show is reported, and the menu stays usable.
                ExceptionPolicy.ShowMessage(this, "打开窗口", ex);
            }
        }

        /// <summary>
        /// 状态栏：企业、用户、当前会计期间。
        /// </summary>
        private void fn显示状态()
        {
            // Errors while reading the user or the period are not raised. Their message is shown
            // in the status bar instead.
            try
            {
                lab状态.Text = AppInfo.EnterpriseName + "    用户：" + State.CurrentUser.姓名 + "（" + State.CurrentUser.隶属部门 + "）"
                    + "    当前会计期间：" + Para.fn获取当前年() + "年" + Para.fn获取当前期() + "期";
            }
            catch (Exception ex)
            {
                lab状态.Text = ex.Message;
            }
        }
    }
}
