/*
 * Lets the user undo the posting of vouchers for a chosen year and month in the current accounting
 * year. On load, the date box is seeded with the first day of the current period. The undo button
 * validates that choice, asks for confirmation, and passes the year, month and login name to the
 * voucher data-access object. It then reseeds the date box and reports success. Any exception is
 * shown through the shared exception policy, and the progress display is closed on both the
 * success and the failure path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BELROREN.WinUI {
    /// <summary>
    /// 凭证撤消记账窗口
    /// </summary>
    public class Frm凭证撤销记账 : Pub.WinForm.DataForm {

        public Frm凭证撤销记账() {
            InitializeComponent();
        }

        private void Frm凭证撤销记账_InitializeDataForm(object sender, EventArgs e) {
            try {

                // The day is fixed at 1 because only year and month matter; for example, current
                // period 5 yields day 1 of month 5 of the current year.
                System.DateTime dt = new DateTime(ErpPub.Sys.Para.fn获取当前年(), ErpPub.Sys.Para.fn获取当前期(), 1);
                this.txt开始年月.DateValue = dt;

            } catch (Exception ex) {

                Pub.ExceptionPolicy.ShowMessage("窗口初始化", ex);
            }
        }

        /// <summary>
        /// 撤消记帐
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn反记账_Click(object sender, EventArgs e) {
            try {
                // NullDateTime marks an empty entry, which the box permits because AllowEmpty is
                // true.
                if (this.txt开始年月.DateValue == Pub.DateTimeEx.NullDateTime) {
                    Pub.WinForm.Msg.Warning("请选择年期！");
                    this.txt开始年月.Focus();
                    return;
                }

                // Only the year is checked, so any month of the current year is accepted and
                // passed on.
                if (this.txt开始年月.DateValue.Year != ErpPub.Sys.Para.fn获取当前年()) {
                    Pub.WinForm.Msg.Warning("所选择的年不是当前年，请重新选择！");
                    this.txt开始年月.Focus();
                    return;
                }

                if (Pub.WinForm.Msg.Question("确定要撤消记账吗？") == DialogResult.No) return;

                Pub.WinForm.Progress.ShowPorgress(false, "正在撤消记帐，请稍候...");
                using (BELROREN.DataAccess.daCW凭证 dal = new BELROREN.DataAccess.daCW凭证()) {
                    // Only Year and Month reach the data layer; the day part of the date is
                    // ignored.
                    dal.fn撤消凭证记帐(this.txt开始年月.DateValue.Year,
                                       this.txt开始年月.DateValue.Month,
                                       Pub.AppInfo.CurrentLoginName);
                }

                // The period is read again after the undo, so the box shows whatever period the
                // system reports once the undo has run.
                this.txt开始年月.DateValue = new DateTime(ErpPub.Sys.Para.fn获取当前年(), ErpPub.Sys.Para.fn获取当前期(), 1);

                Pub.WinForm.Progress.ClosePorgress();
                Pub.WinForm.Msg.Information("撤销记帐成功！");
            } catch (Exception ex) {

                // The progress display is closed here as well, so a failure does not leave it open
                // over the form.
                Pub.WinForm.Progress.ClosePorgress();
                Pub.ExceptionPolicy.ShowMessage("反记账", ex);
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn关闭_Click(object sender, EventArgs e) {
            try {
                this.Close();
            } catch (Exception ex) {

                Pub.ExceptionPolicy.ShowMessage("关闭窗口", ex);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.btn关闭 = new System.Windows.Forms.Button();
            this.btn反记账 = new System.Windows.Forms.Button();
            this.txt开始年月 = new Pub.WinForm.DateTextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btn关闭
            // 
            this.btn关闭.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn关闭.Location = new System.Drawing.Point(125, 45);
            this.btn关闭.Name = "btn关闭";
            this.btn关闭.Size = new System.Drawing.Size(75, 23);
            this.btn关闭.TabIndex = 4;
            this.btn关闭.Text = "关闭(&C)";
            this.btn关闭.UseVisualStyleBackColor = true;
            this.btn关闭.Click += new System.EventHandler(this.btn关闭_Click);
            // 
            // btn反记账
            // 
            this.btn反记账.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn反记账.Location = new System.Drawing.Point(44, 45);
            this.btn反记账.Name = "btn反记账";
            this.btn反记账.Size = new System.Drawing.Size(75, 23);
            this.btn反记账.TabIndex = 3;
            this.btn反记账.Text = "撤消(&R)";
            this.btn反记账.UseVisualStyleBackColor = true;
            this.btn反记账.Click += new System.EventHandler(this.btn反记账_Click);
            // 
            // txt开始年月
            // 
            this.txt开始年月.AllowEmpty = true;
            this.txt开始年月.DateValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.txt开始年月.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt开始年月.InputText = "";
            this.txt开始年月.Location = new System.Drawing.Point(107, 12);
            this.txt开始年月.Mask = "0000年00月";
            this.txt开始年月.Name = "txt开始年月";
            this.txt开始年月.RuleSource = null;
            this.txt开始年月.Size = new System.Drawing.Size(88, 21);
            this.txt开始年月.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "撤消截至年月：";
            // 
            // Frm凭证撤销记账
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(212, 80);
            this.Controls.Add(this.txt开始年月);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn关闭);
            this.Controls.Add(this.btn反记账);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "Frm凭证撤销记账";
            this.Text = "撤销记账";
            this.InitializeDataForm += new System.EventHandler(this.Frm凭证撤销记账_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btn关闭;
        private System.Windows.Forms.Button btn反记账;
        private Pub.WinForm.DateTextBox txt开始年月;
        private System.Windows.Forms.Label label1;

        
    }
   
}
