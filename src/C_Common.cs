/*
 * Wraps one lazily opened PostgreSQL connection through the Devart provider to run scripts,
 * non-query commands and scalar queries and to fill tables, and it also sets up Syncfusion
 * grouping grids and turns values into SQL literal text. Methods without a connection argument
 * first call PGConnection, which creates the shared PgCon on first use and reopens it when it is
 * closed. The overloads that take a connection and a transaction by ref run on the caller's open
 * connection and roll that transaction back on failure. Nearly every method sends its failure to
 * WriteLog and then rethrows. WriteLog writes to a dated text file, a log table or both, depending
 * on static flags in C_Main.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;
using Devart.Data.PostgreSql;

using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Drawing;
using Syncfusion.GridHelperClasses;

namespace RackStock_DLL
{
    public class C_Common
    {
        #region Variables
        /// <summary>
        /// Shared connection that every method without a connection argument reuses; no method here
        /// closes it, so it stays open between calls once opened.
        /// </summary>
        PgSqlConnection PgCon;
        PgSqlCommand PgCmd;
        PgSqlDataAdapter PgAdp;
        /// <summary>
        /// Command, adapter and script fields are replaced by a new instance on each call; they
        /// only hold the most recent object.
        /// </summary>
        PgSqlScript PgScr;

        /// <summary>
        /// Set only by the C_Main constructor. SetSpecification reads ObjM.DVSpec, so call it only
        /// on an instance built with that constructor.
        /// </summary>
        C_Main ObjM;

        /// <summary>
        /// Each Get method assigns a new DataTable here, so a table returned earlier is not changed
        /// by a later call.
        /// </summary>
        DataTable DT;
        // Set while WriteLog inserts into log.comn_log, so a failing insert is not logged again.
        bool IsDBLogging;
        #endregion Variables

        public C_Common(C_Main PObjM)
        {
            try
            {
                ObjM = PObjM;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public C_Common()
        {
            try
            {
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        #region Write Log
        /// <summary>
        /// Builds the entry only when at least one target is enabled. It appends the machine name,
        /// the local time, ex.ToString() when ex is not null, and an end marker. The empty catch
        /// swallows any failure inside logging, so WriteLog never throws to its caller. For
        /// example, Msg "Pg Script\r\nSELECT 1" with a null ex becomes that text followed by the
        /// Machine, Date Time and ---End--- lines.
        /// </summary>
        public void WriteLog(object ex, string Msg)
        {
            try
            {
                // The entry is decorated once here, so the file and the table receive identical
                // text.
                if (C_Main.TxtLogFlag || C_Main.DBLogFlag)
                {
                    Msg = Msg + "\r\nMachine:" + System.Environment.MachineName;
                    Msg = Msg + "\r\nDate Time:" + System.DateTime.Now.ToString();
                    if (ex != null)
                    {
                        Msg = Msg + "\r\nError Message:" + ex.ToString();
                    }
                    Msg += "\r\n---End---\r\n";
                }

                if (C_Main.TxtLogFlag)
                {
                    if (!(Directory.Exists(C_Main.LogDirectory)))
                    {
                        Directory.CreateDirectory(C_Main.LogDirectory);
                    }

                    FileStream Fs;
                    // One file per distinct C_Main.CurrDate value. All entries made while that
                    // value is unchanged go into the same Log_ file under LogDirectory.
                    string FileName = C_Main.LogDirectory + "\\Log_" + C_Main.CurrDate + ".txt";
                    // An existing file is appended to and a missing one is created, so entries
                    // from earlier calls on the same date are kept.
                    if (File.Exists(FileName))
                    {
                        Fs = new FileStream(FileName, FileMode.Append);
                    }
                    else
                    {
                        Fs = new FileStream(FileName, FileMode.Create);
                    }
                    StreamWriter sw = new StreamWriter(Fs);
                    sw.WriteLine(Msg);
                    sw.Close();
                    Fs.Close();                   
                }

                // A failing PgScript calls WriteLog again. With the flag set, that nested call
                // still writes the text file but skips the table insert.
                if (C_Main.DBLogFlag && !IsDBLogging)
                {
                    IsDBLogging = true;
                    // Single quotes in Msg are doubled so the whole entry stays inside one SQL
                    // string literal. The finally clears the flag even when the insert throws, so
                    // the next WriteLog call can reach the table again.
                    try { PgScript("INSERT INTO log.comn_log (log, createdby) VALUES ( '" + Msg.Replace("'", "''") + "'," + C_Main.CurrUser + ");"); }
                    finally { IsDBLogging = false; }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ex = null;
                Msg = null;
            }
        }

        #endregion Write Log

        #region DBConnections
        /// <summary>
        /// Returns false without touching PgCon when C_Main.PGConStr is empty. Otherwise it opens
        /// the connection if needed and returns true. Any state other than Closed is left as it is
        /// and still returns true. A failure to open is logged and rethrown.
        /// </summary>
        public bool PGConnection()
        {
            try
            {
                if (C_Main.PGConStr != string.Empty)
                {
                    if (PgCon == null)
                    {                       
                        PgCon = new PgSqlConnection(C_Main.PGConStr);
                        PgCon.Open();
                    }
                    else if (PgCon.State == ConnectionState.Closed)
                    {
                        PgCon.Open();
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception Ex)
            {
                WriteLog(Ex, "");
                throw Ex;
            }
        }
        #endregion DBConnections

        #region PgSqlScript

        /// <summary>
        /// Runs possibly multi-statement text through PgSqlScript on the shared connection, using
        /// C_Main.PGCmdTimeOut. It returns false when there is no connection string or the script
        /// is empty. On failure the script text goes into the log entry before the exception is
        /// rethrown.
        /// </summary>
        public bool PgScript(string StrScript)
        {
            try
            {
                if (PGConnection() && StrScript != "")
                {
                    PgScr = new PgSqlScript(StrScript, PgCon);
                    PgScr.CommandTimeout = C_Main.PGCmdTimeOut;
                    PgScr.Execute();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, "Pg Script \r\n" + StrScript);
                throw ex;
            }
        }
        #endregion PgSqlScript

        #region PgSqlCommand
        /// <summary>
        /// Returns the row count from ExecuteNonQuery. It returns -1 without running anything when
        /// there is no connection string or the query is empty.
        /// </summary>
        public long PgExecute(string StrQry)
        {
            try
            {
                if (PGConnection() && StrQry != "")
                {
                    PgCmd = new PgSqlCommand(StrQry, PgCon);
                    PgCmd.CommandTimeout = C_Main.PGCmdTimeOut;
                    return PgCmd.ExecuteNonQuery();
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, "Pg Execute \r\n" + StrQry);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the first column of the first row as text. It returns null when the query is
        /// skipped or ExecuteScalar gives null. No CommandTimeout is set here, so the command keeps
        /// its provider default rather than PGCmdTimeOut.
        /// </summary>
        public string PgScaler(string StrQry)
        {
            try
            {
                if (PGConnection() && StrQry != "")
                {
                    PgCmd = new PgSqlCommand(StrQry, PgCon);
                    object Obj = PgCmd.ExecuteScalar();
                    if (Obj != null)
                    {
                        return Obj.ToString();
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, "Pg Execute \r\n" + StrQry);
                throw ex;
            }
        }
        #endregion PgSqlCommand

        #region Using Transaction
        /// <summary>
        /// Runs only on the caller's connection and only when it is already Open; otherwise it
        /// returns false without executing. On error it rolls back PgTran2, shows the message in a
        /// MessageBox, logs and rethrows. The caller therefore receives the exception with the
        /// transaction already rolled back.
        /// </summary>
        public bool PgScript(string StrScript, ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2)
        {
            try
            {
                if (PgCon2.State == ConnectionState.Open && StrScript != "")
                {
                    PgScr = new PgSqlScript(StrScript, PgCon2);
                    PgScr.Execute();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                PgTran2.Rollback();
                MessageBox.Show(ex.Message);
                WriteLog(ex, "");
                throw ex;
            }
        }

        /// <summary>
        /// Same flow as the script overload, but it uses the timeout passed in instead of
        /// C_Main.PGCmdTimeOut and returns the affected-row count, or -1 when skipped.
        /// </summary>
        public long PgExecute(string StrQry, ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2, int PgCmdTimeOut)
        {
            try
            {
                if (PgCon2.State == ConnectionState.Open && StrQry != "")
                {
                    PgCmd = new PgSqlCommand(StrQry, PgCon2);
                    PgCmd.CommandTimeout = PgCmdTimeOut;
                    return PgCmd.ExecuteNonQuery();
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                PgTran2.Rollback();
                MessageBox.Show(ex.Message);
                WriteLog(ex, "");
                throw ex;
            }
        }

        /// <summary>
        /// Transactional form of PgScaler. It needs an open caller connection, returns null when
        /// skipped or when the scalar is null, and rolls back PgTran2 before rethrowing.
        /// </summary>
        public string PgScaler(string StrQry, ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2)
        {
            try
            {
                if (PgCon2.State == ConnectionState.Open && StrQry != "")
                {
                    object Obj;

                    PgCmd = new PgSqlCommand(StrQry, PgCon2);
                    Obj = PgCmd.ExecuteScalar();
                    if (Obj != null)
                    {
                        return Obj.ToString();
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                PgTran2.Rollback();
                MessageBox.Show(ex.Message);
                WriteLog(ex, "");
                throw ex;
            }
        }
        #endregion

        #region Get Data
        /// <summary>
        /// Fills a new table from the shared connection. It returns null when there is no
        /// connection string or the query is empty. A query that matches no rows gives an empty
        /// table, not null.
        /// </summary>
        public DataTable GetDetDT(string StrQuery)
        {
            try
            {
                if (PGConnection())
                {
                    if (StrQuery != "")
                    {
                        PgAdp = new PgSqlDataAdapter(StrQuery, PgCon);
                        DT = new DataTable();
                        PgAdp.Fill(DT);
                        return DT;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, "");
                throw ex;
            }
        }

        /// <summary>
        /// Same as GetDetDT, but it returns the table's DefaultView so callers can set RowFilter or
        /// Sort without touching the query.
        /// </summary>
        public DataView GetDetDV(string StrQuery)
        {
            try
            {
                if (PGConnection())
                {
                    if (StrQuery != "")
                    {
                        PgAdp = new PgSqlDataAdapter(StrQuery, PgCon);
                        DT = new DataTable();
                        PgAdp.Fill(DT);
                        return DT.DefaultView;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, "");
                throw ex;
            }
        }

        /// <summary>
        /// Fills from the caller's connection with no state or empty-query check. Any adapter
        /// failure is logged and rethrown.
        /// </summary>
        public DataView GetDetDV(string StrQuery, ref PgSqlConnection PgCon2)
        {
            try
            {
                PgAdp = new PgSqlDataAdapter(StrQuery, PgCon2);
                DT = new DataTable();
                PgAdp.Fill(DT);
                return DT.DefaultView;
            }
            catch (Exception ex)
            {
                WriteLog(ex, "");
                throw ex;
            }
        }

        /// <summary>
        /// Returns only the first row, or null for no rows, no connection string or an empty query.
        /// If three rows come back, rows 1 and 2 are dropped. The returned row still belongs to the
        /// table in DT.
        /// </summary>
        public DataRow GetDetDR(string StrQuery)
        {
            try
            {
                if (PGConnection())
                {
                    if (StrQuery != "")
                    {
                        PgAdp = new PgSqlDataAdapter(StrQuery, PgCon);
                        DT = new DataTable();
                        PgAdp.Fill(DT);
                        return DT.Rows.Count > 0 ? DT.Rows[0] : null;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, "");
                throw ex;
            }
        }
        #endregion Get Data

        #region Grid Artifacts
        /// <summary>
        /// Turns every record cell of ColName into a drop-down bound to DV. DisplayMember is shown
        /// and ValueMember is stored. The Exclusive style limits entries to items in the list. A
        /// column name missing from the descriptor makes the call fail, and that failure is logged
        /// and rethrown.
        /// </summary>
        public void BindGridCombo(ref GridGroupingControl ObjGrd, string ColName, DataView DV, string DisplayMember, string ValueMember)
        {
            try
            {
                GridTableCellStyleInfo Info = ObjGrd.TableDescriptor.Columns[ColName].Appearance.AnyRecordFieldCell;
                Info.CellType = "ComboBox";
                Info.TextAlign = GridTextAlign.Left;
                Info.HorizontalAlignment = GridHorizontalAlignment.General;
                Info.DataSource = DV;
                Info.DisplayMember = DisplayMember;
                Info.ValueMember = ValueMember;
                Info.DropDownStyle = GridDropDownStyle.Exclusive;
            }
            catch (Exception ex)
            {
                WriteLog(ex, "");
                throw ex;
            }
        }

        public void BindGridDatePicker(ref GridGroupingControl ObjGrd, string ColumnPipe)
        {
            try
            {
                // ColumnPipe lists column names separated by "|"; empty segments are dropped. For
                // example, "OrderDate||DueDate" gives two columns, and each gets a calendar cell
                // with DateTime values. Record cells and the filter bar use the same dd.MMM.yyyy
                // format.
                string[] P = ColumnPipe.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in P)
                {
                    GridTableCellAppearance Info = ObjGrd.TableDescriptor.Columns[s].Appearance;
                    Info.AnyRecordFieldCell.CellType = "MonthCalendar";
                    Info.AnyRecordFieldCell.Format = "dd.MMM.yyyy";
                    Info.AnyRecordFieldCell.CellValueType = typeof(DateTime);

                    Info.FilterBarCell.Format = "dd.MMM.yyyy";
                    Info.FilterBarRowHeaderCell.Format = "dd.MMM.yyyy";
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, "");
                throw ex;
            }
        }

        /// <summary>
        /// Applies the optional filter setup, column settings and summary row to one table
        /// descriptor. With TableName, the named descriptor is used and new rows are disabled on
        /// it; without TableName, the grid's main descriptor is used.
        /// </summary>
        public void GridConfiguration(ref GridGroupingControl ObjGrid, string ColumnPipe, string SumColPipe, bool IsFilter, string TableName = null)
        {
            try
            {
                // Shows the grid-level filter bar and wires a dynamic filter that applies only
                // when the filter cell loses focus, not on each keystroke.
                if (IsFilter)
                {
                    ObjGrid.TopLevelGroupOptions.ShowFilterBar = true;
                    ObjGrid.OptimizeFilterPerformance = true;

                    GridDynamicFilter dynamicFilter = new GridDynamicFilter();
                    dynamicFilter.WireGrid(ObjGrid);
                    dynamicFilter.ApplyFilterOnlyOnCellLostFocus = true;
                }

                GridTableDescriptor tableDescriptor;
                if (TableName != null)
                {
                    tableDescriptor = ObjGrid.GetTableDescriptor(TableName);
                    tableDescriptor.AllowNew = false;
                }
                else
                {
                    tableDescriptor = ObjGrid.TableDescriptor;
                }
                tableDescriptor.TopLevelGroupOptions.ShowFilterBar = true;


                //--ColName,Width,ReadOnly|ColName,Width,ReadOnly
                if (ColumnPipe != null)
                {
                    string[] P = ColumnPipe.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in P)
                    {
                        // Each entry needs all three parts. The third must be an integer, so "1"
                        // gives true and "0" gives false. A shorter entry throws, and the failure
                        // is logged and rethrown.
                        string[] A = s.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        string Col = A[0];
                        int Width = Convert.ToInt32(A[1]);
                        bool IsReadOnly = Convert.ToBoolean(Convert.ToInt32(A[2]));

                        // Names not in the descriptor are skipped silently. For
                        // "ItemName,150,1|Qty,0,0", ItemName gets width 150, becomes read-only,
                        // becomes filterable and gets the header "Item Name". Qty gets width 0 and
                        // stays editable, but its header and filter are unchanged unless the
                        // program is in debug mode.
                        if (tableDescriptor.Columns.Contains(Col))
                        {
                            tableDescriptor.Columns[Col].ReadOnly = IsReadOnly;
                            // In debug mode widths are left as they are, and every listed column
                            // gets a filter and a spaced header whatever its width.
                            if (!C_Main.IsDebugMode)
                            {
                                tableDescriptor.Columns[Col].Width = Width;
                            }
                            if (Width > 0 || C_Main.IsDebugMode)
                            {
                                tableDescriptor.Columns[Col].AllowFilter = true;
                                // Puts a space before each uppercase letter and trims the leading
                                // one, so "ItemName" becomes " Item Name" and then "Item Name".
                                tableDescriptor.Columns[Col].HeaderText = Regex.Replace(Col, "(\\p{Lu})", " $1").TrimStart();
                            }
                        }
                    }
                }
                if (SumColPipe != null)
                {
                    GridSummaryRowDescriptor SumRowDescriptor = new GridSummaryRowDescriptor();
                    SumRowDescriptor.Appearance.AnySummaryCell.Interior = new BrushInfo(Color.FromArgb(255, 231, 162));
                    // Entries are "Column,Summary". For "Qty,Sum|ItemName,Count", Qty gets the
                    // format "={Sum}" and the name "TotalQty". ItemName uses the Count type; every
                    // other summary name uses SummaryFormat with that name in braces. All entries
                    // share one tinted summary row with bold cells.
                    string[] Sp = SumColPipe.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in Sp)
                    {
                        string[] A = s.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        GridSummaryColumnDescriptor SumColDescriptor = new GridSummaryColumnDescriptor();
                        SumColDescriptor.Appearance.AnySummaryCell.HorizontalAlignment = GridHorizontalAlignment.Left;
                        SumColDescriptor.DataMember = A[0];
                        SumColDescriptor.Format = "={" + A[1] + "}";
                        SumColDescriptor.Name = "Total" + A[0];
                        if ("Count" == A[1])
                        {
                            SumColDescriptor.SummaryType = Syncfusion.Grouping.SummaryType.Count;
                        }
                        else
                        {
                            SumColDescriptor.SummaryType = Syncfusion.Grouping.SummaryType.SummaryFormat;
                        }
                        SumRowDescriptor.SummaryColumns.Add(SumColDescriptor);
                    }
                    tableDescriptor.SummaryRows.Add(SumRowDescriptor);
                    tableDescriptor.Appearance.AnySummaryCell.Font.Bold = true;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, "");
                throw ex;
            }
        }

        /// <summary>
        /// Shows only the DVSpec rows whose IsBatch matches. The bool concatenates as
        /// "IsBatch=True" or "IsBatch=False", which DataView filter syntax accepts. For each row,
        /// the grid column named in field gets width 80, is made editable and takes
        /// specificationname as its header. Its cell setup then follows specificationtype.
        /// </summary>
        public void SetSpecification(ref GridGroupingControl ObjGrd, bool IsBatch)
        {
            try
            {
                ObjM.DVSpec.RowFilter = "IsBatch=" + IsBatch;
                foreach (DataRowView DRV in ObjM.DVSpec)
                {
                    ObjGrd.TableDescriptor.Columns[DRV["field"].ToString()].Width = 80;
                    ObjGrd.TableDescriptor.Columns[DRV["field"].ToString()].ReadOnly = false;
                    ObjGrd.TableDescriptor.Columns[DRV["field"].ToString()].HeaderText = DRV["specificationname"].ToString();

                    GridTableCellStyleInfo Info = ObjGrd.TableDescriptor.Columns[DRV["field"].ToString()].Appearance.AnyRecordFieldCell;
                    switch (DRV["specificationtype"].ToString())
                    {
                        case "Boolean":
                            Info.CellValueType = typeof(bool);
                            Info.CellType = "CheckBox";
                            break;
                        case "Double":
                            Info.CellValueType = typeof(decimal);
                            break;
                        case "Number":
                            Info.CellValueType = typeof(long);
                            break;
                        case "ComboBox":
                            // The drop-down items come from description split on commas with empty
                            // items removed, so "Red,Green,,Blue" gives three items.
                            string[] CmboData = DRV["description"].ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            Info.CellType = "ComboBox";
                            Info.DataSource = CmboData;
                            Info.DropDownStyle = GridDropDownStyle.Exclusive;
                            break;
                        case "Date":
                            Info.CellType = "MonthCalendar";
                            Info.Format = "dd.MMM.yyyy";
                            Info.CellValueType = typeof(DateTime);
                            break;
                        // Any specificationtype not matched above is treated as plain text.
                        default:
                            Info.CellValueType = typeof(string);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, "");
                throw ex;
            }
            finally
            {
                // Clears the filter even after a failure, so other users of DVSpec see all rows
                // again.
                ObjM.DVSpec.RowFilter = null;
            }
        }
        #endregion Grid Artifacts

        #region Convert
        /// <summary>
        /// Turns a value into SQL literal text. Null is returned as null, and an empty string
        /// becomes the word null without quotes. Anything else is wrapped in single quotes with
        /// inner quotes doubled, so it's becomes 'it''s'. Type 1 first formats the value as a
        /// dd.MMM.yyyy date, using the current culture's month names. A value that cannot convert
        /// to a date makes the call fail, and that failure is logged and rethrown.
        /// </summary>
        public object SingleQuote(object Str, int _Type)
        {
            try
            {
                if (Str != null)
                {
                    if (Str.ToString().Length > 0)
                    {
                        switch (_Type)
                        {
                            case 1:
                                Str = Convert.ToDateTime(Str).ToString("dd.MMM.yyyy");
                                break;
                            default:
                                break;
                        }
                        Str = "'" + Str.ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        Str = "null";
                    }

                }
                return Str;
            }
            catch (Exception ex)
            {
                WriteLog(ex, "");
                throw ex;
            }
        }
        #endregion Convert
    }
}
