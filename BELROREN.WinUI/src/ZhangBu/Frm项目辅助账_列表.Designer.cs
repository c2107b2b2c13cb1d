namespace BELROREN.WinUI.Zhangbu
{
    partial class Frm项目辅助账_列表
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm项目辅助账_列表));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.bar项目辅助账 = new Pub.WinForm.DataToolSctrip();
            this.btn查看凭证 = new System.Windows.Forms.ToolStripButton();
            this.grid项目辅助账 = new Pub.WinForm.DataTableEditor();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.bar项目辅助账.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid项目辅助账)).BeginInit();
            this.SuspendLayout();
            // 
            // bar项目辅助账
            // 
            this.bar项目辅助账.CanRaise = false;
            this.bar项目辅助账.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;" +
                "tool记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;btn查看凭证;tool" +
                "打印预览;tool打印;tool导出;tool添加;tool修改;tool删除;tool查看;tool取消;tool关闭";
            this.bar项目辅助账.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn查看凭证});
            this.bar项目辅助账.Location = new System.Drawing.Point(0, 0);
            this.bar项目辅助账.Name = "bar项目辅助账";
            this.bar项目辅助账.ShowAddNewButton = false;
            this.bar项目辅助账.ShowAttachmentButton = false;
            this.bar项目辅助账.ShowCancelEditButton = false;
            this.bar项目辅助账.ShowCloseButton = true;
            this.bar项目辅助账.ShowDeleteButton = false;
            this.bar项目辅助账.ShowEditButton = false;
            this.bar项目辅助账.ShowExportButton = false;
            this.bar项目辅助账.ShowFindButton = false;
            this.bar项目辅助账.ShowNavigatorButton = true;
            this.bar项目辅助账.ShowPrintButton = true;
            this.bar项目辅助账.ShowPrintPreviewButton = true;
            this.bar项目辅助账.ShowQueryButton = true;
            this.bar项目辅助账.ShowSaveButton = false;
            this.bar项目辅助账.ShowViewButton = false;
            this.bar项目辅助账.Size = new System.Drawing.Size(617, 25);
            this.bar项目辅助账.TabIndex = 1;
            this.bar项目辅助账.Text = "dataToolSctrip1";
            // 
            // btn查看凭证
            // 
            this.btn查看凭证.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn查看凭证.Image = ((System.Drawing.Image)(resources.GetObject("btn查看凭证.Image")));
            this.btn查看凭证.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn查看凭证.Name = "btn查看凭证";
            this.btn查看凭证.Size = new System.Drawing.Size(75, 22);
            this.btn查看凭证.Text = "查看凭证(&W)";
            this.btn查看凭证.Click += new System.EventHandler(this.btn查看凭证_Click);
            // 
            // grid项目辅助账
            // 
            this.grid项目辅助账.AllowMutiColumnSort = true;
            this.grid项目辅助账.AllowUserToAddRows = false;
            this.grid项目辅助账.AllowUserToDeleteRows = false;
            this.grid项目辅助账.AllowUserToResizeRows = false;
            this.grid项目辅助账.AutoSetColumnsFormat = true;
            this.grid项目辅助账.BackgroundColor = System.Drawing.Color.White;
            this.grid项目辅助账.CanSettingFormat = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid项目辅助账.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grid项目辅助账.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grid项目辅助账.ColumnTitleHeight = 23;
            this.grid项目辅助账.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid项目辅助账.EnterToTab = true;
            this.grid项目辅助账.EventLock = false;
            this.grid项目辅助账.Location = new System.Drawing.Point(0, 25);
            this.grid项目辅助账.Name = "grid项目辅助账";
            this.grid项目辅助账.PrintBeginDateString = "";
            this.grid项目辅助账.PrintDepartmentName = "";
            this.grid项目辅助账.PrintEndDateString = "";
            this.grid项目辅助账.ReadOnly = true;
            this.grid项目辅助账.ReadOnlyColumnColor = System.Drawing.Color.Moccasin;
            this.grid项目辅助账.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grid项目辅助账.RowTemplate.Height = 23;
            this.grid项目辅助账.SafeReadOnly = true;
            this.grid项目辅助账.Size = new System.Drawing.Size(617, 352);
            this.grid项目辅助账.TabIndex = 2;
            this.grid项目辅助账.TitleHeads = new string[0];
            this.grid项目辅助账.WarningDeleteRows = true;
            this.grid项目辅助账.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.grid项目辅助账_MouseDoubleClick);
            // 
            // Frm项目辅助账_列表
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(617, 377);
            this.Controls.Add(this.grid项目辅助账);
            this.Controls.Add(this.bar项目辅助账);
            this.DataToolStrip = this.bar项目辅助账;
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "Frm项目辅助账_列表";
            this.Text = "项目辅助账";
            this.PrintPreviewing += new System.EventHandler(this.Frm项目辅助账_列表_PrintPreviewing);
            this.Printing += new System.EventHandler(this.Frm项目辅助账_列表_Printing);
            this.DataQuerying += new System.EventHandler(this.Frm项目辅助账_列表_DataQuerying);
            this.InitializeDataForm += new System.EventHandler(this.Frm项目辅助账_列表_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.bar项目辅助账.ResumeLayout(false);
            this.bar项目辅助账.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid项目辅助账)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Pub.WinForm.DataToolSctrip bar项目辅助账;
        private Pub.WinForm.DataTableEditor grid项目辅助账;
        private System.Windows.Forms.ToolStripButton btn查看凭证;
    }
} 
