// Stand-in for Syncfusion Essential Windows Forms: records, tables and shared grid enums. A Record
// is one DataRow of the grid's bound DataView.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;

namespace Syncfusion.Grouping
{
    public enum SummaryType { Count, SummaryFormat, Int32Aggregate, DoubleAggregate, MaxLength, BooleanAggregate, DistinctCount, Custom }

    /// <summary>Something shown in a grid row; only records have a record behind them.</summary>
    public class Element
    {
        public virtual Record GetRecord() => null;
    }

    /// <summary>One row of the bound table. Reading and writing goes straight to the DataRow.</summary>
    public class Record : Element
    {
        readonly Action<DataRow, string> setCurrent;

        internal Record(DataRow row, Action<DataRow, string> setCurrent) { Row = row; this.setCurrent = setCurrent; }

        internal DataRow Row { get; private set; }

        public override Record GetRecord() => this;

        public object this[string name]
        {
            get { return GetValue(name); }
            set { SetValue(name, value); }
        }

        /// <summary>The field value (column name case-insensitive), or null for an unknown column.</summary>
        public object GetValue(string name)
        {
            DataColumn c = Row.Table.Columns[name];
            return c == null ? null : Row[c];
        }

        /// <summary>Writes the field, converted to the column's type; raises no RecordValueChanged.</summary>
        public void SetValue(string name, object value)
        {
            DataColumn c = Row.Table.Columns[name];
            if (c == null) throw new ArgumentException("No column named " + name + ".", "name");
            Row[c] = ConvertValue(value, c.DataType);
        }

        /// <summary>Makes the cell of this record in the given column the grid's current cell.</summary>
        public void SetCurrent(string columnName)
        {
            if (setCurrent != null) setCurrent(Row, columnName);
        }

        internal static object ConvertValue(object value, Type type)
        {
            if (value == null || value is DBNull) return DBNull.Value;
            if (type.IsInstanceOfType(value)) return value;
            try
            {
                if (type == typeof(string)) return Convert.ToString(value, CultureInfo.CurrentCulture);
                if (value is string && ((string)value).Trim().Length == 0) return DBNull.Value;
                if (type == typeof(DateTime) && value is string) return DateTime.Parse((string)value, CultureInfo.CurrentCulture);
                if (type == typeof(Guid) && value is string) return new Guid((string)value);
                return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
            }
            catch (Exception) { return value; }
        }
    }

    /// <summary>Records in the order the grid shows them.</summary>
    public class RecordCollection : ReadOnlyCollection<Record>
    {
        internal RecordCollection(IList<Record> records) : base(records) { }
    }

    /// <summary>The rows a grid shows: the bound DataView's rows that pass the filter bar.</summary>
    public class Table
    {
        readonly Func<IList<Record>> records;
        readonly Func<Record> current;

        internal Table(Func<IList<Record>> records, Func<Record> current) { this.records = records; this.current = current; }

        public RecordCollection FilteredRecords => new RecordCollection(records());

        /// <summary>The record of the grid's current row, or null.</summary>
        public Record CurrentRecord => current();
    }

    public class RecordValueChangedEventArgs : EventArgs
    {
        public RecordValueChangedEventArgs(string column, Record record) { Column = column; Record = record; }

        /// <summary>The DataColumn's ColumnName as spelled in the table.</summary>
        public string Column { get; private set; }
        public Record Record { get; private set; }
    }

    public delegate void RecordValueChangedEventHandler(object sender, RecordValueChangedEventArgs e);
}

namespace Syncfusion.Windows.Forms.Grid
{
    [Flags]
    public enum GridSelectionFlags { None = 0, Row = 1, Column = 2, Table = 4, Cell = 8, Multiple = 16, Shift = 32, Keyboard = 64, AlphaBlend = 128, Any = 255 }
    public enum GridShowCurrentCellBorder { Default, HideAlways, AlwaysVisible, GrayWhenLostFocus, WhenGridActive, Persist }
    public enum GridTextAlign { Default, Left, Right }
    public enum GridHorizontalAlignment { General, Left, Center, Right }
    public enum GridDropDownStyle { Editable, Exclusive, AutoComplete }

    /// <summary>Cell type names understood by the grid.</summary>
    public static class GridCellTypeName
    {
        public const string TextBox = "TextBox";
        public const string ComboBox = "ComboBox";
        public const string CheckBox = "CheckBox";
        public const string MonthCalendar = "MonthCalendar";
        public const string PushButton = "PushButton";
    }

    /// <summary>Where a push-button cell was clicked, in TableControl row and column indexes.</summary>
    public class GridCellPushButtonClickEventArgs : EventArgs
    {
        public GridCellPushButtonClickEventArgs(int rowIndex, int colIndex) { RowIndex = rowIndex; ColIndex = colIndex; }

        public int RowIndex { get; private set; }
        public int ColIndex { get; private set; }
    }
}

namespace Syncfusion.GridHelperClasses
{
    using Syncfusion.Windows.Forms.Grid.Grouping;

    /// <summary>Turns on the grid's filter bar; typing in it hides rows that do not contain the text.</summary>
    public class GridDynamicFilter
    {
        public bool ApplyFilterOnlyOnCellLostFocus { get; set; }

        public void WireGrid(GridGroupingControl grid)
        {
            grid.TopLevelGroupOptions.ShowFilterBar = true;
        }
    }
}
