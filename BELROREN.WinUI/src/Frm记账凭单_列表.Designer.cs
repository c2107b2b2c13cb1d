namespace BELROREN.WinUI
{
    partial class Frm记账凭单_列表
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
            this.bar记账凭单 = new Pub.WinForm.DataToolSctrip();
            this.grid记账凭单 = new Pub.WinForm.DataTableEditor();
            this.凭证IDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.摘要DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.科目名称DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.借方DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.贷方DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.data记账凭单 = new BELROREN.Common.Data记账凭单();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid记账凭单)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.data记账凭单)).BeginInit();
            this.SuspendLayout();
            // 
            // dataSource
            // 
            this.dataSource.DataMember = "CW记账凭单";
            this.dataSource.DataSource = this.data记账凭单;
            // 
            // bar记账凭单
            // 
            this.bar记账凭单.CanRaise = false;
            this.bar记账凭单.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;tool记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;tool打印预览;tool打印;tool导出;tool添加;tool修改;tool删除;tool查看;tool取消;tool关闭";
            this.bar记账凭单.Location = new System.Drawing.Point(0, 0);
            this.bar记账凭单.Name = "bar记账凭单";
            this.bar记账凭单.ShowAddNewButton = false;
            this.bar记账凭单.ShowAttachmentButton = false;
            this.bar记账凭单.ShowCancelEditButton = false;
            this.bar记账凭单.ShowCloseButton = false;
            this.bar记账凭单.ShowDeleteButton = false;
            this.bar记账凭单.ShowEditButton = false;
            this.bar记账凭单.ShowExportButton = false;
            this.bar记账凭单.ShowFindButton = false;
            this.bar记账凭单.ShowNavigatorButton = true;
            this.bar记账凭单.ShowPrintButton = false;
            this.bar记账凭单.ShowPrintPreviewButton = true;
            this.bar记账凭单.ShowQueryButton = true;
            this.bar记账凭单.ShowSaveButton = false;
            this.bar记账凭单.ShowViewButton = false;
            this.bar记账凭单.Size = new System.Drawing.Size(567, 25);
            this.bar记账凭单.TabIndex = 0;
            this.bar记账凭单.Text = "dataToolSctrip1";
            // 
            // grid记账凭单
            // 
            this.grid记账凭单.AllowMutiColumnSort = true;
            this.grid记账凭单.AllowUserToAddRows = false;
            this.grid记账凭单.AutoGenerateColumns = false;
            this.grid记账凭单.AutoSetColumnsFormat = true;
            this.grid记账凭单.BackgroundColor = System.Drawing.Color.White;
            this.grid记账凭单.CanSettingFormat = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid记账凭单.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid记账凭单.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.凭证IDDataGridViewTextBoxColumn,
            this.摘要DataGridViewTextBoxColumn,
            this.科目名称DataGridViewTextBoxColumn,
            this.借方DataGridViewTextBoxColumn,
            this.贷方DataGridViewTextBoxColumn});
            this.grid记账凭单.ColumnTitleHeight = 23;
            this.grid记账凭单.DataSource = this.dataSource;
            this.grid记账凭单.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid记账凭单.EnterToTab = true;
            this.grid记账凭单.EventLock = false;
            this.grid记账凭单.Location = new System.Drawing.Point(0, 25);
            this.grid记账凭单.Name = "grid记账凭单";
            this.grid记账凭单.PrintBeginDateString = "";
            this.grid记账凭单.PrintDepartmentName = "";
            this.grid记账凭单.PrintEndDateString = "";
            this.grid记账凭单.ReadOnlyColumnColor = System.Drawing.Color.Moccasin;
            this.grid记账凭单.RowTemplate.Height = 23;
            this.grid记账凭单.SafeReadOnly = false;
            this.grid记账凭单.Size = new System.Drawing.Size(567, 408);
            this.grid记账凭单.TabIndex = 1;
            this.grid记账凭单.TitleHeads = new string[0];
            this.grid记账凭单.WarningDeleteRows = true;
            // 
            // 凭证IDDataGridViewTextBoxColumn
            // 
            this.凭证IDDataGridViewTextBoxColumn.DataPropertyName = "凭证ID";
            this.凭证IDDataGridViewTextBoxColumn.HeaderText = "凭证ID";
            this.凭证IDDataGridViewTextBoxColumn.Name = "凭证IDDataGridViewTextBoxColumn";
            this.凭证IDDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 摘要DataGridViewTextBoxColumn
            // 
            this.摘要DataGridViewTextBoxColumn.DataPropertyName = "摘要";
            this.摘要DataGridViewTextBoxColumn.HeaderText = "摘要";
            this.摘要DataGridViewTextBoxColumn.Name = "摘要DataGridViewTextBoxColumn";
            this.摘要DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 科目名称DataGridViewTextBoxColumn
            // 
            this.科目名称DataGridViewTextBoxColumn.DataPropertyName = "科目名称";
            this.科目名称DataGridViewTextBoxColumn.HeaderText = "科目名称";
            this.科目名称DataGridViewTextBoxColumn.Name = "科目名称DataGridViewTextBoxColumn";
            this.科目名称DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 借方DataGridViewTextBoxColumn
            // 
            this.借方DataGridViewTextBoxColumn.DataPropertyName = "借方";
            this.借方DataGridViewTextBoxColumn.HeaderText = "借方";
            this.借方DataGridViewTextBoxColumn.Name = "借方DataGridViewTextBoxColumn";
            this.借方DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 贷方DataGridViewTextBoxColumn
            // 
            this.贷方DataGridViewTextBoxColumn.DataPropertyName = "贷方";
            this.贷方DataGridViewTextBoxColumn.HeaderText = "贷方";
            this.贷方DataGridViewTextBoxColumn.Name = "贷方DataGridViewTextBoxColumn";
            this.贷方DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // data记账凭单
            // 
            this.data记账凭单.DataSetName = "Data记账凭单";
            this.data记账凭单.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // Frm记账凭单_列表
            // 
            this.AllowDelete = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(567, 433);
            this.Controls.Add(this.grid记账凭单);
            this.Controls.Add(this.bar记账凭单);
            this.CurrentRecordPosition = -1;
            this.DataToolStrip = this.bar记账凭单;
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "Frm记账凭单_列表";
            this.Text = "记账凭单";
            this.PrintPreviewing += new System.EventHandler(this.Frm记账凭单_列表_PrintPreviewing);
            this.InitializeDataForm += new System.EventHandler(this.Frm记账凭单_列表_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid记账凭单)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.data记账凭单)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Pub.WinForm.DataToolSctrip bar记账凭单;
        private Pub.WinForm.DataTableEditor grid记账凭单;
        private BELROREN.Common.Data记账凭单 data记账凭单;
        private System.Windows.Forms.DataGridViewTextBoxColumn 凭证IDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn 摘要DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn 科目名称DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn 借方DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn 贷方DataGridViewTextBoxColumn;
    }
}
