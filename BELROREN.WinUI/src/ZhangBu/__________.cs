/*
 * A query dialog for the project auxiliary ledger that collects a start month, an end month and a
 * project, then hands them back to the caller. The caller shows the form, checks for
 * DialogResult.Yes, and then reads the getter properties. The OK handler enforces three rules, in
 * order: both months fall in one year, that year is the year returned by Para.fn获取结账年(), and a
 * project has been selected. Shown and Activated both put the cursor in the start-month box, and
 * the InitializeDataForm handler attaches the project picker.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using ErpPub.Sys;
using CW.WinSys;

namespace BELROREN.WinUI.Zhangbu
{
    public class Frm项目辅助账_查询条件 : DataForm
    {
        private System.ComponentModel.IContainer components;
        private Pub.WinForm.DateTextBox txt结束年月;
        private Pub.WinForm.DateTextBox txt开始年月;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private Pub.WinForm.DataSelector txt项目;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btn取消;
        private System.Windows.Forms.Button btn确定;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，则为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.txt结束年月 = new Pub.WinForm.DateTextBox();
            this.txt开始年月 = new Pub.WinForm.DateTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txt项目 = new Pub.WinForm.DataSelector();
            this.label3 = new System.Windows.Forms.Label();
            this.btn取消 = new System.Windows.Forms.Button();
            this.btn确定 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // txt结束年月
            // 
            this.txt结束年月.AllowEmpty = true;
            this.txt结束年月.DateValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.txt结束年月.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt结束年月.InputText = "";
            this.txt结束年月.Location = new System.Drawing.Point(235, 6);
            this.txt结束年月.Mask = "0000年00月";
            this.txt结束年月.Name = "txt结束年月";
            this.txt结束年月.RuleSource = null;
            this.txt结束年月.Size = new System.Drawing.Size(88, 21);
            this.txt结束年月.TabIndex = 4;
            // 
            // txt开始年月
            // 
            this.txt开始年月.AllowEmpty = true;
            this.txt开始年月.DateValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.txt开始年月.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt开始年月.InputText = "";
            this.txt开始年月.Location = new System.Drawing.Point(70, 6);
            this.txt开始年月.Mask = "0000年00月";
            this.txt开始年月.Name = "txt开始年月";
            this.txt开始年月.RuleSource = null;
            this.txt开始年月.Size = new System.Drawing.Size(88, 21);
            this.txt开始年月.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(170, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "结束年月：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "开始年月：";
            // 
            // txt项目
            // 
            this.txt项目.AllowEmpty = true;
            this.txt项目.DataRow = null;
            this.txt项目.DataSelectForm = null;
            this.txt项目.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt项目.Location = new System.Drawing.Point(70, 36);
            this.txt项目.Name = "txt项目";
            this.txt项目.Size = new System.Drawing.Size(253, 21);
            this.txt项目.TabIndex = 7;
            this.txt项目.ValueText = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "项    目：";
            // 
            // btn取消
            // 
            this.btn取消.Location = new System.Drawing.Point(248, 68);
            this.btn取消.Name = "btn取消";
            this.btn取消.Size = new System.Drawing.Size(75, 23);
            this.btn取消.TabIndex = 11;
            this.btn取消.Text = "取消(&C)";
            this.btn取消.UseVisualStyleBackColor = true;
            this.btn取消.Click += new System.EventHandler(this.btn取消_Click);
            // 
            // btn确定
            // 
            this.btn确定.Location = new System.Drawing.Point(167, 68);
            this.btn确定.Name = "btn确定";
            this.btn确定.Size = new System.Drawing.Size(75, 23);
            this.btn确定.TabIndex = 10;
            this.btn确定.Text = "确定(&E)";
            this.btn确定.UseVisualStyleBackColor = true;
            this.btn确定.Click += new System.EventHandler(this.btn确定_Click);
            // 
            // Frm项目辅助账_查询条件
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(328, 95);
            this.Controls.Add(this.btn取消);
            this.Controls.Add(this.btn确定);
            this.Controls.Add(this.txt项目);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txt结束年月);
            this.Controls.Add(this.txt开始年月);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(334, 120);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(334, 120);
            this.Name = "Frm项目辅助账_查询条件";
            this.RightToLeftLayout = true;
            this.Text = "查询条件";
            this.Activated += new System.EventHandler(this.Frm项目辅助账_查询条件_Activated);
            this.InitializeDataForm += new System.EventHandler(this.Frm项目辅助账_查询条件_InitializeDataForm);
            this.Shown += new System.EventHandler(this.Frm项目辅助账_查询条件_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// All handlers, including the InitializeDataForm handler, are wired in
        /// InitializeComponent, so it must run before the form is used.
        /// </summary>
        public Frm项目辅助账_查询条件()
        {
            InitializeComponent();
        }

        #region 初始化和当前窗口管理

        private void Frm项目辅助账_查询条件_Shown(object sender, EventArgs e)
        {
            try
            {
                // Only Shown and Activated move focus, so a DateTextBox.Focus failure is reported
                // instead of stopping the dialog.
                this.txt开始年月.Focus();                                         //光标定位
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "显示", ex);
            }
        }

        private void Frm项目辅助账_查询条件_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                // Without this selector form, txt项目 has no picker, so ValueText stays at its
                // designer value of "" and OK keeps rejecting the project.
                this.txt项目.DataSelectForm =new Select项目();
                
                
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }

        }

        private void Frm项目辅助账_查询条件_Activated(object sender, EventArgs e)
        {
            try
            {
                // Activated also fires when the user switches back to the dialog, so focus returns
                // to the start month each time.
                this.txt开始年月.Focus();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "激活窗体", ex);
            }
        }

        private void btn确定_Click(object sender, EventArgs e)
        {
            try
            {
                // For example, a range of 2023-11 to 2024-02 is rejected here. A range of 2024-01
                // to 2024-06 passes on to the closing-year check.
                if (this.txt开始年月.DateValue.Year != this.txt结束年月.DateValue.Year)
                {
                    Pub.WinForm.Msg.Warning("开始年月的年份与结束年月的年份必须相同！");
                    this.txt开始年月.Focus();
                    return;
                }
                // Only the start year is compared, because the check above has already made the
                // end year equal to it.
                if (this.txt开始年月.DateValue.Year != Para.fn获取结账年())
                {
                    Pub.WinForm.Msg.Warning("开始年月、结束年月的年份必须与结账年份相同！");
                    this.txt开始年月.Focus();
                    return;
                }

                // A null ValueText and an empty ValueText are both treated as no project selected.
                if (this.txt项目.ValueText != null)
                {
                    if (this.txt项目.ValueText == string.Empty)
                    {
                        Pub.WinForm.Msg.Warning("项目不能为空！");
                        this.txt项目.Focus();
                        return;
                    }
                }
                else
                {
                    Pub.WinForm.Msg.Warning("项目不能为空！");
                    this.txt项目.Focus();
                    return;
                }

                //返回查询模式
                this.DialogResult = DialogResult.Yes;
                // The caller must test for Yes, not OK. Cancel sets DialogResult.Cancel, so a
                // closed dialog never reads as accepted.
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

        #region 设置查询条件和输出条件

        /// <summary>
        /// 输出指定查询的条件
        /// </summary>
        public int 按开始年查询
        {
            // These four getters split the two DateTextBox values into year and month numbers for
            // the caller's query.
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

        /// <summary>
        /// 设置开始年月
        /// </summary>
        public DateTime 设置开始年月
        {
            set 
            {
                this.txt开始年月.DateValue = value;
                // Setting the start month also moves the cursor to that box.
                this.txt开始年月.Focus();
            }
            get { return txt开始年月.DateValue; }
        }

        /// <summary>
        /// 设置结束年月
        /// </summary>
        public DateTime 设置结束年月
        {
            set 
            {
                this.txt结束年月.DateValue = value;
            }
            get { return this.txt结束年月.DateValue; }

        }

        /// <summary>
        /// 设置按项目查询的显示
        /// </summary>
        public string 按项目查询
        {
            set
            {
                // Only the displayed Text is set, not ValueText. Because of this, 按项目编码查询 and OK's
                // project check do not see a value set here.
                this.txt项目.Text = value;
            }
            get { return this.txt项目.Text.Trim(); }
        }

        /// <summary>
        /// 输出指定查询按项目的查询条件编码
        /// </summary>
        public string 按项目编码查询
        {
            // Returns the selected project's code, trimmed. 按项目查询 returns the display text
            // instead.
            get { return this.txt项目.ValueText.Trim(); }
        }

        #endregion

    }
}
