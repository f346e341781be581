// Stand-in for Syncfusion Essential Windows Forms: the settings objects of a grouping grid (table,
// column and summary descriptors, cell styles). Every change tells the owning grid to re-apply.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Syncfusion.Drawing;
using Syncfusion.Grouping;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
    public class GridFontInfo
    {
        readonly Action changed;
        bool bold;

        internal GridFontInfo(Action changed) { this.changed = changed; }

        public bool Bold { get => bold; set { bold = value; changed(); } }
    }

    /// <summary>How a cell looks and edits. CellType: "ComboBox", "CheckBox", "MonthCalendar", "PushButton" or text.</summary>
    public class GridTableCellStyleInfo
    {
        internal Action Changed = delegate { };
        string cellType, format, displayMember, valueMember;
        object dataSource;
        Type cellValueType;
        GridHorizontalAlignment horizontalAlignment;
        BrushInfo interior;

        public GridTableCellStyleInfo() { Font = new GridFontInfo(() => Changed()); }

        public string CellType { get => cellType; set { cellType = value; Changed(); } }
        public object DataSource { get => dataSource; set { dataSource = value; Changed(); } }
        public string DisplayMember { get => displayMember; set { displayMember = value; Changed(); } }
        public string ValueMember { get => valueMember; set { valueMember = value; Changed(); } }
        public string Format { get => format; set { format = value; Changed(); } }
        public Type CellValueType { get => cellValueType; set { cellValueType = value; Changed(); } }
        public GridHorizontalAlignment HorizontalAlignment { get => horizontalAlignment; set { horizontalAlignment = value; Changed(); } }
        public BrushInfo Interior { get => interior; set { interior = value; Changed(); } }
        public GridTextAlign TextAlign { get; set; }
        public GridDropDownStyle DropDownStyle { get; set; }
        public GridFontInfo Font { get; private set; }
        public GridTableCellStyleInfoIdentity CellIdentity { get; internal set; }
    }

    /// <summary>Which element a cell belongs to; DisplayElement.GetRecord() gives its record.</summary>
    public class GridTableCellStyleInfoIdentity
    {
        internal GridTableCellStyleInfoIdentity(Element element) { DisplayElement = element ?? new Element(); }

        public Element DisplayElement { get; private set; }
    }

    public class GridTableCellAppearance
    {
        public GridTableCellAppearance() : this(delegate { }) { }

        internal GridTableCellAppearance(Action changed)
        {
            AnyRecordFieldCell = new GridTableCellStyleInfo { Changed = changed };
            FilterBarCell = new GridTableCellStyleInfo { Changed = changed };
            FilterBarRowHeaderCell = new GridTableCellStyleInfo { Changed = changed };
            AnySummaryCell = new GridTableCellStyleInfo { Changed = changed };
        }

        public GridTableCellStyleInfo AnyRecordFieldCell { get; private set; }
        public GridTableCellStyleInfo FilterBarCell { get; private set; }
        public GridTableCellStyleInfo FilterBarRowHeaderCell { get; private set; }
        public GridTableCellStyleInfo AnySummaryCell { get; private set; }
    }

    /// <summary>Settings of one column. Width 0 hides it; a positive Width sets the width and shows it.</summary>
    public class GridColumnDescriptor
    {
        readonly Action changed;
        int? width;
        bool? readOnly;
        string headerText;

        internal GridColumnDescriptor(string name, Action changed)
        {
            Name = name;
            this.changed = changed;
            Appearance = new GridTableCellAppearance(changed);
        }

        public string Name { get; private set; }
        public int Width { get => width ?? 100; set { width = value; changed(); } }
        public bool ReadOnly { get => readOnly ?? false; set { readOnly = value; changed(); } }
        public string HeaderText { get => headerText ?? Name; set { headerText = value; changed(); } }
        public bool AllowFilter { get; set; }
        public GridTableCellAppearance Appearance { get; private set; }

        internal bool WidthSet => width.HasValue;
        internal bool ReadOnlySet => readOnly.HasValue;
        internal bool HeaderTextSet => headerText != null;
    }

    /// <summary>Column settings by name, case-insensitive; any column of the bound table can be looked up.</summary>
    public class GridColumnDescriptorCollection
    {
        readonly Dictionary<string, GridColumnDescriptor> items = new Dictionary<string, GridColumnDescriptor>(StringComparer.OrdinalIgnoreCase);
        readonly Func<string, bool> hasColumn;
        readonly Action changed;

        internal GridColumnDescriptorCollection(Func<string, bool> hasColumn, Action changed) { this.hasColumn = hasColumn; this.changed = changed; }

        public GridColumnDescriptor this[string name]
        {
            get
            {
                GridColumnDescriptor d;
                if (!items.TryGetValue(name, out d)) items[name] = d = new GridColumnDescriptor(name, changed);
                return d;
            }
        }

        public bool Contains(string name) => hasColumn(name);

        internal GridColumnDescriptor Find(string name)
        {
            GridColumnDescriptor d;
            return items.TryGetValue(name, out d) ? d : null;
        }
    }

    public class GridSummaryColumnDescriptor
    {
        public GridSummaryColumnDescriptor() { Appearance = new GridTableCellAppearance(); }

        public string Name { get; set; }
        public string DataMember { get; set; }
        /// <summary>Text such as "={Sum}" or "={Count}"; the word in braces picks the aggregate.</summary>
        public string Format { get; set; }
        public SummaryType SummaryType { get; set; }
        public GridTableCellAppearance Appearance { get; private set; }
    }

    public class GridSummaryColumnDescriptorCollection : Collection<GridSummaryColumnDescriptor> { }

    public class GridSummaryRowDescriptor
    {
        public GridSummaryRowDescriptor()
        {
            Appearance = new GridTableCellAppearance();
            SummaryColumns = new GridSummaryColumnDescriptorCollection();
        }

        public string Name { get; set; }
        public GridTableCellAppearance Appearance { get; private set; }
        public GridSummaryColumnDescriptorCollection SummaryColumns { get; private set; }
    }

    public class GridSummaryRowDescriptorCollection : Collection<GridSummaryRowDescriptor>
    {
        readonly Action changed;

        internal GridSummaryRowDescriptorCollection(Action changed) { this.changed = changed; }

        protected override void InsertItem(int index, GridSummaryRowDescriptor item) { base.InsertItem(index, item); changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed(); }
        protected override void ClearItems() { base.ClearItems(); changed(); }
    }

    public class GridTableOptions
    {
        public GridSelectionFlags AllowSelection { get; set; }
    }

    public class GridGroupOptions
    {
        readonly Action changed;
        bool showFilterBar;

        internal GridGroupOptions(Action changed) { this.changed = changed; }

        /// <summary>Shows one filter text box per visible column above the rows.</summary>
        public bool ShowFilterBar { get => showFilterBar; set { showFilterBar = value; changed(); } }
        public string CaptionText { get; set; }
        public bool ShowAddNewRecordBeforeDetails { get; set; }
        public bool ShowAddNewRecordAfterDetails { get; set; }
    }

    /// <summary>Settings of the grid's table: new/remove rows, columns, summaries, filter bar.</summary>
    public class GridTableDescriptor
    {
        readonly Action changed;
        bool allowNew = true, allowRemove = true;

        internal GridTableDescriptor(Func<string, bool> hasColumn, Action changed)
        {
            this.changed = changed;
            Columns = new GridColumnDescriptorCollection(hasColumn, changed);
            SummaryRows = new GridSummaryRowDescriptorCollection(changed);
            Appearance = new GridTableCellAppearance(changed);
            TopLevelGroupOptions = new GridGroupOptions(changed);
            TableOptions = new GridTableOptions();
        }

        /// <summary>Whether the new-row line is shown; a row added there gets the DataColumns' DefaultValues.</summary>
        public bool AllowNew { get => allowNew; set { allowNew = value; changed(); } }
        public bool AllowRemove { get => allowRemove; set { allowRemove = value; changed(); } }
        public GridColumnDescriptorCollection Columns { get; private set; }
        public GridSummaryRowDescriptorCollection SummaryRows { get; private set; }
        public GridTableCellAppearance Appearance { get; private set; }
        public GridGroupOptions TopLevelGroupOptions { get; private set; }
        public GridTableOptions TableOptions { get; private set; }
    }

    public class GridTableControlKeyEventArgs : EventArgs
    {
        public GridTableControlKeyEventArgs(GridTableControl tableControl, KeyEventArgs inner) { TableControl = tableControl; Inner = inner; }

        public GridTableControl TableControl { get; private set; }
        public KeyEventArgs Inner { get; private set; }
    }

    public delegate void GridTableControlKeyEventHandler(object sender, GridTableControlKeyEventArgs e);

    public class GridTableControlCellPushButtonClickEventArgs : EventArgs
    {
        public GridTableControlCellPushButtonClickEventArgs(GridTableControl tableControl, GridCellPushButtonClickEventArgs inner) { TableControl = tableControl; Inner = inner; }

        public GridTableControl TableControl { get; private set; }
        public GridCellPushButtonClickEventArgs Inner { get; private set; }
    }

    public delegate void GridTableControlCellPushButtonClickEventHandler(object sender, GridTableControlCellPushButtonClickEventArgs e);
}
