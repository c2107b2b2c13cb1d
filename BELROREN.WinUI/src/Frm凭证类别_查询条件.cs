/*
 * Modal dialog for entering query conditions for 凭证类别: the code, the name, the 输入码 and the 禁用
 * flag. After the dialog closes with OK, the caller reads the conditions through the properties.
 * The buttons only set DialogResult and close the dialog. The code box takes focus when the dialog
 * is shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;

namespace BELROREN.WinUI
{
    /// <summary>
    /// 凭证类别查询条件
    /// </summary>
    public class Frm凭证类别_查询条件 : DataForm
    {
        #region 私有变量
        private IContainer components;
        private Label lab凭证类别编码;
        private Label lab凭证类别名称;
        private Label lab凭证类别输入码;
        private TextBoxX txt凭证类别编码;
        private TextBoxX txt凭证类别名称;
        private TextBoxX txt凭证类别输入码;
        private CheckBoxX chk禁用;
        private Button btn确定;
        private Button btn取消;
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
            this.lab凭证类别编码 = new System.Windows.Forms.Label();
            this.lab凭证类别名称 = new System.Windows.Forms.Label();
            this.lab凭证类别输入码 = new System.Windows.Forms.Label();
            this.txt凭证类别编码 = new Pub.WinForm.TextBoxX();
            this.txt凭证类别名称 = new Pub.WinForm.TextBoxX();
            this.txt凭证类别输入码 = new Pub.WinForm.TextBoxX();
            this.chk禁用 = new Pub.WinForm.CheckBoxX();
            this.btn确定 = new System.Windows.Forms.Button();
            this.btn取消 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // lab凭证类别编码
            // 
            this.lab凭证类别编码.AutoSize = true;
            this.lab凭证类别编码.Location = new System.Drawing.Point(17, 16);
            this.lab凭证类别编码.Name = "lab凭证类别编码";
            this.lab凭证类别编码.Size = new System.Drawing.Size(89, 12);
            this.lab凭证类别编码.TabIndex = 0;
            this.lab凭证类别编码.Text = "凭证类别编码：";
            // 
            // txt凭证类别编码
            // 
            this.txt凭证类别编码.Location = new System.Drawing.Point(112, 12);
            this.txt凭证类别编码.Name = "txt凭证类别编码";
            this.txt凭证类别编码.Size = new System.Drawing.Size(172, 21);
            this.txt凭证类别编码.TabIndex = 1;
            // 
            // lab凭证类别名称
            // 
            this.lab凭证类别名称.AutoSize = true;
            this.lab凭证类别名称.Location = new System.Drawing.Point(17, 43);
            this.lab凭证类别名称.Name = "lab凭证类别名称";
            this.lab凭证类别名称.Size = new System.Drawing.Size(89, 12);
            this.lab凭证类别名称.TabIndex = 2;
            this.lab凭证类别名称.Text = "凭证类别名称：";
            // 
            // txt凭证类别名称
            // 
            this.txt凭证类别名称.Location = new System.Drawing.Point(112, 39);
            this.txt凭证类别名称.Name = "txt凭证类别名称";
            this.txt凭证类别名称.Size = new System.Drawing.Size(172, 21);
            this.txt凭证类别名称.TabIndex = 3;
            // 
            // lab凭证类别输入码
            // 
            this.lab凭证类别输入码.AutoSize = true;
            this.lab凭证类别输入码.Location = new System.Drawing.Point(17, 70);
            this.lab凭证类别输入码.Name = "lab凭证类别输入码";
            this.lab凭证类别输入码.Size = new System.Drawing.Size(89, 12);
            this.lab凭证类别输入码.TabIndex = 4;
            this.lab凭证类别输入码.Text = "输   入   码：";
            // 
            // txt凭证类别输入码
            // 
            this.txt凭证类别输入码.Location = new System.Drawing.Point(112, 66);
            this.txt凭证类别输入码.Name = "txt凭证类别输入码";
            this.txt凭证类别输入码.Size = new System.Drawing.Size(172, 21);
            this.txt凭证类别输入码.TabIndex = 5;
            // 
            // chk禁用
            // 
            this.chk禁用.AutoSize = true;
            this.chk禁用.Location = new System.Drawing.Point(112, 95);
            this.chk禁用.Name = "chk禁用";
            this.chk禁用.Size = new System.Drawing.Size(48, 16);
            this.chk禁用.TabIndex = 6;
            this.chk禁用.Text = "禁用";
            this.chk禁用.UseVisualStyleBackColor = true;
            // 
            // btn确定
            // 
            this.btn确定.Location = new System.Drawing.Point(128, 122);
            this.btn确定.Name = "btn确定";
            this.btn确定.Size = new System.Drawing.Size(75, 23);
            this.btn确定.TabIndex = 7;
            this.btn确定.Text = "确定(&E)";
            this.btn确定.UseVisualStyleBackColor = true;
            this.btn确定.Click += new System.EventHandler(this.btn确定_Click);
            // 
            // btn取消
            // 
            this.btn取消.Location = new System.Drawing.Point(209, 122);
            this.btn取消.Name = "btn取消";
            this.btn取消.Size = new System.Drawing.Size(75, 23);
            this.btn取消.TabIndex = 8;
            this.btn取消.Text = "取消(&C)";
            this.btn取消.UseVisualStyleBackColor = true;
            this.btn取消.Click += new System.EventHandler(this.btn取消_Click);
            // 
            // Frm凭证类别_查询条件
            // 
            this.AcceptButton = this.btn确定;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 157);
            this.Controls.Add(this.lab凭证类别编码);
            this.Controls.Add(this.txt凭证类别编码);
            this.Controls.Add(this.lab凭证类别名称);
            this.Controls.Add(this.txt凭证类别名称);
            this.Controls.Add(this.lab凭证类别输入码);
            this.Controls.Add(this.txt凭证类别输入码);
            this.Controls.Add(this.chk禁用);
            this.Controls.Add(this.btn确定);
            this.Controls.Add(this.btn取消);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm凭证类别_查询条件";
            this.Text = "查询条件";
            this.Shown += new System.EventHandler(this.Frm凭证类别_查询条件_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #region 属性
        /// <summary>
        /// 凭证类别编码（去掉首尾空格；空表示不按编码查询）
        /// </summary>
        public string 凭证类别编码
        {
            // Reading trims the text but writing stores the value unchanged, so a value set with
            // surrounding spaces reads back shorter.
            get { return txt凭证类别编码.Text.Trim(); }
            set { txt凭证类别编码.Text = value; }
        }

        /// <summary>
        /// 凭证类别名称（去掉首尾空格；空表示不按名称查询）
        /// </summary>
        public string 凭证类别名称
        {
            get { return txt凭证类别名称.Text.Trim(); }
            set { txt凭证类别名称.Text = value; }
        }

        /// <summary>
        /// 凭证类别输入码（去掉首尾空格；空表示不按输入码查询）
        /// </summary>
        public string 凭证类别输入码
        {
            get { return txt凭证类别输入码.Text.Trim(); }
            set { txt凭证类别输入码.Text = value; }
        }

        /// <summary>
        /// 只查询禁用的凭证类别
        /// </summary>
        public bool 禁用
        {
            get { return chk禁用.Checked; }
            set { chk禁用.Checked = value; }
        }
        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public Frm凭证类别_查询条件()
        {
            // The controls exist only after InitializeComponent, so the condition properties can
            // be used only once the constructor has run.
            InitializeComponent();
        }

        #endregion
        #region 窗体显示事件
        private void Frm凭证类别_查询条件_Shown(object sender, EventArgs e)
        {
            try
            {
                // This runs on Shown rather than Load because a control can take focus only once
                // the form is visible.
                this.txt凭证类别编码.Focus();
            }
            catch (System.Exception exc)
            {
                // As in this form's other handlers, an exception is shown through ExceptionPolicy
                // instead of leaving the event handler.
                ExceptionPolicy.ShowMessage(this, "显示", exc);
            }
        }

        #endregion
        #region 按钮事件
        /// <summary>
        /// 确定按钮：返回 OK（凭证类别列表按 OK 判断）
        /// </summary>
        private void btn确定_Click(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is set before Close so that ShowDialog returns OK. A plain close
                // would return Cancel.
                this.DialogResult = DialogResult.OK;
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
        private void btn取消_Click(object sender, EventArgs e)
        {
            try
            {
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
