// Stand-in for the DevExpress WinForms grid, which can't be had here, built on plain WinForms: a
// GridControl hosts a DataGridView, and its view keeps the grid columns in step with it.
// It holds only the members that 004_IN4Converter uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.Data
{
    /// <summary>Kept with a column; the stand-in grid does not sort.</summary>
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId { MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnClearSorting, MenuColumnBestFit }

    /// <summary>Supplies the grid's interface texts; a subclass assigned to Active overrides them.</summary>
    public class GridLocalizer
    {
        private static GridLocalizer active = new GridLocalizer();

        public static GridLocalizer Active
        {
            get { return active; }
            set { active = value ?? new GridLocalizer(); }
        }

        public virtual string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.MenuColumnSortAscending: return "Sort Ascending";
                case GridStringId.MenuColumnSortDescending: return "Sort Descending";
                case GridStringId.MenuColumnClearSorting: return "Clear Sorting";
                case GridStringId.MenuColumnBestFit: return "Best Fit";
                default: return id.ToString();
            }
        }
    }
}

namespace DevExpress.XtraGrid
{
    /// <summary>A control that shows its DataSource list through its MainView.</summary>
    public class GridControl : Control, ISupportInitialize
    {
        private BaseView mainView;
        private object dataSource;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToOrderColumns = true,
                // 004 only shows data in its grids; nothing is edited there.
                ReadOnly = true,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                // The grid binds through its own context, so it works on any parent.
                BindingContext = new BindingContext(),
            };
            Controls.Add(Grid);
        }

        internal DataGridView Grid { get; }

        /// <summary>The list to show, typically a List&lt;T&gt;.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; Grid.DataSource = value; }
        }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                if (mainView == value) return;
                BaseView old = mainView;
                mainView = value;
                if (old != null && old.GridControl == this) old.GridControl = null;
                if (value != null) value.GridControl = this;
            }
        }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        /// <summary>Editors that a column can name in GridColumn.ColumnEditName.</summary>
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        /// <summary>Re-reads the data source, e.g. after items were added to or removed from the list.</summary>
        public void RefreshDataSource()
        {
            if (dataSource != null)
                (Grid.BindingContext[dataSource] as CurrencyManager)?.Refresh();
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;

        /// <summary>The grid showing this view; setting it makes the view the grid's MainView.</summary>
        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value) return;
                GridControl old = gridControl;
                gridControl = null;
                if (old != null)
                {
                    Detach(old);
                    if (old.MainView == this) old.MainView = null;
                }
                gridControl = value;
                if (value != null)
                {
                    value.MainView = this;
                    Attach(value);
                }
            }
        }

        protected virtual void Attach(GridControl grid) { }

        protected virtual void Detach(GridControl grid) { }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>A view showing the list items as rows and their properties as columns.</summary>
    public abstract class ColumnView : BaseView
    {
        private int layoutLock;

        protected ColumnView() { Columns = new GridColumnCollection(this); }

        public GridColumnCollection Columns { get; }

        internal DataGridView Grid { get { return GridControl?.Grid; } }

        private IList List
        {
            get { return GridControl?.DataSource == null ? null : ListBindingHelper.GetList(GridControl.DataSource) as IList; }
        }

        /// <summary>Index of the focused row in the list, or -1 when there are no rows. The first row is focused by default.</summary>
        public int FocusedRowHandle
        {
            get
            {
                int count = List?.Count ?? 0;
                if (count == 0) return -1;
                int row = Grid.CurrentCellAddress.Y;
                return row >= 0 && row < count ? row : 0;
            }
        }

        /// <summary>Only one row can be selected: the focused one.</summary>
        public int SelectedRowsCount { get { return FocusedRowHandle >= 0 ? 1 : 0; } }

        /// <summary>The list item of the focused row, or null.</summary>
        public object GetFocusedRow()
        {
            int row = FocusedRowHandle;
            return row >= 0 ? List[row] : null;
        }

        /// <summary>Replaces the columns with one column per public property of the list's item type.</summary>
        public void PopulateColumns()
        {
            Columns.Clear();
            if (List == null) return;
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(ItemType(List)))
            {
                string name = "col" + property.Name;
                for (int i = 1; Columns[name] != null; i++) name = "col" + property.Name + i;
                Columns.Add(new GridColumn { Name = name, FieldName = property.Name, Caption = property.DisplayName, VisibleIndex = Columns.Count });
            }
        }

        // The declared item type, e.g. T of a List<T>, so items of derived types share its columns.
        private static Type ItemType(IList list)
        {
            PropertyInfo indexer = list.GetType().GetProperty("Item", new[] { typeof(int) });
            if (indexer != null && indexer.PropertyType != typeof(object)) return indexer.PropertyType;
            return list.Count > 0 && list[0] != null ? list[0].GetType() : typeof(object);
        }

        /// <summary>Raised on a double click anywhere in the grid.</summary>
        public event EventHandler DoubleClick;

        /// <summary>Raised after the user resized or moved a column.</summary>
        public event EventHandler Layout;

        protected override void Attach(GridControl grid)
        {
            ChangeLayout(() => grid.Grid.Columns.Clear());
            ApplyVisibleIndexes();
            grid.Grid.DoubleClick += Grid_DoubleClick;
            grid.Grid.ColumnWidthChanged += Grid_ColumnWidthChanged;
            grid.Grid.ColumnDisplayIndexChanged += Grid_ColumnDisplayIndexChanged;
        }

        protected override void Detach(GridControl grid)
        {
            grid.Grid.DoubleClick -= Grid_DoubleClick;
            grid.Grid.ColumnWidthChanged -= Grid_ColumnWidthChanged;
            grid.Grid.ColumnDisplayIndexChanged -= Grid_ColumnDisplayIndexChanged;
            grid.Grid.Columns.Clear();
        }

        // Programmatic changes of the inner columns run inside this, so they do not raise Layout.
        internal void ChangeLayout(Action change)
        {
            layoutLock++;
            try { change(); }
            finally { layoutLock--; }
        }

        internal void OnColumnAdded(GridColumn column)
        {
            SetVisibleIndex(column, column.VisibleIndex);
        }

        internal void OnColumnRemoved(GridColumn column)
        {
            ChangeLayout(() => Grid?.Columns.Remove(column.Inner));
            SetVisibleIndex(null, -1);
        }

        /// <summary>Moves the column to the position among the visible columns (-1 hides it) and renumbers the others.</summary>
        internal void SetVisibleIndex(GridColumn column, int index)
        {
            List<GridColumn> visible = Columns.Items.Where(c => c != column && c.StoredVisibleIndex >= 0).OrderBy(c => c.StoredVisibleIndex).ToList();
            if (column != null)
            {
                column.StoredVisibleIndex = -1;
                if (index >= 0) visible.Insert(Math.Min(index, visible.Count), column);
            }
            for (int i = 0; i < visible.Count; i++) visible[i].StoredVisibleIndex = i;
            ApplyVisibleIndexes();
        }

        private void ApplyVisibleIndexes()
        {
            if (Grid == null) return;
            ChangeLayout(() =>
            {
                List<GridColumn> ordered = Columns.Items.Where(c => c.StoredVisibleIndex >= 0).OrderBy(c => c.StoredVisibleIndex)
                    .Concat(Columns.Items.Where(c => c.StoredVisibleIndex < 0)).ToList();
                // The columns are re-added in display order: setting DisplayIndex misorders them under Mono.
                int same = 0;
                while (same < Grid.Columns.Count && same < ordered.Count && Grid.Columns[same] == ordered[same].Inner) same++;
                while (Grid.Columns.Count > same) Grid.Columns.RemoveAt(Grid.Columns.Count - 1);
                for (int i = same; i < ordered.Count; i++) Grid.Columns.Add(ordered[i].Inner);
                foreach (GridColumn column in ordered) column.Inner.Visible = column.StoredVisibleIndex >= 0;
            });
        }

        private void Grid_DoubleClick(object sender, EventArgs e)
        {
            DoubleClick?.Invoke(this, e);
        }

        private void Grid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (layoutLock == 0) Layout?.Invoke(this, EventArgs.Empty);
        }

        private void Grid_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (layoutLock > 0) return;
            List<GridColumn> visible = Columns.Items.Where(c => c.Inner.Visible).OrderBy(c => c.Inner.DisplayIndex).ToList();
            for (int i = 0; i < visible.Count; i++) visible[i].StoredVisibleIndex = i;
            Layout?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : ColumnView
    {
        /// <summary>Sizes every visible column to fit its header and cells.</summary>
        public void BestFitColumns()
        {
            if (Grid != null) ChangeLayout(() => Grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells));
        }
    }
}

