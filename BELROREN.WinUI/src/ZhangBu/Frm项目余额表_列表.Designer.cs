namespace BELROREN.WinUI.Zhangbu
{
    partial class Frm项目余额表_列表
    {
        private System.ComponentModel.IContainer components = null;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.bar项目余额表 = new Pub.WinForm.DataToolSctrip();
            this.btn辅助账 = new System.Windows.Forms.ToolStripButton();
            this.grid项目余额表 = new Pub.WinForm.DataTableEditor();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.bar项目余额表.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid项目余额表)).BeginInit();
            this.SuspendLayout();
            // 
            // bar项目余额表
            // 
            this.bar项目余额表.CanRaise = false;
            this.bar项目余额表.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;tool记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;btn辅助账;tool打印预览;tool打印;tool导出;tool添加;tool修改;tool删除;tool查看;tool取消;tool关闭";
            this.bar项目余额表.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn辅助账});
            this.bar项目余额表.Location = new System.Drawing.Point(0, 0);
            this.bar项目余额表.Name = "bar项目余额表";
            this.bar项目余额表.ShowAddNewButton = false;
            this.bar项目余额表.ShowAttachmentButton = false;
            this.bar项目余额表.ShowCancelEditButton = false;
            this.bar项目余额表.ShowCloseButton = true;
            this.bar项目余额表.ShowDeleteButton = false;
            this.bar项目余额表.ShowEditButton = false;
            this.bar项目余额表.ShowExportButton = false;
            this.bar项目余额表.ShowFindButton = false;
            this.bar项目余额表.ShowNavigatorButton = true;
            this.bar项目余额表.ShowPrintButton = true;
            this.bar项目余额表.ShowPrintPreviewButton = true;
            this.bar项目余额表.ShowQueryButton = true;
            this.bar项目余额表.ShowSaveButton = false;
            this.bar项目余额表.ShowViewButton = false;
            this.bar项目余额表.Size = new System.Drawing.Size(566, 25);
            this.bar项目余额表.TabIndex = 0;
            this.bar项目余额表.Text = "dataToolSctrip1";
            // 
            // btn辅助账
            // 
            this.btn辅助账.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn辅助账.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn辅助账.Name = "btn辅助账";
            this.btn辅助账.Size = new System.Drawing.Size(63, 22);
            this.btn辅助账.Text = "辅助账(&F)";
            this.btn辅助账.Click += new System.EventHandler(this.btn辅助账_Click);
            // 
            // grid项目余额表
            // 
            this.grid项目余额表.AllowMutiColumnSort = true;
            this.grid项目余额表.AllowUserToAddRows = false;
            this.grid项目余额表.AllowUserToDeleteRows = false;
            this.grid项目余额表.AllowUserToResizeRows = false;
            this.grid项目余额表.AutoSetColumnsFormat = true;
            this.grid项目余额表.BackgroundColor = System.Drawing.Color.White;
            this.grid项目余额表.CanSettingFormat = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid项目余额表.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid项目余额表.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grid项目余额表.ColumnTitleHeight = 23;
            this.grid项目余额表.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid项目余额表.EnterToTab = true;
            this.grid项目余额表.EventLock = false;
            this.grid项目余额表.Location = new System.Drawing.Point(0, 25);
            this.grid项目余额表.Name = "grid项目余额表";
            this.grid项目余额表.PrintBeginDateString = "";
            this.grid项目余额表.PrintDepartmentName = "";
            this.grid项目余额表.PrintEndDateString = "";
            this.grid项目余额表.ReadOnly = true;
            this.grid项目余额表.ReadOnlyColumnColor = System.Drawing.Color.Moccasin;
            this.grid项目余额表.RowTemplate.Height = 23;
            this.grid项目余额表.SafeReadOnly = true;
            this.grid项目余额表.Size = new System.Drawing.Size(566, 307);
            this.grid项目余额表.TabIndex = 1;
            this.grid项目余额表.TitleHeads = new string[0];
            this.grid项目余额表.WarningDeleteRows = true;
            this.grid项目余额表.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.grid项目余额表_MouseDoubleClick);
            // 
            // Frm项目余额表_列表
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(566, 332);
            this.Controls.Add(this.grid项目余额表);
            this.Controls.Add(this.bar项目余额表);
            this.DataToolStrip = this.bar项目余额表;
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "Frm项目余额表_列表";
            this.Text = "项目余额表";
            this.PrintPreviewing += new System.EventHandler(this.Frm项目余额表_列表_PrintPreviewing);
            this.Printing += new System.EventHandler(this.Frm项目余额表_列表_Printing);
            this.DataQuerying += new System.EventHandler(this.Frm项目余额表_列表_DataQuerying);
            this.InitializeDataForm += new System.EventHandler(this.Frm项目余额表_列表_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.bar项目余额表.ResumeLayout(false);
            this.bar项目余额表.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid项目余额表)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Pub.WinForm.DataToolSctrip bar项目余额表;
        private Pub.WinForm.DataTableEditor grid项目余额表;
        private System.Windows.Forms.ToolStripButton btn辅助账;
    }
}
