/*
 * Builds a research-fund transfer voucher from a stored template and passes it to the voucher
 * entry form. The user picks a voucher type, a date, a pending research project, one or two
 * research accounts, a college account and an employee, and enters one or two amounts. The
 * generate button checks the input with fn效验 and loads template detail rows through fn查询科研划拨 into
 * _ds科研划拨. It then turns each template row into a voucher detail row whose project, summary and
 * debit or credit amount depend on that row's 序号. Whether 科研帐号2 holds text decides between
 * template category "1" (one transfer) and "2" (two transfers). The InitializeDataForm handler
 * must run first: it sets up the selectors and clears EventLock, and until EventLock is cleared
 * the template query returns without loading anything.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Pub;
using Pub.WinForm;
using BELROREN.Common;
using BELROREN.DataAccess;
using BELROREN.DataAccess.PingZheng;
using CW.WinSys;
using ErpPub.Sys;

namespace BELROREN.WinUI.PingZheng
{
    /// <summary>
    /// 科研划拨
    /// </summary>
    public class Frm常用凭证_科研划拨 : DataForm
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Registered as the form's DataToolStrip with every standard button hidden except close,
        /// so the generate button is the form's only action.
        /// </summary>
        private Pub.WinForm.DataToolSctrip bar科研划拨;       
        private Pub.WinForm.DataSelector txt凭证类别;
        private System.Windows.Forms.Label label1;
        private Pub.WinForm.DateTextBox txt日期;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private Pub.WinForm.DataSelector txt科研待分;
        private Pub.WinForm.DataSelector txt科研账号1;
        private Pub.WinForm.DataSelector txt学院账号;
        /// <summary>
        /// A narrow selector without a tab stop that only feeds txt员工名称 through
        /// txt员工姓名_ValueTextChanged. Validation and the summaries read txt员工名称, so a name typed
        /// straight into that box is accepted too.
        /// </summary>
        private Pub.WinForm.DataSelector txt员工姓名;
        private System.Windows.Forms.Label Label7;
        /// <summary>
        /// Optional second research account. Whether its text is empty decides which template
        /// category the generate button loads.
        /// </summary>
        private Pub.WinForm.DataSelector txt科研帐号2;
        private ToolStripButton btn生成凭证;
        private Label label8;
        private NumericTextBoxX txt拨款金额1;
        private TextBoxX txt员工名称;
        private Label label9;
        /// <summary>
        /// Second amount, validated only when txt科研帐号2 has a selected value.
        /// </summary>
        private NumericTextBoxX txt拨款金额2;

        /// <summary>
        /// Template detail rows from the latest fn查询科研划拨 call. They are reloaded on every generate
        /// click while EventLock is clear, so summaries edited in place here do not pile up across
        /// clicks.
        /// </summary>
        private DataCW凭证模板明细 _ds科研划拨;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components before the base DataForm cleans up its own
            // resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm常用凭证_科研划拨));
            this.bar科研划拨 = new Pub.WinForm.DataToolSctrip();
            this.btn生成凭证 = new System.Windows.Forms.ToolStripButton();
            this.txt凭证类别 = new Pub.WinForm.DataSelector();
            this.label1 = new System.Windows.Forms.Label();
            this.txt日期 = new Pub.WinForm.DateTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txt科研待分 = new Pub.WinForm.DataSelector();
            this.txt科研账号1 = new Pub.WinForm.DataSelector();
            this.txt学院账号 = new Pub.WinForm.DataSelector();
            this.txt员工姓名 = new Pub.WinForm.DataSelector();
            this.Label7 = new System.Windows.Forms.Label();
            this.txt科研帐号2 = new Pub.WinForm.DataSelector();
            this.label8 = new System.Windows.Forms.Label();
            this.txt拨款金额1 = new Pub.WinForm.NumericTextBoxX();
            this.txt员工名称 = new Pub.WinForm.TextBoxX();
            this.label9 = new System.Windows.Forms.Label();
            this.txt拨款金额2 = new Pub.WinForm.NumericTextBoxX();
            ((System.ComponentModel.ISupportInitialize) (this.dataSource)).BeginInit();
            this.bar科研划拨.SuspendLayout();
            this.SuspendLayout();
            // 
            // bar科研划拨
            // 
            this.bar科研划拨.CanRaise = false;
            this.bar科研划拨.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;too" +
    "l记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;tool打印预览;tool打" +
    "印;tool导出;tool添加;tool修改;tool删除;tool查看;tool取消;btn生成凭证;tool关闭";
            this.bar科研划拨.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn生成凭证});
            this.bar科研划拨.Location = new System.Drawing.Point(0, 0);
            this.bar科研划拨.Name = "bar科研划拨";
            this.bar科研划拨.ShowAddNewButton = false;
            this.bar科研划拨.ShowAttachmentButton = false;
            this.bar科研划拨.ShowCancelEditButton = false;
            this.bar科研划拨.ShowCloseButton = true;
            this.bar科研划拨.ShowDeleteButton = false;
            this.bar科研划拨.ShowEditButton = false;
            this.bar科研划拨.ShowExportButton = false;
            this.bar科研划拨.ShowFindButton = false;
            this.bar科研划拨.ShowNavigatorButton = false;
            this.bar科研划拨.ShowPrintButton = false;
            this.bar科研划拨.ShowPrintPreviewButton = false;
            this.bar科研划拨.ShowQueryButton = false;
            this.bar科研划拨.ShowSaveButton = false;
            this.bar科研划拨.ShowViewButton = false;
            this.bar科研划拨.Size = new System.Drawing.Size(462, 25);
            this.bar科研划拨.TabIndex = 0;
            this.bar科研划拨.Text = "dataToolSctrip1";
            // 
            // btn生成凭证
            // 
            this.btn生成凭证.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn生成凭证.Image = ((System.Drawing.Image) (resources.GetObject("btn生成凭证.Image")));
            this.btn生成凭证.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn生成凭证.Name = "btn生成凭证";
            this.btn生成凭证.Size = new System.Drawing.Size(75, 22);
            this.btn生成凭证.Text = "生成凭证(&S)";
            this.btn生成凭证.Click += new System.EventHandler(this.btn生成凭证_Click);
            // 
            // txt凭证类别
            // 
            this.txt凭证类别.AllowEmpty = true;
            this.txt凭证类别.DataRow = null;
            this.txt凭证类别.DataSelectForm = null;
            this.txt凭证类别.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt凭证类别.Location = new System.Drawing.Point(76, 35);
            this.txt凭证类别.Name = "txt凭证类别";
            this.txt凭证类别.Size = new System.Drawing.Size(144, 21);
            this.txt凭证类别.TabIndex = 0;
            this.txt凭证类别.ValueText = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "凭证类别：";
            // 
            // txt日期
            // 
            this.txt日期.AllowEmpty = true;
            this.txt日期.DateValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.txt日期.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt日期.InputText = "";
            this.txt日期.Location = new System.Drawing.Point(309, 35);
            this.txt日期.Mask = "0000年00月00日";
            this.txt日期.Name = "txt日期";
            this.txt日期.RuleSource = null;
            this.txt日期.Size = new System.Drawing.Size(144, 21);
            this.txt日期.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(244, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "日    期：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "科研待分：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(244, 69);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "科研账号1：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(244, 99);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "学院账号：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 129);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 9;
            this.label6.Text = "员工姓名：";
            // 
            // txt科研待分
            // 
            this.txt科研待分.AllowEmpty = true;
            this.txt科研待分.DataRow = null;
            this.txt科研待分.DataSelectForm = null;
            this.txt科研待分.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt科研待分.Location = new System.Drawing.Point(76, 65);
            this.txt科研待分.Name = "txt科研待分";
            this.txt科研待分.Size = new System.Drawing.Size(144, 21);
            this.txt科研待分.TabIndex = 2;
            this.txt科研待分.ValueText = "";
            // 
            // txt科研账号1
            // 
            this.txt科研账号1.AllowEmpty = true;
            this.txt科研账号1.DataRow = null;
            this.txt科研账号1.DataSelectForm = null;
            this.txt科研账号1.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt科研账号1.Location = new System.Drawing.Point(309, 65);
            this.txt科研账号1.Name = "txt科研待分1";
            this.txt科研账号1.Size = new System.Drawing.Size(144, 21);
            this.txt科研账号1.TabIndex = 3;
            this.txt科研账号1.ValueText = "";
            // 
            // txt学院账号
            // 
            this.txt学院账号.AllowEmpty = true;
            this.txt学院账号.DataRow = null;
            this.txt学院账号.DataSelectForm = null;
            this.txt学院账号.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt学院账号.Location = new System.Drawing.Point(309, 95);
            this.txt学院账号.Name = "txt学院账号";
            this.txt学院账号.Size = new System.Drawing.Size(144, 21);
            this.txt学院账号.TabIndex = 5;
            this.txt学院账号.ValueText = "";
            // 
            // txt员工姓名
            // 
            this.txt员工姓名.AllowEmpty = true;
            this.txt员工姓名.DataRow = null;
            this.txt员工姓名.DataSelectForm = null;
            this.txt员工姓名.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txt员工姓名.Location = new System.Drawing.Point(197, 125);
            this.txt员工姓名.Name = "txt员工姓名";
            this.txt员工姓名.Size = new System.Drawing.Size(23, 21);
            this.txt员工姓名.TabIndex = 8;
            this.txt员工姓名.TabStop = false;
            this.txt员工姓名.ValueText = "";
            this.txt员工姓名.ValueTextChanged += new System.EventHandler(this.txt员工姓名_ValueTextChanged);
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.Location = new System.Drawing.Point(11, 99);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(71, 12);
            this.Label7.TabIndex = 14;
            this.Label7.Text = "科研账号2：";
            // 
            // txt科研帐号2
            // 
            this.txt科研帐号2.AllowEmpty = true;
            this.txt科研帐号2.DataRow = null;
            this.txt科研帐号2.DataSelectForm = null;
            this.txt科研帐号2.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt科研帐号2.Location = new System.Drawing.Point(76, 95);
            this.txt科研帐号2.Name = "txt科研待分2";
            this.txt科研帐号2.Size = new System.Drawing.Size(144, 21);
            this.txt科研帐号2.TabIndex = 4;
            this.txt科研帐号2.ValueText = "";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(244, 129);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 12);
            this.label8.TabIndex = 16;
            this.label8.Text = "拨款金额1：";
            // 
            // txt拨款金额1
            // 
            this.txt拨款金额1.AllowEmpty = true;
            this.txt拨款金额1.AllowSpecialCharacter = true;
            this.txt拨款金额1.DecimalFraction = ((byte) (2));
            this.txt拨款金额1.Format = "";
            this.txt拨款金额1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt拨款金额1.Location = new System.Drawing.Point(309, 125);
            this.txt拨款金额1.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txt拨款金额1.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
            this.txt拨款金额1.Name = "txt拨款金额1";
            this.txt拨款金额1.RuleSource = null;
            this.txt拨款金额1.Size = new System.Drawing.Size(141, 21);
            this.txt拨款金额1.TabIndex = 7;
            this.txt拨款金额1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txt员工名称
            // 
            this.txt员工名称.AllowEmpty = true;
            this.txt员工名称.AllowSpecialCharacter = true;
            this.txt员工名称.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt员工名称.Location = new System.Drawing.Point(76, 125);
            this.txt员工名称.Name = "txt员工名称";
            this.txt员工名称.RuleSource = null;
            this.txt员工名称.Size = new System.Drawing.Size(144, 21);
            this.txt员工名称.TabIndex = 6;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(11, 159);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(71, 12);
            this.label9.TabIndex = 17;
            this.label9.Text = "拨款金额2：";
            // 
            // txt拨款金额2
            // 
            this.txt拨款金额2.AllowEmpty = true;
            this.txt拨款金额2.AllowSpecialCharacter = true;
            this.txt拨款金额2.DecimalFraction = ((byte) (2));
            this.txt拨款金额2.Format = "";
            this.txt拨款金额2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt拨款金额2.Location = new System.Drawing.Point(76, 155);
            this.txt拨款金额2.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txt拨款金额2.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
            this.txt拨款金额2.Name = "txt拨款金额";
            this.txt拨款金额2.RuleSource = null;
            this.txt拨款金额2.Size = new System.Drawing.Size(144, 21);
            this.txt拨款金额2.TabIndex = 8;
            this.txt拨款金额2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Frm常用凭证_科研划拨
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(462, 183);
            this.Controls.Add(this.txt拨款金额2);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txt员工名称);
            this.Controls.Add(this.txt拨款金额1);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txt科研帐号2);
            this.Controls.Add(this.Label7);
            this.Controls.Add(this.txt员工姓名);
            this.Controls.Add(this.txt学院账号);
            this.Controls.Add(this.txt科研账号1);
            this.Controls.Add(this.txt科研待分);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txt日期);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txt凭证类别);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bar科研划拨);
            this.DataToolStrip = this.bar科研划拨;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(468, 208);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(468, 208);
            this.Name = "Frm常用凭证_科研划拨";
            this.Text = "科研划拨";
            this.InitializeDataForm += new System.EventHandler(this.Frm常用凭证_科研划拨_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize) (this.dataSource)).EndInit();
            this.bar科研划拨.ResumeLayout(false);
            this.bar科研划拨.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// 查询科研划拨模板        
        /// </summary>
        /// <param name="n模板ID">模板ID</param>
        /// <param name="str类别">类别</param>
        private void fn查询科研划拨(int n模板ID, string str类别)
        {
            // Does nothing while EventLock is set, which leaves _ds科研划拨 holding whatever it held
            // before. The init handler clears the lock once selectors and defaults are in place.
            if (this.EventLock) return;

            // The data-access object is disposed as soon as the template has been fetched.
            using (da科研划拨 da = new da科研划拨())
            {
                // The generate handler always passes template id 2, with category "1" when there
                // is no second account and "2" when there is one.
                _ds科研划拨 = da.fn科研划拨(n模板ID, str类别);
            }
            // Also binds the freshly loaded template to the form's dataSource.
            this.dataSource.DataSource = _ds科研划拨;
        }
        /// <summary>
        /// 效验
        /// </summary>
        /// <param name="str错误"></param>
        /// <returns>true:成功；false:失败</returns>
        private bool fn效验(ref string str错误)
        {
            // Every check runs and appends its own message, so the caller gets all problems in one
            // text; b only ever moves from true to false.
            bool b = true;
            str错误 = string.Empty;

            // Selector boxes are checked on ValueText, the key picked from the list, not on the
            // displayed text.
            if (this.txt凭证类别.ValueText == string.Empty)
            {
                str错误 = str错误 + "凭证类别：\r\n" + "    " + "不能为空！\r\n";
                b = false;
            }
            if (this.txt科研待分.ValueText == string.Empty)
            {
                str错误 = str错误 + "科研待分：\r\n" + "    " + "不能为空！\r\n";
                b = false;
            }
            if (this.txt科研账号1.ValueText == string.Empty)
            {
                str错误 = str错误 + "科研账号1：\r\n" + "    " + "不能为空！\r\n";
                b = false;
            }
            if (this.txt学院账号.ValueText == string.Empty)
            {
                str错误 = str错误 + "学院账号：\r\n" + "    " + "不能为空！\r\n";
                b = false;
            }
            // The employee is checked on the plain text box rather than the selector, so a typed
            // name passes.
            if (this.txt员工名称.Text == string.Empty)
            {
                str错误 = str错误 + "员工姓名：\r\n" + "    " + "不能为空！\r\n";
                b = false;
            }
            // Text without a ValueText means something was typed into the second account box
            // without picking it from the list. An empty box is allowed because the second
            // transfer is optional.
            if (this.txt科研帐号2.Text != string.Empty && this.txt科研帐号2.ValueText == string.Empty)
            {
                str错误 = str错误 + "科研待分2：\r\n" + "    " + "不能为空！\r\n";
                b = false;
            }
            // An empty amount gets the "cannot be empty" message and is not parsed. Otherwise the
            // parsed value must be above zero: 0 or -5 fail, while 0.01 passes.
            if (this.txt拨款金额1.Text == string.Empty)
            {
                str错误 = str错误 + "拨款金额1：\r\n" + "    " + "不能为空！\r\n";
                b = false;
            }
            else if (Decimal.Parse(this.txt拨款金额1.Text) <= 0)
            {
                str错误 = str错误 + "拨款金额1：\r\n" + "    " + "必须大于零！\r\n";
                b = false;
            }
            // The second amount is checked only once a second account has been picked. With no
            // second account, any text in 拨款金额2 is ignored.
            if (this.txt科研帐号2.ValueText != string.Empty)
            {
                if (this.txt拨款金额2.Text == string.Empty)
                {
                    str错误 = str错误 + "拨款金额2：\r\n" + "    " + "不能为空！\r\n";
                    b = false;
                }
                else if (Decimal.Parse(this.txt拨款金额2.Text) <= 0)
                {
                    str错误 = str错误 + "拨款金额2：\r\n" + "    " + "必须大于零！\r\n";
                    b = false;
                }
            }

            return b;
        }

        /// <summary>
        /// Only builds the designer controls. Selectors, the default date and the default voucher
        /// type are set later by the InitializeDataForm handler.
        /// </summary>
        public Frm常用凭证_科研划拨()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            this.InitializeComponent();
        }

        /// <summary>
        /// 初始化窗体
        /// </summary>
        private void Frm常用凭证_科研划拨_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {                                
                //设置选择窗体
                this.txt凭证类别.DataSelectForm = new Select凭证类别();
                // Replaces the designer's default date with the current user's working date.
                this.txt日期.DateValue = State.CurrentUser.工作日期;
                this.txt员工姓名.DataSelectForm = new ErpPub.WinSys.Select员工();
                // Each account box gets its own Select项目 instance, so each keeps its own selection
                // and DataRow. The generate handler reads 项目ID, 项目编码 and 项目名称 from those rows.
                this.txt科研待分.DataSelectForm = new Select项目();
                this.txt科研账号1.DataSelectForm = new Select项目();
                this.txt科研帐号2.DataSelectForm = new Select项目();
                this.txt学院账号.DataSelectForm = new Select项目();
                

                //设置默认凭证类别
                using (BELROREN.DataAccess.daCW凭证类别 da = new BELROREN.DataAccess.daCW凭证类别())
                {
                    // Both the display name and the key come from Para.填制凭证默认类别, so the type box
                    // starts out filled with the configured default voucher type.
                    this.txt凭证类别.Text = da.fn根据凭证类别获取凭证类别名称(Para.填制凭证默认类别);
                    this.txt凭证类别.ValueText = Para.填制凭证默认类别;
                }
                
                // Focus starts on the date with its text selected, so typing replaces it at once.
                this.ActiveControl = this.txt日期;
                this.txt日期.SelectAll();
                // Cleared last, so it stays unchanged if any earlier step throws into the catch
                // below.
                this.EventLock = false;
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this,"初始化窗体",ee);
            }
        }
        /// <summary>
        /// 生成凭证
        /// </summary>
        private void btn生成凭证_Click(object sender, EventArgs e)
        {
            // Any exception while building or showing the voucher is reported through
            // ExceptionPolicy under the caption 生成凭证.
            try
            {
                #region 初始化检查
                string str错误 = string.Empty;
                // n序号 numbers the output rows 1, 2, 3 and so on in template order, regardless of
                // the template's own 序号 values.
                int n序号 = 1;

                //合计金额
                decimal n合计金额1 = 0;
                decimal n合计金额2 = 0; //后面那个科研账号用的
                decimal n单计金额 = 0;  //项目金额
                // On failure all messages are shown together. Focus then goes to the first field,
                // in this fixed order, whose label appears in the text, and the handler stops
                // without building anything.
                if (!fn效验(ref str错误))
                {
                    if (str错误 != string.Empty)
                    {
                        Msg.Warning(str错误);
                    }
                    if (str错误.IndexOf("凭证类别：") > -1)
                    {
                        this.txt凭证类别.Focus();
                        return;
                    }
                    if (str错误.IndexOf("科研待分：") > -1)
                    {
                        this.txt科研待分.Focus();
                        return;
                    }
                    if (str错误.IndexOf("科研账号1：") > -1)
                    {
                        this.txt科研账号1.Focus();
                        return;
                    }
                    if (str错误.IndexOf("学院账号：") > -1)
                    {
                        this.txt学院账号.Focus();
                        return;
                    }
                    if (str错误.IndexOf("员工姓名：") > -1)
                    {
                        this.txt员工名称.Focus();
                        return;
                    }
                    if (str错误.IndexOf("拨款金额1：") > -1)
                    {
                        this.txt拨款金额1.Focus();
                        return;
                    }
                    if (str错误.IndexOf("拨款金额2：") > -1)
                    {
                        this.txt拨款金额2.Focus();
                        return;
                    }
                    return;
                }
                #endregion

                int i;

                //初始化数据集，并构造数据
                DataCW凭证 ds = new DataCW凭证();
                
                //没有拨款二部分
                if (this.txt科研账号1.Text != string.Empty && this.txt科研帐号2.Text == string.Empty)
                {                   
                    //赋值合计金额
                    n合计金额1 = System.Convert.ToDecimal(this.txt拨款金额1.Text);                  

                    //科研待分（检索：2501凭证模板----201科研待分账户划拨）模板
                    fn查询科研划拨(2, "1");

                    //开始构造
                    for ( i = 0; i < this._ds科研划拨.CW凭证模板明细.Rows.Count; i++)
                    {
                        //创建一个新的行                        
                        DataRow dr = ds.CW凭证明细.NewRow();

                        //设置摘要(序号为1和2)
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) <= 2)
                            this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"] + "(" + this.txt科研账号1.DataRow["项目编码"].ToString() + ")";
                        // Rows with 序号 above 3 get the college account text and the employee name
                        // appended in brackets, so 序号 3 is the only row that keeps the template
                        // summary unchanged. The edit is made on the template row itself, and the
                        // result is copied below.
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) > 3)
                            this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"] + "(" + this.txt学院账号.Text + this.txt员工名称.Text  + ")";

                        //设置公共列信息
                        dr["ID"] = n序号;
                        // Detail rows carry 凭证ID 0 and use n序号 for both ID and 行次, so lines are
                        // numbered consecutively even where the template's 序号 has gaps.
                        dr["凭证ID"] = 0;
                        dr["行次"] = n序号;
                        dr["摘要"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"];
                        dr["科目编码"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["科目编码"];
                        dr["科目名称"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["科目名称"];                        

                        //序号为1                      
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 1)
                        {
                            // 序号 1 posts against the pending research project chosen in 科研待分.
                            dr["项目ID"] = this.txt科研待分.DataRow["项目ID"];
                            dr["项目编码"] = this.txt科研待分.DataRow["项目编码"];
                            dr["项目名称"] = this.txt科研待分.DataRow["项目名称"];
                        }

                        //序号为2,3,5,7
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 2 ||
                            System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 3 ||
                            System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 5 ||
                            System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 7 )
                        {
                            // These rows post against the first research account.
                            dr["项目ID"] = this.txt科研账号1.DataRow["项目ID"];
                            dr["项目编码"] = this.txt科研账号1.DataRow["项目编码"];
                            dr["项目名称"] = this.txt科研账号1.DataRow["项目名称"];
                        }

                        //序号为4
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 4)
                        {
                            // 序号 4 is the only row posting against the college account.
                            dr["项目ID"] = this.txt学院账号.DataRow["项目ID"];
                            dr["项目编码"] = this.txt学院账号.DataRow["项目编码"];
                            dr["项目名称"] = this.txt学院账号.DataRow["项目名称"];
                        }

                        //序号为6,8
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 6 ||
                            System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 8)
                        {
                            // 序号 6 and 8 keep the project stored on the template row. Any 序号
                            // matched by none of these tests leaves the project columns unset.
                            dr["项目ID"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目ID"];
                            dr["项目编码"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目编码"];
                            dr["项目名称"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目名称"];
                        }

                        //金额
                        if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
                        {                          
                            // The amount is the transfer amount times the row's 比例, rounded to two
                            // places. For example, 1000.00 × 0.35 gives 350.00 on the debit side.
                            dr["借方"] = Pub.MathEx.Round(n合计金额1 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[i]["比例"]), 2);
                        }
                        // A row whose 借贷 is neither 借 nor 贷 gets no amount on either side.
                        if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
                        {
                            dr["贷方"] = Pub.MathEx.Round(n合计金额1 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[i]["比例"]),2);
                        }


                        //设置科目扩展行
                        dr["银行科目"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["银行科目"];
                        // The subject attribute columns are copied unchanged from the template row
                        // to the detail row.
                        dr["部门核算"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["部门核算"];
                        dr["供应商往来"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["供应商往来"];
                        dr["客户往来"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["客户往来"];
                        dr["个人往来"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["个人往来"];
                        dr["项目核算"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目核算"];
                        dr["账户匹配"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["账户匹配"];
                        dr["限制余额"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["限制余额"];
                        dr["余额下限"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["余额下限"];
                        dr["逐笔对应"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["逐笔对应"];
                        dr["金额限制"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["金额限制"];
                        dr["科目类别"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["科目类别"];
                        dr["余额方向"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["余额方向"];

                        //增加出该行
                        ds.CW凭证明细.Rows.Add(dr);

                        //增加序号
                        n序号++;
                    }
                }

                //有拨款二部分
                if (this.txt科研账号1.Text != string.Empty && this.txt科研帐号2.Text != string.Empty)
                {
                    //赋值合计金额
                    n合计金额1 = System.Convert.ToDecimal(this.txt拨款金额1.Text);
                    // When this branch runs, validation has already required 拨款金额2 to be a
                    // positive number, because typed text without a picked value fails there.
                    n合计金额2 = System.Convert.ToDecimal(this.txt拨款金额2.Text);

                    //科研待分（检索：2501凭证模板----202科研待分账户二笔划拨）模板
                    fn查询科研划拨(2, "2");

                    //开始构造
                    for (i = 0; i < this._ds科研划拨.CW凭证模板明细.Rows.Count; i++)
                    {
                        //创建一个新的行                        
                        DataRow dr = ds.CW凭证明细.NewRow();

                        //设置摘要(序号为11、12和13、14)
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 11 || System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 12)
                            this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"] + "(" + this.txt科研账号1.DataRow["项目编码"].ToString() + ")";
                        // Rows 13 and 14 carry the second research account's code, while 11 and 12
                        // carry the first account's code. Rows above 14 get the college account
                        // text plus the employee name.
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 13 || System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 14)
                            this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"] + "(" + this.txt科研帐号2.DataRow["项目编码"].ToString() + ")";
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) > 14)
                            this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"] + "(" + this.txt学院账号.Text + this.txt员工名称.Text  + ")";

                        //设置公共列信息
                        dr["ID"] = n序号;
                        // Common columns are filled exactly as in the single-transfer branch.
                        dr["凭证ID"] = 0;
                        dr["行次"] = n序号;
                        dr["摘要"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["摘要"];
                        dr["科目编码"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["科目编码"];
                        dr["科目名称"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["科目名称"];
                        // Only 序号 11 to 23 take projects from the form. Rows outside that range
                        // fall to the else branch and keep the template's project.
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) >= 11 && System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) <= 23)
                        {
                            //序号为11、13                      
                            if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 11 || System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 13)
                            {
                                // 序号 11 and 13 both post against the pending research project.
                                dr["项目ID"] = this.txt科研待分.DataRow["项目ID"];
                                dr["项目编码"] = this.txt科研待分.DataRow["项目编码"];
                                dr["项目名称"] = this.txt科研待分.DataRow["项目名称"];
                            }

                            //序号为12、15、18、21
                            if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 12 ||
                                System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 15 ||
                                System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 18 ||
                                System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 21)
                            {
                                dr["项目ID"] = this.txt科研账号1.DataRow["项目ID"];
                                dr["项目编码"] = this.txt科研账号1.DataRow["项目编码"];
                                dr["项目名称"] = this.txt科研账号1.DataRow["项目名称"];
                            }

                            //序号为14、16、19、22
                            if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 14 ||
                                System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 16 ||
                                System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 19 ||
                                System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 22)
                            {
                                // These rows post against the second research account.
                                dr["项目ID"] = this.txt科研帐号2.DataRow["项目ID"];
                                dr["项目编码"] = this.txt科研帐号2.DataRow["项目编码"];
                                dr["项目名称"] = this.txt科研帐号2.DataRow["项目名称"];
                            }

                            //序号为20
                            if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 20)
                            {
                                // 序号 20 is the only row posting against the college account.
                                dr["项目ID"] = this.txt学院账号.DataRow["项目ID"];
                                dr["项目编码"] = this.txt学院账号.DataRow["项目编码"];
                                dr["项目名称"] = this.txt学院账号.DataRow["项目名称"];
                            }

                            //序号为17、23
                            if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 17 || System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 23)
                            {
                                dr["项目ID"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目ID"];
                                dr["项目编码"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目编码"];
                                dr["项目名称"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目名称"];
                            }
                        }
                        else
                        {
                            dr["项目ID"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目ID"];
                            dr["项目编码"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目编码"];
                            dr["项目名称"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目名称"];
                        }

                        //金额序号为11、12、15、18、21
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 11 || System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 12 ||
                            System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 15 || System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 18 ||
                            System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 21)
                        {
                            // Rows tied to the first transfer use 拨款金额1 × 比例, rounded to two
                            // places. Template rows whose 序号 appears in none of the amount tests
                            // in this loop get neither side filled.
                            if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
                            {
                                dr["借方"] = Pub.MathEx.Round(n合计金额1 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[i]["比例"]), 2);
                            }
                            if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
                            {
                                dr["贷方"] = Pub.MathEx.Round(n合计金额1 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[i]["比例"]), 2);
                            }
                        }

                        //金额序号为13、14、16、19、22
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 13 || System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 14 ||
                            System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 16 || System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 19 ||
                            System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 22)
                        {
                            if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
                            {
                                // Rows tied to the second transfer use 拨款金额2 instead. For example,
                                // 500.00 × 0.2 gives 100.00.
                                dr["借方"] = Pub.MathEx.Round(n合计金额2 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[i]["比例"]), 2);
                            }
                            if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
                            {
                                dr["贷方"] = Pub.MathEx.Round(n合计金额2 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[i]["比例"]), 2);
                            }
                        }

                        //金额序号为17
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 17)
                        {
                            // 序号 17 has no ratio of its own. It is the sum of the already rounded
                            // amounts of rows 15 and 16, found by scanning the whole template, so
                            // it equals those two lines exactly. For example, 1000 × 0.1 = 100.00
                            // plus 500 × 0.1 = 50.00 gives 150.00. The total is reset first
                            // because the same variable serves rows 17, 20 and 23.
                            n单计金额 = 0;
                            for (int n = 0; n < this._ds科研划拨.CW凭证模板明细.Rows.Count; n++)
                            {
                                if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[n]["序号"]) == 15)
                                {
                                    n单计金额 = n单计金额 + Pub.MathEx.Round(n合计金额1 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[n]["比例"]), 2);
                                }
                                if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[n]["序号"]) == 16)
                                {
                                    n单计金额 = n单计金额 + Pub.MathEx.Round(n合计金额2 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[n]["比例"]), 2);
                                }
                            }
                            if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
                            {
                                dr["借方"] = n单计金额;
                            }
                            if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
                            {
                                dr["贷方"] = n单计金额;
                            }
                        }

                        //金额序号为20
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 20)
                        {
                            // 序号 20 follows the same rule, using rows 18 and 19.
                            n单计金额 = 0;
                            for (int n = 0; n < this._ds科研划拨.CW凭证模板明细.Rows.Count; n++)
                            {
                                if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[n]["序号"]) == 18)
                                {
                                    n单计金额 = n单计金额 + Pub.MathEx.Round(n合计金额1 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[n]["比例"]), 2);
                                }
                                if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[n]["序号"]) == 19)
                                {
                                    n单计金额 = n单计金额 + Pub.MathEx.Round(n合计金额2 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[n]["比例"]), 2);
                                }
                            }
                            if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
                            {
                                dr["借方"] = n单计金额;
                            }
                            if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
                            {
                                dr["贷方"] = n单计金额;
                            }
                        }

                        //金额序号为23
                        if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[i]["序号"]) == 23)
                        {
                            // 序号 23 sums rows 21 and 22 the same way. If a template holds several
                            // rows with one of these numbers, all of them are added in.
                            n单计金额 = 0;
                            for (int n = 0; n < this._ds科研划拨.CW凭证模板明细.Rows.Count; n++)
                            {
                                if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[n]["序号"]) == 21)
                                {
                                    n单计金额 = n单计金额 + Pub.MathEx.Round(n合计金额1 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[n]["比例"]), 2);
                                }
                                if (System.Convert.ToInt32(this._ds科研划拨.CW凭证模板明细.Rows[n]["序号"]) == 22)
                                {
                                    n单计金额 = n单计金额 + Pub.MathEx.Round(n合计金额2 * System.Convert.ToDecimal(this._ds科研划拨.CW凭证模板明细.Rows[n]["比例"]), 2);
                                }
                            }
                            if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
                            {
                                dr["借方"] = n单计金额;
                            }
                            if (this._ds科研划拨.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
                            {
                                dr["贷方"] = n单计金额;
                            }
                        }

                        //设置科目扩展行
                        dr["银行科目"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["银行科目"];
                        // The attribute columns are copied as in the single-transfer branch.
                        dr["部门核算"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["部门核算"];
                        dr["供应商往来"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["供应商往来"];
                        dr["客户往来"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["客户往来"];
                        dr["个人往来"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["个人往来"];
                        dr["项目核算"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["项目核算"];
                        dr["账户匹配"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["账户匹配"];
                        dr["限制余额"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["限制余额"];
                        dr["余额下限"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["余额下限"];
                        dr["逐笔对应"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["逐笔对应"];
                        dr["金额限制"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["金额限制"];
                        dr["科目类别"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["科目类别"];
                        dr["余额方向"] = this._ds科研划拨.CW凭证模板明细.Rows[i]["余额方向"];

                        //增加出该行
                        ds.CW凭证明细.Rows.Add(dr);

                        //增加序号
                        n序号++;
                    }
                }

                #region 填制凭证：源子表不对应
                // Constraint checking is switched off before the header is added, because the
                // detail rows hold 凭证ID 0 while the header holds -1 and the two do not match.
                ds.EnforceConstraints = false;

                //凭证主表
                DataCW凭证.CW凭证Row row = ds.CW凭证.NewCW凭证Row();
                // The header takes the voucher type key and its display name from the selector.
                row.凭证类别 = this.txt凭证类别.ValueText;
                row.凭证类别名称 = this.txt凭证类别.Text;
                row.日期 = this.txt日期.DateValue;
                // The header's 凭证ID is -1, while the detail rows above hold 0.
                row.凭证ID = -1;
                row.隶属部门 = State.CurrentUser.隶属部门;
                // 年 and 期 come from the chosen date; a date in month 7 gives 期 7.
                row["年"] = this.txt日期.DateValue.Year;
                row["期"] = this.txt日期.DateValue.Month;
                ds.CW凭证.Rows.Add(row);

                //弹出填制凭证窗体
                Frm填制凭证 frm = new Frm填制凭证(enm凭证窗体状态.新增);
                // The dataset is handed over before ShowDialog, so the entry form opens with the
                // lines already filled. The dataset is local to this handler and is not kept by
                // this form.
                frm.fn外部填制凭证(ds);
                frm.ShowInTaskbar = false;
                frm.ShowDialog(this);
                // Disposed right after the modal dialog closes, since a form shown with ShowDialog
                // is not disposed when it closes.
                frm.Dispose();
                #endregion
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this,"生成凭证",ex);
            }
        }

        /// <summary>
        /// Copies the picked employee's display text into txt员工名称, which is the box that validation
        /// and the summaries read.
        /// </summary>
        private void txt员工姓名_ValueTextChanged(object sender, EventArgs e)
        {
            try
            {
                this.txt员工名称.Text = this.txt员工姓名.Text;
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "员工姓名内容改变", ex);
            }
        }
    }
}
