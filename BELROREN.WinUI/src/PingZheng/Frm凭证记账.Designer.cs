namespace BELROREN.WinUI.PingZheng
{
    partial class Frm凭证记账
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txt凭证记账 = new Pub.WinForm.TextBoxX();
            this.label1 = new System.Windows.Forms.Label();
            this.btn关闭 = new System.Windows.Forms.Button();
            this.btn记账 = new System.Windows.Forms.Button();
            this.grid凭证记账 = new Pub.WinForm.DataTableEditor();
            this.lab结账年期 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid凭证记账)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lab结账年期);
            this.panel1.Controls.Add(this.txt凭证记账);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btn关闭);
            this.panel1.Controls.Add(this.btn记账);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 254);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(567, 33);
            this.panel1.TabIndex = 0;
            // 
            // txt凭证记账
            // 
            this.txt凭证记账.AllowEmpty = true;
            this.txt凭证记账.AllowSpecialCharacter = true;
            this.txt凭证记账.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txt凭证记账.Location = new System.Drawing.Point(53, 7);
            this.txt凭证记账.Name = "txt凭证记账";
            this.txt凭证记账.RuleSource = null;
            this.txt凭证记账.Size = new System.Drawing.Size(100, 21);
            this.txt凭证记账.TabIndex = 4;
            this.txt凭证记账.TabStop = false;
            this.txt凭证记账.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txt凭证记账.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt凭证记账_KeyPress);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 11);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "序号：";
            // 
            // btn关闭
            // 
            this.btn关闭.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn关闭.Location = new System.Drawing.Point(480, 6);
            this.btn关闭.Name = "btn关闭";
            this.btn关闭.Size = new System.Drawing.Size(75, 23);
            this.btn关闭.TabIndex = 2;
            this.btn关闭.Text = "关闭(&C)";
            this.btn关闭.UseVisualStyleBackColor = true;
            this.btn关闭.Click += new System.EventHandler(this.btn关闭_Click);
            // 
            // btn记账
            // 
            this.btn记账.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn记账.Location = new System.Drawing.Point(399, 6);
            this.btn记账.Name = "btn记账";
            this.btn记账.Size = new System.Drawing.Size(75, 23);
            this.btn记账.TabIndex = 1;
            this.btn记账.Text = "记账(&S)";
            this.btn记账.UseVisualStyleBackColor = true;
            this.btn记账.Click += new System.EventHandler(this.btn记账_Click);
            // 
            // grid凭证记账
            // 
            this.grid凭证记账.AllowMutiColumnSort = true;
            this.grid凭证记账.AllowUserToAddRows = false;
            this.grid凭证记账.AllowUserToDeleteRows = false;
            this.grid凭证记账.AllowUserToResizeRows = false;
            this.grid凭证记账.AutoSetColumnsFormat = false;
            this.grid凭证记账.BackgroundColor = System.Drawing.Color.White;
            this.grid凭证记账.CanSettingFormat = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid凭证记账.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grid凭证记账.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grid凭证记账.ColumnTitleHeight = 23;
            this.grid凭证记账.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid凭证记账.EnterToTab = true;
            this.grid凭证记账.EventLock = false;
            this.grid凭证记账.Location = new System.Drawing.Point(0, 0);
            this.grid凭证记账.Name = "grid凭证记账";
            this.grid凭证记账.PrintBeginDateString = "";
            this.grid凭证记账.PrintDepartmentName = "";
            this.grid凭证记账.PrintEndDateString = "";
            this.grid凭证记账.ReadOnlyColumnColor = System.Drawing.Color.Moccasin;
            this.grid凭证记账.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grid凭证记账.RowTemplate.Height = 23;
            this.grid凭证记账.SafeReadOnly = false;
            this.grid凭证记账.Size = new System.Drawing.Size(567, 254);
            this.grid凭证记账.TabIndex = 0;
            this.grid凭证记账.TitleHeads = new string[0];
            this.grid凭证记账.WarningDeleteRows = true;
            this.grid凭证记账.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grid凭证记账_CellBeginEdit);
            this.grid凭证记账.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.grid凭证记账_EditingControlShowing);
            // 
            // lab结账年期
            // 
            this.lab结账年期.AutoSize = true;
            this.lab结账年期.Location = new System.Drawing.Point(159, 11);
            this.lab结账年期.Name = "lab结账年期";
            this.lab结账年期.Size = new System.Drawing.Size(77, 12);
            this.lab结账年期.TabIndex = 5;
            this.lab结账年期.Text = "已结账年期：";
            // 
            // Frm凭证记账
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(567, 287);
            this.Controls.Add(this.grid凭证记账);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(573, 312);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(573, 312);
            this.Name = "Frm凭证记账";
            this.Text = "凭证记账";
            this.InitializeDataForm += new System.EventHandler(this.Frm凭证记账_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid凭证记账)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn关闭;
        private System.Windows.Forms.Button btn记账;
        private System.Windows.Forms.Label label1;
        private Pub.WinForm.DataTableEditor grid凭证记账;
        private Pub.WinForm.TextBoxX txt凭证记账;
        private System.Windows.Forms.Label lab结账年期;
    }
}
