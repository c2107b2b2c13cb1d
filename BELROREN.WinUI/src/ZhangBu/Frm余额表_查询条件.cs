/*
 * A modal dialog that collects query conditions: a start and end year-month, a start and end
 * subject, a level range, and two check boxes. When the form initializes, each subject box gets
 * its own picker, and both year-month boxes default to the current accounting period. The OK
 * button checks the year-months before it closes the dialog with Yes. The caller then reads the
 * public properties, which return the controls' current values at the moment they are read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using ErpPub.Sys;
using CW.WinSys;

namespace BELROREN.WinUI.ZhangBu
{
    /// <summary>
    /// 余额表查询条件：确定返回 Yes，调用者从属性读取年月、科目、级次、是否末级和是否包含未记账。
    /// </summary>
    public class Frm余额表_查询条件 : DataForm
    {
        private IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private DateTextBox txt开始年月;
        private DateTextBox txt结束年月;
        private DataSelector txt开始科目;
        private DataSelector txt结束科目;
        private NumericTextBoxX txt级次从;
        private NumericTextBoxX txt级次到;
        private CheckBox che末级;
        private CheckBox che包含未记账;
        private Button btn确定;
        private Button btn取消;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the container only on an explicit dispose, and only when one exists, before
            // base cleanup runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Because btn确定 is the AcceptButton, pressing Enter runs the same validation as clicking
        /// OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txt开始年月 = new Pub.WinForm.DateTextBox();
            this.txt结束年月 = new Pub.WinForm.DateTextBox();
            this.txt开始科目 = new Pub.WinForm.DataSelector();
            this.txt结束科目 = new Pub.WinForm.DataSelector();
            this.txt级次从 = new Pub.WinForm.NumericTextBoxX();
            this.txt级次到 = new Pub.WinForm.NumericTextBoxX();
            this.che末级 = new System.Windows.Forms.CheckBox();
            this.che包含未记账 = new System.Windows.Forms.CheckBox();
            this.btn确定 = new System.Windows.Forms.Button();
            this.btn取消 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "开始年月：";
            // 
            // txt开始年月
            // 
            this.txt开始年月.AllowEmpty = false;
            this.txt开始年月.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt开始年月.Location = new System.Drawing.Point(70, 6);
            this.txt开始年月.Mask = "0000年00月";
            this.txt开始年月.Name = "txt开始年月";
            this.txt开始年月.Size = new System.Drawing.Size(88, 21);
            this.txt开始年月.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(170, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "结束年月：";
            // 
            // txt结束年月
            // 
            this.txt结束年月.AllowEmpty = false;
            this.txt结束年月.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt结束年月.Location = new System.Drawing.Point(235, 6);
            this.txt结束年月.Mask = "0000年00月";
            this.txt结束年月.Name = "txt结束年月";
            this.txt结束年月.Size = new System.Drawing.Size(88, 21);
            this.txt结束年月.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "开始科目：";
            // 
            // txt开始科目
            // 
            this.txt开始科目.AllowEmpty = true;
            this.txt开始科目.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt开始科目.Location = new System.Drawing.Point(70, 36);
            this.txt开始科目.Name = "txt开始科目";
            this.txt开始科目.Size = new System.Drawing.Size(253, 21);
            this.txt开始科目.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 70);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "结束科目：";
            // 
            // txt结束科目
            // 
            this.txt结束科目.AllowEmpty = true;
            this.txt结束科目.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt结束科目.Location = new System.Drawing.Point(70, 66);
            this.txt结束科目.Name = "txt结束科目";
            this.txt结束科目.Size = new System.Drawing.Size(253, 21);
            this.txt结束科目.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(5, 100);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "级次  从：";
            // 
            // txt级次从
            // 
            this.txt级次从.DecimalFraction = ((byte)(0));
            this.txt级次从.Location = new System.Drawing.Point(70, 96);
            this.txt级次从.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.txt级次从.Name = "txt级次从";
            this.txt级次从.Size = new System.Drawing.Size(88, 21);
            this.txt级次从.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(170, 100);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "      到：";
            // 
            // txt级次到
            // 
            this.txt级次到.DecimalFraction = ((byte)(0));
            this.txt级次到.Location = new System.Drawing.Point(235, 96);
            this.txt级次到.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.txt级次到.Name = "txt级次到";
            this.txt级次到.Size = new System.Drawing.Size(88, 21);
            this.txt级次到.TabIndex = 11;
            // 
            // che末级
            // 
            this.che末级.AutoSize = true;
            this.che末级.Location = new System.Drawing.Point(70, 126);
            this.che末级.Name = "che末级";
            this.che末级.Size = new System.Drawing.Size(96, 16);
            this.che末级.TabIndex = 12;
            this.che末级.Text = "只显示末级科目";
            this.che末级.UseVisualStyleBackColor = true;
            // 
            // che包含未记账
            // 
            this.che包含未记账.AutoSize = true;
            this.che包含未记账.Location = new System.Drawing.Point(200, 126);
            this.che包含未记账.Name = "che包含未记账";
            this.che包含未记账.Size = new System.Drawing.Size(96, 16);
            this.che包含未记账.TabIndex = 13;
            this.che包含未记账.Text = "包含未记账凭证";
            this.che包含未记账.UseVisualStyleBackColor = true;
            // 
            // btn确定
            // 
            this.btn确定.Location = new System.Drawing.Point(167, 152);
            this.btn确定.Name = "btn确定";
            this.btn确定.Size = new System.Drawing.Size(75, 23);
            this.btn确定.TabIndex = 14;
            this.btn确定.Text = "确定(&E)";
            this.btn确定.UseVisualStyleBackColor = true;
            this.btn确定.Click += new System.EventHandler(this.btn确定_Click);
            // 
            // btn取消
            // 
            this.btn取消.Location = new System.Drawing.Point(248, 152);
            this.btn取消.Name = "btn取消";
            this.btn取消.Size = new System.Drawing.Size(75, 23);
            this.btn取消.TabIndex = 15;
            this.btn取消.Text = "取消(&C)";
            this.btn取消.UseVisualStyleBackColor = true;
            this.btn取消.Click += new System.EventHandler(this.btn取消_Click);
            // 
            // Frm余额表_查询条件
            // 
            this.AcceptButton = this.btn确定;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(328, 182);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txt开始年月);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txt结束年月);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txt开始科目);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txt结束科目);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txt级次从);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txt级次到);
            this.Controls.Add(this.che末级);
            this.Controls.Add(this.che包含未记账);
            this.Controls.Add(this.btn确定);
            this.Controls.Add(this.btn取消);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm余额表_查询条件";
            this.Text = "查询条件";
            this.InitializeDataForm += new System.EventHandler(this.Frm余额表_查询条件_InitializeDataForm);
            this.Shown += new System.EventHandler(this.Frm余额表_查询条件_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public Frm余额表_查询条件()
        {
            InitializeComponent();
        }

        #region 窗体事件

        /// <summary>
        /// 科目选择窗体；年月默认为当前会计期间。
        /// </summary>
        private void Frm余额表_查询条件_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                // Each selector gets its own Select科目 instance, so the start and end pickers keep
                // separate state; both show only subjects that are not disabled.
                Select科目 select开始科目 = new Select科目();
                select开始科目.只查询未禁用科目 = true;
                this.txt开始科目.DataSelectForm = select开始科目;
                Select科目 select结束科目 = new Select科目();
                select结束科目.只查询未禁用科目 = true;
                this.txt结束科目.DataSelectForm = select结束科目;

                // Both boxes start on day 1 of the month given by Para's current year and period.
                // If the period is not a valid month, the DateTime constructor throws, and the
                // catch below reports the error.
                this.txt开始年月.DateValue = this.txt结束年月.DateValue = new DateTime(Para.fn获取当前年(), Para.fn获取当前期(), 1);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }
        }

        private void Frm余额表_查询条件_Shown(object sender, EventArgs e)
        {
            try
            {
                this.txt开始年月.Focus();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "显示", ex);
            }
        }

        private void btn确定_Click(object sender, EventArgs e)
        {
            try
            {
                // NullDateTime marks an empty box. Both boxes are checked first, so the range
                // comparison below never sees an empty value.
                if (this.txt开始年月.DateValue == DateTimeEx.NullDateTime || this.txt结束年月.DateValue == DateTimeEx.NullDateTime)
                {
                    Msg.Warning("开始年月、结束年月不能为空！");
                    this.txt开始年月.Focus();
                    return;
                }
                // Compares full DateTime values. For example, a start in month 5 and an end in
                // month 3 of the same year is rejected, and focus returns to the start box.
                if (this.txt开始年月.DateValue > this.txt结束年月.DateValue)
                {
                    Msg.Warning("开始年月不能大于结束年月！");
                    this.txt开始年月.Focus();
                    return;
                }
                //返回查询模式
                this.DialogResult = DialogResult.Yes;
                // Callers must test for DialogResult.Yes, not OK, to know the conditions were
                // accepted.
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "确定按钮", ex);
            }
        }

        private void btn取消_Click(object sender, EventArgs e)
        {
            try
            {
                // Leaves the properties unvalidated; callers should ignore them unless the result
                // is Yes.
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "取消按钮", ex);
            }
        }

        #endregion

        #region 查询条件

        public int 按开始年查询
        {
            get { return this.txt开始年月.DateValue.Year; }
        }

        public int 按开始月查询
        {
            get { return this.txt开始年月.DateValue.Month; }
        }

        public int 按结束年查询
        {
            get { return this.txt结束年月.DateValue.Year; }
        }

        public int 按结束月查询
        {
            get { return this.txt结束年月.DateValue.Month; }
        }

        public DateTime 开始年月
        {
            get { return this.txt开始年月.DateValue; }
        }

        public DateTime 结束年月
        {
            get { return this.txt结束年月.DateValue; }
        }

        /// <summary>
        /// 开始科目名称（空表示不限开始科目）
        /// </summary>
        public string 按开始科目查询
        {
            // Text holds the displayed subject, while the code properties below read ValueText.
            // Both are trimmed, so a box holding only spaces reads as empty.
            get { return this.txt开始科目.Text.Trim(); }
        }

        /// <summary>
        /// 结束科目名称（空表示不限结束科目）
        /// </summary>
        public string 按结束科目查询
        {
            get { return this.txt结束科目.Text.Trim(); }
        }

        public string 按开始科目编码查询
        {
            get { return this.txt开始科目.ValueText.Trim(); }
        }

        public string 按结束科目编码查询
        {
            get { return this.txt结束科目.ValueText.Trim(); }
        }

        /// <summary>
        /// 开始级次（数字；空表示不限）
        /// </summary>
        public string 按级次从
        {
            get { return this.txt级次从.Text.Trim(); }
        }

        /// <summary>
        /// 结束级次（数字；空表示不限）
        /// </summary>
        public string 按级次到
        {
            get { return this.txt级次到.Text.Trim(); }
        }

        public int 开始级次
        {
            // Prepending "0" lets an empty box parse as 0, meaning no limit, while "3" becomes
            // "03", which parses as 3.
            get { return int.Parse("0" + this.按级次从); }
        }

        public int 结束级次
        {
            get { return int.Parse("0" + this.按级次到); }
        }

        public bool 按是否末级
        {
            // Read live from the check box, so the value reflects its state when the caller asks,
            // not when OK was pressed.
            get { return this.che末级.Checked; }
        }

        public bool 按是否保存未记账
        {
            get { return this.che包含未记账.Checked; }
        }

        #endregion
    }
}
