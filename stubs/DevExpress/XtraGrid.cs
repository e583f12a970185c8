// Stand-in for DevExpress.XtraGrid (not served here): a GridControl on a plain DataGridView, one
// row per item of its DataSource and a column per public property, with a check box column that
// ticks rows. The GridView keeps the items and the ticked rows itself, so the send loop can read
// them from its worker thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        private BaseView mainView;
        private object dataSource;

        public GridControl()
        {
            Grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToOrderColumns = true, RowHeadersVisible = false };
            Controls.Add(Grid);
        }

        internal DataGridView Grid { get; }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; value.GridControl = this; }
        }

        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                (mainView as GridView)?.Bind(value as IList);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    public class AppearanceOptions { public bool UseTextOptions { get; set; } }

    public class AppearanceObject
    {
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    public class GridViewAppearances { public AppearanceObject HeaderPanel { get; } = new AppearanceObject(); }
    public class OptionsBehavior { public bool Editable { get; set; } = true; }
    public class OptionsLayoutColumns { public bool StoreAllOptions { get; set; } public bool StoreAppearance { get; set; } }

    public class OptionsLayout
    {
        public OptionsLayoutColumns Columns { get; } = new OptionsLayoutColumns();
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreFormatRules { get; set; }
    }

    public class OptionsMenu { public bool ShowConditionalFormattingItem { get; set; } }

    public class OptionsSelection
    {
        public int CheckBoxSelectorColumnWidth { get; set; } = 20;
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
    }

    public class OptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
    }

    public class RowClickEventArgs : MouseEventArgs
    {
        public RowClickEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { }
    }

    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    public class GridView : BaseView
    {
        private const string SecimSutunu = "__secim";
        private IList items = new object[0];
        private readonly HashSet<int> selected = new HashSet<int>();

        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public OptionsBehavior OptionsBehavior { get; } = new OptionsBehavior();
        public OptionsLayout OptionsLayout { get; } = new OptionsLayout();
        public OptionsMenu OptionsMenu { get; } = new OptionsMenu();
        public OptionsSelection OptionsSelection { get; } = new OptionsSelection();
        public OptionsView OptionsView { get; } = new OptionsView();
        public int ColumnPanelRowHeight { get; set; }
        public event RowClickEventHandler RowClick;

        public int RowCount => items.Count;
        public int DataRowCount => items.Count;
        public int SelectedRowsCount { get { lock (selected) return selected.Count; } }
        public bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < items.Count;
        public object GetRow(int rowHandle) => IsDataRow(rowHandle) ? items[rowHandle] : null;
        public bool IsRowSelected(int rowHandle) { lock (selected) return selected.Contains(rowHandle); }
        public int[] GetSelectedRows() { lock (selected) return selected.OrderBy(x => x).ToArray(); }

        public void SelectRow(int rowHandle)
        {
            if (!IsDataRow(rowHandle)) return;
            lock (selected) selected.Add(rowHandle);
            ShowTick(rowHandle);
        }

        private void ShowTick(int rowHandle)
        {
            if (Grid.Columns.Contains(SecimSutunu) && rowHandle < Grid.Rows.Count)
                Grid.Rows[rowHandle].Cells[SecimSutunu].Value = IsRowSelected(rowHandle);
        }

        private DataGridView Grid => GridControl.Grid;

        internal void Bind(IList list)
        {
            if (Grid.DataSource == null)
            {
                Grid.CellFormatting += Grid_CellFormatting;
                Grid.CellMouseClick += Grid_CellMouseClick;
            }
            items = list ?? new object[0];
            lock (selected) selected.Clear();
            Grid.DataSource = null;
            Grid.ReadOnly = !OptionsBehavior.Editable;
            Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            if (ColumnPanelRowHeight > 0) Grid.ColumnHeadersHeight = ColumnPanelRowHeight;
            TextOptions header = Appearance.HeaderPanel.TextOptions;
            if (Appearance.HeaderPanel.Options.UseTextOptions)
            {
                Grid.ColumnHeadersDefaultCellStyle.Alignment = header.HAlignment == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter
                    : header.HAlignment == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
                Grid.ColumnHeadersDefaultCellStyle.WrapMode = header.WordWrap == WordWrap.Wrap ? DataGridViewTriState.True : DataGridViewTriState.False;
            }
            Grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Grid.MultiSelect = OptionsSelection.MultiSelect;
            PopulateColumns();
        }

        /// <summary>Builds the default columns again: the check box column and one per property.</summary>
        public void PopulateColumns()
        {
            Grid.DataSource = null;
            Grid.Columns.Clear();
            Grid.AutoGenerateColumns = true;
            Grid.DataSource = items;
            // The plain grid makes no column for a list property (the variants): add it.
            foreach (var property in ListBindingHelper.GetListItemType(items).GetProperties().Where(p => p.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(p.PropertyType)))
                if (!Grid.Columns.Contains(property.Name))
                    Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = property.Name, HeaderText = property.Name, DataPropertyName = property.Name });
            if (OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect)
                Grid.Columns.Insert(0, new DataGridViewCheckBoxColumn { Name = SecimSutunu, HeaderText = "", Width = OptionsSelection.CheckBoxSelectorColumnWidth, ReadOnly = true, Frozen = true });
            ShowTicks();
        }

        private void ShowTicks()
        {
            for (int i = 0; i < Grid.Rows.Count; i++) ShowTick(i);
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex >= 0 && e.Value is IEnumerable list && !(e.Value is string))
            {
                // A list property (the variants) is shown as its items' values.
                e.Value = string.Join("; ", list.Cast<object>().Select(x => string.Join(" ", x.GetType().GetProperties().Select(p => p.GetValue(x)))));
                e.FormattingApplied = true;
            }
        }

        private void Grid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0) return;
            if (e.Button == MouseButtons.Left && e.ColumnIndex >= 0 && Grid.Columns[e.ColumnIndex].Name == SecimSutunu)
            {
                lock (selected) { if (!selected.Remove(e.RowIndex)) selected.Add(e.RowIndex); }
                ShowTick(e.RowIndex);
            }
            RowClick?.Invoke(this, new RowClickEventArgs(e));
        }

        /// <summary>Writes each column's order, width and visibility as a value of HKCU\path.</summary>
        public void SaveLayoutToRegistry(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
                foreach (DataGridViewColumn column in Grid.Columns)
                    key.SetValue(column.Name, column.DisplayIndex + "," + column.Width + "," + column.Visible);
        }

        public void RestoreLayoutFromRegistry(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
            {
                if (key == null) return;
                // The columns are added again in the saved order, rather than moved by DisplayIndex.
                var columns = Grid.Columns.Cast<DataGridViewColumn>()
                    .Select(c => new { Column = c, Values = key.GetValue(c.Name)?.ToString().Split(',') })
                    .OrderBy(x => x.Values == null ? x.Column.DisplayIndex : int.Parse(x.Values[0])).ToList();
                Grid.AutoGenerateColumns = false;
                Grid.Columns.Clear();
                foreach (var x in columns)
                {
                    Grid.Columns.Add(x.Column);
                    if (x.Values == null) continue;
                    if (Grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.None) x.Column.Width = int.Parse(x.Values[1]);
                    x.Column.Visible = bool.Parse(x.Values[2]);
                }
                ShowTicks();
            }
        }
    }
}
