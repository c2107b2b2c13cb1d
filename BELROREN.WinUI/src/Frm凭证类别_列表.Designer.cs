using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Printing;
using Pub.WinForm;
using ErpPub.WinSys;
using Pub.PrinterEx;
using BELROREN.DataAccess;

namespace BELROREN.WinUI
{
    partial class Frm凭证类别_列表
    {
        private IContainer components = null;

        protected override void Dispose(
            bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dte凭证类别_列表 = new Pub.WinForm.DataTableEditor();
            this.dts凭证类别列表 = new Pub.WinForm.DataToolSctrip();
            this.dataCW凭证类别 = new BELROREN.Common.DataCW凭证类别();
            this.类别编码 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.类别名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.输入码 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.限制类别 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.限制科目 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.禁用 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dte凭证类别_列表)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataCW凭证类别)).BeginInit();
            this.SuspendLayout();
            // 
            // dataSource
            // 
            this.dataSource.DataMember = "CW凭证类别";
            this.dataSource.DataSource = this.dataCW凭证类别;
            // 
            // dte凭证类别_列表
            // 
            this.dte凭证类别_列表.AllowMutiColumnSort = true;
            this.dte凭证类别_列表.AllowUserToAddRows = false;
            this.dte凭证类别_列表.AllowUserToDeleteRows = false;
            this.dte凭证类别_列表.AutoGenerateColumns = false;
            this.dte凭证类别_列表.AutoSetColumnsFormat = true;
            this.dte凭证类别_列表.BackgroundColor = System.Drawing.Color.White;
            this.dte凭证类别_列表.CanSettingFormat = true;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dte凭证类别_列表.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dte凭证类别_列表.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.类别编码,
            this.类别名称,
            this.输入码,
            this.限制类别,
            this.限制科目,
            this.禁用});
            this.dte凭证类别_列表.ColumnTitleHeight = 23;
            this.dte凭证类别_列表.DataSource = this.dataSource;
            this.dte凭证类别_列表.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dte凭证类别_列表.EnterToTab = true;
            this.dte凭证类别_列表.EventLock = false;
            this.dte凭证类别_列表.Location = new System.Drawing.Point(0, 25);
            this.dte凭证类别_列表.Name = "dte凭证类别_列表";
            this.dte凭证类别_列表.PrintBeginDateString = "";
            this.dte凭证类别_列表.PrintDepartmentName = "";
            this.dte凭证类别_列表.PrintEndDateString = "";
            this.dte凭证类别_列表.ReadOnly = true;
            this.dte凭证类别_列表.ReadOnlyColumnColor = System.Drawing.Color.Moccasin;
            this.dte凭证类别_列表.RowTemplate.Height = 23;
            this.dte凭证类别_列表.SafeReadOnly = true;
            this.dte凭证类别_列表.Size = new System.Drawing.Size(652, 408);
            this.dte凭证类别_列表.TabIndex = 14;
            this.dte凭证类别_列表.TitleHeads = new string[0];
            this.dte凭证类别_列表.WarningDeleteRows = true;
            this.dte凭证类别_列表.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dte凭证类别_列表_CellPainting);
            this.dte凭证类别_列表.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dte凭证类别_列表_MouseDoubleClick);
            // 
            // dts凭证类别列表
            // 
            this.dts凭证类别列表.CanRaise = false;
            this.dts凭证类别列表.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;to" +
                "ol记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;tool打印预览;t" +
                "ool打印;tool导出;tool添加;tool修改;tool删除;tool查看;tool取消;tool关闭";
            this.dts凭证类别列表.Location = new System.Drawing.Point(0, 0);
            this.dts凭证类别列表.Name = "dts凭证类别列表";
            this.dts凭证类别列表.ShowAddNewButton = true;
            this.dts凭证类别列表.ShowAttachmentButton = false;
            this.dts凭证类别列表.ShowCancelEditButton = false;
            this.dts凭证类别列表.ShowCloseButton = true;
            this.dts凭证类别列表.ShowDeleteButton = true;
            this.dts凭证类别列表.ShowEditButton = true;
            this.dts凭证类别列表.ShowExportButton = false;
            this.dts凭证类别列表.ShowFindButton = false;
            this.dts凭证类别列表.ShowItemToolTips = false;
            this.dts凭证类别列表.ShowNavigatorButton = true;
            this.dts凭证类别列表.ShowPrintButton = false;
            this.dts凭证类别列表.ShowPrintPreviewButton = false;
            this.dts凭证类别列表.ShowQueryButton = true;
            this.dts凭证类别列表.ShowSaveButton = false;
            this.dts凭证类别列表.ShowViewButton = true;
            this.dts凭证类别列表.Size = new System.Drawing.Size(652, 25);
            this.dts凭证类别列表.TabIndex = 13;
            this.dts凭证类别列表.Text = "dataToolSctrip1";
            // 
            // dataCW凭证类别
            // 
            this.dataCW凭证类别.DataSetName = "DataCW凭证类别";
            this.dataCW凭证类别.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // 类别编码
            // 
            this.类别编码.DataPropertyName = "类别编码";
            this.类别编码.HeaderText = "类别编码";
            this.类别编码.Name = "类别编码";
            this.类别编码.ReadOnly = true;
            this.类别编码.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 类别名称
            // 
            this.类别名称.DataPropertyName = "类别名称";
            this.类别名称.HeaderText = "类别名称";
            this.类别名称.Name = "类别名称";
            this.类别名称.ReadOnly = true;
            this.类别名称.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 输入码
            // 
            this.输入码.DataPropertyName = "输入码";
            this.输入码.HeaderText = "输入码";
            this.输入码.Name = "输入码";
            this.输入码.ReadOnly = true;
            this.输入码.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 限制类别
            // 
            this.限制类别.DataPropertyName = "限制类别名称";
            this.限制类别.HeaderText = "限制类别";
            this.限制类别.Name = "限制类别";
            this.限制类别.ReadOnly = true;
            this.限制类别.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 限制科目
            // 
            this.限制科目.DataPropertyName = "限制科目";
            this.限制科目.HeaderText = "限制科目";
            this.限制科目.Name = "限制科目";
            this.限制科目.ReadOnly = true;
            this.限制科目.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 禁用
            // 
            this.禁用.DataPropertyName = "禁用";
            this.禁用.HeaderText = "禁用";
            this.禁用.Name = "禁用";
            this.禁用.ReadOnly = true;
            this.禁用.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Frm凭证类别_列表
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(652, 433);
            this.Controls.Add(this.dte凭证类别_列表);
            this.Controls.Add(this.dts凭证类别列表);
            this.CurrentRecordPosition = -1;
            this.DataToolStrip = this.dts凭证类别列表;
            this.Name = "Frm凭证类别_列表";
            this.Text = "凭证类别";
            this.DataDeleting += new System.EventHandler(this.Frm凭证类别_列表_DataDeleting);
            this.DataAddingNew += new System.EventHandler(this.Frm凭证类别_列表_DataAddingNew);
            this.DataEditing += new System.EventHandler(this.Frm凭证类别_列表_DataEditing);
            this.DataQuerying += new System.EventHandler(this.Frm凭证类别_列表_DataQuerying);
            this.InitializeDataForm += new System.EventHandler(this.Frm凭证类别_列表_InitializeDataForm);
            this.DataViewing += new System.EventHandler(this.Frm凭证类别_列表_DataViewing);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dte凭证类别_列表)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataCW凭证类别)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Pub.WinForm.DataToolSctrip dts凭证类别列表;
        private Pub.WinForm.DataTableEditor dte凭证类别_列表;
        private BELROREN.Common.DataCW凭证类别 dataCW凭证类别;
        private System.Windows.Forms.DataGridViewTextBoxColumn 类别编码;
        private System.Windows.Forms.DataGridViewTextBoxColumn 类别名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 输入码;
        private System.Windows.Forms.DataGridViewTextBoxColumn 限制类别;
        private System.Windows.Forms.DataGridViewTextBoxColumn 限制科目;
        private System.Windows.Forms.DataGridViewCheckBoxColumn 禁用;
    }
}
