/*
 * Builds an accounting voucher for a student's tuition, accommodation fee and late fee from a
 * fixed voucher template, then opens the voucher-filling form pre-filled with it. When the form
 * initializes it loads template 1's detail rows into ds凭证模板 and sets up the pickers and default
 * values. When the generate button is clicked, the handler validates the inputs and writes the
 * chosen college account into template rows 3 and 6. It then assembles a DataCW凭证 with one debit
 * line for the sum of all fees, plus credit lines for each fee that was entered. Each fee is
 * either split across its template rows by their 比例 values or booked on a single template row.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;

using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using ErpPub.Sys;
using BELROREN.Common;
using CW.WinSys;
using XF.WinSys;
using BELROREN.DataAccess;
using BELROREN.DataAccess.PingZheng;

namespace BELROREN.WinUI.PingZheng
{
	/// <summary>
	/// Single-record voucher helper form. It keeps no records of its own: the toolbar shows only
	/// the close button and the added generate button, and everything produced is passed to
	/// Frm填制凭证.
	/// </summary>
	public class Frm常用凭证_交学杂费 : DataForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		/// <summary>
		/// Voucher category picker, prefilled at initialization with Para.填制凭证默认类别 and its
		/// looked-up name; both ValueText and Text go into the voucher header.
		/// </summary>
		private DataSelector txt凭证类别;
		/// <summary>
		/// Voucher date, defaulting to the current user's 工作日期; its Year and Month also become the
		/// header's 年 and 期 columns.
		/// </summary>
		private DateTextBox txt日期;
		/// <summary>
		/// College account picker (its control Name and change handler say 项目). Its Text and
		/// ValueText replace 项目名称 and 项目ID on template rows 3 and 6, and its Text also starts every
		/// line's summary. Its DataRow supplies 项目编码, which is why validation also requires DataRow
		/// to be non-null.
		/// </summary>
		private DataSelector txt学院账号;
		/// <summary>
		/// Narrow picker button beside txt学生名称; selecting a student copies the name and class into
		/// the two text boxes, but validation checks only txt学生名称, so a typed name also passes.
		/// </summary>
		private DataSelector txt学生;
		/// <summary>
		/// Account picker limited to leaf, non-disabled accounts; its DataRow supplies the account
		/// columns of the single debit line.
		/// </summary>
		private DataSelector txt科目;
		/// <summary>
		/// Hidden group holding the read-only template grid; it also sits below the fixed 186-pixel
		/// client height, so the template is never shown to the user.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label5;
		private TextBoxX txt班级;
		/// <summary>
		/// The three amount boxes each take 2 decimals; an empty box means that fee is skipped
		/// entirely, both in the debit total and in the credit lines.
		/// </summary>
		private NumericTextBoxX txt学费;
		private NumericTextBoxX txt住宿费;
		private System.Windows.Forms.Label label11;
		private NumericTextBoxX txt滞纳金;
		private DataTableEditor grid模板明细;
		private TextBoxX txt学生名称;
		private DataToolSctrip bar交学杂费;
		private System.Windows.Forms.ToolStripButton btn生成凭证;
		/// <summary>
		/// Template detail dataset the grid binds to through dataSource; fn查询模板明细 replaces this
		/// reference with the dataset returned by the data access layer, and the generate handler
		/// reads and modifies it.
		/// </summary>
		private BELROREN.Common.DataCW凭证模板明细 ds凭证模板;
		private System.Windows.Forms.DataGridViewTextBoxColumn iDDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 模板IDDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 类别DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 摘要DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 科目编码DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 对方科目DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 科目名称DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 序号DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 比例DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 项目IDDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 项目编码DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 借贷DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 项目名称DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 备注DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 银行科目DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 部门核算DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 供应商往来DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 客户往来DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 个人往来DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 项目核算DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 账户匹配DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 限制余额DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 余额下限DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 逐笔对应DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 金额限制DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 科目类别DataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn 余额方向DataGridViewTextBoxColumn;
		private DataCW凭证模板明细 _dataset;
        /// <summary>
        /// Holds the 序号 values 3 and 6 at initialization, the same values the generate handler
        /// tests as literals when it writes the college account into template rows.
        /// </summary>
        private ArrayList _Arl项目名称;

		public Frm常用凭证_交学杂费()
		{
			// Only builds the controls; pickers, defaults and the template load happen in the
			// InitializeDataForm handler that InitializeComponent attaches.
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container's components only on explicit disposal, then lets
			// the base form release the rest.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle157 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm常用凭证_交学杂费));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.txt凭证类别 = new Pub.WinForm.DataSelector();
            this.txt日期 = new Pub.WinForm.DateTextBox();
            this.txt学院账号 = new Pub.WinForm.DataSelector();
            this.txt学生 = new Pub.WinForm.DataSelector();
            this.txt科目 = new Pub.WinForm.DataSelector();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grid模板明细 = new Pub.WinForm.DataTableEditor();
            this.iDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.模板IDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.类别DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.摘要DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.科目编码DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.对方科目DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.科目名称DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.序号DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.比例DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.项目IDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.项目编码DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.借贷DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.项目名称DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.备注DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.银行科目DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.部门核算DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.供应商往来DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.客户往来DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.个人往来DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.项目核算DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.账户匹配DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.限制余额DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.余额下限DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.逐笔对应DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.金额限制DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.科目类别DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.余额方向DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label5 = new System.Windows.Forms.Label();
            this.txt班级 = new Pub.WinForm.TextBoxX();
            this.txt学费 = new Pub.WinForm.NumericTextBoxX();
            this.txt住宿费 = new Pub.WinForm.NumericTextBoxX();
            this.label11 = new System.Windows.Forms.Label();
            this.txt滞纳金 = new Pub.WinForm.NumericTextBoxX();
            this.txt学生名称 = new Pub.WinForm.TextBoxX();
            this.bar交学杂费 = new Pub.WinForm.DataToolSctrip();
            this.btn生成凭证 = new System.Windows.Forms.ToolStripButton();
            this.ds凭证模板 = new BELROREN.Common.DataCW凭证模板明细();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid模板明细)).BeginInit();
            this.bar交学杂费.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ds凭证模板)).BeginInit();
            this.SuspendLayout();
            // 
            // dataSource
            // 
            this.dataSource.DataMember = "CW凭证模板明细";
            this.dataSource.DataSource = this.ds凭证模板;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "凭证类别：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(244, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "日    期：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 3;
            this.label3.Text = "学院账号：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 99);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 6;
            this.label6.Text = "学    生：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(245, 99);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 8;
            this.label8.Text = "科    目：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(11, 129);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 12);
            this.label9.TabIndex = 9;
            this.label9.Text = "学    费：";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(243, 129);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 12);
            this.label10.TabIndex = 10;
            this.label10.Text = "住 宿 费：";
            // 
            // txt凭证类别
            // 
            this.txt凭证类别.AllowEmpty = true;
            this.txt凭证类别.DataRow = null;
            this.txt凭证类别.DataSelectForm = null;
            this.txt凭证类别.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txt凭证类别.Location = new System.Drawing.Point(76, 35);
            this.txt凭证类别.Name = "txt凭证类别";
            this.txt凭证类别.Size = new System.Drawing.Size(144, 21);
            this.txt凭证类别.TabIndex = 0;
            this.txt凭证类别.ValueText = "";
            // 
            // txt日期
            // 
            this.txt日期.AllowEmpty = true;
            this.txt日期.DateValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.txt日期.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt日期.InputText = "";
            this.txt日期.Location = new System.Drawing.Point(309, 35);
            this.txt日期.Mask = "0000年00月00日";
            this.txt日期.Name = "txt日期";
            this.txt日期.RuleSource = null;
            this.txt日期.Size = new System.Drawing.Size(144, 21);
            this.txt日期.TabIndex = 1;
            // 
            // txt学院账号
            // 
            this.txt学院账号.AllowEmpty = true;
            this.txt学院账号.DataRow = null;
            this.txt学院账号.DataSelectForm = null;
            this.txt学院账号.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txt学院账号.Location = new System.Drawing.Point(76, 65);
            this.txt学院账号.Name = "txt项目";
            this.txt学院账号.Size = new System.Drawing.Size(144, 21);
            this.txt学院账号.TabIndex = 2;
            this.txt学院账号.ValueText = "";
            this.txt学院账号.ValueTextChanged += new System.EventHandler(this.txt项目_ValueTextChanged);
            // 
            // txt学生
            // 
            this.txt学生.AllowEmpty = true;
            this.txt学生.DataRow = null;
            this.txt学生.DataSelectForm = null;
            this.txt学生.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txt学生.Location = new System.Drawing.Point(197, 95);
            this.txt学生.Name = "txt学生";
            this.txt学生.Size = new System.Drawing.Size(23, 21);
            this.txt学生.TabIndex = 4;
            this.txt学生.TabStop = false;
            this.txt学生.ValueText = "";
            this.txt学生.ValueTextChanged += new System.EventHandler(this.txt学生_ValueTextChanged);
            // 
            // txt科目
            // 
            this.txt科目.AllowEmpty = true;
            this.txt科目.DataRow = null;
            this.txt科目.DataSelectForm = null;
            this.txt科目.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt科目.Location = new System.Drawing.Point(310, 95);
            this.txt科目.Name = "txt科目";
            this.txt科目.Size = new System.Drawing.Size(144, 21);
            this.txt科目.TabIndex = 5;
            this.txt科目.ValueText = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.grid模板明细);
            this.groupBox1.Location = new System.Drawing.Point(11, 188);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.groupBox1.Size = new System.Drawing.Size(443, 256);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "学生收费";
            this.groupBox1.Visible = false;
            // 
            // grid模板明细
            // 
            this.grid模板明细.AllowMutiColumnSort = true;
            this.grid模板明细.AllowUserToAddRows = false;
            this.grid模板明细.AllowUserToDeleteRows = false;
            this.grid模板明细.AutoGenerateColumns = false;
            this.grid模板明细.AutoSetColumnsFormat = true;
            this.grid模板明细.BackgroundColor = System.Drawing.Color.White;
            this.grid模板明细.CanSettingFormat = false;
            dataGridViewCellStyle157.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle157.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle157.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle157.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle157.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle157.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle157.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid模板明细.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle157;
            this.grid模板明细.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.iDDataGridViewTextBoxColumn,
            this.模板IDDataGridViewTextBoxColumn,
            this.类别DataGridViewTextBoxColumn,
            this.摘要DataGridViewTextBoxColumn,
            this.科目编码DataGridViewTextBoxColumn,
            this.对方科目DataGridViewTextBoxColumn,
            this.科目名称DataGridViewTextBoxColumn,
            this.序号DataGridViewTextBoxColumn,
            this.比例DataGridViewTextBoxColumn,
            this.项目IDDataGridViewTextBoxColumn,
            this.项目编码DataGridViewTextBoxColumn,
            this.借贷DataGridViewTextBoxColumn,
            this.项目名称DataGridViewTextBoxColumn,
            this.备注DataGridViewTextBoxColumn,
            this.银行科目DataGridViewTextBoxColumn,
            this.部门核算DataGridViewTextBoxColumn,
            this.供应商往来DataGridViewTextBoxColumn,
            this.客户往来DataGridViewTextBoxColumn,
            this.个人往来DataGridViewTextBoxColumn,
            this.项目核算DataGridViewTextBoxColumn,
            this.账户匹配DataGridViewTextBoxColumn,
            this.限制余额DataGridViewTextBoxColumn,
            this.余额下限DataGridViewTextBoxColumn,
            this.逐笔对应DataGridViewTextBoxColumn,
            this.金额限制DataGridViewTextBoxColumn,
            this.科目类别DataGridViewTextBoxColumn,
            this.余额方向DataGridViewTextBoxColumn});
            this.grid模板明细.ColumnTitleHeight = 23;
            this.grid模板明细.DataSource = this.dataSource;
            this.grid模板明细.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid模板明细.EnterToTab = true;
            this.grid模板明细.EventLock = false;
            this.grid模板明细.Location = new System.Drawing.Point(3, 17);
            this.grid模板明细.Name = "grid模板明细";
            this.grid模板明细.PrintBeginDateString = "";
            this.grid模板明细.PrintDepartmentName = "";
            this.grid模板明细.PrintEndDateString = "";
            this.grid模板明细.ReadOnly = true;
            this.grid模板明细.ReadOnlyColumnColor = System.Drawing.Color.Moccasin;
            this.grid模板明细.RowTemplate.Height = 23;
            this.grid模板明细.SafeReadOnly = true;
            this.grid模板明细.Size = new System.Drawing.Size(437, 236);
            this.grid模板明细.TabIndex = 1;
            this.grid模板明细.TabStop = false;
            this.grid模板明细.TitleHeads = new string[0];
            this.grid模板明细.WarningDeleteRows = true;
            // 
            // iDDataGridViewTextBoxColumn
            // 
            this.iDDataGridViewTextBoxColumn.DataPropertyName = "ID";
            this.iDDataGridViewTextBoxColumn.HeaderText = "ID";
            this.iDDataGridViewTextBoxColumn.Name = "iDDataGridViewTextBoxColumn";
            this.iDDataGridViewTextBoxColumn.ReadOnly = true;
            this.iDDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 模板IDDataGridViewTextBoxColumn
            // 
            this.模板IDDataGridViewTextBoxColumn.DataPropertyName = "模板ID";
            this.模板IDDataGridViewTextBoxColumn.HeaderText = "模板ID";
            this.模板IDDataGridViewTextBoxColumn.Name = "模板IDDataGridViewTextBoxColumn";
            this.模板IDDataGridViewTextBoxColumn.ReadOnly = true;
            this.模板IDDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 类别DataGridViewTextBoxColumn
            // 
            this.类别DataGridViewTextBoxColumn.DataPropertyName = "类别";
            this.类别DataGridViewTextBoxColumn.HeaderText = "类别";
            this.类别DataGridViewTextBoxColumn.Name = "类别DataGridViewTextBoxColumn";
            this.类别DataGridViewTextBoxColumn.ReadOnly = true;
            this.类别DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 摘要DataGridViewTextBoxColumn
            // 
            this.摘要DataGridViewTextBoxColumn.DataPropertyName = "摘要";
            this.摘要DataGridViewTextBoxColumn.HeaderText = "摘要";
            this.摘要DataGridViewTextBoxColumn.Name = "摘要DataGridViewTextBoxColumn";
            this.摘要DataGridViewTextBoxColumn.ReadOnly = true;
            this.摘要DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 科目编码DataGridViewTextBoxColumn
            // 
            this.科目编码DataGridViewTextBoxColumn.DataPropertyName = "科目编码";
            this.科目编码DataGridViewTextBoxColumn.HeaderText = "科目编码";
            this.科目编码DataGridViewTextBoxColumn.Name = "科目编码DataGridViewTextBoxColumn";
            this.科目编码DataGridViewTextBoxColumn.ReadOnly = true;
            this.科目编码DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 对方科目DataGridViewTextBoxColumn
            // 
            this.对方科目DataGridViewTextBoxColumn.DataPropertyName = "对方科目";
            this.对方科目DataGridViewTextBoxColumn.HeaderText = "对方科目";
            this.对方科目DataGridViewTextBoxColumn.Name = "对方科目DataGridViewTextBoxColumn";
            this.对方科目DataGridViewTextBoxColumn.ReadOnly = true;
            this.对方科目DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 科目名称DataGridViewTextBoxColumn
            // 
            this.科目名称DataGridViewTextBoxColumn.DataPropertyName = "科目名称";
            this.科目名称DataGridViewTextBoxColumn.HeaderText = "科目名称";
            this.科目名称DataGridViewTextBoxColumn.Name = "科目名称DataGridViewTextBoxColumn";
            this.科目名称DataGridViewTextBoxColumn.ReadOnly = true;
            this.科目名称DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 序号DataGridViewTextBoxColumn
            // 
            this.序号DataGridViewTextBoxColumn.DataPropertyName = "序号";
            this.序号DataGridViewTextBoxColumn.HeaderText = "序号";
            this.序号DataGridViewTextBoxColumn.Name = "序号DataGridViewTextBoxColumn";
            this.序号DataGridViewTextBoxColumn.ReadOnly = true;
            this.序号DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 比例DataGridViewTextBoxColumn
            // 
            this.比例DataGridViewTextBoxColumn.DataPropertyName = "比例";
            this.比例DataGridViewTextBoxColumn.HeaderText = "比例";
            this.比例DataGridViewTextBoxColumn.Name = "比例DataGridViewTextBoxColumn";
            this.比例DataGridViewTextBoxColumn.ReadOnly = true;
            this.比例DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 项目IDDataGridViewTextBoxColumn
            // 
            this.项目IDDataGridViewTextBoxColumn.DataPropertyName = "项目ID";
            this.项目IDDataGridViewTextBoxColumn.HeaderText = "项目ID";
            this.项目IDDataGridViewTextBoxColumn.Name = "项目IDDataGridViewTextBoxColumn";
            this.项目IDDataGridViewTextBoxColumn.ReadOnly = true;
            this.项目IDDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 项目编码DataGridViewTextBoxColumn
            // 
            this.项目编码DataGridViewTextBoxColumn.DataPropertyName = "项目编码";
            this.项目编码DataGridViewTextBoxColumn.HeaderText = "项目编码";
            this.项目编码DataGridViewTextBoxColumn.Name = "项目编码DataGridViewTextBoxColumn";
            this.项目编码DataGridViewTextBoxColumn.ReadOnly = true;
            this.项目编码DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 借贷DataGridViewTextBoxColumn
            // 
            this.借贷DataGridViewTextBoxColumn.DataPropertyName = "借贷";
            this.借贷DataGridViewTextBoxColumn.HeaderText = "借贷";
            this.借贷DataGridViewTextBoxColumn.Name = "借贷DataGridViewTextBoxColumn";
            this.借贷DataGridViewTextBoxColumn.ReadOnly = true;
            this.借贷DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 项目名称DataGridViewTextBoxColumn
            // 
            this.项目名称DataGridViewTextBoxColumn.DataPropertyName = "项目名称";
            this.项目名称DataGridViewTextBoxColumn.HeaderText = "项目名称";
            this.项目名称DataGridViewTextBoxColumn.Name = "项目名称DataGridViewTextBoxColumn";
            this.项目名称DataGridViewTextBoxColumn.ReadOnly = true;
            this.项目名称DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 备注DataGridViewTextBoxColumn
            // 
            this.备注DataGridViewTextBoxColumn.DataPropertyName = "备注";
            this.备注DataGridViewTextBoxColumn.HeaderText = "备注";
            this.备注DataGridViewTextBoxColumn.Name = "备注DataGridViewTextBoxColumn";
            this.备注DataGridViewTextBoxColumn.ReadOnly = true;
            this.备注DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 银行科目DataGridViewTextBoxColumn
            // 
            this.银行科目DataGridViewTextBoxColumn.DataPropertyName = "银行科目";
            this.银行科目DataGridViewTextBoxColumn.HeaderText = "银行科目";
            this.银行科目DataGridViewTextBoxColumn.Name = "银行科目DataGridViewTextBoxColumn";
            this.银行科目DataGridViewTextBoxColumn.ReadOnly = true;
            this.银行科目DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 部门核算DataGridViewTextBoxColumn
            // 
            this.部门核算DataGridViewTextBoxColumn.DataPropertyName = "部门核算";
            this.部门核算DataGridViewTextBoxColumn.HeaderText = "部门核算";
            this.部门核算DataGridViewTextBoxColumn.Name = "部门核算DataGridViewTextBoxColumn";
            this.部门核算DataGridViewTextBoxColumn.ReadOnly = true;
            this.部门核算DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 供应商往来DataGridViewTextBoxColumn
            // 
            this.供应商往来DataGridViewTextBoxColumn.DataPropertyName = "供应商往来";
            this.供应商往来DataGridViewTextBoxColumn.HeaderText = "供应商往来";
            this.供应商往来DataGridViewTextBoxColumn.Name = "供应商往来DataGridViewTextBoxColumn";
            this.供应商往来DataGridViewTextBoxColumn.ReadOnly = true;
            this.供应商往来DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 客户往来DataGridViewTextBoxColumn
            // 
            this.客户往来DataGridViewTextBoxColumn.DataPropertyName = "客户往来";
            this.客户往来DataGridViewTextBoxColumn.HeaderText = "客户往来";
            this.客户往来DataGridViewTextBoxColumn.Name = "客户往来DataGridViewTextBoxColumn";
            this.客户往来DataGridViewTextBoxColumn.ReadOnly = true;
            this.客户往来DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 个人往来DataGridViewTextBoxColumn
            // 
            this.个人往来DataGridViewTextBoxColumn.DataPropertyName = "个人往来";
            this.个人往来DataGridViewTextBoxColumn.HeaderText = "个人往来";
            this.个人往来DataGridViewTextBoxColumn.Name = "个人往来DataGridViewTextBoxColumn";
            this.个人往来DataGridViewTextBoxColumn.ReadOnly = true;
            this.个人往来DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 项目核算DataGridViewTextBoxColumn
            // 
            this.项目核算DataGridViewTextBoxColumn.DataPropertyName = "项目核算";
            this.项目核算DataGridViewTextBoxColumn.HeaderText = "项目核算";
            this.项目核算DataGridViewTextBoxColumn.Name = "项目核算DataGridViewTextBoxColumn";
            this.项目核算DataGridViewTextBoxColumn.ReadOnly = true;
            this.项目核算DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 账户匹配DataGridViewTextBoxColumn
            // 
            this.账户匹配DataGridViewTextBoxColumn.DataPropertyName = "账户匹配";
            this.账户匹配DataGridViewTextBoxColumn.HeaderText = "账户匹配";
            this.账户匹配DataGridViewTextBoxColumn.Name = "账户匹配DataGridViewTextBoxColumn";
            this.账户匹配DataGridViewTextBoxColumn.ReadOnly = true;
            this.账户匹配DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 限制余额DataGridViewTextBoxColumn
            // 
            this.限制余额DataGridViewTextBoxColumn.DataPropertyName = "限制余额";
            this.限制余额DataGridViewTextBoxColumn.HeaderText = "限制余额";
            this.限制余额DataGridViewTextBoxColumn.Name = "限制余额DataGridViewTextBoxColumn";
            this.限制余额DataGridViewTextBoxColumn.ReadOnly = true;
            this.限制余额DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 余额下限DataGridViewTextBoxColumn
            // 
            this.余额下限DataGridViewTextBoxColumn.DataPropertyName = "余额下限";
            this.余额下限DataGridViewTextBoxColumn.HeaderText = "余额下限";
            this.余额下限DataGridViewTextBoxColumn.Name = "余额下限DataGridViewTextBoxColumn";
            this.余额下限DataGridViewTextBoxColumn.ReadOnly = true;
            this.余额下限DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 逐笔对应DataGridViewTextBoxColumn
            // 
            this.逐笔对应DataGridViewTextBoxColumn.DataPropertyName = "逐笔对应";
            this.逐笔对应DataGridViewTextBoxColumn.HeaderText = "逐笔对应";
            this.逐笔对应DataGridViewTextBoxColumn.Name = "逐笔对应DataGridViewTextBoxColumn";
            this.逐笔对应DataGridViewTextBoxColumn.ReadOnly = true;
            this.逐笔对应DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 金额限制DataGridViewTextBoxColumn
            // 
            this.金额限制DataGridViewTextBoxColumn.DataPropertyName = "金额限制";
            this.金额限制DataGridViewTextBoxColumn.HeaderText = "金额限制";
            this.金额限制DataGridViewTextBoxColumn.Name = "金额限制DataGridViewTextBoxColumn";
            this.金额限制DataGridViewTextBoxColumn.ReadOnly = true;
            this.金额限制DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 科目类别DataGridViewTextBoxColumn
            // 
            this.科目类别DataGridViewTextBoxColumn.DataPropertyName = "科目类别";
            this.科目类别DataGridViewTextBoxColumn.HeaderText = "科目类别";
            this.科目类别DataGridViewTextBoxColumn.Name = "科目类别DataGridViewTextBoxColumn";
            this.科目类别DataGridViewTextBoxColumn.ReadOnly = true;
            this.科目类别DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // 余额方向DataGridViewTextBoxColumn
            // 
            this.余额方向DataGridViewTextBoxColumn.DataPropertyName = "余额方向";
            this.余额方向DataGridViewTextBoxColumn.HeaderText = "余额方向";
            this.余额方向DataGridViewTextBoxColumn.Name = "余额方向DataGridViewTextBoxColumn";
            this.余额方向DataGridViewTextBoxColumn.ReadOnly = true;
            this.余额方向DataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(244, 69);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 22;
            this.label5.Text = "班    级：";
            // 
            // txt班级
            // 
            this.txt班级.AllowEmpty = true;
            this.txt班级.AllowSpecialCharacter = true;
            this.txt班级.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt班级.Location = new System.Drawing.Point(309, 65);
            this.txt班级.Name = "txt班级";
            this.txt班级.RuleSource = null;
            this.txt班级.Size = new System.Drawing.Size(144, 21);
            this.txt班级.TabIndex = 3;
            // 
            // txt学费
            // 
            this.txt学费.AllowEmpty = true;
            this.txt学费.AllowSpecialCharacter = true;
            this.txt学费.DecimalFraction = ((byte)(2));
            this.txt学费.Format = "";
            this.txt学费.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt学费.Location = new System.Drawing.Point(76, 125);
            this.txt学费.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txt学费.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
            this.txt学费.Name = "txt学费";
            this.txt学费.RuleSource = null;
            this.txt学费.Size = new System.Drawing.Size(144, 21);
            this.txt学费.TabIndex = 6;
            this.txt学费.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txt住宿费
            // 
            this.txt住宿费.AllowEmpty = true;
            this.txt住宿费.AllowSpecialCharacter = true;
            this.txt住宿费.BackColor = System.Drawing.Color.White;
            this.txt住宿费.DecimalFraction = ((byte)(2));
            this.txt住宿费.Format = "";
            this.txt住宿费.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt住宿费.Location = new System.Drawing.Point(309, 125);
            this.txt住宿费.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txt住宿费.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
            this.txt住宿费.Name = "txt住宿费";
            this.txt住宿费.RuleSource = null;
            this.txt住宿费.Size = new System.Drawing.Size(144, 21);
            this.txt住宿费.TabIndex = 7;
            this.txt住宿费.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(11, 159);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 23;
            this.label11.Text = "滞 纳 金：";
            // 
            // txt滞纳金
            // 
            this.txt滞纳金.AllowEmpty = true;
            this.txt滞纳金.AllowSpecialCharacter = true;
            this.txt滞纳金.BackColor = System.Drawing.Color.White;
            this.txt滞纳金.DecimalFraction = ((byte)(2));
            this.txt滞纳金.Format = "";
            this.txt滞纳金.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt滞纳金.Location = new System.Drawing.Point(76, 155);
            this.txt滞纳金.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txt滞纳金.MinValue = new decimal(new int[] {
            -1449551463,
            -675374086,
            971597815,
            -2147483648});
            this.txt滞纳金.Name = "txt滞纳金";
            this.txt滞纳金.RuleSource = null;
            this.txt滞纳金.Size = new System.Drawing.Size(144, 21);
            this.txt滞纳金.TabIndex = 8;
            this.txt滞纳金.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txt学生名称
            // 
            this.txt学生名称.AllowEmpty = true;
            this.txt学生名称.AllowSpecialCharacter = true;
            this.txt学生名称.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt学生名称.Location = new System.Drawing.Point(76, 95);
            this.txt学生名称.Name = "txt学生名称";
            this.txt学生名称.RuleSource = null;
            this.txt学生名称.Size = new System.Drawing.Size(144, 21);
            this.txt学生名称.TabIndex = 4;
            // 
            // bar交学杂费
            // 
            this.bar交学杂费.CanRaise = false;
            this.bar交学杂费.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;" +
                "tool记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;tool打印预览;tool打印;" +
                "tool导出;tool添加;tool修改;tool删除;tool查看;tool取消;btn生成凭证;tool关闭";
            this.bar交学杂费.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn生成凭证});
            this.bar交学杂费.Location = new System.Drawing.Point(0, 0);
            this.bar交学杂费.Name = "bar交学杂费";
            this.bar交学杂费.ShowAddNewButton = false;
            this.bar交学杂费.ShowAttachmentButton = false;
            this.bar交学杂费.ShowCancelEditButton = false;
            this.bar交学杂费.ShowCloseButton = true;
            this.bar交学杂费.ShowDeleteButton = false;
            this.bar交学杂费.ShowEditButton = false;
            this.bar交学杂费.ShowExportButton = false;
            this.bar交学杂费.ShowFindButton = false;
            this.bar交学杂费.ShowNavigatorButton = false;
            this.bar交学杂费.ShowPrintButton = false;
            this.bar交学杂费.ShowPrintPreviewButton = false;
            this.bar交学杂费.ShowQueryButton = false;
            this.bar交学杂费.ShowSaveButton = false;
            this.bar交学杂费.ShowViewButton = false;
            this.bar交学杂费.Size = new System.Drawing.Size(464, 25);
            this.bar交学杂费.TabIndex = 24;
            this.bar交学杂费.Text = "dataToolSctrip1";
            // 
            // btn生成凭证
            // 
            this.btn生成凭证.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn生成凭证.Image = ((System.Drawing.Image)(resources.GetObject("btn生成凭证.Image")));
            this.btn生成凭证.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn生成凭证.Name = "btn生成凭证";
            this.btn生成凭证.Size = new System.Drawing.Size(75, 22);
            this.btn生成凭证.Text = "生成凭证(&S)";
            this.btn生成凭证.Click += new System.EventHandler(this.btn生成凭证_Click);
            // 
            // ds凭证模板
            // 
            this.ds凭证模板.DataSetName = "DataCW凭证模板明细";
            this.ds凭证模板.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // Frm常用凭证_交学杂费
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 186);
            this.Controls.Add(this.bar交学杂费);
            this.Controls.Add(this.txt学生名称);
            this.Controls.Add(this.txt滞纳金);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txt学费);
            this.Controls.Add(this.txt住宿费);
            this.Controls.Add(this.txt班级);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.txt科目);
            this.Controls.Add(this.txt学生);
            this.Controls.Add(this.txt学院账号);
            this.Controls.Add(this.txt日期);
            this.Controls.Add(this.txt凭证类别);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.CurrentRecordPosition = -1;
            this.DataToolStrip = this.bar交学杂费;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(470, (186 + 25));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(470, (186 + 25));
            this.Name = "Frm常用凭证_交学杂费";
            this.RightToLeftLayout = true;
            this.Text = "交学杂费";
            this.Activated += new System.EventHandler(this.Frm凭证模板_卡片_Activated);
            this.InitializeDataForm += new System.EventHandler(this.Frm凭证模板_卡片_InitializeDataForm);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid模板明细)).EndInit();
            this.bar交学杂费.ResumeLayout(false);
            this.bar交学杂费.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ds凭证模板)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        /// <summary>
        /// 查询方法填满DATASET
        /// </summary>
        private void fn查询模板明细(int 模板ID)
        {
            // While EventLock is set the load is skipped entirely, leaving ds凭证模板 as it was; the
            // init handler clears EventLock just before calling this.
            if (this.EventLock)
            {
                return;
            }
            if (this._dataset == null)
            {
                this._dataset = new DataCW凭证模板明细();
            }

            //  获取凭证模板记录
            using (da模板明细 dam = new da模板明细())
            {
                // The field is replaced with a new dataset rather than filled, so the binding
                // source must be pointed at it again on the next line or the grid would keep
                // showing the old, empty dataset.
                ds凭证模板 = dam.fn模板明细(模板ID);
            }

            dataSource.DataSource = ds凭证模板;
            // Reapplies the grid's column formatting after the data source has been swapped.
            grid模板明细.ReSetColumnsFormat(true);
        }
        /// <summary>
        /// 按比例分摊：one line's share of the amount, rounded to 2 places from the running ratio total
        /// (dec已分比例, which the line's ratio is added to), so the lines add up to the amount. Example:
        /// 1000 with ratios 1, 1, 1 gives 333.33, 333.34 and 333.33.
        /// </summary>
        private static decimal fn按比例分摊(decimal dec总金额, decimal dec比例合计, ref decimal dec已分比例, decimal dec比例)
        {
            // The amount already given to earlier lines is recomputed from the running ratio
            // rather than summed from rounded shares, so rounding never accumulates. Once 已分比例
            // reaches 比例合计, the last share makes the lines total exactly the amount.
            decimal dec已分金额 = MathEx.Round(dec总金额 / dec比例合计 * dec已分比例, 2);
            dec已分比例 = dec已分比例 + dec比例;
            return MathEx.Round(dec总金额 / dec比例合计 * dec已分比例, 2) - dec已分金额;
        }
        /// <summary>
        /// Collects every failing check into one multi-line message instead of stopping at the
        /// first, and returns false if any check failed. The label text at the start of each
        /// message (for example "科目：") is what btn生成凭证_Click searches for to choose the control to
        /// focus, so changing a label here changes the focus behaviour there.
        /// </summary>
        private bool fn效验(ref string str错误)
        {
            bool rbol效验 = true;
            str错误 = string.Empty;

            if (txt凭证类别.ValueText == string.Empty)
            {
                str错误 = str错误 + "凭证类别：\r\n    不能为空！\r\n";
                rbol效验 = false;
            }
            // The college account needs a selected DataRow as well as a value, because 项目编码 is
            // later read from that row.
            if (txt学院账号.ValueText == string.Empty || txt学院账号.DataRow == null)
            {
                str错误 = str错误 + "学院账号：\r\n    不能为空！\r\n";
                rbol效验 = false;
            }
            if (txt学生名称.Text == string.Empty)
            {
                str错误 = str错误 + "学生：\r\n    不能为空！\r\n";
                rbol效验 = false;
            }
            if (txt科目.ValueText == string.Empty)
            {
                str错误 = str错误 + "科目：\r\n    不能为空！\r\n";
                rbol效验 = false;
            }
            // Only all three amounts being empty is rejected; any one non-empty box is enough, and
            // zero is accepted.
            if (txt学费.Text == string.Empty && txt住宿费.Text == string.Empty && txt滞纳金.Text == string.Empty)
            {
                str错误 = str错误 + "学费、住宿费和滞纳金：\r\n    不能全部为空，至少输一个！\r\n";
                rbol效验 = false;
            }
            return rbol效验;
        }

        #region 窗体事件
        private void Frm凭证模板_卡片_InitializeDataForm(object sender, System.EventArgs e)
        {
            try
            {
                // Each picker gets its own selection form; the account picker is then limited to
                // leaf and non-disabled accounts through casts to Select科目.
                this.txt凭证类别.DataSelectForm = new Select凭证类别();
                this.txt日期.DateValue = Pub.WinForm.State.CurrentUser.工作日期;
                this.txt学院账号.DataSelectForm = new Select项目();
                this.txt学生.DataSelectForm = new Select学生();
                this.txt科目.DataSelectForm = new Select科目();
                ((Select科目)(this.txt科目.DataSelectForm)).只能选末级科目 = true;
                ((Select科目)(this.txt科目.DataSelectForm)).只查询未禁用科目 = true;
                this.EventLock = false;
                // Loads template 1's detail rows; this needs EventLock false, which the previous
                // line sets.
                this.fn查询模板明细(1);
                this._Arl项目名称 = new ArrayList();
                this._Arl项目名称.Add(3);
                this._Arl项目名称.Add(6);
                using (daCW凭证类别 dac = new daCW凭证类别())
                {
                    // The default category code comes from Para and its display name is looked up
                    // through daCW凭证类别; Text is set before ValueText.
                    this.txt凭证类别.Text = dac.fn根据凭证类别获取凭证类别名称(Para.填制凭证默认类别);
                    this.txt凭证类别.ValueText = Para.填制凭证默认类别;
                }
                // Starts input on the date box with its contents selected so a new date can be
                // typed straight over the default.
                this.ActiveControl = this.txt日期;
                this.txt日期.SelectAll();
            }
            catch (System.Exception ex)
            {
                // Any failure during setup is shown as a message and the form stays open with
                // whatever was set before the exception.
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }


        }
        #endregion

        private void Frm凭证模板_卡片_Activated(object sender, System.EventArgs e)
        {
            try
            {
                // Every activation, including switching back from another window, moves focus to
                // the date box, so whatever field was being edited loses focus.
                this.Activate();
                this.txt日期.Focus();
            }
            catch (System.Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "激活窗体", ex);
            }
        }

        private void txt项目_ValueTextChanged(object sender, EventArgs e)
        {

        }

        private void txt学生_ValueTextChanged(object sender, EventArgs e)
        {
            try
            {
                // Copies the picker's display text into the name box and the row's 班级名称 into the
                // class box; both boxes stay editable, and the summary lines use their current
                // text.
                txt学生名称.Text = txt学生.Text;
                txt班级.Text = txt学生.DataRow["班级名称"].ToString();
            }
            catch (Exception ex)
            {
                // Any exception while copying the student fields is shown as a message instead of
                // propagating.
                ExceptionPolicy.ShowMessage(this, "选择学生", ex);
            }
        }

        /// <summary>
        /// The voucher is only assembled here and handed to Frm填制凭证; nothing is written to the
        /// database by this handler. Line numbers (行次) start at 1 for the debit line, and each
        /// credit line increments the same counter, which is also used as the row's ID.
        /// </summary>
        private void btn生成凭证_Click(object sender, EventArgs e)
        {
            try
            {
                string str错误 = string.Empty;
                int 行次 = 1;
                decimal dec总金额 = 0;
                decimal dec比例合计 = 0;
                if (!this.fn效验(ref str错误))
                {
                    if (str错误 != string.Empty)
                    {
                        Msg.Warning(str错误);
                    }
                    // The checks run in validation order, so focus goes to the first invalid field
                    // even when several failed; for example, an empty category and an empty
                    // account both produce messages, but focus lands on the category picker.
                    if (str错误.IndexOf("凭证类别：") > -1)
                    {
                        txt凭证类别.Focus();
                        return;
                    }
                    if (str错误.IndexOf("学院账号：") > -1)
                    {
                        txt学院账号.Focus();
                        return;
                    }
                    if (str错误.IndexOf("学生：") > -1)
                    {
                        txt学生名称.Focus();
                        return;
                    }
                    if (str错误.IndexOf("科目：") > -1)
                    {
                        txt科目.Focus();
                        return;
                    }
                    if (str错误.IndexOf("学费、住宿费和滞纳金：") > -1)
                    {
                        txt学费.Focus();
                        return;
                    }
                    if (str错误.IndexOf("科目名称：") > -1)
                    {
                        grid模板明细.Focus();
                        return;
                    }
                    if (str错误.IndexOf("项目名称：") > -1)
                    {
                        grid模板明细.Focus();
                        return;
                    }
                    return;
                }
                // Overwrites the project fields of template rows 3 and 6 in the loaded dataset
                // itself, so a second click overwrites them again with whatever account is
                // currently chosen.
                for (int i = 0; i < ds凭证模板.CW凭证模板明细.Rows.Count; i++)
                {
                    if (Convert.ToInt32(ds凭证模板.CW凭证模板明细.Rows[i]["序号"]) == 3 ||
                        Convert.ToInt32(ds凭证模板.CW凭证模板明细.Rows[i]["序号"]) == 6)
                    {
                        ds凭证模板.CW凭证模板明细.Rows[i]["项目名称"] = txt学院账号.Text;
                        ds凭证模板.CW凭证模板明细.Rows[i]["项目ID"] = txt学院账号.ValueText;
                        ds凭证模板.CW凭证模板明细.Rows[i]["项目编码"] = txt学院账号.DataRow["项目编码"];
                    }
                }
                DataCW凭证 ds凭证 = new DataCW凭证();
                if (ds凭证模板.CW凭证模板明细.Rows.Count > 0)
                {
                    // The template row with 序号 1 supplies the debit line's summary suffix and
                    // 对方科目; if the template has no such row, no debit line is produced.
                    DataView dv1 = new DataView(ds凭证模板.Tables[0], "序号=1", "序号", DataViewRowState.CurrentRows);
                    if (dv1.Count > 0)
                    {
                        DataRow dr行 = ds凭证.CW凭证明细.NewRow();
                        dr行["ID"] = 行次;
                        dr行["凭证ID"] = 0;
                        dr行["行次"] = 行次;
                        dr行["摘要"] = txt学院账号.Text + txt班级.Text + txt学生名称.Text + dv1[0]["摘要"].ToString();
                        // Apart from the summary and 对方科目, the debit line's account columns come
                        // from the account chosen in txt科目, not from the template.
                        dr行["科目编码"] = txt科目.DataRow["科目编码"];
                        dr行["科目名称"] = txt科目.DataRow["科目名称"];
                        dr行["银行科目"] = txt科目.DataRow["银行科目"];
                        dr行["余额方向"] = txt科目.DataRow["余额方向"];
                        dr行["项目核算"] = txt科目.DataRow["项目核算"];
                        dr行["个人往来"] = txt科目.DataRow["个人往来"];
                        dr行["账户匹配"] = txt科目.DataRow["账户匹配"];
                        dr行["逐笔对应"] = txt科目.DataRow["逐笔对应"];
                        dr行["金额限制"] = txt科目.DataRow["金额限制"];
                        dr行["对方科目"] = dv1[0]["对方科目"];
                        string str科目编码 = txt科目.DataRow["科目编码"].ToString();
                        // The account category is the first character of the chosen account code;
                        // a code starting with "5" gives "5".
                        dr行["科目类别"] = str科目编码.Substring(0, 1);
                        if (txt学费.Text != string.Empty)
                        {
                            dec总金额 += decimal.Parse(txt学费.Text);
                        }
                        if (txt住宿费.Text != string.Empty)
                        {
                            dec总金额 += decimal.Parse(txt住宿费.Text);
                        }
                        if (txt滞纳金.Text != string.Empty)
                        {
                            dec总金额 += decimal.Parse(txt滞纳金.Text);
                        }
                        // The debit is the sum of every entered fee; for example, tuition 3000
                        // plus accommodation 800 with no late fee gives 3800, which the credit
                        // lines below must add up to.
                        dr行["借方"] = dec总金额;
                        ds凭证.CW凭证明细.Rows.Add(dr行);
                    }
                }

                // The totals are reset before each fee category, so each category's ratios and
                // amount are independent of the others.
                dec总金额 = 0;
                dec比例合计 = 0;
                if (txt学费.Text != string.Empty)
                {
                    // Selects the template rows whose 类别 is 学费; only rows with a non-null 比例 count
                    // towards the ratio total and receive a line.
                    DataView dvL1 = new DataView(ds凭证模板.Tables[0], "类别='学费'", "类别", DataViewRowState.CurrentRows);
                    decimal dec已分比例 = 0;
                    dec总金额 = decimal.Parse(txt学费.Text);
                    for (int j = 0; j < dvL1.Count; j++)
                    {
                        if (dvL1[j]["比例"] != DBNull.Value)
                        {
                            dec比例合计 = dec比例合计 + (decimal)dvL1[j]["比例"];
                        }
                    }
                    // With a positive ratio total, the fee is split over the ratio rows; for
                    // example, 3000 with ratios 60 and 40 gives 1800 and 1200. Rows whose 比例 is
                    // null get no line.
                    if (dec比例合计 > 0)
                    {
                        for (int j = 0; j < dvL1.Count; j++)
                        {
                            if (dvL1[j]["比例"] != DBNull.Value)
                            {
                                行次 = 行次 + 1;
                                DataRow dr行 = ds凭证.CW凭证明细.NewRow();
                                dr行["ID"] = 行次;
                                dr行["凭证ID"] = 0;
                                dr行["行次"] = 行次;
                                dr行["摘要"] = txt学院账号.Text + txt班级.Text + txt学生名称.Text + dvL1[j]["摘要"].ToString();
                                dr行["科目编码"] = dvL1[j]["科目编码"];
                                dr行["对方科目"] = dvL1[j]["对方科目"];
                                dr行["科目名称"] = dvL1[j]["科目名称"];
                                dr行["项目ID"] = dvL1[j]["项目ID"];
                                dr行["项目编码"] = dvL1[j]["项目编码"];
                                dr行["项目名称"] = dvL1[j]["项目名称"];
                                // Passing dec已分比例 by ref carries the running ratio into the next
                                // row's call; it starts at 0 for each category.
                                dr行["贷方"] = fn按比例分摊(dec总金额, dec比例合计, ref dec已分比例, (decimal)dvL1[j]["比例"]);
                                dr行["银行科目"] = dvL1[j]["银行科目"];
                                dr行["部门核算"] = dvL1[j]["部门核算"];
                                dr行["供应商往来"] = dvL1[j]["供应商往来"];
                                dr行["客户往来"] = dvL1[j]["客户往来"];
                                dr行["个人往来"] = dvL1[j]["个人往来"];
                                dr行["项目核算"] = dvL1[j]["项目核算"];
                                dr行["账户匹配"] = dvL1[j]["账户匹配"];
                                dr行["限制余额"] = dvL1[j]["限制余额"];
                                dr行["余额下限"] = dvL1[j]["余额下限"];
                                dr行["逐笔对应"] = dvL1[j]["逐笔对应"];
                                dr行["金额限制"] = dvL1[j]["金额限制"];
                                dr行["科目类别"] = dvL1[j]["科目类别"];
                                dr行["余额方向"] = dvL1[j]["余额方向"];
                                ds凭证.CW凭证明细.Rows.Add(dr行);
                            }
                        }
                    }
                    else
                    {
                        // With no usable ratios, the whole tuition is credited on one line, taken
                        // from the 学费 row whose 序号 is 1; the loop stops at the first such row. If
                        // none matches, no credit line is added but the counter has already moved
                        // on.
                        行次 = 行次 + 1;
                        dec总金额 = decimal.Parse(txt学费.Text);
                        for (int j = 0; j < dvL1.Count; j++)
                        {
                            if (Convert.ToInt32(dvL1[j]["序号"]) == 1)
                            {
                                DataRow dr行 = ds凭证.CW凭证明细.NewRow();
                                dr行["ID"] = 行次;
                                dr行["凭证ID"] = 0;
                                dr行["行次"] = 行次;
                                dr行["摘要"] = txt学院账号.Text + txt班级.Text + txt学生名称.Text + dvL1[j]["摘要"].ToString();
                                dr行["科目编码"] = dvL1[j]["科目编码"];
                                dr行["对方科目"] = dvL1[j]["对方科目"];
                                dr行["科目名称"] = dvL1[j]["科目名称"];
                                dr行["项目ID"] = dvL1[j]["项目ID"];
                                dr行["项目编码"] = dvL1[j]["项目编码"];
                                dr行["项目名称"] = dvL1[j]["项目名称"];
                                dr行["贷方"] = dec总金额;
                                dr行["银行科目"] = dvL1[j]["银行科目"];
                                dr行["部门核算"] = dvL1[j]["部门核算"];
                                dr行["供应商往来"] = dvL1[j]["供应商往来"];
                                dr行["客户往来"] = dvL1[j]["客户往来"];
                                dr行["个人往来"] = dvL1[j]["个人往来"];
                                dr行["项目核算"] = dvL1[j]["项目核算"];
                                dr行["账户匹配"] = dvL1[j]["账户匹配"];
                                dr行["限制余额"] = dvL1[j]["限制余额"];
                                dr行["余额下限"] = dvL1[j]["余额下限"];
                                dr行["逐笔对应"] = dvL1[j]["逐笔对应"];
                                dr行["金额限制"] = dvL1[j]["金额限制"];
                                dr行["科目类别"] = dvL1[j]["科目类别"];
                                dr行["余额方向"] = dvL1[j]["余额方向"];
                                ds凭证.CW凭证明细.Rows.Add(dr行);
                                break;
                            }
                        }
                    }
                }

                dec总金额 = 0;
                dec比例合计 = 0;
                if (txt住宿费.Text != string.Empty)
                {
                    // Same split as the tuition block, but over the rows whose 类别 is 住宿费.
                    DataView dvL1 = new DataView(ds凭证模板.Tables[0], "类别='住宿费'", "类别", DataViewRowState.CurrentRows);
                    decimal dec已分比例 = 0;
                    dec总金额 = decimal.Parse(txt住宿费.Text);
                    for (int j = 0; j < dvL1.Count; j++)
                    {
                        if (dvL1[j]["比例"] != DBNull.Value)
                        {
                            dec比例合计 = dec比例合计 + (decimal)dvL1[j]["比例"];
                        }
                    }
                    if (dec比例合计 > 0)
                    {
                        for (int j = 0; j < dvL1.Count; j++)
                        {
                            if (dvL1[j]["比例"] != DBNull.Value)
                            {
                                行次 = 行次 + 1;
                                DataRow dr行 = ds凭证.CW凭证明细.NewRow();
                                dr行["ID"] = 行次;
                                dr行["凭证ID"] = 0;
                                dr行["行次"] = 行次;
                                dr行["摘要"] = txt学院账号.Text + txt班级.Text + txt学生名称.Text + dvL1[j]["摘要"].ToString();
                                dr行["科目编码"] = dvL1[j]["科目编码"];
                                dr行["对方科目"] = dvL1[j]["对方科目"];
                                dr行["科目名称"] = dvL1[j]["科目名称"];
                                dr行["项目ID"] = dvL1[j]["项目ID"];
                                dr行["项目编码"] = dvL1[j]["项目编码"];
                                dr行["项目名称"] = dvL1[j]["项目名称"];
                                dr行["贷方"] = fn按比例分摊(dec总金额, dec比例合计, ref dec已分比例, (decimal)dvL1[j]["比例"]);
                                dr行["银行科目"] = dvL1[j]["银行科目"];
                                dr行["部门核算"] = dvL1[j]["部门核算"];
                                dr行["供应商往来"] = dvL1[j]["供应商往来"];
                                dr行["客户往来"] = dvL1[j]["客户往来"];
                                dr行["个人往来"] = dvL1[j]["个人往来"];
                                dr行["项目核算"] = dvL1[j]["项目核算"];
                                dr行["账户匹配"] = dvL1[j]["账户匹配"];
                                dr行["限制余额"] = dvL1[j]["限制余额"];
                                dr行["余额下限"] = dvL1[j]["余额下限"];
                                dr行["逐笔对应"] = dvL1[j]["逐笔对应"];
                                dr行["金额限制"] = dvL1[j]["金额限制"];
                                dr行["科目类别"] = dvL1[j]["科目类别"];
                                dr行["余额方向"] = dvL1[j]["余额方向"];
                                ds凭证.CW凭证明细.Rows.Add(dr行);
                            }
                        }
                    }
                    else
                    {
                        // Without ratios the whole accommodation fee is credited on the first 住宿费
                        // row of the view rather than on a 序号 1 row. This relies on the view
                        // having at least one row; otherwise the index throws and the outer catch
                        // reports it.
                        行次 = 行次 + 1;
                        dec总金额 = decimal.Parse(txt住宿费.Text);
                        DataRow dr行 = ds凭证.CW凭证明细.NewRow();
                        dr行["ID"] = 行次;
                        dr行["凭证ID"] = 0;
                        dr行["行次"] = 行次;
                        dr行["摘要"] = txt学院账号.Text + txt班级.Text + txt学生名称.Text + dvL1[0]["摘要"].ToString();
                        dr行["科目编码"] = dvL1[0]["科目编码"];
                        dr行["对方科目"] = dvL1[0]["对方科目"];
                        dr行["科目名称"] = dvL1[0]["科目名称"];
                        dr行["项目ID"] = dvL1[0]["项目ID"];
                        dr行["项目编码"] = dvL1[0]["项目编码"];
                        dr行["项目名称"] = dvL1[0]["项目名称"];
                        dr行["贷方"] = dec总金额;
                        dr行["银行科目"] = dvL1[0]["银行科目"];
                        dr行["部门核算"] = dvL1[0]["部门核算"];
                        dr行["供应商往来"] = dvL1[0]["供应商往来"];
                        dr行["客户往来"] = dvL1[0]["客户往来"];
                        dr行["个人往来"] = dvL1[0]["个人往来"];
                        dr行["项目核算"] = dvL1[0]["项目核算"];
                        dr行["账户匹配"] = dvL1[0]["账户匹配"];
                        dr行["限制余额"] = dvL1[0]["限制余额"];
                        dr行["余额下限"] = dvL1[0]["余额下限"];
                        dr行["逐笔对应"] = dvL1[0]["逐笔对应"];
                        dr行["金额限制"] = dvL1[0]["金额限制"];
                        dr行["科目类别"] = dvL1[0]["科目类别"];
                        dr行["余额方向"] = dvL1[0]["余额方向"];
                        ds凭证.CW凭证明细.Rows.Add(dr行);
                    }
                }

                dec总金额 = 0;
                dec比例合计 = 0;
                if (txt滞纳金.Text != string.Empty)
                {
                    // Same split again for the late fee, over the rows whose 类别 is 滞纳金.
                    DataView dvL1 = new DataView(ds凭证模板.Tables[0], "类别='滞纳金'", "类别", DataViewRowState.CurrentRows);
                    decimal dec已分比例 = 0;
                    dec总金额 = decimal.Parse(txt滞纳金.Text);
                    for (int j = 0; j < dvL1.Count; j++)
                    {
                        if (dvL1[j]["比例"] != DBNull.Value)
                        {
                            dec比例合计 = dec比例合计 + (decimal)dvL1[j]["比例"];
                        }
                    }
                    if (dec比例合计 > 0)
                    {
                        for (int j = 0; j < dvL1.Count; j++)
                        {
                            if (dvL1[j]["比例"] != DBNull.Value)
                            {
                                行次 = 行次 + 1;
                                DataRow dr行 = ds凭证.CW凭证明细.NewRow();
                                dr行["ID"] = 行次;
                                dr行["凭证ID"] = 0;
                                dr行["行次"] = 行次;
                                dr行["摘要"] = txt学院账号.Text + txt班级.Text + txt学生名称.Text + dvL1[j]["摘要"].ToString();
                                dr行["科目编码"] = dvL1[j]["科目编码"];
                                dr行["对方科目"] = dvL1[j]["对方科目"];
                                dr行["科目名称"] = dvL1[j]["科目名称"];
                                dr行["项目ID"] = dvL1[j]["项目ID"];
                                dr行["项目编码"] = dvL1[j]["项目编码"];
                                dr行["项目名称"] = dvL1[j]["项目名称"];
                                dr行["贷方"] = fn按比例分摊(dec总金额, dec比例合计, ref dec已分比例, (decimal)dvL1[j]["比例"]);
                                dr行["银行科目"] = dvL1[j]["银行科目"];
                                dr行["部门核算"] = dvL1[j]["部门核算"];
                                dr行["供应商往来"] = dvL1[j]["供应商往来"];
                                dr行["客户往来"] = dvL1[j]["客户往来"];
                                dr行["个人往来"] = dvL1[j]["个人往来"];
                                dr行["项目核算"] = dvL1[j]["项目核算"];
                                dr行["账户匹配"] = dvL1[j]["账户匹配"];
                                dr行["限制余额"] = dvL1[j]["限制余额"];
                                dr行["余额下限"] = dvL1[j]["余额下限"];
                                dr行["逐笔对应"] = dvL1[j]["逐笔对应"];
                                dr行["金额限制"] = dvL1[j]["金额限制"];
                                dr行["科目类别"] = dvL1[j]["科目类别"];
                                dr行["余额方向"] = dvL1[j]["余额方向"];
                                ds凭证.CW凭证明细.Rows.Add(dr行);
                            }
                        }
                    }
                    else
                    {
                        // Without ratios the whole late fee goes on the first 滞纳金 row, with the
                        // same reliance on the view being non-empty as the accommodation block.
                        行次 = 行次 + 1;
                        dec总金额 = decimal.Parse(txt滞纳金.Text);
                        DataRow dr行 = ds凭证.CW凭证明细.NewRow();
                        dr行["ID"] = 行次;
                        dr行["凭证ID"] = 0;
                        dr行["行次"] = 行次;
                        dr行["摘要"] = txt学院账号.Text + txt班级.Text + txt学生名称.Text + dvL1[0]["摘要"].ToString();
                        dr行["科目编码"] = dvL1[0]["科目编码"];
                        dr行["对方科目"] = dvL1[0]["对方科目"];
                        dr行["科目名称"] = dvL1[0]["科目名称"];
                        dr行["项目ID"] = dvL1[0]["项目ID"];
                        dr行["项目编码"] = dvL1[0]["项目编码"];
                        dr行["项目名称"] = dvL1[0]["项目名称"];
                        dr行["贷方"] = dec总金额;
                        dr行["银行科目"] = dvL1[0]["银行科目"];
                        dr行["部门核算"] = dvL1[0]["部门核算"];
                        dr行["供应商往来"] = dvL1[0]["供应商往来"];
                        dr行["客户往来"] = dvL1[0]["客户往来"];
                        dr行["个人往来"] = dvL1[0]["个人往来"];
                        dr行["项目核算"] = dvL1[0]["项目核算"];
                        dr行["账户匹配"] = dvL1[0]["账户匹配"];
                        dr行["限制余额"] = dvL1[0]["限制余额"];
                        dr行["余额下限"] = dvL1[0]["余额下限"];
                        dr行["逐笔对应"] = dvL1[0]["逐笔对应"];
                        dr行["金额限制"] = dvL1[0]["金额限制"];
                        dr行["科目类别"] = dvL1[0]["科目类别"];
                        dr行["余额方向"] = dvL1[0]["余额方向"];
                        ds凭证.CW凭证明细.Rows.Add(dr行);
                    }
                }
                // Constraint checking is switched off before the header row is added; the detail
                // rows carry 凭证ID 0, while the header gets -1.
                ds凭证.EnforceConstraints = false;
                DataCW凭证.CW凭证Row dr凭证 = ds凭证.CW凭证.NewCW凭证Row();
                dr凭证.凭证类别 = txt凭证类别.ValueText;
                dr凭证.凭证类别名称 = txt凭证类别.Text;
                dr凭证.日期 = txt日期.DateValue;
                dr凭证.凭证ID = -1;
                // The owning department comes from the logged-in user, not from the form.
                dr凭证.隶属部门 = Pub.WinForm.State.CurrentUser.隶属部门;
                dr凭证["年"] = txt日期.DateValue.Year;
                dr凭证["期"] = txt日期.DateValue.Month;
                ds凭证.CW凭证.Rows.Add(dr凭证);
                // The fill form opens in add mode with the assembled dataset, modally over this
                // form, and is disposed once it closes; what it does with the dataset is up to
                // that form.
                Frm填制凭证 frm = new Frm填制凭证(enm凭证窗体状态.添加);
                frm.fn外部填制凭证(ds凭证);
                frm.ShowInTaskbar = false;
                frm.ShowDialog(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure while building the voucher, such as an amount that decimal.Parse
                // rejects, is shown as a message and no voucher form opens.
                ExceptionPolicy.ShowMessage(this, "生成凭证", ex);
            }
        }
    }
}
