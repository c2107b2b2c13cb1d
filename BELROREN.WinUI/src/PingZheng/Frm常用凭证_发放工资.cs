/*
 * Collects a voucher category, date, college account, year-month and eight payroll amounts, then
 * builds a draft accounting voucher from a stored template and opens it in the voucher-entry form.
 * Form initialization fills in defaults and clears EventLock, and fn查询凭证模板 loads nothing until
 * that has happened. Clicking the generate button checks the inputs with fn效验 and loads template
 * 3, category "1", into _ds发放工资. It then turns each template row into a voucher detail row,
 * choosing the amount by the row's 序号. Finally it adds a header row and passes the dataset to
 * Frm填制凭证, shown modally.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using ErpPub.Sys;
using CW.WinSys;
using BELROREN.DataAccess;
using BELROREN.DataAccess.PingZheng;
using BELROREN.WinUI.PingZheng;
using BELROREN.Common;

namespace BELROREN.WinUI.PingZheng
{
	/// <summary>
	/// 发放工资
	/// </summary>
	public class Frm常用凭证_发放工资 : DataForm
	{
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DateTextBox txt日期;
		private System.Windows.Forms.Label label2;
		private DataSelector txt凭证类别;
		private System.Windows.Forms.Label label1;
		private DataToolSctrip bar科研划拨;
		private System.Windows.Forms.ToolStripButton btn生成凭证;
		private DataSelector txt学院账号;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private DateTextBox txt年月;
		/// <summary>
		/// The eight amount boxes feed the template rows with 序号 1 to 8. 福利费 is also used for row
		/// 10 and 工会经费 for row 11.
		/// </summary>
		private NumericTextBoxX txt工资;
		private NumericTextBoxX txt职岗津贴;
		private NumericTextBoxX txt综合补贴;
		private NumericTextBoxX txt提租补贴;
		private NumericTextBoxX txt公积金;
		private NumericTextBoxX txt福利费;
		private NumericTextBoxX txt工会经费;
		private NumericTextBoxX txt儿保;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		/// <summary>
		/// Template detail rows loaded by fn查询凭证模板. The generate handler reads them, and they are
		/// also bound to dataSource.
		/// </summary>
		private DataCW凭证模板明细 _ds发放工资;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit dispose, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm常用凭证_发放工资));
			this.txt日期 = new Pub.WinForm.DateTextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txt凭证类别 = new Pub.WinForm.DataSelector();
			this.label1 = new System.Windows.Forms.Label();
			this.bar科研划拨 = new DataToolSctrip();
			this.btn生成凭证 = new System.Windows.Forms.ToolStripButton();
			this.txt学院账号 = new Pub.WinForm.DataSelector();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txt年月 = new Pub.WinForm.DateTextBox();
			this.txt工资 = new Pub.WinForm.NumericTextBoxX();
			this.txt职岗津贴 = new Pub.WinForm.NumericTextBoxX();
			this.txt综合补贴 = new Pub.WinForm.NumericTextBoxX();
			this.txt提租补贴 = new Pub.WinForm.NumericTextBoxX();
			this.txt公积金 = new Pub.WinForm.NumericTextBoxX();
			this.txt福利费 = new Pub.WinForm.NumericTextBoxX();
			this.txt工会经费 = new Pub.WinForm.NumericTextBoxX();
			this.txt儿保 = new Pub.WinForm.NumericTextBoxX();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
			this.bar科研划拨.SuspendLayout();
			this.SuspendLayout();
			// 
			// 日期: DateTextBox
			// 
			this.txt日期.AllowEmpty = true;
			this.txt日期.DateValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.txt日期.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txt日期.InputText = "";
			this.txt日期.Location = new System.Drawing.Point(307, 35);
			this.txt日期.Mask = "0000年00月00日";
			this.txt日期.Name = "txt日期";
			this.txt日期.RuleSource = null;
			this.txt日期.Size = new System.Drawing.Size(144, 21);
			this.txt日期.TabIndex = 1;
			// 
			// label2: Label
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(242, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 12);
			this.label2.TabIndex = 10;
			this.label2.Text = "日    期：";
			// 
			// 凭证类别: DataSelector
			// 
			this.txt凭证类别.AllowEmpty = true;
			this.txt凭证类别.DataRow = null;
			this.txt凭证类别.DataSelectForm = null;
			this.txt凭证类别.ImeMode = System.Windows.Forms.ImeMode.On;
			this.txt凭证类别.Location = new System.Drawing.Point(74, 35);
			this.txt凭证类别.Name = "txt凭证类别";
			this.txt凭证类别.Size = new System.Drawing.Size(144, 21);
			this.txt凭证类别.TabIndex = 0;
			this.txt凭证类别.ValueText = "";
			// 
			// label1: Label
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 37);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 12);
			this.label1.TabIndex = 9;
			this.label1.Text = "凭证类别：";
			// 
			// bar科研划拨: DataToolSctrip
			// 
			this.bar科研划拨.CanRaise = false;
			this.bar科研划拨.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;tool记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;tool打印预览;tool打印;tool导出;tool添加;tool修改;tool删除;tool查看;tool取消;btn生成凭证;tool关闭";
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
			this.bar科研划拨.Size = new System.Drawing.Size(460, 25);
			this.bar科研划拨.TabIndex = 7;
			this.bar科研划拨.Text = "dataToolSctrip1";
			// 
			// btn生成凭证
			// 
			this.btn生成凭证.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btn生成凭证.Image = ((System.Drawing.Image)(resources.GetObject("btn生成凭证.Image")));
			this.btn生成凭证.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btn生成凭证.Name = "btn生成凭证";
			this.btn生成凭证.Size = new System.Drawing.Size(75, 22);
			this.btn生成凭证.Text = "生成凭证(&S)";
			this.btn生成凭证.Click += new System.EventHandler(this.btn生成凭证_Click);
			// 
			// 学院账号: DataSelector
			// 
			this.txt学院账号.AllowEmpty = true;
			this.txt学院账号.DataRow = null;
			this.txt学院账号.DataSelectForm = null;
			this.txt学院账号.ImeMode = System.Windows.Forms.ImeMode.On;
			this.txt学院账号.Location = new System.Drawing.Point(74, 65);
			this.txt学院账号.Name = "txt学院账号";
			this.txt学院账号.Size = new System.Drawing.Size(144, 21);
			this.txt学院账号.TabIndex = 2;
			this.txt学院账号.ValueText = "";
			// 
			// label3: Label
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(9, 69);
			this.label3.Name = "label3";
			this.label3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.label3.Size = new System.Drawing.Size(65, 12);
			this.label3.TabIndex = 12;
			this.label3.Text = "学院账号：";
			// 
			// label4: Label
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(242, 69);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(65, 12);
			this.label4.TabIndex = 13;
			this.label4.Text = "年    月：";
			// 
			// 年月: DateTextBox
			// 
			this.txt年月.AllowEmpty = true;
			this.txt年月.DateValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.txt年月.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txt年月.InputText = "";
			this.txt年月.Location = new System.Drawing.Point(307, 65);
			this.txt年月.Mask = "0000年00月";
			this.txt年月.Name = "txt年月";
			this.txt年月.RuleSource = null;
			this.txt年月.Size = new System.Drawing.Size(144, 21);
			this.txt年月.TabIndex = 3;
			// 
			// 工资: NumericTextBoxX
			// 
			this.txt工资.AllowEmpty = true;
			this.txt工资.AllowSpecialCharacter = true;
			this.txt工资.DecimalFraction = ((byte)(2));
			this.txt工资.Format = "";
			this.txt工资.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txt工资.Location = new System.Drawing.Point(74, 95);
			this.txt工资.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.txt工资.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
			this.txt工资.Name = "txt工资";
			this.txt工资.RuleSource = null;
			this.txt工资.Size = new System.Drawing.Size(144, 21);
			this.txt工资.TabIndex = 4;
			this.txt工资.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// 职岗津贴: NumericTextBoxX
			// 
			this.txt职岗津贴.AllowEmpty = true;
			this.txt职岗津贴.AllowSpecialCharacter = true;
			this.txt职岗津贴.DecimalFraction = ((byte)(2));
			this.txt职岗津贴.Format = "";
			this.txt职岗津贴.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txt职岗津贴.Location = new System.Drawing.Point(307, 95);
			this.txt职岗津贴.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.txt职岗津贴.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
			this.txt职岗津贴.Name = "txt职岗津贴";
			this.txt职岗津贴.RuleSource = null;
			this.txt职岗津贴.Size = new System.Drawing.Size(144, 21);
			this.txt职岗津贴.TabIndex = 5;
			this.txt职岗津贴.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// 综合补贴: NumericTextBoxX
			// 
			this.txt综合补贴.AllowEmpty = true;
			this.txt综合补贴.AllowSpecialCharacter = true;
			this.txt综合补贴.DecimalFraction = ((byte)(2));
			this.txt综合补贴.Format = "";
			this.txt综合补贴.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txt综合补贴.Location = new System.Drawing.Point(74, 125);
			this.txt综合补贴.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.txt综合补贴.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
			this.txt综合补贴.Name = "txt综合补贴";
			this.txt综合补贴.RuleSource = null;
			this.txt综合补贴.Size = new System.Drawing.Size(144, 21);
			this.txt综合补贴.TabIndex = 6;
			this.txt综合补贴.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// 提租补贴: NumericTextBoxX
			// 
			this.txt提租补贴.AllowEmpty = true;
			this.txt提租补贴.AllowSpecialCharacter = true;
			this.txt提租补贴.DecimalFraction = ((byte)(2));
			this.txt提租补贴.Format = "";
			this.txt提租补贴.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txt提租补贴.Location = new System.Drawing.Point(307, 125);
			this.txt提租补贴.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.txt提租补贴.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
			this.txt提租补贴.Name = "txt提租补贴";
			this.txt提租补贴.RuleSource = null;
			this.txt提租补贴.Size = new System.Drawing.Size(144, 21);
			this.txt提租补贴.TabIndex = 7;
			this.txt提租补贴.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// 公积金: NumericTextBoxX
			// 
			this.txt公积金.AllowEmpty = true;
			this.txt公积金.AllowSpecialCharacter = true;
			this.txt公积金.DecimalFraction = ((byte)(2));
			this.txt公积金.Format = "";
			this.txt公积金.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txt公积金.Location = new System.Drawing.Point(74, 155);
			this.txt公积金.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.txt公积金.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
			this.txt公积金.Name = "txt公积金";
			this.txt公积金.RuleSource = null;
			this.txt公积金.Size = new System.Drawing.Size(144, 21);
			this.txt公积金.TabIndex = 8;
			this.txt公积金.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// 福利费: NumericTextBoxX
			// 
			this.txt福利费.AllowEmpty = true;
			this.txt福利费.AllowSpecialCharacter = true;
			this.txt福利费.DecimalFraction = ((byte)(2));
			this.txt福利费.Format = "";
			this.txt福利费.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txt福利费.Location = new System.Drawing.Point(307, 155);
			this.txt福利费.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.txt福利费.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
			this.txt福利费.Name = "txt福利费";
			this.txt福利费.RuleSource = null;
			this.txt福利费.Size = new System.Drawing.Size(144, 21);
			this.txt福利费.TabIndex = 9;
			this.txt福利费.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// 工会经费: NumericTextBoxX
			// 
			this.txt工会经费.AllowEmpty = true;
			this.txt工会经费.AllowSpecialCharacter = true;
			this.txt工会经费.DecimalFraction = ((byte)(2));
			this.txt工会经费.Format = "";
			this.txt工会经费.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txt工会经费.Location = new System.Drawing.Point(74, 185);
			this.txt工会经费.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.txt工会经费.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
			this.txt工会经费.Name = "txt工会经费";
			this.txt工会经费.RuleSource = null;
			this.txt工会经费.Size = new System.Drawing.Size(144, 21);
			this.txt工会经费.TabIndex = 10;
			this.txt工会经费.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// 儿保: NumericTextBoxX
			// 
			this.txt儿保.AllowEmpty = true;
			this.txt儿保.AllowSpecialCharacter = true;
			this.txt儿保.DecimalFraction = ((byte)(2));
			this.txt儿保.Format = "";
			this.txt儿保.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txt儿保.Location = new System.Drawing.Point(307, 185);
			this.txt儿保.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.txt儿保.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
			this.txt儿保.Name = "txt儿保";
			this.txt儿保.RuleSource = null;
			this.txt儿保.Size = new System.Drawing.Size(144, 21);
			this.txt儿保.TabIndex = 11;
			this.txt儿保.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label5: Label
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(9, 99);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(65, 12);
			this.label5.TabIndex = 23;
			this.label5.Text = "工    资：";
			// 
			// label6: Label
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(242, 99);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(65, 12);
			this.label6.TabIndex = 24;
			this.label6.Text = "职岗津贴：";
			// 
			// label7: Label
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(9, 129);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(65, 12);
			this.label7.TabIndex = 25;
			this.label7.Text = "综合补贴：";
			// 
			// label8: Label
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(242, 129);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(65, 12);
			this.label8.TabIndex = 26;
			this.label8.Text = "提租补贴：";
			// 
			// label9: Label
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(9, 159);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(65, 12);
			this.label9.TabIndex = 27;
			this.label9.Text = "公 积 金：";
			// 
			// label10: Label
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(242, 159);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(65, 12);
			this.label10.TabIndex = 28;
			this.label10.Text = "福 利 费：";
			// 
			// label11: Label
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(9, 189);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(65, 12);
			this.label11.TabIndex = 29;
			this.label11.Text = "工会经费：";
			// 
			// label12: Label
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(242, 189);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(65, 12);
			this.label12.TabIndex = 30;
			this.label12.Text = "儿    保：";
			// 
			// Frm常用凭证_发放工资
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(460, 215);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.txt儿保);
			this.Controls.Add(this.txt工会经费);
			this.Controls.Add(this.txt福利费);
			this.Controls.Add(this.txt公积金);
			this.Controls.Add(this.txt提租补贴);
			this.Controls.Add(this.txt综合补贴);
			this.Controls.Add(this.txt职岗津贴);
			this.Controls.Add(this.txt工资);
			this.Controls.Add(this.txt年月);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txt学院账号);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txt日期);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txt凭证类别);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.bar科研划拨);
			this.DataToolStrip = this.bar科研划拨;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(466, 240);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(466, 240);
			this.Name = "Frm常用凭证_发放工资";
			this.Text = "发放工资";
			this.InitializeDataForm += new System.EventHandler(this.Frm常用凭证_发放工资_InitializeDataForm);
			((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
			this.bar科研划拨.ResumeLayout(false);
			this.bar科研划拨.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#region 私有方法
		/// <summary>
		/// 查询凭证模板
		/// </summary>
		/// <param name="n模板ID">编码</param>
		/// <param name="str类别">编码</param>
		private void fn查询凭证模板(int n模板ID, string str类别)
		{
			// While EventLock is still set, the method returns without querying and _ds发放工资 keeps
			// its previous value. The lock is cleared at the end of InitializeDataForm.
			if (this.EventLock == true) return;
			using (da科研划拨 da = new da科研划拨())
			{
				// The data-access object is disposed by the using block before the returned
				// dataset is bound below.
				_ds发放工资 = da.fn科研划拨(n模板ID,str类别) ;
			}
			this.dataSource.DataSource = _ds发放工资 ;
		}
		/// <summary>
		/// 数据校验
		/// </summary>
		private bool fn效验(ref string str错误)
		{
			// Every failed check appends its own heading rather than stopping at the first one.
			// This lets one warning list all problems, and the caller searches these headings to
			// decide which control gets focus.
			bool b效验 = true ;
			str错误 = string.Empty ;			

			if (this.txt凭证类别.ValueText == string.Empty)
			{
				str错误 += "凭证类别：\r\n    不能为空！\r\n\r\n" ;
				b效验 = false ;
			}
			if (this.txt学院账号.ValueText == string.Empty)
			{
				str错误 += "学院账号：\r\n    不能为空！\r\n\r\n" ;
				b效验 = false ;
			}
			// This check fails only when all eight boxes are empty, so one filled amount is
			// enough.
			if (this.txt工资.Text == string.Empty && this.txt职岗津贴.Text == string.Empty && this.txt综合补贴.Text == string.Empty && this.txt提租补贴.Text == string.Empty
				&& this.txt公积金.Text == string.Empty && this.txt福利费.Text == string.Empty
				&& this.txt工会经费.Text == string.Empty && this.txt儿保.Text == string.Empty )
			{
				str错误 += "工资、职岗津贴、综合补贴、提租补贴、\r\n公积金、福利费、工会经费、儿保：\r\n    不能全为空，必须输入其中的一项！" ;
				b效验 = false ;
			}
			return b效验 ;
		}
		#endregion

		#region 公共方法
		/// <summary>
		/// 构造方法
		/// </summary>
		public Frm常用凭证_发放工资()
		{
			InitializeComponent();
		}
		#endregion
		#region 事件
		/// <summary>
		/// 初始化窗体
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Frm常用凭证_发放工资_InitializeDataForm(object sender, System.EventArgs e)
		{
			try
			{
				txt凭证类别.DataSelectForm = new CW.WinSys.Select凭证类别();
				txt日期.DateValue = State.CurrentUser.工作日期;
				txt学院账号.DataSelectForm = new Select项目();
				string str年 = Para.fn获取当前年().ToString();
				string str期 = Para.fn获取当前期().ToString();
				// The current year and period are joined into a string such as Y-3-1 for period 3,
				// which parses to the first day of that month.
				this.txt年月.DateValue = DateTime.Parse(str年 + "-" + str期 + "-1");
				using (BELROREN.DataAccess.daCW凭证类别 o凭证类别 = new BELROREN.DataAccess.daCW凭证类别())
				{
					// The same default category code from Para supplies both the displayed name
					// and ValueText.
					txt凭证类别.Text = o凭证类别.fn根据凭证类别获取凭证类别名称(Para.填制凭证默认类别);
					txt凭证类别.ValueText = Para.填制凭证默认类别;
				}
				this.ActiveControl = txt日期;
				txt日期.SelectAll();
				// The lock is cleared last. If any earlier step throws, the catch shows the
				// message and the lock stays set, so template queries keep returning early.
				EventLock = false;
			}
			catch (Exception ex)
			{
				ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
			}
		}
		/// <summary>
		/// 生成凭证
		/// </summary>
		private void btn生成凭证_Click(object sender, System.EventArgs e)
		{
			try
			{
				string str错误 = string.Empty;
				// n行次 advances once for each template row, including rows that are skipped. If the
				// row with 序号 2 is skipped, the added rows are numbered 1, 3 and so on.
				int n行次 = 1;
				decimal d合计 = 0;
				decimal d金额 = 0;

				// On failure the fields are checked in the order category, account, amounts, and
				// focus goes to the first one whose heading appears in the message. Every failure
				// path in fn效验 adds one of these headings.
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
					if (str错误.IndexOf("学院账号：") > -1)
					{
						this.txt学院账号.Focus();
						return;
					}
					if (str错误.IndexOf("工资、职岗津贴、综合补贴、提租补贴") > -1)
					{
						this.txt工资.Focus();
						return;
					}
				}

				DataCW凭证 ds凭证 = new BELROREN.Common.DataCW凭证();
				d合计 = 0;
				// Template ID 3 with category "1" is the fixed template for this voucher.
				this.fn查询凭证模板(3,"1");
				for (int i = 0;i< _ds发放工资.CW凭证模板明细.Rows.Count;i++)
				{
					DataRow row凭证明细 = ds凭证.CW凭证明细.NewRow();
					row凭证明细["ID"] = n行次;
					row凭证明细["凭证ID"] = 0;
					row凭证明细["行次"] = n行次;
					// The summary is built as "转" + account text + year + "年" + month + "月" +
					// template summary. Month 3 gives "3月", not "03月".
					row凭证明细["摘要"] = "转" + this.txt学院账号.Text + this.txt年月.DateValue.Year.ToString() + "年" + this.txt年月.DateValue.Month.ToString() + "月" + _ds发放工资.CW凭证模板明细.Rows[i]["摘要"];
					row凭证明细["科目编码"] = _ds发放工资.CW凭证模板明细.Rows[i]["科目编码"];
					row凭证明细["对方科目"] = _ds发放工资.CW凭证模板明细.Rows[i]["对方科目"];
					row凭证明细["科目名称"] = _ds发放工资.CW凭证模板明细.Rows[i]["科目名称"];
					// Rows with 序号 up to 8 take their project from the selected account's DataRow,
					// which requires an account to have been picked. Later rows keep the
					// template's own project.
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) <= 8)
					{
						row凭证明细["项目ID"] = this.txt学院账号.DataRow["项目ID"];
						row凭证明细["项目编码"] = this.txt学院账号.DataRow["项目编码"];
						row凭证明细["项目名称"] = this.txt学院账号.DataRow["项目名称"];
					}
					else
					{
						row凭证明细["项目ID"] = _ds发放工资.CW凭证模板明细.Rows[i]["项目ID"];
						row凭证明细["项目编码"] = _ds发放工资.CW凭证模板明细.Rows[i]["项目编码"];
						row凭证明细["项目名称"] = _ds发放工资.CW凭证模板明细.Rows[i]["项目名称"];
					}
					row凭证明细["银行科目"] = _ds发放工资.CW凭证模板明细.Rows[i]["银行科目"];
					row凭证明细["部门核算"] = _ds发放工资.CW凭证模板明细.Rows[i]["部门核算"];
					row凭证明细["供应商往来"] = _ds发放工资.CW凭证模板明细.Rows[i]["供应商往来"];
					row凭证明细["客户往来"] = _ds发放工资.CW凭证模板明细.Rows[i]["客户往来"];
					row凭证明细["个人往来"] = _ds发放工资.CW凭证模板明细.Rows[i]["个人往来"];
					row凭证明细["项目核算"] = _ds发放工资.CW凭证模板明细.Rows[i]["项目核算"];
					row凭证明细["账户匹配"] = _ds发放工资.CW凭证模板明细.Rows[i]["账户匹配"];
					row凭证明细["限制余额"] = _ds发放工资.CW凭证模板明细.Rows[i]["限制余额"];
					row凭证明细["余额下限"] = _ds发放工资.CW凭证模板明细.Rows[i]["余额下限"];
					row凭证明细["逐笔对应"] = _ds发放工资.CW凭证模板明细.Rows[i]["逐笔对应"];
					row凭证明细["金额限制"] = _ds发放工资.CW凭证模板明细.Rows[i]["金额限制"];
					row凭证明细["科目类别"] = _ds发放工资.CW凭证模板明细.Rows[i]["科目类别"];
					row凭证明细["余额方向"] = _ds发放工资.CW凭证模板明细.Rows[i]["余额方向"];

					// A new row is created for every template row but added only when its 序号
					// matches and the matching box is filled. The amount is rounded to 2 places
					// and placed in 借方 or 贷方 according to 借贷. If 借贷 is neither value, the row is
					// added with no amount.
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 1 && this.txt工资.Text != string.Empty)
					{
						d金额 = decimal.Parse(this.txt工资.Text);
						// d合计 sums 序号 1, 2, 3, 4, 5 and 8 but not 6 or 7. For example, 工资 1000,
						// 福利费 50 and 儿保 20 give a total of 1020.
						d合计 += d金额;
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d金额, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d金额, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 2 && this.txt职岗津贴.Text != string.Empty)
					{
						d金额 = decimal.Parse(this.txt职岗津贴.Text);
						d合计 += d金额;
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d金额, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d金额, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 3 && this.txt综合补贴.Text != string.Empty)
					{
						d金额 = decimal.Parse(this.txt综合补贴.Text);
						d合计 += d金额;
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d金额, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d金额, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 4 && this.txt提租补贴.Text != string.Empty)
					{
						d金额 = decimal.Parse(this.txt提租补贴.Text);
						d合计 += d金额;
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d金额, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d金额, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 5 && this.txt公积金.Text != string.Empty)
					{
						d金额 = decimal.Parse(this.txt公积金.Text);
						d合计 += d金额;
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d金额, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d金额, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 6 && this.txt福利费.Text != string.Empty)
					{
						d金额 = decimal.Parse(this.txt福利费.Text);
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d金额, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d金额, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 7 && this.txt工会经费.Text != string.Empty)
					{
						d金额 = decimal.Parse(this.txt工会经费.Text);
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d金额, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d金额, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 8 && this.txt儿保.Text != string.Empty)
					{
						d金额 = decimal.Parse(this.txt儿保.Text);
						d合计 += d金额;
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d金额, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d金额, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					// Row 9 uses the total gathered so far, so it holds the full sum only if rows
					// 1 to 8 come before it in the table. A zero or negative total leaves this row
					// out.
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 9 && d合计 > 0)
					{
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d合计, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d合计, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					// Rows 10 and 11 reuse the 福利费 and 工会经费 amounts, each with its own template
					// side.
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 10 && this.txt福利费.Text != string.Empty)
					{
						d金额 = decimal.Parse(this.txt福利费.Text);
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d金额, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d金额, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					if (Convert.ToInt32(_ds发放工资.CW凭证模板明细.Rows[i]["序号"]) == 11 && this.txt工会经费.Text != string.Empty)
					{
						d金额 = decimal.Parse(this.txt工会经费.Text);
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "借")
						{
							row凭证明细["借方"] = MathEx.Round(d金额, 2);
						}
						if (_ds发放工资.CW凭证模板明细.Rows[i]["借贷"].ToString() == "贷")
						{
							row凭证明细["贷方"] = MathEx.Round(d金额, 2);
						}
						ds凭证.CW凭证明细.Rows.Add(row凭证明细);
					}
					n行次 += 1;
				}
				// Constraint checking is switched off on the voucher dataset before the header row
				// is added and the dataset is handed on.
				ds凭证.EnforceConstraints = false;
				DataCW凭证.CW凭证Row row凭证 = ds凭证.CW凭证.NewCW凭证Row();
				row凭证.凭证类别 = this.txt凭证类别.ValueText;
				row凭证.凭证类别名称 = this.txt凭证类别.Text;
				row凭证.日期 = this.txt日期.DateValue;
				// The header gets 凭证ID -1, while the detail rows above were given 0.
				row凭证.凭证ID = -1;
				row凭证.隶属部门 = State.CurrentUser.隶属部门;
				// 年 and 期 come from txt日期. txt年月 only affects the summary text.
				row凭证["年"] = this.txt日期.DateValue.Year;
				row凭证["期"] = this.txt日期.DateValue.Month;
				ds凭证.CW凭证.Rows.Add(row凭证);

				// The entry form is modal, and it is disposed as soon as its dialog closes.
				Frm填制凭证 frm填制凭证 = new Frm填制凭证(enm凭证窗体状态.新增);
				frm填制凭证.fn外部填制凭证(ds凭证);
				frm填制凭证.ShowInTaskbar = false;
				frm填制凭证.ShowDialog(this);
				frm填制凭证.Dispose();
			}
			catch (Exception ex)
			{
				// Any exception during generation, including a failed amount parse, ends here and
				// is shown without creating a voucher.
				ExceptionPolicy.ShowMessage(this,"生成凭证", ex);
			}
		}
		#endregion

	}
}
