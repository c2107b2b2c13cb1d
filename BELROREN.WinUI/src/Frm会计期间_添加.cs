/*
 * A fixed-size modal dialog that lets the user pick one year and hands it back to the caller. The
 * caller can preset the year through 按年添加, then shows the form. It checks DialogResult, which is
 * OK from the confirm button and Cancel from the cancel button. On OK it reads 按年添加, which parses
 * the selector's current text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Pub;
using Pub.WinForm;
using ErpPub.Sys;
using BELROREN.Common;
using BELROREN.DataAccess;

namespace BELROREN.WinUI
{
    public class Frm会计期间_添加 : DataForm
    {
        private System.ComponentModel.IContainer components = null;
        private Pub.WinForm.CommonControls.YearSelector YS按年添加;
        private System.Windows.Forms.Label lab按年添加;
        private System.Windows.Forms.Button btn确定;
        private System.Windows.Forms.Button btn取消;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region -- InitializeComponent() --
        private void InitializeComponent()
        {
            this.YS按年添加 = new Pub.WinForm.CommonControls.YearSelector();
            this.lab按年添加 = new System.Windows.Forms.Label();
            this.btn确定 = new System.Windows.Forms.Button();
            this.btn取消 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // YS按年添加
            // 
            this.YS按年添加.AllowDBNULL = false;
            this.YS按年添加.AutoFitRange = true;
            this.YS按年添加.AutoFitRangeDownNum = 5;
            this.YS按年添加.AutoFitRangeUpNum = 10;
            this.YS按年添加.FormattingEnabled = true;
            this.YS按年添加.Location = new System.Drawing.Point(82, 12);
            this.YS按年添加.MaxYear = 2016;
            this.YS按年添加.MinYear = 2001;
            this.YS按年添加.Name = "YS按年添加";
            this.YS按年添加.Size = new System.Drawing.Size(202, 20);
            this.YS按年添加.TabIndex = 0;
            this.YS按年添加.Text = "2006";
            this.YS按年添加.UseSystemYearDefault = true;
            this.YS按年添加.ValidateMinMaxValue = true;
            this.YS按年添加.Year = 2006;
            // 
            // lab按年添加
            // 
            this.lab按年添加.AutoSize = true;
            this.lab按年添加.Location = new System.Drawing.Point(17, 16);
            this.lab按年添加.Name = "lab按年添加";
            this.lab按年添加.Size = new System.Drawing.Size(65, 12);
            this.lab按年添加.TabIndex = 1;
            this.lab按年添加.Text = "按年添加：";
            // 
            // btn确定
            // 
            this.btn确定.Location = new System.Drawing.Point(128, 47);
            this.btn确定.Name = "btn确定";
            this.btn确定.Size = new System.Drawing.Size(75, 23);
            this.btn确定.TabIndex = 2;
            this.btn确定.Text = "确定(&E)";
            this.btn确定.UseVisualStyleBackColor = true;
            this.btn确定.Click += new System.EventHandler(this.btn确定_Click);
            // 
            // btn取消
            // 
            this.btn取消.Location = new System.Drawing.Point(209, 47);
            this.btn取消.Name = "btn取消";
            this.btn取消.Size = new System.Drawing.Size(75, 23);
            this.btn取消.TabIndex = 3;
            this.btn取消.Text = "取消(&C)";
            this.btn取消.UseVisualStyleBackColor = true;
            this.btn取消.Click += new System.EventHandler(this.btn取消_Click);
            // 
            // Frm会计期间_添加
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 82);
            this.Controls.Add(this.btn取消);
            this.Controls.Add(this.btn确定);
            this.Controls.Add(this.lab按年添加);
            this.Controls.Add(this.YS按年添加);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(306, 107);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(306, 107);
            this.Name = "Frm会计期间_添加";
            this.Text = "添加会计期间";
            this.Activated += new System.EventHandler(this.Frm会计期间_添加_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public Frm会计期间_添加()
        {
            this.InitializeComponent();
        }

        #region 窗口激活事件
        /// <summary>
        /// Runs on every activation, not only the first one, so focus goes back to the year
        /// selector whenever the dialog regains focus.
        /// </summary>
        private void Frm会计期间_添加_Activated(object sender, EventArgs e)
        {
            try
            {
                this.YS按年添加.Focus();
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this, "窗口激活", ee);
            }
        }
        #endregion

        #region 确定按钮事件
        private void btn确定_Click(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is set before Close so that ShowDialog returns OK to the caller;
                // the year itself is only read later, through 按年添加.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this, "确定按钮", ee);
            }
        }
        #endregion

        #region 取消按钮事件
        private void btn取消_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ee)
            {
                ExceptionPolicy.ShowMessage(this, "取消按钮", ee);
            }
        }
        #endregion

        #region 按年添加
        public int 按年添加
        {
            get
            {
                // The text is trimmed and then parsed. Empty or non-numeric text throws a
                // FormatException to whoever reads the property, not inside this form.
                return int.Parse(this.YS按年添加.Text.Trim());
            }
            set
            {
                // Writes through the selector's Text, so 2010 becomes the text "2010".
                this.YS按年添加.Text = value.ToString();
            }
        }
        #endregion
    }
}
