// Stands in for the toolbar of the "Pub" framework (Pub.WinForm.DataToolSctrip): its buttons act on the DataForm
// it is linked to (DataForm.DataToolStrip); the Show* flags show or hide them.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Pub.WinForm
{
    public class DataToolSctrip : ToolStrip
    {
        private DataForm _form;
        private readonly ToolStripLabel _position = new ToolStripLabel { Name = "tool当前记录行" };
        private readonly ToolStripLabel _count = new ToolStripLabel { Name = "tool总记录数" };
        private string _itemOrder = "";

        public DataToolSctrip()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            foreach (string name in new[] { "查询", "查找", "|记录浏览分割1", "首记录", "前记录", "", "", "|记录浏览分割2", "下记录", "末记录",
                "|记录浏览分割3", "附件", "保存", "打印预览", "打印", "导出", "添加", "修改", "删除", "查看", "取消", "关闭" })
            {
                if (name == "") continue;
                if (name.StartsWith("|"))
                {
                    Items.Add(new ToolStripSeparator { Name = "tool" + name.Substring(1) });
                    continue;
                }
                ToolStripButton button = new ToolStripButton(name) { Name = "tool" + name, DisplayStyle = ToolStripItemDisplayStyle.Text };
                button.Click += (s, e) => OnTool(button.Name);
                Items.Add(button);
            }
            Items.Insert(Items.IndexOfKey("tool前记录") + 1, _position);
            Items.Insert(Items.IndexOfKey("tool前记录") + 2, _count);
            ShowQueryButton = ShowNavigatorButton = ShowSaveButton = ShowAddNewButton = ShowEditButton = ShowDeleteButton
                = ShowViewButton = ShowCloseButton = true;
        }

        /// <summary>Raised by the save button; when handled here it replaces the form's own Save.</summary>
        public event HandledEventHandler 保存Click;

        public bool CanRaise { get; set; }

        /// <summary>The order of the items, as ";"-separated item names.</summary>
        public string ItemOrder
        {
            get { return _itemOrder; }
            set
            {
                _itemOrder = value ?? "";
                int index = 0;
                foreach (string name in _itemOrder.Split(';'))
                {
                    ToolStripItem item = Items[name];
                    if (item == null) continue;
                    Items.Remove(item);
                    Items.Insert(index++, item);
                }
            }
        }

        public bool ShowQueryButton { get { return Shown("tool查询"); } set { Show(value, "tool查询"); } }
        public bool ShowFindButton { get { return Shown("tool查找"); } set { Show(value, "tool查找"); } }
        public bool ShowNavigatorButton
        {
            get { return Shown("tool首记录"); }
            set { Show(value, "tool记录浏览分割1", "tool首记录", "tool前记录", "tool当前记录行", "tool总记录数", "tool记录浏览分割2", "tool下记录", "tool末记录", "tool记录浏览分割3"); }
        }
        public bool ShowAttachmentButton { get { return Shown("tool附件"); } set { Show(value, "tool附件"); } }
        public bool ShowSaveButton { get { return Shown("tool保存"); } set { Show(value, "tool保存"); } }
        public bool ShowPrintPreviewButton { get { return Shown("tool打印预览"); } set { Show(value, "tool打印预览"); } }
        public bool ShowPrintButton { get { return Shown("tool打印"); } set { Show(value, "tool打印"); } }
        public bool ShowExportButton { get { return Shown("tool导出"); } set { Show(value, "tool导出"); } }
        public bool ShowAddNewButton { get { return Shown("tool添加"); } set { Show(value, "tool添加"); } }
        public bool ShowEditButton { get { return Shown("tool修改"); } set { Show(value, "tool修改"); } }
        public bool ShowDeleteButton { get { return Shown("tool删除"); } set { Show(value, "tool删除"); } }
        public bool ShowViewButton { get { return Shown("tool查看"); } set { Show(value, "tool查看"); } }
        public bool ShowCancelEditButton { get { return Shown("tool取消"); } set { Show(value, "tool取消"); } }
        public bool ShowCloseButton { get { return Shown("tool关闭"); } set { Show(value, "tool关闭"); } }

        /// <summary>The form the buttons act on.</summary>
        internal DataForm DataForm
        {
            get { return _form; }
            set
            {
                _form = value;
                _form.DataSource.PositionChanged += (s, e) => ShowPosition();
                _form.DataSource.ListChanged += (s, e) => ShowPosition();
            }
        }

        // A button's Click (by mouse or PerformClick) acts on the form.
        private void OnTool(string name)
        {
            if (_form == null) return;
            if (name == "tool保存" && 保存Click != null)
            {
                保存Click(this, new HandledEventArgs());
                return;
            }
            _form.RaiseTool(name);
        }

        private bool Shown(string name)
        {
            return Items[name].Available;
        }

        private void Show(bool value, params string[] names)
        {
            foreach (string name in names) Items[name].Available = value;
        }

        private void ShowPosition()
        {
            int count = _form.DataSource.Count;
            _position.Text = count == 0 ? "0" : (_form.DataSource.Position + 1).ToString();
            _count.Text = "/ " + count;
        }
    }
}