namespace DevExpress.XtraGrid.BandedGrid
{
    /// <summary>004 only imports this namespace; a banded view behaves as a plain grid view here.</summary>
    public class BandedGridView : Views.Grid.GridView { }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        /// <summary>Kept only: the stand-in grid only displays the data.</summary>
        public bool ReadOnly { get; set; }
    }

    /// <summary>A column showing the FieldName property of the list items.</summary>
    public class GridColumn
    {
        private string caption = "";
        private RepositoryItem columnEdit;
        private string columnEditName = "";

        public GridColumn()
        {
            Inner = new DataGridViewTextBoxColumn { Tag = this, Visible = false, SortMode = DataGridViewColumnSortMode.NotSortable };
            OptionsColumn = new OptionsColumn();
        }

        internal DataGridViewTextBoxColumn Inner { get; }

        internal ColumnView View { get; set; }

        internal int StoredVisibleIndex { get; set; } = -1;

        public string Name
        {
            get { return Inner.Name; }
            set { Inner.Name = value ?? ""; }
        }

        public string FieldName
        {
            get { return Inner.DataPropertyName; }
            set { Inner.DataPropertyName = value ?? ""; UpdateHeader(); }
        }

        /// <summary>Header text; the FieldName is shown while it is empty.</summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; UpdateHeader(); }
        }

        public string ToolTip
        {
            get { return Inner.ToolTipText; }
            set { Inner.ToolTipText = value ?? ""; }
        }

        /// <summary>Editor of the cells; with a RepositoryItemMemoEdit the text wraps over several lines.</summary>
        public RepositoryItem ColumnEdit
        {
            get { return columnEdit; }
            set
            {
                columnEdit = value;
                Inner.DefaultCellStyle.WrapMode = value is RepositoryItemMemoEdit ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
            }
        }

        /// <summary>Name of the editor, looked up in the grid's RepositoryItems.</summary>
        public string ColumnEditName
        {
            get { return columnEdit?.Name ?? columnEditName; }
            set
            {
                columnEditName = value ?? "";
                ColumnEdit = View?.GridControl?.RepositoryItems.FirstOrDefault(item => item.Name == columnEditName);
            }
        }

        /// <summary>Position among the visible columns, or -1 when the column is hidden.</summary>
        public int VisibleIndex
        {
            get { return StoredVisibleIndex; }
            set
            {
                if (View != null) View.SetVisibleIndex(this, value);
                else StoredVisibleIndex = value < 0 ? -1 : value;
            }
        }

        public int Width
        {
            get { return Inner.Width; }
            set { ChangeLayout(() => Inner.Width = Math.Max(value, Inner.MinimumWidth)); }
        }

        /// <summary>The width, or 0 when the column is hidden.</summary>
        public int VisibleWidth { get { return VisibleIndex >= 0 ? Width : 0; } }

        /// <summary>Kept only: the stand-in grid does not group.</summary>
        public int GroupIndex { get; set; } = -1;

        /// <summary>Kept only: the stand-in grid does not sort.</summary>
        public int SortIndex { get; set; } = -1;

        /// <summary>Kept only: the stand-in grid does not sort.</summary>
        public ColumnSortOrder SortOrder { get; set; }

        public bool ReadOnly { get { return OptionsColumn.ReadOnly; } }

        public OptionsColumn OptionsColumn { get; }

        private void UpdateHeader()
        {
            Inner.HeaderText = caption.Length > 0 ? caption : FieldName;
        }

        private void ChangeLayout(Action change)
        {
            if (View != null) View.ChangeLayout(change);
            else change();
        }
    }

    public class GridColumnCollection
    {
        private readonly ColumnView view;

        internal GridColumnCollection(ColumnView view) { this.view = view; }

        internal List<GridColumn> Items { get; } = new List<GridColumn>();

        public int Count { get { return Items.Count; } }

        public GridColumn this[int index] { get { return Items[index]; } }

        /// <summary>The column with this Name, or null.</summary>
        public GridColumn this[string name] { get { return Items.FirstOrDefault(c => c.Name == name); } }

        /// <summary>The first column showing this property, or null.</summary>
        public GridColumn ColumnByFieldName(string fieldName)
        {
            return Items.FirstOrDefault(c => c.FieldName == fieldName);
        }

        public void Add(GridColumn column)
        {
            column.View?.Columns.Remove(column);
            Items.Add(column);
            column.View = view;
            view.OnColumnAdded(column);
        }

        public void Remove(GridColumn column)
        {
            if (!Items.Remove(column)) return;
            column.View = null;
            view.OnColumnRemoved(column);
        }

        public void RemoveAt(int index)
        {
            Remove(Items[index]);
        }

        public void Clear()
        {
            while (Items.Count > 0) Remove(Items[Items.Count - 1]);
        }
    }
}
