namespace BELROREN.WinUI.ZhangBu
{
    partial class Frm余额表_列表
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm余额表_列表));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dts余额表 = new Pub.WinForm.DataToolSctrip();
            this.btn明细账 = new System.Windows.Forms.ToolStripButton();
            this.pan条件 = new System.Windows.Forms.Panel();
            this.dst科目 = new Pub.WinForm.DataSelector();
            this.label1 = new System.Windows.Forms.Label();
            this.dte余额表 = new Pub.WinForm.DataTableEditor();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.dts余额表.SuspendLayout();
            this.pan条件.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dte余额表)).BeginInit();
            this.SuspendLayout();
            // 
            // dts余额表
            // 
            this.dts余额表.CanRaise = false;
            this.dts余额表.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;tool记录浏览分割2;tool下记录;tool末记录;tool附件;tool记录浏览分割3;tool保存;btn明细账;tool打印预览;tool打印;tool导出;tool添加;tool修改;tool删除;tool查看;tool取消;tool关闭";
            this.dts余额表.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn明细账});
            this.dts余额表.Location = new System.Drawing.Point(0, 0);
            this.dts余额表.Name = "dts余额表";
            this.dts余额表.ShowAddNewButton = false;
            this.dts余额表.ShowAttachmentButton = false;
            this.dts余额表.ShowCancelEditButton = false;
            this.dts余额表.ShowCloseButton = true;
            this.dts余额表.ShowDeleteButton = false;
            this.dts余额表.ShowEditButton = false;
            this.dts余额表.ShowExportButton = false;
            this.dts余额表.ShowFindButton = false;
            this.dts余额表.ShowNavigatorButton = true;
            this.dts余额表.ShowPrintButton = true;
            this.dts余额表.ShowPrintPreviewButton = true;
            this.dts余额表.ShowQueryButton = true;
            this.dts余额表.ShowSaveButton = false;
            this.dts余额表.ShowViewButton = false;
            this.dts余额表.Size = new System.Drawing.Size(652, 25);
            this.dts余额表.TabIndex = 0;
            this.dts余额表.Text = "dataToolSctrip1";
            // 
            // btn明细账
            // 
            this.btn明细账.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn明细账.Image = ((System.Drawing.Image)(resources.GetObject("btn明细账.Image")));
            this.btn明细账.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn明细账.Name = "btn明细账";
            this.btn明细账.Size = new System.Drawing.Size(63, 22);
            this.btn明细账.Text = "明细账(&M)";
            this.btn明细账.Click += new System.EventHandler(this.btn明细账_Click);
            // 
            // pan条件
            // 
            this.pan条件.Controls.Add(this.dst科目);
            this.pan条件.Controls.Add(this.label1);
            this.pan条件.Dock = System.Windows.Forms.DockStyle.Top;
            this.pan条件.Location = new System.Drawing.Point(0, 25);
            this.pan条件.Name = "pan条件";
            this.pan条件.Size = new System.Drawing.Size(652, 39);
            this.pan条件.TabIndex = 9;
            // 
            // dst科目
            // 
            this.dst科目.AllowEmpty = true;
            this.dst科目.DataRow = null;
            this.dst科目.DataSelectForm = null;
            this.dst科目.ImeMode = System.Windows.Forms.ImeMode.On;
            this.dst科目.Location = new System.Drawing.Point(80, 8);
            this.dst科目.Name = "dst科目";
            this.dst科目.Size = new System.Drawing.Size(198, 21);
            this.dst科目.TabIndex = 2;
            this.dst科目.ValueText = "";
            this.dst科目.ValueTextChanged += new System.EventHandler(this.dst科目_ValueTextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "科目：";
            // 
            // dte余额表
            // 
            this.dte余额表.AllowMutiColumnSort = true;
            this.dte余额表.AllowUserToAddRows = false;
            this.dte余额表.AllowUserToDeleteRows = false;
            this.dte余额表.AutoSetColumnsFormat = true;
            this.dte余额表.BackgroundColor = System.Drawing.Color.White;
            this.dte余额表.CanSettingFormat = true;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dte余额表.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dte余额表.ColumnTitleHeight = 23;
            this.dte余额表.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dte余额表.EnterToTab = true;
            this.dte余额表.EventLock = false;
            this.dte余额表.Location = new System.Drawing.Point(0, 64);
            this.dte余额表.Name = "dte余额表";
            this.dte余额表.PrintBeginDateString = "";
            this.dte余额表.PrintDepartmentName = "";
            this.dte余额表.PrintEndDateString = "";
            this.dte余额表.ReadOnly = true;
            this.dte余额表.ReadOnlyColumnColor = System.Drawing.Color.Moccasin;
            this.dte余额表.RowTemplate.Height = 23;
            this.dte余额表.SafeReadOnly = true;
            this.dte余额表.Size = new System.Drawing.Size(652, 387);
            this.dte余额表.TabIndex = 10;
            this.dte余额表.TitleHeads = new string[0];
            this.dte余额表.WarningDeleteRows = true;
            this.dte余额表.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dte余额表_MouseDoubleClick);
            // 
            // Frm余额表_列表
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(652, 451);
            this.Controls.Add(this.dte余额表);
            this.Controls.Add(this.pan条件);
            this.Controls.Add(this.dts余额表);
            this.DataToolStrip = this.dts余额表;
            this.Name = "Frm余额表_列表";
            this.RightToLeftLayout = true;
            this.Text = "余额表";
            this.PrintPreviewing += new System.EventHandler(this.Frm余额表_列表_PrintPreviewing);
            this.Printing += new System.EventHandler(this.Frm余额表_列表_Printing);
            this.DataQuerying += new System.EventHandler(this.Frm余额表_列表_DataQuerying);
            this.InitializeDataForm += new System.EventHandler(this.Frm余额表_列表_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.dts余额表.ResumeLayout(false);
            this.dts余额表.PerformLayout();
            this.pan条件.ResumeLayout(false);
            this.pan条件.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dte余额表)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Pub.WinForm.DataToolSctrip dts余额表;
        private System.Windows.Forms.Panel pan条件;
        private Pub.WinForm.DataSelector dst科目;
        private System.Windows.Forms.Label label1;
        private Pub.WinForm.DataTableEditor dte余额表;
        private System.Windows.Forms.ToolStripButton btn明细账;
    }
}
