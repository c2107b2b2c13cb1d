/*
 * Edits voucher category records held in a typed dataset that the base DataForm binds through
 * dataSource, with each text box and the selector bound to one column of the CW凭证类别 table. The
 * designer code wires handlers to the base form's lifecycle events. Initialization registers
 * validation rules and captures the dataset, Current seeds new rows, mode changes rebuild the
 * toolbar, and validation rejects blank fields. Save and delete both send the captured dataset
 * through daCW凭证类别.fn更新CW凭证类别, so they rely on initialization having run first. Edits to the code,
 * name and input code boxes keep the hidden query code field in step unless the base form's
 * EventLock is set.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Pub;
using Pub.WinForm;
using BELROREN.Common;
using ErpPub.Common;
using ErpPub.Sys;
using ErpPub.WinSys;
using CW.WinSys;
using BELROREN.DataAccess;
using BELROREN.WinUI.sh;

namespace BELROREN.WinUI
{
    /// <summary>
    /// 凭证类别管理窗体
    /// </summary>
    public class Frm凭证类别 : Pub.WinForm.DataForm
    {
        #region WinForm部件
        private System.ComponentModel.IContainer components;
        private Pub.WinForm.DataToolSctrip dts凭证类别管理;
        private Pub.WinForm.TextBoxX txt凭证类别编码;
        private Pub.WinForm.DataSelector dst凭证限制类别;
        private Pub.WinForm.TextBoxX txt凭证查询码;
        private System.Windows.Forms.TextBox txt凭证限制科目;
        private Pub.WinForm.TextBoxX txt凭证类别名称;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private Pub.WinForm.TextBoxX textBoxX2;
        private Pub.WinForm.DataSelector dataSelector2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private Pub.WinForm.TextBoxX textBoxX7;
        private Pub.WinForm.DataSelector dataSelector3;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private Pub.WinForm.TextBoxX textBoxX8;
        private Pub.WinForm.TextBoxX textBoxX9;
        private Pub.WinForm.TextBoxX textBoxX10;
        private Pub.WinForm.TextBoxX textBoxX11;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private Pub.WinForm.TextBoxX textBoxX1;
        private Pub.WinForm.DataSelector dataSelector1;
        private Pub.WinForm.TextBoxX txt凭证类别输入码;
        private Pub.WinForm.TextBoxX textBoxX3;
        private Pub.WinForm.TextBoxX textBoxX4;
        private Pub.WinForm.TextBoxX textBoxX5;
        private Pub.WinForm.TextBoxX textBoxX6;
        private Pub.WinForm.CheckBoxX chk禁用;
        /// <summary>
        /// Designer-created dataset set as dataSource.DataSource; initialization gives its CW凭证类别
        /// table a default for the 隶属部门 column.
        /// </summary>
        private BELROREN.Common.DataCW凭证类别 dataCW凭证类别;
        private BELROREN.Common.DataCW凭证类别 _dataCW凭证类别;
        #endregion

        #region 构造方法
        public Frm凭证类别()
        {
            this.InitializeComponent();
        } 
        #endregion

        #region 辅助功能(自已写的非界面方法)
        /// <summary>
        /// 生成拼音码
        /// </summary>
        private void fn生成拼音码()
        {
            // Only regenerates in add or edit mode, so bound text that changes while merely
            // browsing records never overwrites a stored input code.
            if (this.DataMode == Pub.DataMode.添加 || this.DataMode == Pub.DataMode.修改)
            {
                // A name containing an apostrophe leaves the current input code as it is instead
                // of regenerating it.
                if (this.txt凭证类别名称.Text.Trim().IndexOf("'") > -1)
                {
                    return;
                }
                // Setting the input code box raises its TextChanged handler, which also rebuilds
                // the query code when the text actually changes.
                this.txt凭证类别输入码.Text = Pub.StringEx.GetHzPym(this.txt凭证类别名称.Text.Trim());
            }
        }

        /// <summary>
        /// 生成查询码
        /// </summary>
        private void fn生成查询码()
        {
            if (this.DataMode == Pub.DataMode.添加 || this.DataMode == Pub.DataMode.修改)
            {
                // Joins the trimmed code, name and input code with commas. For example, "01", "收款"
                // and "SK" give "01,收款,SK", and an empty code gives ",收款,SK".
                this.txt凭证查询码.Text = this.txt凭证类别编码.Text.Trim() + ","
                                                   + this.txt凭证类别名称.Text.Trim() + ","
                                                   + this.txt凭证类别输入码.Text.Trim();
            }
        } 
        #endregion

        #region Windows窗体设计器生成的代码
        /// <summary>
        /// Windows窗体设计器生成的代码
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (this.components != null) )
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Lays out the form, binds controls to columns of dataSource, and attaches the DataForm
        /// event handlers. Of the created controls, only groupBox1's children and the toolbar are
        /// placed on the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.dts凭证类别管理 = new Pub.WinForm.DataToolSctrip();
            this.textBoxX1 = new Pub.WinForm.TextBoxX();
            this.dataSelector1 = new Pub.WinForm.DataSelector();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxX2 = new Pub.WinForm.TextBoxX();
            this.dataSelector2 = new Pub.WinForm.DataSelector();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxX3 = new Pub.WinForm.TextBoxX();
            this.textBoxX4 = new Pub.WinForm.TextBoxX();
            this.textBoxX5 = new Pub.WinForm.TextBoxX();
            this.textBoxX6 = new Pub.WinForm.TextBoxX();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxX7 = new Pub.WinForm.TextBoxX();
            this.dataSelector3 = new Pub.WinForm.DataSelector();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxX8 = new Pub.WinForm.TextBoxX();
            this.textBoxX9 = new Pub.WinForm.TextBoxX();
            this.textBoxX10 = new Pub.WinForm.TextBoxX();
            this.textBoxX11 = new Pub.WinForm.TextBoxX();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.txt凭证类别编码 = new Pub.WinForm.TextBoxX();
            this.dst凭证限制类别 = new Pub.WinForm.DataSelector();
            this.txt凭证查询码 = new Pub.WinForm.TextBoxX();
            this.txt凭证限制科目 = new System.Windows.Forms.TextBox();
            this.txt凭证类别名称 = new Pub.WinForm.TextBoxX();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chk禁用 = new Pub.WinForm.CheckBoxX();
            this.txt凭证类别输入码 = new Pub.WinForm.TextBoxX();
            this.dataCW凭证类别 = new BELROREN.Common.DataCW凭证类别();
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataCW凭证类别)).BeginInit();
            this.SuspendLayout();
            // 
            // dataSource
            // 
            this.dataSource.DataMember = "CW凭证类别";
            this.dataSource.DataSource = this.dataCW凭证类别;
            // 
            // dts凭证类别管理
            // 
            this.dts凭证类别管理.CanRaise = false;
            this.dts凭证类别管理.ItemOrder = "tool查询;tool查找;tool记录浏览分割1;tool首记录;tool前记录;tool当前记录行;tool总记录数;tool记录浏览分割2;tool下记录;tool末记录;tool记录浏览分割3;tool附件;tool保存;tool打印预览;tool打印;tool导出;tool添加;tool修改;tool删除;tool查看;tool取消;tool关闭";
            this.dts凭证类别管理.Location = new System.Drawing.Point(0, 0);
            this.dts凭证类别管理.Name = "dts凭证类别管理";
            this.dts凭证类别管理.ShowAddNewButton = false;
            this.dts凭证类别管理.ShowAttachmentButton = false;
            this.dts凭证类别管理.ShowCancelEditButton = false;
            this.dts凭证类别管理.ShowCloseButton = false;
            this.dts凭证类别管理.ShowDeleteButton = false;
            this.dts凭证类别管理.ShowEditButton = false;
            this.dts凭证类别管理.ShowExportButton = false;
            this.dts凭证类别管理.ShowFindButton = false;
            this.dts凭证类别管理.ShowItemToolTips = false;
            this.dts凭证类别管理.ShowNavigatorButton = false;
            this.dts凭证类别管理.ShowPrintButton = false;
            this.dts凭证类别管理.ShowPrintPreviewButton = false;
            this.dts凭证类别管理.ShowQueryButton = false;
            this.dts凭证类别管理.ShowSaveButton = false;
            this.dts凭证类别管理.ShowViewButton = false;
            this.dts凭证类别管理.Size = new System.Drawing.Size(540, 25);
            this.dts凭证类别管理.TabIndex = 0;
            this.dts凭证类别管理.Text = "dataToolSctrip1";
            // 
            // textBoxX1
            // 
            this.textBoxX1.AllowEmpty = true;
            this.textBoxX1.AllowSpecialCharacter = true;
            this.textBoxX1.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX1.Location = new System.Drawing.Point(0, 0);
            this.textBoxX1.Name = "textBoxX1";
            this.textBoxX1.RuleSource = null;
            this.textBoxX1.Size = new System.Drawing.Size(140, 21);
            this.textBoxX1.TabIndex = 18;
            // 
            // dataSelector1
            // 
            this.dataSelector1.AllowEmpty = true;
            this.dataSelector1.DataRow = null;
            this.dataSelector1.DataSelectForm = null;
            this.dataSelector1.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.dataSelector1.Location = new System.Drawing.Point(103, 115);
            this.dataSelector1.Name = "dataSelector1";
            this.dataSelector1.Size = new System.Drawing.Size(144, 21);
            this.dataSelector1.TabIndex = 17;
            this.dataSelector1.ValueText = "";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(253, 118);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 16;
            this.label5.Text = "限制科目：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 118);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 15;
            this.label3.Text = "限 制 类 别 ：";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(251, 17);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 12);
            this.label14.TabIndex = 14;
            this.label14.Text = "输 入 码：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 13;
            this.label4.Text = "查   询   码：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "凭证类别名称：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "凭证类别编码：";
            // 
            // textBoxX2
            // 
            this.textBoxX2.AllowEmpty = true;
            this.textBoxX2.AllowSpecialCharacter = true;
            this.textBoxX2.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX2.Location = new System.Drawing.Point(318, 115);
            this.textBoxX2.Name = "textBoxX2";
            this.textBoxX2.RuleSource = null;
            this.textBoxX2.Size = new System.Drawing.Size(140, 21);
            this.textBoxX2.TabIndex = 18;
            // 
            // dataSelector2
            // 
            this.dataSelector2.AllowEmpty = true;
            this.dataSelector2.DataRow = null;
            this.dataSelector2.DataSelectForm = null;
            this.dataSelector2.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.dataSelector2.Location = new System.Drawing.Point(103, 115);
            this.dataSelector2.Name = "dataSelector2";
            this.dataSelector2.Size = new System.Drawing.Size(144, 21);
            this.dataSelector2.TabIndex = 17;
            this.dataSelector2.ValueText = "";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(253, 118);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 16;
            this.label6.Text = "限制科目：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 118);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 12);
            this.label7.TabIndex = 15;
            this.label7.Text = "限 制 类 别 ：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(251, 17);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 14;
            this.label8.Text = "输 入 码：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 83);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(89, 12);
            this.label9.TabIndex = 13;
            this.label9.Text = "查   询   码：";
            // 
            // textBoxX3
            // 
            this.textBoxX3.AllowEmpty = true;
            this.textBoxX3.AllowSpecialCharacter = true;
            this.textBoxX3.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "收费类别编码", true));
            this.textBoxX3.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX3.Location = new System.Drawing.Point(103, 17);
            this.textBoxX3.Name = "textBoxX3";
            this.textBoxX3.RuleSource = null;
            this.textBoxX3.Size = new System.Drawing.Size(142, 21);
            this.textBoxX3.TabIndex = 8;
            // 
            // textBoxX4
            // 
            this.textBoxX4.AllowEmpty = true;
            this.textBoxX4.AllowSpecialCharacter = true;
            this.textBoxX4.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "查询码", true));
            this.textBoxX4.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX4.Location = new System.Drawing.Point(103, 83);
            this.textBoxX4.Name = "textBoxX4";
            this.textBoxX4.RuleSource = null;
            this.textBoxX4.Size = new System.Drawing.Size(357, 21);
            this.textBoxX4.TabIndex = 11;
            this.textBoxX4.Visible = false;
            // 
            // textBoxX5
            // 
            this.textBoxX5.AllowEmpty = true;
            this.textBoxX5.AllowSpecialCharacter = true;
            this.textBoxX5.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "收费类别名称", true));
            this.textBoxX5.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX5.Location = new System.Drawing.Point(103, 50);
            this.textBoxX5.Name = "textBoxX5";
            this.textBoxX5.RuleSource = null;
            this.textBoxX5.Size = new System.Drawing.Size(142, 21);
            this.textBoxX5.TabIndex = 10;
            // 
            // textBoxX6
            // 
            this.textBoxX6.AllowEmpty = true;
            this.textBoxX6.AllowSpecialCharacter = true;
            this.textBoxX6.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "输入码", true));
            this.textBoxX6.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX6.Location = new System.Drawing.Point(318, 17);
            this.textBoxX6.Name = "textBoxX6";
            this.textBoxX6.RuleSource = null;
            this.textBoxX6.Size = new System.Drawing.Size(142, 21);
            this.textBoxX6.TabIndex = 9;
            this.textBoxX6.TabStop = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 50);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(89, 12);
            this.label10.TabIndex = 1;
            this.label10.Text = "凭证类别名称：";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 17);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(89, 12);
            this.label11.TabIndex = 0;
            this.label11.Text = "凭证类别编码：";
            // 
            // textBoxX7
            // 
            this.textBoxX7.AllowEmpty = true;
            this.textBoxX7.AllowSpecialCharacter = true;
            this.textBoxX7.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX7.Location = new System.Drawing.Point(318, 115);
            this.textBoxX7.Name = "textBoxX7";
            this.textBoxX7.RuleSource = null;
            this.textBoxX7.Size = new System.Drawing.Size(140, 21);
            this.textBoxX7.TabIndex = 18;
            // 
            // dataSelector3
            // 
            this.dataSelector3.AllowEmpty = true;
            this.dataSelector3.DataRow = null;
            this.dataSelector3.DataSelectForm = null;
            this.dataSelector3.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.dataSelector3.Location = new System.Drawing.Point(103, 115);
            this.dataSelector3.Name = "dataSelector3";
            this.dataSelector3.Size = new System.Drawing.Size(144, 21);
            this.dataSelector3.TabIndex = 17;
            this.dataSelector3.ValueText = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(253, 118);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 16;
            this.label12.Text = "限制科目：";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 118);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(89, 12);
            this.label13.TabIndex = 15;
            this.label13.Text = "限 制 类 别 ：";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(251, 17);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(65, 12);
            this.label15.TabIndex = 14;
            this.label15.Text = "输 入 码：";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 83);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(89, 12);
            this.label16.TabIndex = 13;
            this.label16.Text = "查   询   码：";
            // 
            // textBoxX8
            // 
            this.textBoxX8.AllowEmpty = true;
            this.textBoxX8.AllowSpecialCharacter = true;
            this.textBoxX8.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "收费类别编码", true));
            this.textBoxX8.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX8.Location = new System.Drawing.Point(103, 17);
            this.textBoxX8.Name = "textBoxX8";
            this.textBoxX8.RuleSource = null;
            this.textBoxX8.Size = new System.Drawing.Size(142, 21);
            this.textBoxX8.TabIndex = 8;
            // 
            // textBoxX9
            // 
            this.textBoxX9.AllowEmpty = true;
            this.textBoxX9.AllowSpecialCharacter = true;
            this.textBoxX9.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "查询码", true));
            this.textBoxX9.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX9.Location = new System.Drawing.Point(103, 83);
            this.textBoxX9.Name = "textBoxX9";
            this.textBoxX9.RuleSource = null;
            this.textBoxX9.Size = new System.Drawing.Size(357, 21);
            this.textBoxX9.TabIndex = 11;
            this.textBoxX9.Visible = false;
            // 
            // textBoxX10
            // 
            this.textBoxX10.AllowEmpty = true;
            this.textBoxX10.AllowSpecialCharacter = true;
            this.textBoxX10.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "收费类别名称", true));
            this.textBoxX10.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX10.Location = new System.Drawing.Point(103, 50);
            this.textBoxX10.Name = "textBoxX10";
            this.textBoxX10.RuleSource = null;
            this.textBoxX10.Size = new System.Drawing.Size(142, 21);
            this.textBoxX10.TabIndex = 10;
            // 
            // textBoxX11
            // 
            this.textBoxX11.AllowEmpty = true;
            this.textBoxX11.AllowSpecialCharacter = true;
            this.textBoxX11.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "输入码", true));
            this.textBoxX11.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBoxX11.Location = new System.Drawing.Point(318, 17);
            this.textBoxX11.Name = "textBoxX11";
            this.textBoxX11.RuleSource = null;
            this.textBoxX11.Size = new System.Drawing.Size(142, 21);
            this.textBoxX11.TabIndex = 9;
            this.textBoxX11.TabStop = false;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(8, 50);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(89, 12);
            this.label17.TabIndex = 1;
            this.label17.Text = "凭证类别名称：";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(8, 17);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(89, 12);
            this.label18.TabIndex = 0;
            this.label18.Text = "凭证类别编码：";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(12, 21);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(65, 12);
            this.label19.TabIndex = 0;
            this.label19.Text = "类别编码：";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(291, 21);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(65, 12);
            this.label20.TabIndex = 1;
            this.label20.Text = "类别名称：";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(12, 81);
            this.label21.Name = "label21";
            this.label21.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label21.Size = new System.Drawing.Size(65, 12);
            this.label21.TabIndex = 2;
            this.label21.Text = "输 入 码：";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(12, 51);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(65, 12);
            this.label22.TabIndex = 3;
            this.label22.Text = "限制类别：";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(291, 51);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(65, 12);
            this.label23.TabIndex = 4;
            this.label23.Text = "限制科目：";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(291, 118);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(65, 12);
            this.label24.TabIndex = 5;
            this.label24.Text = "查 询 码：";
            this.label24.Visible = false;
            // 
            // txt凭证类别编码
            // 
            this.txt凭证类别编码.AllowEmpty = true;
            this.txt凭证类别编码.AllowSpecialCharacter = true;
            this.txt凭证类别编码.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "类别编码", true));
            this.txt凭证类别编码.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt凭证类别编码.Location = new System.Drawing.Point(77, 17);
            this.txt凭证类别编码.Name = "txt凭证类别编码";
            this.txt凭证类别编码.RuleSource = null;
            this.txt凭证类别编码.Size = new System.Drawing.Size(168, 21);
            this.txt凭证类别编码.TabIndex = 0;
            this.txt凭证类别编码.TextChanged += new System.EventHandler(this.txt凭证类别编码_TextChanged);
            // 
            // dst凭证限制类别
            // 
            this.dst凭证限制类别.AllowEmpty = true;
            this.dst凭证限制类别.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "限制类别名称", true));
            this.dst凭证限制类别.DataBindings.Add(new System.Windows.Forms.Binding("ValueText", this.dataSource, "限制类别ID", true));
            this.dst凭证限制类别.DataRow = null;
            this.dst凭证限制类别.DataSelectForm = null;
            this.dst凭证限制类别.ImeMode = System.Windows.Forms.ImeMode.On;
            this.dst凭证限制类别.Location = new System.Drawing.Point(77, 47);
            this.dst凭证限制类别.Name = "dst凭证限制类别";
            this.dst凭证限制类别.Size = new System.Drawing.Size(168, 21);
            this.dst凭证限制类别.TabIndex = 2;
            this.dst凭证限制类别.ValueText = "";
            // 
            // txt凭证查询码
            // 
            this.txt凭证查询码.AllowEmpty = true;
            this.txt凭证查询码.AllowSpecialCharacter = true;
            this.txt凭证查询码.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "查询码", true));
            this.txt凭证查询码.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txt凭证查询码.Location = new System.Drawing.Point(356, 114);
            this.txt凭证查询码.Name = "txt凭证查询码";
            this.txt凭证查询码.RuleSource = null;
            this.txt凭证查询码.Size = new System.Drawing.Size(168, 21);
            this.txt凭证查询码.TabIndex = 5;
            this.txt凭证查询码.TabStop = false;
            this.txt凭证查询码.Visible = false;
            // 
            // txt凭证限制科目
            // 
            this.txt凭证限制科目.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "限制科目", true));
            this.txt凭证限制科目.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt凭证限制科目.Location = new System.Drawing.Point(356, 47);
            this.txt凭证限制科目.Name = "txt凭证限制科目";
            this.txt凭证限制科目.Size = new System.Drawing.Size(168, 21);
            this.txt凭证限制科目.TabIndex = 3;
            // 
            // txt凭证类别名称
            // 
            this.txt凭证类别名称.AllowEmpty = true;
            this.txt凭证类别名称.AllowSpecialCharacter = true;
            this.txt凭证类别名称.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "类别名称", true));
            this.txt凭证类别名称.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt凭证类别名称.Location = new System.Drawing.Point(356, 17);
            this.txt凭证类别名称.Name = "txt凭证类别名称";
            this.txt凭证类别名称.RuleSource = null;
            this.txt凭证类别名称.Size = new System.Drawing.Size(168, 21);
            this.txt凭证类别名称.TabIndex = 1;
            this.txt凭证类别名称.TextChanged += new System.EventHandler(this.txt凭证类别名称_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.chk禁用);
            this.groupBox1.Controls.Add(this.txt凭证类别输入码);
            this.groupBox1.Controls.Add(this.txt凭证类别名称);
            this.groupBox1.Controls.Add(this.txt凭证限制科目);
            this.groupBox1.Controls.Add(this.txt凭证查询码);
            this.groupBox1.Controls.Add(this.dst凭证限制类别);
            this.groupBox1.Controls.Add(this.txt凭证类别编码);
            this.groupBox1.Controls.Add(this.label24);
            this.groupBox1.Controls.Add(this.label23);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.label21);
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Location = new System.Drawing.Point(0, 28);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(540, 335);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基本资料";
            // 
            // chk禁用
            // 
            this.chk禁用.AutoSize = true;
            this.chk禁用.Checked = true;
            this.chk禁用.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk禁用.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.dataSource, "禁用", true));
            this.chk禁用.Location = new System.Drawing.Point(293, 79);
            this.chk禁用.Name = "chk禁用";
            this.chk禁用.Size = new System.Drawing.Size(48, 16);
            this.chk禁用.TabIndex = 6;
            this.chk禁用.Text = "禁用";
            this.chk禁用.UseVisualStyleBackColor = true;
            // 
            // txt凭证类别输入码
            // 
            this.txt凭证类别输入码.AllowEmpty = true;
            this.txt凭证类别输入码.AllowSpecialCharacter = true;
            this.txt凭证类别输入码.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSource, "输入码", true));
            this.txt凭证类别输入码.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txt凭证类别输入码.Location = new System.Drawing.Point(77, 77);
            this.txt凭证类别输入码.Name = "txt凭证类别输入码";
            this.txt凭证类别输入码.RuleSource = null;
            this.txt凭证类别输入码.Size = new System.Drawing.Size(168, 21);
            this.txt凭证类别输入码.TabIndex = 4;
            this.txt凭证类别输入码.TextChanged += new System.EventHandler(this.txt凭证类别输入码_TextChanged);
            // 
            // dataCW凭证类别
            // 
            this.dataCW凭证类别.DataSetName = "DataCW凭证类别";
            this.dataCW凭证类别.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // Frm凭证类别
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 363);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dts凭证类别管理);
            this.CurrentRecordPosition = -1;
            this.DataToolStrip = this.dts凭证类别管理;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(546, 388);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(546, 388);
            this.Name = "Frm凭证类别";
            this.Text = "凭证类别";
            this.DataDeleting += new System.EventHandler(this.Frm凭证类别_DataDeleting);
            this.AfterDataValidating += new Pub.WinForm.DataForm.DataFormValidatingEventHandler(this.Frm凭证类别_AfterDataValidating);
            this.Current += new System.EventHandler(this.Frm凭证类别_Current);
            this.DataSaving += new Pub.WinForm.DataForm.DataFormCancelEventHandler(this.Frm凭证类别_DataSaving);
            this.InitializeDataForm += new System.EventHandler(this.Frm凭证类别_InitializeDataForm);
            this.AfterDataModeChanged += new System.EventHandler(this.Frm凭证类别_AfterDataModeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dataSource)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataCW凭证类别)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        } 
        #endregion

        #region WinForm事件
        #region DataForm事件
        /// <summary>
        /// 初始窗体
        /// </summary>
        private void Frm凭证类别_InitializeDataForm( object sender, System.EventArgs e )
        {
            try
            {
                // Registers one string rule per column. 输入码 and 查询码 get an upper bound of 255, and
                // the other columns get 50.
                this.AddStringValidateRule(false, "隶属部门", "隶属部门", 0, 50, false);
                this.AddStringValidateRule(false, "类别编码", "类别编码", 0, 50, false);
                this.AddStringValidateRule(false, "类别名称", "类别名称", 0, 50, true);
                this.AddStringValidateRule(false, "限制类别名称", "限制类别", 0, 50, true);
                this.AddStringValidateRule(true, "限制科目", "限制科目", 0, 50, true);
                this.AddStringValidateRule(false, "输入码", "输入码", 0, 255, true);
                this.AddStringValidateRule(true, "查询码", "查询码", 0, 255, true);
                // The restriction category selector opens Select系统口径 with the "限制类别" argument when
                // picking a value.
                this.dst凭证限制类别.DataSelectForm = new Select系统口径("限制类别");
                // The cast throws if the bound dataset is not a DataCW凭证类别; the catch below
                // reports it.
                this._dataCW凭证类别 = (DataCW凭证类别)this.dataSource.DataTable.DataSet;
                // New rows in the table start with the current user's department as their default
                // value.
                this.dataCW凭证类别.CW凭证类别.Columns["隶属部门"].DefaultValue = State.CurrentUser.隶属部门;
            }
            catch (Exception exp)
            {
                ExceptionPolicy.ShowMessage(this, "初始化窗体", exp);
            }
        }

        /// <summary>
        /// 成为当前记录时
        /// </summary>
        private void Frm凭证类别_Current( object sender, System.EventArgs e )
        {
            try
            {
                // With no current row there is nothing to seed or display.
                if (this.CurrentDataRow == null)
                {
                    return;
                }
                // Added and Detached rows are both treated as new records and receive defaults.
                if (this.CurrentDataRow.RowState == System.Data.DataRowState.Added
                    || this.CurrentDataRow.RowState == System.Data.DataRowState.Detached)//添加新记录的默认操作
                {
                    this.CurrentDataRow["隶属部门"] = State.CurrentUser.隶属部门;
                    // Next sequence number is the table's maximum 序号 plus one. With existing
                    // values 1, 2 and 5 the row gets 6. A new row whose 序号 is still null is
                    // ignored by Max.
                    int _iMaxProvider = Pub.ConvertEx.ToInt32(this.DataSource.DataTable.Compute("Max(序号)", ""))+1;            
                    this.CurrentDataRow["序号"] = _iMaxProvider;
                }
                else
                {
                    // Existing rows copy 禁用 into the checkbox. A DBNull value makes
                    // Convert.ToBoolean throw, which is caught and reported.
                    this.chk禁用.Checked = System.Convert.ToBoolean(this.CurrentDataRow["禁用"]); 
                }
            }
            catch (System.Exception exp)
            {
                ExceptionPolicy.ShowMessage(this, "成为当前", exp);
            }
        }

        /// <summary>
        /// 窗体模式改变时
        /// </summary>
        private void Frm凭证类别_AfterDataModeChanged( object sender, System.EventArgs e )
        {
            try
            {
                // Every button is hidden first so that each mode shows only its own set and
                // nothing carries over from the previous mode.
                this.dts凭证类别管理.ShowAddNewButton = false;
                this.dts凭证类别管理.ShowAttachmentButton = false;
                this.dts凭证类别管理.ShowCancelEditButton = false;
                this.dts凭证类别管理.ShowCloseButton = false;
                this.dts凭证类别管理.ShowDeleteButton = false;
                this.dts凭证类别管理.ShowEditButton = false;
                this.dts凭证类别管理.ShowExportButton = false;
                this.dts凭证类别管理.ShowFindButton = false;
                this.dts凭证类别管理.ShowItemToolTips = false;
                this.dts凭证类别管理.ShowNavigatorButton = false;
                this.dts凭证类别管理.ShowPrintButton = false;
                this.dts凭证类别管理.ShowPrintPreviewButton = false;
                this.dts凭证类别管理.ShowQueryButton = false;
                this.dts凭证类别管理.ShowSaveButton = false;
                this.dts凭证类别管理.ShowViewButton = false;

                // Add shows save and cancel, edit adds the navigator, view shows close and the
                // navigator, and delete shows close, delete and the navigator. Any other mode
                // leaves everything hidden.
                if (this.DataMode == Pub.DataMode.添加)
                {
                    this.dts凭证类别管理.ShowSaveButton = true;
                    this.dts凭证类别管理.ShowCancelEditButton = true;
                }
                if (this.DataMode == Pub.DataMode.修改)
                {
                    this.dts凭证类别管理.ShowSaveButton = true;
                    this.dts凭证类别管理.ShowCancelEditButton = true;
                    this.dts凭证类别管理.ShowNavigatorButton = true;
                }
                if (this.DataMode == Pub.DataMode.查看)
                {
                    this.dts凭证类别管理.ShowCloseButton = true;
                    this.dts凭证类别管理.ShowCloseButton = true;
                    this.dts凭证类别管理.ShowNavigatorButton = true;
                }
                if (this.DataMode == Pub.DataMode.删除)
                {
                    this.dts凭证类别管理.ShowCloseButton = true;
                    this.dts凭证类别管理.ShowDeleteButton = true;
                    this.dts凭证类别管理.ShowNavigatorButton = true;
                }
            }
            catch (System.Exception exp)
            {
                ExceptionPolicy.ShowMessage(this, "凭证类别窗体模式改变", exp);
            }
        }

        /// <summary>
        /// 保存数据时
        /// </summary>
        private void Frm凭证类别_DataSaving(object sender, Pub.WinForm.DataFormCancelEventArgs e)
        {
            try
            {
                // The using block disposes the data access object even when the update throws.
                using (daCW凭证类别 _da = new daCW凭证类别())
                {
                    _da.fn更新CW凭证类别(this._dataCW凭证类别, true);
                }

                // Marks rows Unchanged only after the update succeeds, so the same changes are not
                // sent again on the next save.
                this.dataSource.DataTable.AcceptChanges();
                this.txt凭证类别编码.Focus();
                Msg.Information("保存成功！");
            }
            catch (System.Exception exp)
            {
                // Tells the base form the save failed. AcceptChanges was skipped, so the pending
                // changes stay in the table.
                e.Cancel = true;
                ExceptionPolicy.ShowMessage(this, "凭证类别保存", exp);
            }
        }

        /// <summary>
        /// 删除数据时
        /// 在窗体里直接删除数据，不是通过DataDeleting基类里的事件
        /// </summary>
        private void Frm凭证类别_DataDeleting( object sender, System.EventArgs e )
        {
            try
            {
                // Without delete permission the user is warned and nothing is removed.
                if (!this.AllowDelete)
                {
                    Msg.Warning("没有删除权限！");
                    return;
                }
                if (Msg.Question("确定要删除当前记录吗？") == DialogResult.Yes)
                {
                    #region 先删除窗体上的数据库记录
                    System.Data.DataRow _rowDeleted = null;
                    // The row is captured before RemoveAt because the current row moves once the
                    // record is removed from the binding source.
                    if (this.dataSource.Current != null)
                    {
                        _rowDeleted = this.CurrentDataRow;
                        this.dataSource.RemoveAt(this.dataSource.Position);
                    }
                    #endregion

                    using (daCW凭证类别 _da = new daCW凭证类别())
                    {                       
                        try
                        {
                            // Sends the deletion, together with any other pending changes in the
                            // dataset, to the database.
                            _da.fn更新CW凭证类别(this._dataCW凭证类别, true);
                        }
                        catch
                        {
                            // On failure a row still marked Deleted is restored with
                            // RejectChanges, then the exception is rethrown to the outer catch for
                            // display. A row that was Added before removal has no Deleted state
                            // and is not restored.
                            if (_rowDeleted != null && _rowDeleted.RowState == System.Data.DataRowState.Deleted)
                            {
                                _rowDeleted.RejectChanges();
                            }
                            throw;
                        }
                        // Commits the whole dataset after a successful update so the deleted row
                        // is dropped from the table.
                        this.DataSource.DataTable.DataSet.AcceptChanges();            
                    }

                    // Closes the form once the last record has been deleted.
                    if (this.dataSource.Count == 0)
                    {
                        this.Close();
                    }
                }
            }
            catch (System.Exception exp)
            {
                ExceptionPolicy.ShowMessage(this, "凭证类别删除", exp);
            }
        }

        /// <summary>
        /// 验算数据时
        /// </summary>
        private void Frm凭证类别_AfterDataValidating( object sender, Pub.WinForm.DataFormDataValidatingEventArgs e )
        {
            try
            {
                // Checks run in order and stop at the first failure, so one attempt shows at most
                // one warning. Whitespace-only input is cleared and focus is moved to the field.
                if (this.txt凭证类别编码.Text.Trim() == string.Empty)
                {
                    Msg.Warning("凭证类别编码：\r\n    不能只输入空格！");
                    this.txt凭证类别编码.Focus();
                    this.txt凭证类别编码.Text = string.Empty;
                    e.Succeed = false;
                    return;
                }
                if (this.txt凭证类别名称.Text.Trim() == string.Empty)
                {
                    Msg.Warning("凭证类别名称：\r\n    不能只输入空格！");
                    this.txt凭证类别名称.Focus();
                    this.txt凭证类别名称.Text = string.Empty;
                    e.Succeed = false;
                    return;
                }
                if (this.dst凭证限制类别.Text.Trim() == string.Empty)
                {
                    Msg.Warning("凭证限制类别：\r\n    不能只输入空格！");
                    this.dst凭证限制类别.Focus();
                    this.dst凭证限制类别.Text = string.Empty;
                    e.Succeed = false;
                    return;
                }
                // Unlike the earlier checks, a blank input code is reported but its text is not
                // cleared.
                if (this.txt凭证类别输入码.Text.Trim() == string.Empty)
                {
                    Msg.Warning("凭证输入码：\r\n    不能只输入空格！");
                    this.txt凭证类别输入码.Focus();
                    e.Succeed = false;
                    return;
                }
            }
            catch (System.Exception exp)
            {
                // An exception here is only reported; e.Succeed is left unchanged.
                ExceptionPolicy.ShowMessage(this, "数据验证", exp);
            }
        } 
        #endregion

        #region 其它
        /// <summary>
        /// 自动生成查询码
        /// </summary>
        private void txt凭证类别编码_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Skips regeneration while the base form holds EventLock.
                if (this.EventLock){ return; }
                this.fn生成查询码();
            }
            catch (System.Exception exp)
            {
                ExceptionPolicy.ShowMessage(this, "凭证类别编码文本框内容改变", exp);
            }
        }

        /// <summary>
        /// 自动生成查询码、拼音码
        /// </summary>
        private void txt凭证类别名称_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.EventLock){ return; }
                // The input code is regenerated first so the query code is built from the new
                // input code. The explicit call after it still refreshes the query code when the
                // input code did not change or was skipped for an apostrophe.
                this.fn生成拼音码();
                this.fn生成查询码();
            }
            catch (System.Exception exp)
            {
                ExceptionPolicy.ShowMessage(this, "凭证类别名称文本框内容改变", exp);
            }
        }

        /// <summary>
        /// 自动生成查询码
        /// </summary>
        private void txt凭证类别输入码_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.EventLock){ return; }
                // Keeps the query code in step with manual edits to the input code.
                this.fn生成查询码();
            }
            catch (System.Exception exp)
            {
                ExceptionPolicy.ShowMessage(this, "凭证类别输入码文本框内容改变", exp);
            }
        } 
        #endregion 
        #endregion

    }
}
