/*
 * Lists keyboard shortcuts by walking the control tree of every other open form. Shortcuts are
 * collected from tool strips and context menus, including nested drop-down items. A set keeps only
 * the first action seen for each key text, so the order in which forms and menus are visited
 * decides which action a duplicate shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IN4Converter
{
    /// <summary>
    /// Довідка гарячих клавіш програми (Ctrl+Alt+Q у головному вікні): клавіші пунктів меню
    /// відкритих вікон програми.
    /// </summary>
    public class HotKey : Form
    {
        private ListView listViewKeys;
        private Button closeButton;
        /// <summary>
        /// Key texts already listed, compared exactly with the default string comparer.
        /// </summary>
        private HashSet<string> _listedKeys = new HashSet<string>();

        public HotKey()
        {
            this.Text = "Гарячі клавіші";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(460, 360);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;

            listViewKeys = new ListView();
            listViewKeys.Dock = DockStyle.Fill;
            listViewKeys.View = View.Details;
            listViewKeys.FullRowSelect = true;
            listViewKeys.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewKeys.Columns.Add("Клавіші", 150);
            listViewKeys.Columns.Add("Дія", 280);

            // The dialog skips itself so its own controls are not scanned.
            foreach (Form form in Application.OpenForms)
            {
                if (form != this)
                    AddShortcutsOfControl(form);
            }
            // Added after the scan, so a menu that already shows "Ctrl+Alt+Q" keeps its own action
            // and this row is dropped.
            AddShortcut("Ctrl+Alt+Q", "Гарячі клавіші");

            closeButton = new Button();
            closeButton.Text = "Закрити";
            closeButton.DialogResult = DialogResult.OK;
            closeButton.Dock = DockStyle.Bottom;

            this.Controls.Add(listViewKeys);
            this.Controls.Add(closeButton);
            this.AcceptButton = closeButton;
            this.CancelButton = closeButton;
        }

        private void AddShortcutsOfControl(Control control)
        {
            // MenuStrip, StatusStrip and ContextMenuStrip derive from ToolStrip, so they are
            // matched here as well.
            if (control is ToolStrip)
                AddShortcutsOfItems(((ToolStrip)control).Items);
            if (control.ContextMenuStrip != null)
                AddShortcutsOfItems(control.ContextMenuStrip.Items);
            foreach (Control child in control.Controls)
                AddShortcutsOfControl(child);
        }

        private void AddShortcutsOfItems(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem == null)
                    continue;
                // Custom display text wins. Otherwise the key value is converted, for example
                // Control|O becomes "Ctrl+O".
                string keys = menuItem.ShortcutKeyDisplayString;
                if (String.IsNullOrEmpty(keys) && menuItem.ShortcutKeys != Keys.None)
                    keys = new KeysConverter().ConvertToString(menuItem.ShortcutKeys);
                if (!String.IsNullOrEmpty(keys))
                    AddShortcut(keys, menuItem.Text.Replace("&", ""));
                // The method descends into submenus even when the parent item has no shortcut.
                AddShortcutsOfItems(menuItem.DropDownItems);
            }
        }

        private void AddShortcut(string keys, string action)
        {
            // The set's Add returns false for a duplicate, which skips the row.
            if (_listedKeys.Add(keys))
                listViewKeys.Items.Add(new ListViewItem(new string[] { keys, action }));
        }
    }
}
