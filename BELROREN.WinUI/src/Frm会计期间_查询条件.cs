/*
 * Shows a small fixed-size dialog where the user picks a year and then confirms or cancels. The
 * caller reads the chosen year through the 按年查询 property after ShowDialog returns. The confirm
 * button closes with DialogResult.Yes rather than OK, so callers must test for Yes. The Shown
 * handler moves focus to the year selector. Each handler sends exceptions to
 * ExceptionPolicy.ShowMessage instead of letting them escape.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;

namespace BELROREN.WinUI
{
    /// <summary>
    /// 会计期间查询条件
    /// </summary>
    public class Frm会计期间_查询条件 : DataForm
    {
        #region 私有变量
        private IContainer components;
        private Label lab按年查询;
        private Button btn确定;
        private Button btn取消;
        private Pub.WinForm.CommonControls.YearSelector YS按年查询;
        #endregion

        #region Dispose

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The container is released only when one was created, while base.Dispose runs in
            // every case so the form's own resources are still freed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lab按年查询 = new System.Windows.Forms.Label();
            this.btn确定 = new System.Windows.Forms.Button();
            this.btn取消 = new System.Windows.Forms.Button();
            this.YS按年查询 = new Pub.WinForm.CommonControls.YearSelector();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // lab按年查询
            // 
            this.lab按年查询.AutoSize = true;
            this.lab按年查询.Location = new System.Drawing.Point(17, 16);
            this.lab按年查询.Name = "lab按年查询";
            this.lab按年查询.Size = new System.Drawing.Size(65, 12);
            this.lab按年查询.TabIndex = 0;
            this.lab按年查询.Text = "按年查询：";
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
            // YS按年查询
            // 
            this.YS按年查询.AllowDBNULL = false;
            this.YS按年查询.AutoFitRange = true;
            this.YS按年查询.AutoFitRangeDownNum = 5;
            this.YS按年查询.AutoFitRangeUpNum = 10;
            this.YS按年查询.FormattingEnabled = true;
            this.YS按年查询.Location = new System.Drawing.Point(82, 12);
            this.YS按年查询.MaxYear = 2016;
            this.YS按年查询.MinYear = 2001;
            this.YS按年查询.Name = "YS按年查询";
            this.YS按年查询.Size = new System.Drawing.Size(202, 20);
            this.YS按年查询.TabIndex = 4;
            this.YS按年查询.Text = "2006";
            this.YS按年查询.UseSystemYearDefault = true;
            this.YS按年查询.ValidateMinMaxValue = true;
            this.YS按年查询.Year = 2006;
            // 
            // Frm会计期间_查询条件
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 82);
            this.Controls.Add(this.YS按年查询);
            this.Controls.Add(this.btn取消);
            this.Controls.Add(this.btn确定);
            this.Controls.Add(this.lab按年查询);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(306, 107);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(306, 107);
            this.Name = "Frm会计期间_查询条件";
            this.Text = "查询条件";
            this.Shown += new System.EventHandler(this.Frm会计期间_查询条件_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #region 属性
        /// <summary>
        /// 按年查询
        /// </summary>
        public string 按年查询
        {
            get
            {
                // Returns the selector's displayed text as a string, so any conversion to a number
                // is left to the caller.
                return YS按年查询.Text;
            }
            set
            {
                // Writing the text lets a caller preset the year before the dialog is shown.
                YS按年查询.Text = value;
            }
        }
        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public Frm会计期间_查询条件()
        {
            InitializeComponent();
        }

        #endregion
        #region 窗体显示事件
        /// <summary>
        /// 窗体显示事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm会计期间_查询条件_Shown(object sender, EventArgs e)
        {
            try
            {
                // Focus is set in Shown rather than in the constructor because a control must be
                // visible to accept focus.
                this.YS按年查询.Focus();
            }
            catch (System.Exception exc)
            {
                ExceptionPolicy.ShowMessage(this, "显示", exc);
            }
        }

        #endregion
        #region 按钮事件
        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn确定_Click(object sender, EventArgs e)
        {
            try
            {
                // Yes is the result the caller checks; on a modal form, setting DialogResult
                // already ends ShowDialog.
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
            catch (System.Exception exc)
            {
                ExceptionPolicy.ShowMessage(this, "确定按钮", exc);
            }
        }
        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn取消_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancel tells the caller to ignore the selector's value.
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (System.Exception exc)
            {
                ExceptionPolicy.ShowMessage(this, "取消按钮", exc);
            }
        }

        #endregion
    }
}
