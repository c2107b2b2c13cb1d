/*
 * Query dialog for a project balance report. The caller presets criteria through the properties,
 * shows the form, and then reads back the project category, employee, balance range, limit range
 * and include-unposted flag. InitializeDataForm attaches the selector pop-ups. Shown moves focus
 * to the category selector. Text values are returned trimmed, so empty fields come back as "".
 */
using System;
using System.Data;
using System.Windows.Forms;

using Pub;
using Pub.Class;
using Pub.WinForm;

namespace BELROREN.WinUI.Zhangbu
{
    public partial class Frm项目余额表_查询条件 : DataForm
    {
        public Frm项目余额表_查询条件()
        {
            InitializeComponent();
        }

        #region 窗体事件
        private void Frm项目余额表_查询条件_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                // The selector forms are attached here because the designer leaves DataSelectForm
                // null; the string argument picks the "项目类别" list.
                this.txt项目类别.DataSelectForm = new ErpPub.WinSys.Select系统口径("项目类别");
                this.txt员工.DataSelectForm = new ErpPub.WinSys.Select员工();
            }
            catch (Exception err)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", err);
            }
        }

        private void Frm项目余额表_查询条件_Shown(object sender, EventArgs e)
        {
            try
            {
                this.txt项目类别.Focus();
            }
            catch (Exception err)
            {
                ExceptionPolicy.ShowMessage(this, "显示", err);
            }
        }
        #endregion

        #region 事件方法
        private void btn确定_Click(object sender, EventArgs e)
        {
            try
            {
                // Acceptance is signalled with Yes, not OK, so a caller testing for
                // DialogResult.OK will not see the dialog as accepted.
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
            catch (Exception err)
            {
                ExceptionPolicy.ShowMessage(this, "确定按钮", err);
            }
        }

        private void btn取消_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception err)
            {
                ExceptionPolicy.ShowMessage(this, "取消按钮", err);
            }
        }
        #endregion

        #region 属性
        public string 按项目类别查询
        {
            get { return this.txt项目类别.Text.Trim(); }
            set { this.txt项目类别.Text = value; }
        }
        /// <summary>
        /// The getter takes the "编码" column of the row picked in the selector and returns "" when
        /// no row is picked; the setter writes ValueText, which this getter does not read.
        /// </summary>
        public string 按项目类别编码查询
        {
            get 
            {
                if (this.txt项目类别.DataRow != null)
                    return this.txt项目类别.DataRow["编码"].ToString();
                else
                    return "";
            }
            set { this.txt项目类别.ValueText = value; }
        }
        public string 按员工查询
        {
            get { return this.txt员工.Text.Trim(); }
            set { this.txt员工.Text = value; }
        }
        /// <summary>
        /// Unlike the category code, this getter reads ValueText directly, so a value set here
        /// comes back as set, only trimmed.
        /// </summary>
        public string 按员工编码查询
        {
            get { return this.txt员工.ValueText.Trim(); }
            set { this.txt员工.ValueText = value; }
        }
        public bool 按包含未记账查询
        {
            get { return this.che包含未记账.Checked; }
            set { this.che包含未记账.Checked = value; }
        }
        /// <summary>
        /// Balance and limit bounds are returned as raw trimmed text, not decimals; an empty box
        /// (AllowEmpty is true) yields "" and parsing is left to the caller.
        /// </summary>
        public string 按余额开始查询
        {
            get { return this.txt开始余额.Text.Trim(); }
            set { this.txt开始余额.Text = value; }
        }
        public string 按余额结束查询
        {
            get { return this.txt结束余额.Text.Trim(); }
            set { this.txt结束余额.Text = value; }
        }
        public string 按限额开始
        {
            get { return this.txt开始限额.Text.Trim(); }
            set { this.txt开始限额.Text = value; }
        }
        public string 按限额结束
        {
            get { return this.txt结束限额.Text.Trim(); }
            set { this.txt结束限额.Text = value; }
        }
        #endregion
    }
}
