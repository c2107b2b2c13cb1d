/*
 * Collects the conditions for a voucher summary query in a modal dialog. The caller may preset the
 * year-month and the text fields through the setters, shows the form, and on DialogResult.Yes
 * reads back the year, month, category name and code, summary level, posting sequence number and
 * number range. InitializeDataForm attaches the category picker and Shown moves the focus to the
 * year-month box. The OK handler refuses only an empty year-month, and Cancel returns
 * DialogResult.Cancel. Numeric fields are handed back as trimmed text, so an empty string can mean
 * the condition is not used.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using CW.WinSys;

namespace BELROREN.WinUI.ZhangBu
{
    /// <summary>
    /// 凭证汇总查询条件：确定返回 Yes，调用者从属性读取年月、凭证类别、汇总级别、序号和编号范围（空表示不按此条件查询）。
    /// </summary>
    public class Frm凭证汇总_查询条件 : DataForm
    {
        private IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private DateTextBox txt年月;
        /// <summary>
        /// Picker whose Text is the category name and whose ValueText is its code; the two
        /// properties at the end read these separately.
        /// </summary>
        private DataSelector txt凭证类别;
        /// <summary>
        /// Whole-number boxes (no decimals, minimum 0); an empty box becomes an empty string in the
        /// matching property.
        /// </summary>
        private NumericTextBoxX txt汇总级别;
        private NumericTextBoxX txt序号;
        private NumericTextBoxX txt开始编号;
        private NumericTextBoxX txt结束编号;
        private Button btn确定;
        private Button btn取消;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txt年月 = new Pub.WinForm.DateTextBox();
            this.txt凭证类别 = new Pub.WinForm.DataSelector();
            this.txt汇总级别 = new Pub.WinForm.NumericTextBoxX();
            this.txt序号 = new Pub.WinForm.NumericTextBoxX();
            this.txt开始编号 = new Pub.WinForm.NumericTextBoxX();
            this.txt结束编号 = new Pub.WinForm.NumericTextBoxX();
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
            this.label1.Text = "年    月：";
            // 
            // txt年月
            // 
            this.txt年月.AllowEmpty = false;
            this.txt年月.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt年月.Location = new System.Drawing.Point(70, 6);
            this.txt年月.Mask = "0000年00月";
            this.txt年月.Name = "txt年月";
            this.txt年月.Size = new System.Drawing.Size(88, 21);
            this.txt年月.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(170, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "凭证类别：";
            // 
            // txt凭证类别
            // 
            this.txt凭证类别.AllowEmpty = true;
            this.txt凭证类别.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt凭证类别.Location = new System.Drawing.Point(235, 6);
            this.txt凭证类别.Name = "txt凭证类别";
            this.txt凭证类别.Size = new System.Drawing.Size(88, 21);
            this.txt凭证类别.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "汇总级别：";
            // 
            // txt汇总级别
            // 
            this.txt汇总级别.DecimalFraction = ((byte)(0));
            this.txt汇总级别.Location = new System.Drawing.Point(70, 36);
            this.txt汇总级别.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.txt汇总级别.Name = "txt汇总级别";
            this.txt汇总级别.Size = new System.Drawing.Size(88, 21);
            this.txt汇总级别.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(170, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "记账序号：";
            // 
            // txt序号
            // 
            this.txt序号.DecimalFraction = ((byte)(0));
            this.txt序号.Location = new System.Drawing.Point(235, 36);
            this.txt序号.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.txt序号.Name = "txt序号";
            this.txt序号.Size = new System.Drawing.Size(88, 21);
            this.txt序号.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(5, 70);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "开始编号：";
            // 
            // txt开始编号
            // 
            this.txt开始编号.DecimalFraction = ((byte)(0));
            this.txt开始编号.Location = new System.Drawing.Point(70, 66);
            this.txt开始编号.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.txt开始编号.Name = "txt开始编号";
            this.txt开始编号.Size = new System.Drawing.Size(88, 21);
            this.txt开始编号.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(170, 70);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "结束编号：";
            // 
            // txt结束编号
            // 
            this.txt结束编号.DecimalFraction = ((byte)(0));
            this.txt结束编号.Location = new System.Drawing.Point(235, 66);
            this.txt结束编号.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.txt结束编号.Name = "txt结束编号";
            this.txt结束编号.Size = new System.Drawing.Size(88, 21);
            this.txt结束编号.TabIndex = 11;
            // 
            // btn确定
            // 
            this.btn确定.Location = new System.Drawing.Point(167, 98);
            this.btn确定.Name = "btn确定";
            this.btn确定.Size = new System.Drawing.Size(75, 23);
            this.btn确定.TabIndex = 12;
            this.btn确定.Text = "确定(&E)";
            this.btn确定.UseVisualStyleBackColor = true;
            this.btn确定.Click += new System.EventHandler(this.btn确定_Click);
            // 
            // btn取消
            // 
            this.btn取消.Location = new System.Drawing.Point(248, 98);
            this.btn取消.Name = "btn取消";
            this.btn取消.Size = new System.Drawing.Size(75, 23);
            this.btn取消.TabIndex = 13;
            this.btn取消.Text = "取消(&C)";
            this.btn取消.UseVisualStyleBackColor = true;
            this.btn取消.Click += new System.EventHandler(this.btn取消_Click);
            // 
            // Frm凭证汇总_查询条件
            // 
            this.AcceptButton = this.btn确定;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(328, 128);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txt年月);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txt凭证类别);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txt汇总级别);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txt序号);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txt开始编号);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txt结束编号);
            this.Controls.Add(this.btn确定);
            this.Controls.Add(this.btn取消);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm凭证汇总_查询条件";
            this.Text = "查询条件";
            this.InitializeDataForm += new System.EventHandler(this.Frm凭证汇总_查询条件_InitializeDataForm);
            this.Shown += new System.EventHandler(this.Frm凭证汇总_查询条件_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public Frm凭证汇总_查询条件()
        {
            InitializeComponent();
        }

        #region 窗体事件

        private void Frm凭证汇总_查询条件_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                // If this throws, the error is shown and the box has no selection form, but the
                // dialog still opens.
                this.txt凭证类别.DataSelectForm = new Select凭证类别();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }
        }

        private void Frm凭证汇总_查询条件_Shown(object sender, EventArgs e)
        {
            try
            {
                this.txt年月.Focus();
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
                // DateValue equals DateTimeEx.NullDateTime when nothing is entered; without this
                // check 按年查询 and 按月查询 would return the parts of that empty value.
                if (this.txt年月.DateValue == DateTimeEx.NullDateTime)
                {
                    Msg.Warning("年月不能为空！");
                    this.txt年月.Focus();
                    return;
                }
                //返回查询模式
                this.DialogResult = DialogResult.Yes;
                // The result is Yes, not OK, so a caller of ShowDialog has to compare against Yes.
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

        /// <summary>
        /// Meaningful only after Yes; after Cancel these return the parts of whatever DateValue
        /// holds, which may be the empty-date value.
        /// </summary>
        public int 按年查询
        {
            get { return this.txt年月.DateValue.Year; }
        }

        public int 按月查询
        {
            get { return this.txt年月.DateValue.Month; }
        }

        /// <summary>
        /// Write-only, for presetting the month before the dialog is shown; read it back through
        /// 按年查询 and 按月查询.
        /// </summary>
        public DateTime 设置年月
        {
            set { this.txt年月.DateValue = value; }
        }

        /// <summary>
        /// 凭证类别名称（空表示不按凭证类别查询）
        /// </summary>
        public string 按凭证类别查询
        {
            get { return this.txt凭证类别.Text.Trim(); }
        }

        /// <summary>
        /// Category code from ValueText, alongside the name given by 按凭证类别查询; both are trimmed.
        /// </summary>
        public string 按凭证类别编码查询
        {
            get { return this.txt凭证类别.ValueText.Trim(); }
        }

        /// <summary>
        /// 汇总到的科目级别（空表示按末级科目汇总）
        /// </summary>
        public string 按汇总级别查询
        {
            get { return this.txt汇总级别.Text.Trim(); }
            set { this.txt汇总级别.Text = value; }
        }

        /// <summary>
        /// 记账序号（空表示不按记账序号查询）
        /// </summary>
        public string 按序号查询
        {
            get { return this.txt序号.Text.Trim(); }
            set { this.txt序号.Text = value; }
        }

        /// <summary>
        /// Start and end of the voucher number range, each returned trimmed as typed and each may
        /// be empty on its own.
        /// </summary>
        public string 按开始编号查询
        {
            get { return this.txt开始编号.Text.Trim(); }
            set { this.txt开始编号.Text = value; }
        }

        public string 按结束编号查询
        {
            get { return this.txt结束编号.Text.Trim(); }
            set { this.txt结束编号.Text = value; }
        }

        #endregion
    }
}
