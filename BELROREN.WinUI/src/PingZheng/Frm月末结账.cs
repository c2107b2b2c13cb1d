/*
 * Runs the month-end close for the current accounting year and period. On initialization, the two
 * read-only boxes are filled from Para's current year and period. The close button needs both
 * boxes filled and asks the user twice. It then passes the parsed year, the period and the
 * logged-in user's name to daCW凭证.fn月末结账. After a successful close the boxes are reloaded from
 * Para, so they show whichever period is current afterwards. Errors from any step are shown
 * through ExceptionPolicy.ShowMessage.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using ErpPub.Sys;
using BELROREN.DataAccess;
using ErpPub.DataAccess;

namespace BELROREN.WinUI.PingZheng
{
    /// <summary>
    /// 月末结账
    /// </summary>
    public class Frm月末结账 : Pub.WinForm.DataForm
    {
        #region 私有变量

        private IContainer components;
        private Button btn月结;
        private Button btn关闭;
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBoxX txt结账年份;
        private TextBoxX txt结账月份;

        #endregion
        #region Dispose

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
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
            this.btn月结 = new System.Windows.Forms.Button();
            this.btn关闭 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txt结账年份 = new Pub.WinForm.TextBoxX();
            this.txt结账月份 = new Pub.WinForm.TextBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btn月结
            // 
            this.btn月结.Location = new System.Drawing.Point(139, 136);
            this.btn月结.Name = "btn月结";
            this.btn月结.Size = new System.Drawing.Size(75, 23);
            this.btn月结.TabIndex = 1;
            this.btn月结.Text = "月结(&S)";
            this.btn月结.UseVisualStyleBackColor = true;
            this.btn月结.Click += new System.EventHandler(this.btn月结_Click);
            // 
            // btn关闭
            // 
            this.btn关闭.Location = new System.Drawing.Point(220, 136);
            this.btn关闭.Name = "btn关闭";
            this.btn关闭.Size = new System.Drawing.Size(75, 23);
            this.btn关闭.TabIndex = 2;
            this.btn关闭.Text = "关闭(&C)";
            this.btn关闭.UseVisualStyleBackColor = true;
            this.btn关闭.Click += new System.EventHandler(this.btn关闭_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 76);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "结账年份：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(166, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "结账月份：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(1, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(305, 24);
            this.label3.TabIndex = 0;
            this.label3.Text = "说明：本功能完成月末结账处理，只有在全部凭证记账、\r\n      费用结账完毕后才能进行！";
            // 
            // txt结账年份
            // 
            this.txt结账年份.AllowEmpty = true;
            this.txt结账年份.AllowSpecialCharacter = true;
            this.txt结账年份.BackColor = System.Drawing.Color.White;
            this.txt结账年份.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txt结账年份.Location = new System.Drawing.Point(77, 72);
            this.txt结账年份.Name = "txt结账年份";
            this.txt结账年份.ReadOnly = true;
            this.txt结账年份.RuleSource = null;
            this.txt结账年份.Size = new System.Drawing.Size(63, 21);
            this.txt结账年份.TabIndex = 5;
            // 
            // txt结账月份
            // 
            this.txt结账月份.AllowEmpty = true;
            this.txt结账月份.AllowSpecialCharacter = true;
            this.txt结账月份.BackColor = System.Drawing.Color.White;
            this.txt结账月份.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txt结账月份.Location = new System.Drawing.Point(231, 72);
            this.txt结账月份.Name = "txt结账月份";
            this.txt结账月份.ReadOnly = true;
            this.txt结账月份.RuleSource = null;
            this.txt结账月份.Size = new System.Drawing.Size(63, 21);
            this.txt结账月份.TabIndex = 6;
            // 
            // Frm月末结账
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(307, 165);
            this.Controls.Add(this.txt结账月份);
            this.Controls.Add(this.txt结账年份);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn关闭);
            this.Controls.Add(this.btn月结);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "Frm月末结账";
            this.Text = "月末结账";
            this.InitializeDataForm += new System.EventHandler(this.Frm月末结账_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public Frm月末结账()
        {
            InitializeComponent();
        }

        #endregion
        #region 窗体事件

        /// <summary>
        /// 窗体初始化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm月末结账_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                // Para supplies both values, and because the boxes are read-only, these are
                // exactly the values the close button will use.
                this.txt结账年份.Text = Para.fn获取当前年().ToString();
                this.txt结账月份.Text = Para.fn获取当前期().ToString();
            }
            catch (System.Exception exc)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", exc);
            }
        }

        #endregion
        #region 按钮事件

        /// <summary>
        /// 月结
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn月结_Click(object sender, EventArgs e)
        {
            try
            {
                // Both boxes must be non-empty so that int.Parse below gets input; if either is
                // empty the click does nothing and shows no message.
                if (txt结账年份.Text != string.Empty && txt结账月份.Text != string.Empty)
                {
                    if (Msg.Question("确认要月末结账吗？") != DialogResult.Yes)
                    {
                        return;
                    }
                    // This is a second confirmation; declining either prompt returns before any
                    // data access happens.
                    if (Msg.Question("再次确认要月末结账吗？") != DialogResult.Yes)
                    {
                        return;
                    }
                    // The using block disposes the data object even when the close throws; in that
                    // case the success message and refresh below are skipped and the exception
                    // goes to the catch.
                    using (daCW凭证 dao = new daCW凭证())
                    {
                        // A non-numeric box value makes int.Parse throw before the close is
                        // called.
                        dao.fn月末结账(int.Parse(this.txt结账年份.Text), int.Parse(this.txt结账月份.Text),  Pub.WinForm.State.CurrentUser.登录名);
                    }
                    Msg.Information("月结成功！");
                    // The boxes are re-read from Para rather than incremented here, so they follow
                    // whichever period the close left current.
                    this.txt结账年份.Text = Para.fn获取当前年().ToString();
                    this.txt结账月份.Text = Para.fn获取当前期().ToString();
                    
                }
            }
            catch (System.Exception exc)
            {
                ExceptionPolicy.ShowMessage(this, "月结", exc);
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn关闭_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (System.Exception exc)
            {
                ExceptionPolicy.ShowMessage(this, "关闭", exc);
            }
        }
        #endregion


    }
}
