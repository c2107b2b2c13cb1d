/*
 * Edits, views, deletes and reviews 凭证 on a DataForm. The header is bound through dataSource to a
 * CW凭证 row, and bs凭证明细 shows that row's CW凭证明细 lines by filtering on 凭证ID. The constructor turns
 * the window state _状态 into a DataMode. InitializeDataForm wires the lines and, if no rows were
 * supplied, starts a new row or loads the rows waiting for review. fn显示凭证 loads lines on demand,
 * totals them and sets the toolbar. Before saving, fn效验 checks the header, the lines, the balance,
 * the category rules and the balance limits. Saving then replaces temporary ids and assigns
 * numbers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;
using ErpPub.Sys;
using CW.WinSys;
using BELROREN.Common;
using BELROREN.DataAccess;

namespace BELROREN.WinUI.PingZheng
{
    /// <summary>
    /// 填制凭证：录入、修改、删除、查看、审核凭证。
    /// 常用凭证窗体生成的凭证经 fn外部填制凭证 传入；查看时调用者先设 DataSource（DataCW凭证 的 CW凭证）和 DataMode，
    /// 凭证明细由本窗体查询。
    /// </summary>
    public class Frm填制凭证 : DataForm
    {
        #region 私有变量

        private IContainer components;
        /// <summary>
        /// Designer dataset that dataSource is bound to at first. fn外部填制凭证 can replace it with the
        /// caller's dataset.
        /// </summary>
        private DataCW凭证 dataCW凭证;
        /// <summary>
        /// Lists only the lines of the current row. fn显示凭证 resets its Filter to the current 凭证ID,
        /// and its ListChanged event refreshes the totals.
        /// </summary>
        private DataBindingSource bs凭证明细;
        private DataToolSctrip bar填制凭证;
        private ToolStripButton btn增行;
        private ToolStripButton btn删行;
        private ToolStripButton btn审核;
        private Label lab标题;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        private Label label10;
        private DataSelector txt凭证类别;
        private DateTextBox txt日期;
        private TextBoxX txt凭证编号;
        private NumericTextBoxX txt附件张数;
        private DataTableEditor grid凭证明细;
        private DataGridViewTextBoxColumn col摘要;
        private DataGridViewTextBoxColumn col科目编码;
        private DataGridViewTextBoxColumn col科目名称;
        private DataGridViewTextBoxColumn col项目名称;
        private DataGridViewTextBoxColumn col借方;
        private DataGridViewTextBoxColumn col贷方;
        private TextBoxX txt借方合计;
        private TextBoxX txt贷方合计;
        private TextBoxX txt制单人;
        private TextBoxX txt审核人;
        private TextBoxX txt记账人;
        private TextBoxX txt状态;

        /// <summary>
        /// 窗体状态：添加、修改、删除、查看、审批
        /// </summary>
        private readonly enm凭证窗体状态 _状态;
        /// <summary>
        /// The dataset behind dataSource, taken in InitializeDataForm and null until then. A
        /// dataset supplied by the caller must therefore be in place before that event.
        /// </summary>
        private DataCW凭证 _ds凭证;

        /// <summary>
        /// 凭证明细里来自会计科目的列
        /// </summary>
        private static readonly string[] _科目列 = { "银行科目", "部门核算", "供应商往来", "客户往来", "个人往来", "项目核算",
            "账户匹配", "限制余额", "余额下限", "逐笔对应", "金额限制", "余额方向" };

        #endregion
        #region Dispose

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataCW凭证 = new BELROREN.Common.DataCW凭证();
            this.bs凭证明细 = new Pub.WinForm.DataBindingSource();
            this.bar填制凭证 = new Pub.WinForm.DataToolSctrip();
            this.btn增行 = new System.Windows.Forms.ToolStripButton();
            this.btn删行 = new System.Windows.Forms.ToolStripButton();
            this.btn审核 = new System.Windows.Forms.ToolStripButton();
            this.lab标题 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.txt凭证类别 = new Pub.WinForm.DataSelector();
            this.txt日期 = new Pub.WinForm.DateTextBox();
            this.txt凭证编号 = new Pub.WinForm.TextBoxX();
            this.txt附件张数 = new Pub.WinForm.NumericTextBoxX();
            this.grid凭证明细 = new Pub.WinForm.DataTableEditor();
            this.col摘要 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col科目编码 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col科目名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col项目名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col借方 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col贷方 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txt借方合计 = new Pub.WinForm.TextBoxX();
            this.txt贷方合计 = new Pub.WinForm.TextBoxX();
            this.txt制单人 = new Pub.WinForm.TextBoxX();
            this.txt审核人 = new Pub.WinForm.TextBoxX();
            this.txt记账人 = new Pub.WinForm.TextBoxX();
            this.txt状态 = new Pub.WinForm.TextBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs凭证明细)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid凭证明细)).BeginInit();
            this.bar填制凭证.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataSource
            // 
            this.dataSource.DataSource = this.dataCW凭证;
            this.dataSource.DataMember = "CW凭证";
            // 
            // bar填制凭证
            // 
            this.bar填制凭证.CanRaise = false;
            this.bar填制凭证.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn增行,
            this.btn删行,
            this.btn审核});
            this.bar填制凭证.Location = new System.Drawing.Point(0, 0);
            this.bar填制凭证.Name = "bar填制凭证";
            this.bar填制凭证.Size = new System.Drawing.Size(760, 25);
            this.bar填制凭证.TabIndex = 0;
            // 
            // btn增行
            // 
            this.btn增行.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn增行.Name = "btn增行";
            this.btn增行.Text = "增行(&I)";
            this.btn增行.Click += new System.EventHandler(this.btn增行_Click);
            // 
            // btn删行
            // 
            this.btn删行.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn删行.Name = "btn删行";
            this.btn删行.Text = "删行(&R)";
            this.btn删行.Click += new System.EventHandler(this.btn删行_Click);
            // 
            // btn审核
            // 
            this.btn审核.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn审核.Name = "btn审核";
            this.btn审核.Text = "审核(&A)";
            this.btn审核.Click += new System.EventHandler(this.btn审核_Click);
            this.bar填制凭证.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;tool记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;btn增行;btn删行;btn审核;tool打印预览;tool打印;tool导出;tool添加;tool修改;tool删除;tool查看;tool取消;tool关闭";
            // 
            // lab标题
            // 
            this.lab标题.Font = new System.Drawing.Font("宋体", 16F, System.Drawing.FontStyle.Bold);
            this.lab标题.Location = new System.Drawing.Point(230, 30);
            this.lab标题.Name = "lab标题";
            this.lab标题.Size = new System.Drawing.Size(300, 30);
            this.lab标题.Text = "记 账 凭 证";
            this.lab标题.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1 ... label4: 表头
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 71);
            this.label1.Text = "凭证类别：";
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(228, 71);
            this.label2.Text = "日期：";
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(404, 71);
            this.label3.Text = "凭证编号：";
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(574, 71);
            this.label4.Text = "附件张数：";
            // 
            // txt凭证类别
            // 
            this.txt凭证类别.AllowEmpty = false;
            this.txt凭证类别.Location = new System.Drawing.Point(77, 67);
            this.txt凭证类别.Name = "txt凭证类别";
            this.txt凭证类别.Size = new System.Drawing.Size(130, 21);
            this.txt凭证类别.TabIndex = 1;
            this.txt凭证类别.DataBindings.Add(new System.Windows.Forms.Binding("ValueText", this.dataSource, "凭证类别", true));
            this.txt凭证类别.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "凭证类别名称", true));
            // 
            // txt日期
            // 
            this.txt日期.AllowEmpty = false;
            this.txt日期.Location = new System.Drawing.Point(269, 67);
            this.txt日期.Mask = "0000年00月00日";
            this.txt日期.Name = "txt日期";
            this.txt日期.Size = new System.Drawing.Size(110, 21);
            this.txt日期.TabIndex = 2;
            this.txt日期.DataBindings.Add(new System.Windows.Forms.Binding("DateValue", this.dataSource, "日期", true,
                System.Windows.Forms.DataSourceUpdateMode.OnValidation, Pub.DateTimeEx.NullDateTime));
            // 
            // txt凭证编号
            // 
            this.txt凭证编号.Location = new System.Drawing.Point(469, 67);
            this.txt凭证编号.Name = "txt凭证编号";
            this.txt凭证编号.ReadOnly = true;
            this.txt凭证编号.Size = new System.Drawing.Size(80, 21);
            this.txt凭证编号.TabStop = false;
            this.txt凭证编号.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "凭证编号", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            // 
            // txt附件张数
            // 
            this.txt附件张数.DecimalFraction = ((byte)(0));
            this.txt附件张数.Location = new System.Drawing.Point(639, 67);
            this.txt附件张数.MaxValue = new decimal(new int[] { 999, 0, 0, 0 });
            this.txt附件张数.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.txt附件张数.Name = "txt附件张数";
            this.txt附件张数.Size = new System.Drawing.Size(60, 21);
            this.txt附件张数.TabIndex = 3;
            this.txt附件张数.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "附件张数", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            // 
            // grid凭证明细
            // 
            this.grid凭证明细.AllowUserToAddRows = false;
            this.grid凭证明细.AllowUserToDeleteRows = false;
            this.grid凭证明细.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grid凭证明细.AutoGenerateColumns = false;
            this.grid凭证明细.BackgroundColor = System.Drawing.Color.White;
            this.grid凭证明细.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col摘要,
            this.col科目编码,
            this.col科目名称,
            this.col项目名称,
            this.col借方,
            this.col贷方});
            this.grid凭证明细.EnterToTab = true;
            this.grid凭证明细.Location = new System.Drawing.Point(12, 98);
            this.grid凭证明细.MultiSelect = false;
            this.grid凭证明细.Name = "grid凭证明细";
            this.grid凭证明细.RowTemplate.Height = 23;
            this.grid凭证明细.Size = new System.Drawing.Size(736, 300);
            this.grid凭证明细.TabIndex = 4;
            this.grid凭证明细.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid凭证明细_CellDoubleClick);
            this.grid凭证明细.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid凭证明细_CellEndEdit);
            this.grid凭证明细.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.grid凭证明细_DataError);
            this.grid凭证明细.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grid凭证明细_KeyDown);
            // 
            // 明细列
            // 
            this.col摘要.DataPropertyName = "摘要";
            this.col摘要.HeaderText = "摘要";
            this.col摘要.Name = "col摘要";
            this.col摘要.Width = 220;
            this.col科目编码.DataPropertyName = "科目编码";
            this.col科目编码.HeaderText = "科目编码";
            this.col科目编码.Name = "col科目编码";
            this.col科目编码.ReadOnly = true;
            this.col科目编码.Width = 70;
            this.col科目名称.DataPropertyName = "科目名称";
            this.col科目名称.HeaderText = "科目名称";
            this.col科目名称.Name = "col科目名称";
            this.col科目名称.ReadOnly = true;
            this.col科目名称.Width = 110;
            this.col项目名称.DataPropertyName = "项目名称";
            this.col项目名称.HeaderText = "项目";
            this.col项目名称.Name = "col项目名称";
            this.col项目名称.ReadOnly = true;
            this.col项目名称.Width = 110;
            this.col借方.DataPropertyName = "借方";
            this.col借方.HeaderText = "借方金额";
            this.col借方.Name = "col借方";
            this.col借方.Width = 95;
            this.col贷方.DataPropertyName = "贷方";
            this.col贷方.HeaderText = "贷方金额";
            this.col贷方.Name = "col贷方";
            this.col贷方.Width = 95;
            // 
            // 合计、制单人、审核人、记账人、状态
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(468, 409);
            this.label5.Text = "合计：";
            this.txt借方合计.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txt借方合计.Location = new System.Drawing.Point(510, 405);
            this.txt借方合计.Name = "txt借方合计";
            this.txt借方合计.ReadOnly = true;
            this.txt借方合计.Size = new System.Drawing.Size(115, 21);
            this.txt借方合计.TabStop = false;
            this.txt借方合计.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txt贷方合计.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txt贷方合计.Location = new System.Drawing.Point(633, 405);
            this.txt贷方合计.Name = "txt贷方合计";
            this.txt贷方合计.ReadOnly = true;
            this.txt贷方合计.Size = new System.Drawing.Size(115, 21);
            this.txt贷方合计.TabStop = false;
            this.txt贷方合计.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 442);
            this.label6.Text = "制单：";
            this.txt制单人.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txt制单人.Location = new System.Drawing.Point(53, 438);
            this.txt制单人.Name = "txt制单人";
            this.txt制单人.ReadOnly = true;
            this.txt制单人.Size = new System.Drawing.Size(100, 21);
            this.txt制单人.TabStop = false;
            this.txt制单人.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "制单人", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(196, 442);
            this.label7.Text = "审核：";
            this.txt审核人.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txt审核人.Location = new System.Drawing.Point(237, 438);
            this.txt审核人.Name = "txt审核人";
            this.txt审核人.ReadOnly = true;
            this.txt审核人.Size = new System.Drawing.Size(100, 21);
            this.txt审核人.TabStop = false;
            this.txt审核人.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "审核人", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(380, 442);
            this.label8.Text = "记账：";
            this.txt记账人.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txt记账人.Location = new System.Drawing.Point(421, 438);
            this.txt记账人.Name = "txt记账人";
            this.txt记账人.ReadOnly = true;
            this.txt记账人.Size = new System.Drawing.Size(100, 21);
            this.txt记账人.TabStop = false;
            this.txt记账人.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "记账人", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(564, 442);
            this.label9.Text = "状态：";
            this.txt状态.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txt状态.Location = new System.Drawing.Point(605, 438);
            this.txt状态.Name = "txt状态";
            this.txt状态.ReadOnly = true;
            this.txt状态.Size = new System.Drawing.Size(60, 21);
            this.txt状态.TabStop = false;
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(701, 71);
            this.label10.Text = "张";
            // 
            // Frm填制凭证
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 470);
            this.Controls.Add(this.grid凭证明细);
            this.Controls.Add(this.txt状态);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txt记账人);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txt审核人);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txt制单人);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txt贷方合计);
            this.Controls.Add(this.txt借方合计);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txt附件张数);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txt凭证编号);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txt日期);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txt凭证类别);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lab标题);
            this.Controls.Add(this.bar填制凭证);
            this.DataToolStrip = this.bar填制凭证;
            this.DetailEditor = this.grid凭证明细;
            this.MinimumSize = new System.Drawing.Size(776, 508);
            this.Name = "Frm填制凭证";
            this.Text = "填制凭证";
            this.InitializeDataForm += new System.EventHandler(this.Frm填制凭证_InitializeDataForm);
            this.Current += new System.EventHandler(this.Frm填制凭证_Current);
            this.AfterDataModeChanged += new System.EventHandler(this.Frm填制凭证_AfterDataModeChanged);
            this.AfterDataValidating += new Pub.WinForm.DataForm.DataFormValidatingEventHandler(this.Frm填制凭证_AfterDataValidating);
            this.DataSaving += new Pub.WinForm.DataForm.DataFormCancelEventHandler(this.Frm填制凭证_DataSaving);
            this.DataAddingNew += new System.EventHandler(this.Frm填制凭证_DataAddingNew);
            this.DataEditing += new System.EventHandler(this.Frm填制凭证_DataEditing);
            this.DataDeleting += new System.EventHandler(this.Frm填制凭证_DataDeleting);
            this.PrintPreviewing += new System.EventHandler(this.Frm填制凭证_PrintPreviewing);
            this.Printing += new System.EventHandler(this.Frm填制凭证_Printing);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm填制凭证_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs凭证明细)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid凭证明细)).EndInit();
            this.bar填制凭证.ResumeLayout(false);
            this.bar填制凭证.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="状态">添加、修改：可编辑；删除、查看、审批：只读（审批时可审核）</param>
        public Frm填制凭证(enm凭证窗体状态 状态)
        {
            InitializeComponent();
            _状态 = 状态;
            // 添加 and 修改 both start in Edit, and 删除 starts in Delete. 审批 and every other state,
            // such as 查看, start read-only in View with their own title. 添加 and 修改 differ later, in
            // the toolbar and in whether a new row is started.
            switch (状态)
            {
                case enm凭证窗体状态.添加:
                case enm凭证窗体状态.修改:
                    this.DataMode = DataMode.Edit;
                    break;
                case enm凭证窗体状态.删除:
                    this.DataMode = DataMode.Delete;
                    break;
                case enm凭证窗体状态.审批:
                    this.Text = "审核凭证";
                    this.DataMode = DataMode.View;
                    break;
                default:
                    this.Text = "查看凭证";
                    this.DataMode = DataMode.View;
                    break;
            }
        }

        #endregion
        #region 公共方法

        /// <summary>
        /// 填制外部生成的凭证：一行 CW凭证（凭证ID -1）和它的明细（凭证ID 0），在本窗体补充、保存。
        /// </summary>
        public void fn外部填制凭证(DataCW凭证 ds)
        {
            this.dataSource.DataSource = ds;
            this.dataSource.DataMember = ds.CW凭证.TableName;
            // At least one CW凭证 row is expected. An empty table throws here.
            int n凭证ID = ((DataCW凭证.CW凭证Row)ds.CW凭证.Rows[0]).凭证ID;
            // Lines arrive with 凭证ID 0 while the header carries -1. Without this loop, the 凭证ID
            // filter and the Select calls used for totals, checks and saving would find none of
            // them.
            foreach (DataRow row in ds.CW凭证明细.Rows)
            {
                row["凭证ID"] = n凭证ID;
            }
        }

        #endregion
        #region 私有方法

        /// <summary>
        /// 当前凭证的凭证ID（没有凭证时为 0）
        /// </summary>
        private int fn当前凭证ID()
        {
            // Returns 0 when no row is current. fn新凭证 gives new rows ids of -1 or lower, so 0
            // never matches a new row.
            return this.CurrentDataRow == null ? 0 : ConvertEx.ToInt32(this.CurrentDataRow["凭证ID"]);
        }

        /// <summary>
        /// 当前凭证是否已保存且在维护状态（可修改、删除、审核）
        /// </summary>
        private bool fn是否维护状态()
        {
            DataRow row = this.CurrentDataRow;
            // Added rows are rejected before 状态ID is read, because rows from fn新凭证 get 状态ID only
            // in DataSaving.
            return row != null && row.RowState != DataRowState.Added
                && ConvertEx.ToInt32(row["状态ID"]) == (int)enm凭证状态.维护;
        }

        /// <summary>
        /// 新凭证：默认凭证类别、工作日期，成为当前凭证
        /// </summary>
        private void fn新凭证()
        {
            DataCW凭证.CW凭证Row row = _ds凭证.CW凭证.NewCW凭证Row();
            // Temporary ids count down below every existing id. If rows -1 and -2 are present, the
            // new row gets -3. If the smallest id is a saved, positive one such as 5, Min(0, 5)
            // gives 0 and the new id is -1. DataSaving later replaces this id with a real one.
            row.凭证ID = Math.Min(0, ConvertEx.ToInt32(_ds凭证.CW凭证.Compute("Min(凭证ID)", ""))) - 1;
            row.凭证类别 = Para.填制凭证默认类别;
            using (daCW凭证类别 da = new daCW凭证类别())
            {
                row.凭证类别名称 = da.fn根据凭证类别获取凭证类别名称(row.凭证类别);
            }
            row.日期 = State.CurrentUser.工作日期.Date;
            // 年 and 期 follow the date's calendar year and month. fn效验 sets them again from the
            // date before saving.
            row.年 = row.日期.Year;
            row.期 = row.日期.Month;
            row.隶属部门 = State.CurrentUser.隶属部门;
            row["附件张数"] = 0;
            _ds凭证.CW凭证.Rows.Add(row);
            // The row was appended, so the last position selects it.
            this.dataSource.Position = this.dataSource.Count - 1;
        }

        /// <summary>
        /// 审批：查询维护状态（未审核）的凭证
        /// </summary>
        private void fn查询待审核凭证()
        {
            using (daCW凭证 da = new daCW凭证())
            {
                // Only one filter is switched on: the true flag paired with enm凭证状态.维护. The result
                // is every 凭证 in state 维护, loaded into _ds凭证.
                da.fn查询CW凭证(_ds凭证, false, 0, false, 0, false, 0, false, 0,
                    false, DateTime.MinValue, false, DateTime.MinValue, false, string.Empty, false, string.Empty,
                    false, 0, false, 0, false, 0, false, string.Empty, false, string.Empty,
                    false, DateTime.MinValue, false, DateTime.MinValue, false, string.Empty, false, DateTime.MinValue,
                    false, DateTime.MinValue, false, string.Empty, false, DateTime.MinValue, false, DateTime.MinValue,
                    false, string.Empty, false, DateTime.MinValue, false, DateTime.MinValue,
                    true, (int)enm凭证状态.维护, false, string.Empty, false, string.Empty,
                    false, string.Empty, false, 0, false, 0, false, 0);
            }
        }

        /// <summary>
        /// 显示当前凭证：明细（已保存的凭证第一次显示时查询）、合计、状态、工具栏
        /// </summary>
        private void fn显示凭证()
        {
            DataRow row = this.CurrentDataRow;
            int n凭证ID = fn当前凭证ID();
            // Lines of a saved row are fetched from the database only when _ds凭证 holds none for
            // its 凭证ID, so returning to a row keeps its unsaved line edits. Added rows are skipped
            // because nothing is stored for them.
            if (row != null && row.RowState != DataRowState.Added && _ds凭证.CW凭证明细.Select("凭证ID = " + n凭证ID).Length == 0)
            {
                using (daCW凭证 da = new daCW凭证())
                {
                    da.fn查询CW凭证明细(_ds凭证, true, n凭证ID);
                }
            }
            // Lines of other 凭证 stay in the table but are kept out of the grid and out of fn合计.
            this.bs凭证明细.Filter = "凭证ID = " + n凭证ID;
            // Shows the enum member name of 状态ID. The text is empty when there is no row, or when
            // the row has no status yet.
            this.txt状态.Text = row == null || row["状态ID"] == DBNull.Value ? "" : ((enm凭证状态)ConvertEx.ToInt32(row["状态ID"])).ToString();
            fn合计();
            fn设置工具栏();
        }

        /// <summary>
        /// 借方、贷方合计
        /// </summary>
        private void fn合计()
        {
            decimal d借方 = 0;
            decimal d贷方 = 0;
            // Goes through bs凭证明细, so only lines that pass the current 凭证ID filter are summed.
            foreach (DataRowView line in this.bs凭证明细)
            {
                d借方 += ConvertEx.ToDecimal(line["借方"]);
                d贷方 += ConvertEx.ToDecimal(line["贷方"]);
            }
            // For example, 1234.5 shows as 1,234.50. A negative total gets a leading minus sign.
            this.txt借方合计.Text = d借方.ToString("#,##0.00");
            this.txt贷方合计.Text = d贷方.ToString("#,##0.00");
        }

        /// <summary>
        /// 按窗体状态、数据模式和凭证状态显示工具栏按钮
        /// </summary>
        private void fn设置工具栏()
        {
            // b编辑 covers both Edit and AddNew. b维护 is true only outside editing, for a saved row
            // in state 维护.
            bool b编辑 = this.DataMode == DataMode.Edit || this.DataMode == DataMode.AddNew;
            bool b维护 = !b编辑 && fn是否维护状态();
            bool b已保存 = this.CurrentDataRow != null && this.CurrentDataRow.RowState != DataRowState.Added;
            this.bar填制凭证.ShowQueryButton = false;
            this.bar填制凭证.ShowFindButton = false;
            this.bar填制凭证.ShowAttachmentButton = false;
            this.bar填制凭证.ShowExportButton = false;
            this.bar填制凭证.ShowViewButton = false;
            this.bar填制凭证.ShowCancelEditButton = false;
            // Navigation is hidden while editing, so the user cannot move away from a row that is
            // being edited.
            this.bar填制凭证.ShowNavigatorButton = !b编辑;
            this.bar填制凭证.ShowSaveButton = b编辑;
            this.btn增行.Available = b编辑;
            this.btn删行.Available = b编辑;
            this.bar填制凭证.ShowAddNewButton = !b编辑 && _状态 == enm凭证窗体状态.添加;
            // Editing needs a saved row in 维护 and a 添加 or 修改 window. Deleting is allowed in any
            // window except 查看 and 审批, and reviewing only in 审批. For example, a 删除 window on a
            // saved row in 维护 shows the delete button but not the edit button.
            this.bar填制凭证.ShowEditButton = b维护 && (_状态 == enm凭证窗体状态.添加 || _状态 == enm凭证窗体状态.修改);
            this.bar填制凭证.ShowDeleteButton = b维护 && _状态 != enm凭证窗体状态.查看 && _状态 != enm凭证窗体状态.审批;
            this.btn审核.Available = b维护 && _状态 == enm凭证窗体状态.审批;
            // Printing and preview pass the current 凭证ID to 记账凭单Class, so they are offered only
            // for saved rows, which no longer carry a temporary negative id.
            this.bar填制凭证.ShowPrintPreviewButton = b已保存;
            this.bar填制凭证.ShowPrintButton = b已保存;
            this.bar填制凭证.ShowCloseButton = true;
        }

        /// <summary>
        /// 明细表格当前行（没有时为 null）
        /// </summary>
        private DataRowView fn当前明细()
        {
            // The as cast gives null for a grid row that is not bound to a DataRowView, and
            // callers treat that as no row.
            return this.grid凭证明细.CurrentRow == null ? null : this.grid凭证明细.CurrentRow.DataBoundItem as DataRowView;
        }

        /// <summary>
        /// 为明细行选择末级、未禁用的科目，带出科目的核算属性
        /// </summary>
        private void fn选择科目(DataRowView line)
        {
            using (Select科目 frm = new Select科目())
            {
                frm.只能选末级科目 = true;
                frm.只查询未禁用科目 = true;
                // On cancel, or when nothing is selected, the line stays unchanged.
                if (frm.ShowDialog(this) != DialogResult.OK || frm.SelectedRow == null)
                {
                    return;
                }
                // The account columns and all of _科目列 are replaced together, so the later checks
                // see the new account's rules and not the old account's.
                line["科目编码"] = frm.SelectedRow["科目编码"];
                line["科目名称"] = frm.SelectedRow["科目名称"];
                foreach (string col in _科目列)
                {
                    line[col] = frm.SelectedRow[col];
                }
                // Matches the 科目类别 that the template query builds from the first character of
                // 科目编码.
                line["科目类别"] = frm.SelectedRow["科目编码"].ToString().Substring(0, 1);
                // EndEdit commits the edit to the row so the grid and the totals see it.
                line.EndEdit();
            }
            // The grid keeps the keyboard once the picker has closed.
            this.grid凭证明细.Focus();
        }

        /// <summary>
        /// 为明细行选择项目
        /// </summary>
        private void fn选择项目(DataRowView line)
        {
            using (Select项目 frm = new Select项目())
            {
                if (frm.ShowDialog(this) != DialogResult.OK || frm.SelectedRow == null)
                {
                    return;
                }
                // 项目ID is the value that fn效验 tests for 项目核算 and that fn效验余额 groups balances by.
                // 项目名称 is the column the grid shows.
                line["项目ID"] = frm.SelectedRow["项目ID"];
                line["项目编码"] = frm.SelectedRow["项目编码"];
                line["项目名称"] = frm.SelectedRow["项目名称"];
                line.EndEdit();
            }
            // The grid keeps the keyboard once the picker has closed.
            this.grid凭证明细.Focus();
        }

        /// <summary>
        /// 效验当前凭证：表头、明细行、借贷平衡、凭证类别的限制
        /// </summary>
        /// <returns>错误信息，没有错误时为空</returns>
        private string fn效验()
        {
            // The checks run in a fixed order and stop at the first failure: header, lines,
            // balance, then the category rule and the balance limits, which need database queries.
            DataCW凭证.CW凭证Row row = (DataCW凭证.CW凭证Row)this.CurrentDataRow;
            if (row["凭证类别"] == DBNull.Value || row.凭证类别.Trim() == string.Empty)
            {
                return "凭证类别：\r\n    不能为空！";
            }
            if (row["日期"] == DBNull.Value || row.日期 == DateTimeEx.NullDateTime)
            {
                return "日期：\r\n    不能为空！";
            }
            // The period follows the voucher date, as the common-voucher forms set it.
            row.年 = row.日期.Year;
            row.期 = row.日期.Month;
            // 年 and 期 are combined as 年*100+期 so they compare as one number. With current year 10
            // and 期 3, the limit is 1003. 期 12 of year 9 gives 912 and is refused. 期 1 of year 11
            // gives 1101 and passes.
            if (row.年 * 100 + row.期 < Para.fn获取当前年() * 100 + Para.fn获取当前期())
            {
                return "日期：\r\n    " + row.年 + "年" + row.期 + "月已结账，不能填制凭证！";
            }

            // Lines come from the table sorted by 行次, so the row numbers in messages follow 行次
            // order. Select returns current rows only, so lines deleted by 删行 are skipped.
            DataRow[] lines = _ds凭证.CW凭证明细.Select("凭证ID = " + row.凭证ID, "行次");
            if (lines.Length == 0)
            {
                return "凭证明细：\r\n    至少要有一行！";
            }
            decimal d借方 = 0;
            decimal d贷方 = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                decimal d借 = ConvertEx.ToDecimal(lines[i]["借方"]);
                decimal d贷 = ConvertEx.ToDecimal(lines[i]["贷方"]);
                string str行 = "第 " + (i + 1) + " 行：\r\n    ";
                if (lines[i]["科目编码"].ToString() == string.Empty)
                {
                    return str行 + "科目不能为空！";
                }
                // The comparison is true when both amounts are zero or both are non-zero. 借方 100
                // with 贷方 0 passes. 0 with 0 fails, and so does 100 with 50.
                if ((d借 == 0) == (d贷 == 0))
                {
                    return str行 + "借方金额和贷方金额必须输入一个，且只能输入一个！";
                }
                // A null 项目核算 counts as not requiring a 项目.
                if (lines[i]["项目核算"] != DBNull.Value && Convert.ToBoolean(lines[i]["项目核算"]) && lines[i]["项目ID"] == DBNull.Value)
                {
                    return str行 + "科目“" + lines[i]["科目名称"] + "”要求项目核算，项目不能为空！";
                }
                d借方 += d借;
                d贷方 += d贷;
            }
            // The totals are compared only after every line has passed its own checks.
            if (d借方 != d贷方)
            {
                return "借贷不平衡：\r\n    借方合计 " + d借方.ToString("#,##0.00") + "，贷方合计 " + d贷方.ToString("#,##0.00") + "！";
            }
            string str错误 = fn效验凭证类别(row.凭证类别, lines);
            // The category rule runs before the balance queries, and the first non-empty message
            // is returned.
            return str错误 != string.Empty ? str错误 : fn效验余额(lines, row.凭证ID);
        }

        /// <summary>
        /// 余额检查（其他凭证加上本凭证）：限制余额的科目不低于余额下限；账户匹配的科目按项目、员工不为负；
        /// 逐笔对应的科目冲减时要有对应方向的记录；金额限制的科目上，项目的借方减贷方不超过项目限额
        /// </summary>
        private string fn效验余额(DataRow[] lines, int n凭证ID)
        {
            using (daCW凭证 da = new daCW凭证())
            {
                // Each line is checked for every flag it carries, and the first failing check ends
                // the method with its message.
                foreach (DataRow line in lines)
                {
                    string str科目 = line["科目编码"].ToString();
                    string str科目名称 = "科目“" + line["科目名称"] + "”：\r\n    ";
                    bool b项目 = line["项目ID"] != DBNull.Value;
                    bool b员工 = line["员工ID"] != DBNull.Value;
                    int n项目ID = b项目 ? Convert.ToInt32(line["项目ID"]) : 0;
                    int n员工ID = b员工 ? Convert.ToInt32(line["员工ID"]) : 0;
                    if (fn是否(line, "限制余额"))
                    {
                        // As the summary says, the stored balance covers the other 凭证, with n凭证ID
                        // passed for that. This 凭证's lines are then added on top, so an edited 凭证
                        // is not counted twice.
                        DataTable dt = da.fn查询单笔余额(true, str科目, true, n凭证ID, false, 0).Tables[0];
                        decimal d余额 = (dt.Rows.Count == 0 ? 0 : ConvertEx.ToDecimal(dt.Rows[0]["余额"]))
                            + fn本凭证发生(lines, line, l => l["科目编码"].ToString().StartsWith(str科目));
                        if (d余额 < ConvertEx.ToDecimal(line["余额下限"]))
                        {
                            return str科目名称 + "保存后余额 " + d余额.ToString("#,##0.00") + " 低于余额下限 " + ConvertEx.ToDecimal(line["余额下限"]).ToString("#,##0.00") + "！";
                        }
                    }
                    if (fn是否(line, "账户匹配"))
                    {
                        // These balances are kept per account, 项目 and 员工. The stored balance is
                        // narrowed by whichever ids the line has. Only this 凭证's lines with the
                        // same account, the same 项目ID and the same 员工ID are added, and a DBNull id
                        // matches another DBNull.
                        DataTable dt = da.fn查询一一对应余额(true, str科目, b项目, n项目ID, b员工, n员工ID, true, n凭证ID).Tables[0];
                        decimal d余额 = (dt.Rows.Count == 0 ? 0 : ConvertEx.ToDecimal(dt.Rows[0]["余额"]))
                            + fn本凭证发生(lines, line, l => l["科目编码"].ToString() == str科目 && l["项目ID"].Equals(line["项目ID"]) && l["员工ID"].Equals(line["员工ID"]));
                        // Zero passes, and any negative result fails.
                        if (d余额 < 0)
                        {
                            return str科目名称 + "项目“" + line["项目名称"] + "”保存后余额为 " + d余额.ToString("#,##0.00") + "，余额不足！";
                        }
                    }
                    // Only a line that reduces the balance in the account's own direction is
                    // checked. Computed over this line alone, fn本凭证发生 is negative for a 贷 amount
                    // on a 借 account and for a 借 amount on a 贷 account.
                    if (fn是否(line, "逐笔对应") && fn本凭证发生(new DataRow[] { line }, line, l => true) < 0)
                    {
                        // Any 余额方向 other than 贷, including an empty one, is treated as 借. This
                        // picks the column 借方笔数 or 贷方笔数.
                        string str方向 = line["余额方向"].ToString() == "贷" ? "贷" : "借";
                        DataTable dt = da.fnPCW是否存在借贷(true, str科目, b项目, n项目ID, b员工, n员工ID).Tables[0];
                        if (dt.Rows.Count == 0 || ConvertEx.ToInt32(dt.Rows[0][str方向 + "方笔数"]) == 0)
                        {
                            return str科目名称 + "项目“" + line["项目名称"] + "”没有可以对应冲减的" + str方向 + "方记录！";
                        }
                    }
                    if (fn是否(line, "金额限制") && b项目)
                    {
                        decimal d限额 = da.fn根据项目ID获取限额(n项目ID);
                        DataTable dt = da.fn查询单项目余额(true, n项目ID, true, n凭证ID).Tables[0];
                        decimal d余额 = (dt.Rows.Count == 0 ? 0 : ConvertEx.ToDecimal(dt.Rows[0]["余额"]));
                        foreach (DataRow l in lines)
                        {
                            // Every line of this 凭证 with the same 项目ID adds 借 minus 贷, whatever
                            // its account or 余额方向. For example, a stored 800 plus lines 借 300 and
                            // 贷 50 gives 1050, which is over a 限额 of 1000.
                            if (l["项目ID"].Equals(line["项目ID"])) d余额 += ConvertEx.ToDecimal(l["借方"]) - ConvertEx.ToDecimal(l["贷方"]);
                        }
                        // A 限额 of 0 or less means no limit.
                        if (d限额 > 0 && d余额 > d限额)
                        {
                            return "项目“" + line["项目名称"] + "”：\r\n    保存后金额 " + d余额.ToString("#,##0.00") + " 超过限额 " + d限额.ToString("#,##0.00") + "！";
                        }
                    }
                }
            }
            return string.Empty;
        }

        private static bool fn是否(DataRow line, string str列)
        {
            // DBNull counts as false. Otherwise the stored value is converted to bool.
            return line[str列] != DBNull.Value && Convert.ToBoolean(line[str列]);
        }

        /// <summary>
        /// 本凭证中符合条件的行，按 line 所在科目的余额方向计的发生额（借方科目为借减贷，贷方科目为贷减借）
        /// </summary>
        private static decimal fn本凭证发生(DataRow[] lines, DataRow line, Func<DataRow, bool> match)
        {
            decimal d = 0;
            foreach (DataRow l in lines)
            {
                if (match(l)) d += ConvertEx.ToDecimal(l["借方"]) - ConvertEx.ToDecimal(l["贷方"]);
            }
            // The direction comes from line and applies to every matched row. A row with 借方 0 and
            // 贷方 200 gives -200 when line's 余额方向 is 借, and 200 when it is 贷.
            return line["余额方向"].ToString() == "贷" ? -d : d;
        }

        /// <summary>
        /// 凭证类别的限制类别（借方必有、贷方必有、凭证必有、凭证必无）与限制科目
        /// </summary>
        private string fn效验凭证类别(string str凭证类别, DataRow[] lines)
        {
            DataCW凭证类别 ds = new DataCW凭证类别();
            using (daCW凭证类别 da = new daCW凭证类别())
            {
                da.fn查询CW凭证类别(ds, true, str凭证类别, false, null, false, null, false, 0);
            }
            if (ds.CW凭证类别.Rows.Count == 0)
            {
                return "凭证类别：\r\n    [" + str凭证类别 + "] 不存在！";
            }
            DataRow lb = ds.CW凭证类别.Rows[0];
            string str限制 = lb["限制类别名称"].ToString();
            string str科目 = lb["限制科目"].ToString();
            // A category with no 限制科目, or with any other 限制类别名称, imposes no rule.
            if (str科目 == string.Empty || (str限制 != "借方必有" && str限制 != "贷方必有" && str限制 != "凭证必有" && str限制 != "凭证必无"))
            {
                return string.Empty;
            }
            bool b有 = false;
            foreach (DataRow line in lines)
            {
                // A line matches when its 科目编码 starts with 限制科目. Under 借方必有 it also needs a 借方
                // amount, and under 贷方必有 a 贷方 amount. Under 凭证必有 and 凭证必无, the account alone
                // decides.
                if (line["科目编码"].ToString().StartsWith(str科目)
                    && (str限制 != "借方必有" || ConvertEx.ToDecimal(line["借方"]) != 0)
                    && (str限制 != "贷方必有" || ConvertEx.ToDecimal(line["贷方"]) != 0))
                {
                    b有 = true;
                }
            }
            // b有 must be true for the three 必有 rules and false for 凭证必无, so equality means
            // failure. 凭证必无 with a matching line gives true == true and fails. 借方必有 with no match
            // gives false == false and fails.
            if (b有 == (str限制 == "凭证必无"))
            {
                return "凭证类别：\r\n    " + lb["类别名称"] + "的限制为“" + str限制 + "”科目 " + str科目 + "！";
            }
            return string.Empty;
        }

        /// <summary>
        /// 当前时间（到秒：与数据库中保存的值相同，修改时可按原值比较）
        /// </summary>
        private static DateTime fn当前时间()
        {
            DateTime now = DateTime.Now;
            // Drops the ticks below one second, so a time 12.7 seconds into a minute becomes 12
            // seconds.
            return now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
        }

        #endregion
        #region 窗体事件

        /// <summary>
        /// 窗体初始化：凭证类别选择、明细绑定；菜单打开时，添加为新凭证，审批为待审核的凭证
        /// </summary>
        private void Frm填制凭证_InitializeDataForm(object sender, EventArgs e)
        {
            try
            {
                this.txt凭证类别.DataSelectForm = new Select凭证类别();
                // The dataset is read from dataSource as it stands now, so a dataset set by
                // fn外部填制凭证 or by the caller must already be in place.
                _ds凭证 = (DataCW凭证)this.dataSource.DataTable.DataSet;
                this.bs凭证明细.DataSource = _ds凭证;
                this.bs凭证明细.DataMember = _ds凭证.CW凭证明细.TableName;
                this.bs凭证明细.Sort = "行次";
                // Totals follow every change to the line list, including lines added by 增行 and
                // removed by 删行.
                this.bs凭证明细.ListChanged += (s, a) => fn合计();
                this.grid凭证明细.DataSource = this.bs凭证明细;
                // A dataset that already has rows is shown as it is. An empty one is filled only
                // for 审批 and 添加.
                if (_ds凭证.CW凭证.Rows.Count == 0)
                {
                    if (_状态 == enm凭证窗体状态.审批)
                    {
                        fn查询待审核凭证();
                        if (_ds凭证.CW凭证.Rows.Count == 0)
                        {
                            Msg.Information("没有需要审核的凭证！");
                            // Close is queued with BeginInvoke so it runs after this
                            // initialization has finished, not in the middle of it.
                            this.BeginInvoke(new MethodInvoker(this.Close));
                        }
                    }
                    else if (_状态 == enm凭证窗体状态.添加)
                    {
                        fn新凭证();
                    }
                }
                this.grid凭证明细.ReSetColumnsFormat(false);
                fn显示凭证();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", ex);
            }
        }

        private void Frm填制凭证_Current(object sender, EventArgs e)
        {
            try
            {
                fn显示凭证();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "显示凭证", ex);
            }
        }

        /// <summary>
        /// 数据模式改变：编辑时明细可改（科目、项目从选择窗体选），只读显示的框保持只读
        /// </summary>
        private void Frm填制凭证_AfterDataModeChanged(object sender, EventArgs e)
        {
            try
            {
                bool b编辑 = this.DataMode == DataMode.Edit || this.DataMode == DataMode.AddNew;
                // The columns and boxes that only pickers or saving fill are set read-only again
                // after the grid's own setting. In the grid, only 摘要, 借方 and 贷方 stay editable.
                this.grid凭证明细.ReadOnly = !b编辑;
                this.col科目编码.ReadOnly = true;
                this.col科目名称.ReadOnly = true;
                this.col项目名称.ReadOnly = true;
                this.txt凭证编号.ReadOnly = true;
                this.txt制单人.ReadOnly = true;
                this.txt审核人.ReadOnly = true;
                this.txt记账人.ReadOnly = true;
                this.grid凭证明细.ReSetColumnsFormat(false);
                fn设置工具栏();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "窗体模式改变", ex);
            }
        }

        private void Frm填制凭证_AfterDataValidating(object sender, DataFormDataValidatingEventArgs e)
        {
            try
            {
                string str错误 = fn效验();
                if (str错误 != string.Empty)
                {
                    Msg.Warning(str错误);
                    // A message and an exception both leave e.Succeed false, so a check that
                    // throws never counts as passed.
                    e.Succeed = false;
                }
            }
            catch (Exception ex)
            {
                e.Succeed = false;
                ExceptionPolicy.ShowMessage(this, "数据验证", ex);
            }
        }

        /// <summary>
        /// 保存：新凭证取凭证ID、临时编号、凭证编号和制单信息，明细重新编行次，凭证和明细在一个事务里保存
        /// </summary>
        private void Frm填制凭证_DataSaving(object sender, DataFormCancelEventArgs e)
        {
            DataCW凭证.CW凭证Row row = (DataCW凭证.CW凭证Row)this.CurrentDataRow;
            try
            {
                // Lines are gathered by the current 凭证ID before the header gets its real id,
                // because for a new row they still carry the temporary negative one.
                DataRow[] lines = _ds凭证.CW凭证明细.Select("凭证ID = " + row.凭证ID, "行次");
                using (daCW凭证 da = new daCW凭证())
                {
                    if (row.RowState == DataRowState.Added)
                    {
                        // New rows take their ids from database maxima. With MaxID 41, a new row's
                        // temporary -1 becomes 42, and 临时编号 becomes the period's highest plus 1.
                        row.凭证ID = da.fn查询CW凭证MaxID() + 1;
                        row["临时编号"] = da.fn获取最大临时编号(row.年, row.期) + 1;
                        row["制单人"] = State.CurrentUser.登录名;
                        row["制单时间"] = fn当前时间();
                        // New rows start in 维护, the only state fn是否维护状态 accepts for editing,
                        // deleting and reviewing.
                        row["状态ID"] = (int)enm凭证状态.维护;
                        row["状态编码"] = ((int)enm凭证状态.维护).ToString();
                        row["来源"] = enm凭证来源.填制凭证.ToString();
                    }
                    // A new voucher, or one moved to another category or period, takes the next number there.
                    if (row.RowState == DataRowState.Added
                        || !row["凭证类别", DataRowVersion.Original].Equals(row["凭证类别"])
                        || !row["年", DataRowVersion.Original].Equals(row["年"])
                        || !row["期", DataRowVersion.Original].Equals(row["期"]))
                    {
                        // The Added test comes first because an Added row has no Original version,
                        // and reading one would throw. For example, a 凭证 moved from 期 3 to 期 4 of
                        // the same 凭证类别, where 期 4's highest 凭证编号 is 17, gets 18.
                        row["凭证编号"] = da.fn获取最大凭证编号(row.年, row.期, row.凭证类别) + 1;
                    }
                    // Line ids continue from the table's maximum, and only Added lines get one.
                    // Every line is pointed at the header's 凭证ID and renumbered in 行次 order, which
                    // closes gaps left by deleted lines. With MaxID 100, two new lines get 101 and
                    // 102.
                    int nID = da.fn查询CW凭证明细MaxID();
                    for (int i = 0; i < lines.Length; i++)
                    {
                        if (lines[i].RowState == DataRowState.Added)
                        {
                            lines[i]["ID"] = ++nID;
                        }
                        lines[i]["凭证ID"] = row.凭证ID;
                        lines[i]["行次"] = i + 1;
                    }
                    da.fn更新CW凭证(_ds凭证, true);
                }
                // AcceptChanges runs only after the database write has succeeded. On failure the
                // pending changes stay, and the save can be tried again.
                _ds凭证.AcceptChanges();
                this.DataMode = DataMode.View;
                fn显示凭证();
                Msg.Information("保存成功！凭证编号：" + row.凭证类别 + "-" + row["凭证编号"]);
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                fn显示凭证();
                ExceptionPolicy.ShowMessage(this, "保存凭证", ex);
            }
        }

        /// <summary>
        /// 添加：新的一张凭证
        /// </summary>
        private void Frm填制凭证_DataAddingNew(object sender, EventArgs e)
        {
            try
            {
                // The row comes from fn新凭证, so it gets a negative temporary id, the default
                // category and the user's work date, the same as the first row of a 添加 window.
                fn新凭证();
                this.DataMode = DataMode.Edit;
                this.txt日期.Focus();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "添加凭证", ex);
            }
        }

        /// <summary>
        /// 修改：只有维护状态（未审核）的凭证能修改
        /// </summary>
        private void Frm填制凭证_DataEditing(object sender, EventArgs e)
        {
            try
            {
                // The state is checked here even though the edit button appears only in 维护. An
                // edit request for any other row is refused with a message.
                if (!fn是否维护状态())
                {
                    Msg.Warning("已审核或已记账的凭证不能修改！");
                    return;
                }
                this.DataMode = DataMode.Edit;
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "修改凭证", ex);
            }
        }

        /// <summary>
        /// 删除：只有维护状态（未审核）的凭证能删除；明细随凭证在数据库中删除
        /// </summary>
        private void Frm填制凭证_DataDeleting(object sender, EventArgs e)
        {
            try
            {
                if (!fn是否维护状态())
                {
                    Msg.Warning("已审核或已记账的凭证不能删除！");
                    return;
                }
                if (Msg.Question("确定要删除当前凭证吗？") != DialogResult.Yes)
                {
                    return;
                }
                // Rows.Remove drops the lines without marking them deleted. fn更新CW凭证 therefore
                // sends no line deletes and relies on the database removing the lines with the
                // header.
                foreach (DataRow line in _ds凭证.CW凭证明细.Select("凭证ID = " + fn当前凭证ID()))
                {
                    _ds凭证.CW凭证明细.Rows.Remove(line);
                }
                this.CurrentDataRow.Delete();
                using (daCW凭证 da = new daCW凭证())
                {
                    da.fn更新CW凭证(_ds凭证, true);
                }
                _ds凭证.AcceptChanges();
                // When no 凭证 remain, a 添加 window starts a new one and any other window closes.
                if (this.dataSource.Count == 0)
                {
                    if (_状态 != enm凭证窗体状态.添加)
                    {
                        this.Close();
                        return;
                    }
                    fn新凭证();
                    this.DataMode = DataMode.Edit;
                }
                fn显示凭证();
            }
            catch (Exception ex)
            {
                // RejectChanges rolls back every pending change in _ds凭证, not only this deletion.
                _ds凭证.RejectChanges();
                ExceptionPolicy.ShowMessage(this, "删除凭证", ex);
            }
        }

        private void Frm填制凭证_PrintPreviewing(object sender, EventArgs e)
        {
            try
            {
                // The instance is not kept. The second argument is false here and true in
                // Printing, and that is the only difference between the two handlers.
                new 记账凭单Class(fn当前凭证ID(), false, this);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "打印预览", ex);
            }
        }

        private void Frm填制凭证_Printing(object sender, EventArgs e)
        {
            try
            {
                new 记账凭单Class(fn当前凭证ID(), true, this);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "打印", ex);
            }
        }

        /// <summary>
        /// 关闭时，编辑中的凭证有明细还没保存，先确认
        /// </summary>
        private void Frm填制凭证_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The question is asked only while editing with pending changes, and only when the
            // current row has at least one line. A header with no lines closes without asking.
            // Before InitializeDataForm has set _ds凭证, nothing is checked.
            if (_ds凭证 != null && this.DataMode == DataMode.Edit && _ds凭证.HasChanges()
                && _ds凭证.CW凭证明细.Select("凭证ID = " + fn当前凭证ID()).Length > 0
                && Msg.Question("凭证还没有保存，确定要关闭吗？") != DialogResult.Yes)
            {
                e.Cancel = true;
            }
        }

        #endregion
        #region 按钮事件

        /// <summary>
        /// 增行：在最后加一行明细
        /// </summary>
        private void btn增行_Click(object sender, EventArgs e)
        {
            try
            {
                DataRow line = _ds凭证.CW凭证明细.NewRow();
                // The line takes the current row's 凭证ID, which may be the temporary negative one
                // that DataSaving later replaces.
                line["凭证ID"] = fn当前凭证ID();
                line["行次"] = ConvertEx.ToInt32(_ds凭证.CW凭证明细.Compute("Max(行次)", "凭证ID = " + fn当前凭证ID())) + 1;
                _ds凭证.CW凭证明细.Rows.Add(line);
                // The last grid row is the new line because the grid is sorted by 行次 and the new
                // line has the highest 行次.
                this.grid凭证明细.CurrentCell = this.grid凭证明细.Rows[this.grid凭证明细.Rows.Count - 1].Cells[this.col摘要.Index];
                this.grid凭证明细.Focus();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "增行", ex);
            }
        }

        /// <summary>
        /// 删行：删除当前明细行
        /// </summary>
        private void btn删行_Click(object sender, EventArgs e)
        {
            try
            {
                DataRowView line = fn当前明细();
                if (line != null)
                {
                    // Delete removes a new line outright and marks a saved one for deletion.
                    // Either way, the line leaves the view and the totals.
                    line.Delete();
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "删行", ex);
            }
        }

        /// <summary>
        /// 审核当前凭证，然后到下一张
        /// </summary>
        private void btn审核_Click(object sender, EventArgs e)
        {
            try
            {
                if (!fn是否维护状态())
                {
                    Msg.Warning("凭证已审核！");
                    return;
                }
                if (Msg.Question("确认要审核当前凭证吗？") != DialogResult.Yes)
                {
                    return;
                }
                // The review fields are written with fn更新CW凭证. AcceptChanges follows only once
                // that write has succeeded.
                DataRow row = this.CurrentDataRow;
                row["审核人"] = State.CurrentUser.登录名;
                row["审核时间"] = fn当前时间();
                row["状态ID"] = (int)enm凭证状态.审核;
                row["状态编码"] = ((int)enm凭证状态.审核).ToString();
                using (daCW凭证 da = new daCW凭证())
                {
                    da.fn更新CW凭证(_ds凭证, true);
                }
                _ds凭证.AcceptChanges();
                fn显示凭证();
                // Moves to the next loaded 凭证, so reviewing goes through the rows one after
                // another.
                this.dataSource.MoveNext();
            }
            catch (Exception ex)
            {
                // A failed write undoes the review fields and leaves the row in 维护.
                _ds凭证.RejectChanges();
                ExceptionPolicy.ShowMessage(this, "审核凭证", ex);
            }
        }

        #endregion
        #region 网格事件

        /// <summary>
        /// 双击科目或项目列：选择科目、项目
        /// </summary>
        private void grid凭证明细_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // RowIndex is -1 for the header row, which is ignored.
                if (this.grid凭证明细.ReadOnly || e.RowIndex < 0)
                {
                    return;
                }
                DataRowView line = this.grid凭证明细.Rows[e.RowIndex].DataBoundItem as DataRowView;
                if (line == null)
                {
                    return;
                }
                if (e.ColumnIndex == this.col科目编码.Index || e.ColumnIndex == this.col科目名称.Index)
                {
                    fn选择科目(line);
                }
                if (e.ColumnIndex == this.col项目名称.Index)
                {
                    fn选择项目(line);
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "选择", ex);
            }
        }

        /// <summary>
        /// F2：选择科目、项目；项目列上 Delete 清除项目
        /// </summary>
        private void grid凭证明细_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataRowView line = fn当前明细();
                if (this.grid凭证明细.ReadOnly || line == null || this.grid凭证明细.CurrentCell == null)
                {
                    return;
                }
                int col = this.grid凭证明细.CurrentCell.ColumnIndex;
                // F2 on the account columns or the 项目 column opens the matching picker. e.Handled
                // keeps the grid from also processing the key.
                if (e.KeyCode == Keys.F2 && (col == this.col科目编码.Index || col == this.col科目名称.Index))
                {
                    fn选择科目(line);
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.F2 && col == this.col项目名称.Index)
                {
                    fn选择项目(line);
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Delete && col == this.col项目名称.Index)
                {
                    // All three 项目 columns are cleared together, so 项目ID never disagrees with the
                    // name shown. On other columns, Delete is left to the grid.
                    line["项目ID"] = DBNull.Value;
                    line["项目编码"] = DBNull.Value;
                    line["项目名称"] = DBNull.Value;
                    line.EndEdit();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "选择", ex);
            }
        }

        /// <summary>
        /// 一行只记一方：输入借方金额后贷方清零，反之亦然
        /// </summary>
        private void grid凭证明细_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataRowView line = this.grid凭证明细.Rows[e.RowIndex].DataBoundItem as DataRowView;
                if (line == null)
                {
                    return;
                }
                // Only a non-zero amount clears the other side, so typing 0 in 借方 leaves 贷方
                // untouched. For example, with 贷方 50, entering 借方 80 sets 贷方 to 0.
                if (e.ColumnIndex == this.col借方.Index && ConvertEx.ToDecimal(line["借方"]) != 0)
                {
                    line["贷方"] = 0m;
                }
                if (e.ColumnIndex == this.col贷方.Index && ConvertEx.ToDecimal(line["贷方"]) != 0)
                {
                    line["借方"] = 0m;
                }
                // EndEdit commits the edit before the totals are recomputed, so fn合计 reads the new
                // values.
                line.EndEdit();
                fn合计();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage(this, "编辑明细", ex);
            }
        }

        private void grid凭证明细_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Every conversion error in the grid is reported as a bad amount, whichever column
            // raised it. Setting ThrowException to false keeps the grid from raising the
            // exception.
            Msg.Warning(this.grid凭证明细.Columns[e.ColumnIndex].HeaderText + "：\r\n    请输入正确的金额！");
            e.ThrowException = false;
        }

        #endregion
    }
}
