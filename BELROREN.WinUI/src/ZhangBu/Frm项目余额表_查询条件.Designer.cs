namespace BELROREN.WinUI.Zhangbu
{
    partial class Frm项目余额表_查询条件
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txt开始余额 = new Pub.WinForm.NumericTextBoxX();
            this.label6 = new System.Windows.Forms.Label();
            this.txt结束余额 = new Pub.WinForm.NumericTextBoxX();
            this.txt开始限额 = new Pub.WinForm.NumericTextBoxX();
            this.txt结束限额 = new Pub.WinForm.NumericTextBoxX();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txt项目类别 = new Pub.WinForm.DataSelector();
            this.che包含未记账 = new Pub.WinForm.CheckBoxX();
            this.btn确定 = new System.Windows.Forms.Button();
            this.btn取消 = new System.Windows.Forms.Button();
            this.txt员工 = new Pub.WinForm.DataSelector();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "项目类别：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(183, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "员工：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 40);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 4;
            this.label5.Text = "余 额 从：";
            // 
            // txt开始余额
            // 
            this.txt开始余额.AllowEmpty = true;
            this.txt开始余额.AllowSpecialCharacter = true;
            this.txt开始余额.DecimalFraction = ((byte)(2));
            this.txt开始余额.Format = "";
            this.txt开始余额.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt开始余额.Location = new System.Drawing.Point(73, 36);
            this.txt开始余额.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txt开始余额.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
            this.txt开始余额.Name = "txt开始余额";
            this.txt开始余额.RuleSource = null;
            this.txt开始余额.Size = new System.Drawing.Size(97, 21);
            this.txt开始余额.TabIndex = 2;
            this.txt开始余额.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(190, 40);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(17, 12);
            this.label6.TabIndex = 6;
            this.label6.Text = "到";
            // 
            // txt结束余额
            // 
            this.txt结束余额.AllowEmpty = true;
            this.txt结束余额.AllowSpecialCharacter = true;
            this.txt结束余额.DecimalFraction = ((byte)(2));
            this.txt结束余额.Format = "";
            this.txt结束余额.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt结束余额.Location = new System.Drawing.Point(224, 36);
            this.txt结束余额.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txt结束余额.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
            this.txt结束余额.Name = "txt结束余额";
            this.txt结束余额.RuleSource = null;
            this.txt结束余额.Size = new System.Drawing.Size(97, 21);
            this.txt结束余额.TabIndex = 3;
            this.txt结束余额.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txt开始限额
            // 
            this.txt开始限额.AllowEmpty = true;
            this.txt开始限额.AllowSpecialCharacter = true;
            this.txt开始限额.DecimalFraction = ((byte)(2));
            this.txt开始限额.Format = "";
            this.txt开始限额.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt开始限额.Location = new System.Drawing.Point(73, 66);
            this.txt开始限额.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txt开始限额.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
            this.txt开始限额.Name = "txt开始限额";
            this.txt开始限额.RuleSource = null;
            this.txt开始限额.Size = new System.Drawing.Size(97, 21);
            this.txt开始限额.TabIndex = 4;
            this.txt开始限额.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txt结束限额
            // 
            this.txt结束限额.AllowEmpty = true;
            this.txt结束限额.AllowSpecialCharacter = true;
            this.txt结束限额.DecimalFraction = ((byte)(2));
            this.txt结束限额.Format = "";
            this.txt结束限额.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt结束限额.Location = new System.Drawing.Point(224, 66);
            this.txt结束限额.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txt结束限额.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
            this.txt结束限额.Name = "txt结束限额";
            this.txt结束限额.RuleSource = null;
            this.txt结束限额.Size = new System.Drawing.Size(97, 21);
            this.txt结束限额.TabIndex = 5;
            this.txt结束限额.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 70);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 10;
            this.label7.Text = "限 额 从：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(190, 70);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(17, 12);
            this.label8.TabIndex = 11;
            this.label8.Text = "到";
            // 
            // txt项目类别
            // 
            this.txt项目类别.AllowEmpty = true;
            this.txt项目类别.DataRow = null;
            this.txt项目类别.DataSelectForm = null;
            this.txt项目类别.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt项目类别.Location = new System.Drawing.Point(73, 6);
            this.txt项目类别.Name = "txt项目类别";
            this.txt项目类别.Size = new System.Drawing.Size(97, 21);
            this.txt项目类别.TabIndex = 0;
            this.txt项目类别.ValueText = "";
            // 
            // che包含未记账
            // 
            this.che包含未记账.AutoSize = true;
            this.che包含未记账.Location = new System.Drawing.Point(73, 96);
            this.che包含未记账.Name = "che包含未记账";
            this.che包含未记账.Size = new System.Drawing.Size(84, 16);
            this.che包含未记账.TabIndex = 6;
            this.che包含未记账.Text = "包含未记账";
            this.che包含未记账.UseVisualStyleBackColor = true;
            // 
            // btn确定
            // 
            this.btn确定.Location = new System.Drawing.Point(165, 128);
            this.btn确定.Name = "btn确定";
            this.btn确定.Size = new System.Drawing.Size(75, 23);
            this.btn确定.TabIndex = 7;
            this.btn确定.Text = "确定(&E)";
            this.btn确定.UseVisualStyleBackColor = true;
            this.btn确定.Click += new System.EventHandler(this.btn确定_Click);
            // 
            // btn取消
            // 
            this.btn取消.Location = new System.Drawing.Point(246, 128);
            this.btn取消.Name = "btn取消";
            this.btn取消.Size = new System.Drawing.Size(75, 23);
            this.btn取消.TabIndex = 8;
            this.btn取消.Text = "取消(&C)";
            this.btn取消.UseVisualStyleBackColor = true;
            this.btn取消.Click += new System.EventHandler(this.btn取消_Click);
            // 
            // txt员工
            // 
            this.txt员工.AllowEmpty = true;
            this.txt员工.DataRow = null;
            this.txt员工.DataSelectForm = null;
            this.txt员工.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt员工.Location = new System.Drawing.Point(224, 6);
            this.txt员工.Name = "txt员工";
            this.txt员工.Size = new System.Drawing.Size(97, 21);
            this.txt员工.TabIndex = 1;
            this.txt员工.ValueText = "";
            // 
            // Frm项目余额表_查询条件
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(328, 155);
            this.Controls.Add(this.txt员工);
            this.Controls.Add(this.btn取消);
            this.Controls.Add(this.btn确定);
            this.Controls.Add(this.che包含未记账);
            this.Controls.Add(this.txt项目类别);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txt结束限额);
            this.Controls.Add(this.txt开始限额);
            this.Controls.Add(this.txt结束余额);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txt开始余额);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(334, 180);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(334, 180);
            this.Name = "Frm项目余额表_查询条件";
            this.RightToLeftLayout = true;
            this.Text = "查询条件";
            this.InitializeDataForm += new System.EventHandler(this.Frm项目余额表_查询条件_InitializeDataForm);
            this.Shown += new System.EventHandler(this.Frm项目余额表_查询条件_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private Pub.WinForm.NumericTextBoxX txt开始余额;
        private System.Windows.Forms.Label label6;
        private Pub.WinForm.NumericTextBoxX txt结束余额;
        private Pub.WinForm.NumericTextBoxX txt开始限额;
        private Pub.WinForm.NumericTextBoxX txt结束限额;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private Pub.WinForm.DataSelector txt项目类别;
        private Pub.WinForm.CheckBoxX che包含未记账;
        private System.Windows.Forms.Button btn确定;
        private Pub.WinForm.DataSelector txt员工;
        private System.Windows.Forms.Button btn取消;

    }
}
