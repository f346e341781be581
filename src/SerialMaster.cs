/*
 * Lets the user enter or edit the serial rows of one item in a grouping grid bound to DataViews
 * carried by the shared ObjM object, and results are written back into that object.
 * ObjM.IsUpdateMode picks the path: update mode shows DVSavedSerial and flags each edited row
 * IsModified, while inward mode shows DVSerial with quantity, rack, batch and scan-selection
 * columns. Load binds and configures the grid, the value-changed handler fills defaults and
 * per-row rules as cells change, and Apply checks rack and quantity totals before closing with
 * DialogResult.Yes. Every handler logs through ObjC and rethrows.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Tools;
using System.Drawing.Drawing2D;
using Syncfusion.GridHelperClasses;// This library was mandatory when we refer the Grid Controls
using Devart.Data.PostgreSql;
using System.Linq;



namespace RackStock_DLL
{
    public class SerialMaster : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared state passed in by the caller: the serial, saved-serial, batch and rack
		/// DataViews, mode flags, item keys and required quantity. The form writes rows, ItemFlag
		/// and IsShowSavedSerial back into it.
		/// </summary>
		private C_Main ObjM;
		/// <summary>
		/// Helper built from ObjM for grid layout, combo and date-picker binding, and error
		/// logging.
		/// </summary>
		private C_Common ObjC;

        #region Constructor

        /// <summary>
        /// ObjM and ObjC are set here before Load runs, since every handler reads them. At this
        /// point only the header labels and the saved-serial checkbox depend on the mode.
        /// </summary>
        public SerialMaster(C_Main PObjM)
		{
			// If construction fails before ObjC is assigned, the catch builds a temporary C_Common
			// so the error can still be logged.
			try
			{
				//Required for Windows Form Designer support
				InitializeComponent();
				ObjM = PObjM;
                ObjC = new C_Common(PObjM);
                if (ObjM.IsUpdateMode)
                {
                    autoLabel_Desc.Text = "Update created serial details. you can filter and apply to all records.";
                    autoLabel_3.Visible = false;
                    checkBoxAdv_IsShowSavedSerial.Visible = false;
                }
                else
                {
                    autoLabel_1.Text = "Required Total Qty:";
                    autoLabel_2.Text = PObjM.ItemQty.ToString();
                    autoLabel_4.Text = ObjM.StoreStageName;
                    autoLabel_3.Visible = true;
                    checkBoxAdv_IsShowSavedSerial.Visible = true;
                    // Seeds the checkbox from ObjM; its change handler copies the value back, so
                    // the setting round-trips through ObjM.
                    checkBoxAdv_IsShowSavedSerial.Checked = ObjM.IsShowSavedSerial;
                    autoLabel_Desc.Text = "Create the new serrial's  for inward transactions. Rack must be selected. if manual serial is present,Qty must be 1.  Builk serial generation posbile.Batch must be selected if batch enabled.";
                }
			}
			catch(Exception Ex)
			{
                (ObjC ?? new C_Common(PObjM)).WriteLog(Ex, "");
				throw Ex;
			}
		}
		#endregion Constructor

        #region Events
        /// <summary>
        /// Binds the grid to the view for the current mode, then configures its columns by name.
        /// Each GridConfiguration string lists pipe-separated column,width,flag entries, and the
        /// later single-entry calls adjust one column of the layout already set.
        /// </summary>
        private void SerialMaster_Load(object sender, System.EventArgs e)
        {
            try
            {
                if (ObjM.IsUpdateMode)
                {
                    gridGroupingControl_SerialMast.DataSource = ObjM.DVSavedSerial;

                    ObjC.GridConfiguration(ref gridGroupingControl_SerialMast, "BatchNo,100,1|UserLotNo,100,1|SerialDate,90,1|MFGDate,90,0|ExpiryDate,90,0|CostPrice,80,0|MRP,80,0|batchid,0,1|itemid,0,1|SerialNo,130,1|UserSerialNo,130,0|field1,0,1|field2,0,1|field3,0,1|field4,0,1|field5,0,1|field6,0,1|field7,0,1|field8,0,1|field9,0,1|field10,0,1|branchid,0,1|formid,0,1|docid,0,1|docdetailid,0,1|serialid,0,1|IsModified,50,1", "SerialNo,Count", true, null);

                    ObjC.BindGridDatePicker(ref gridGroupingControl_SerialMast, "SerialDate|MfgDate|ExpiryDate");
                    ObjC.SetSpecification(ref gridGroupingControl_SerialMast, false);
                    // Puts the cursor on UserSerialNo of the first record. This needs
                    // DVSavedSerial to show at least one record; with none, indexing
                    // FilteredRecords fails and the error is logged and rethrown.
                    gridGroupingControl_SerialMast.Table.FilteredRecords[0].SetCurrent("UserSerialNo");
                }
                else
                {
                    gridGroupingControl_SerialMast.DataSource = ObjM.DVSerial;

                    ObjC.GridConfiguration(ref gridGroupingControl_SerialMast, "itemtype,0,1|itemqty,0,1|InQty,80,0|OutQty,0,1|SerialDate,90,0|MFGDate,90,0|ExpiryDate,90,0|CostPrice,80,0|MRP,80,0|InQty,80,0|isfstore,0,1|fstorestageid,0,1|batchid,0,1|itemid,0,1|SerialNo,0,1|UserSerialNo,130,0|parentid,0,1|field1,0,1|field2,0,1|field3,0,1|field4,0,1|field5,0,1|field6,0,1|field7,0,1|field8,0,1|field9,0,1|field10,0,1", "InQty,Sum", true, null);
                    ObjC.SetSpecification(ref gridGroupingControl_SerialMast, false);
                    if (ObjM.IsBatch)
                    {
                        // Batch mode turns batchid into a visible Batch No combo that displays
                        // BatchNo from DVBatch and stores BatchId.
                        ObjC.GridConfiguration(ref gridGroupingControl_SerialMast, "batchid, 100, 0", null, false, null);
                        gridGroupingControl_SerialMast.TableDescriptor.Columns["batchid"].HeaderText = "Batch No";
                        ObjC.BindGridCombo(ref gridGroupingControl_SerialMast, "batchid", ObjM.DVBatch, "BatchNo", "BatchId");
                    }

                    // Scan mode shows the scanned serial numbers read-only and blocks new rows.
                    // Batch, quantity and serial are locked, so a row changes only through the
                    // isselect tick, which the value-changed handler turns into a quantity of 1 or
                    // 0.
                    if (ObjM.IsScan)
                    {
                        ObjC.GridConfiguration(ref gridGroupingControl_SerialMast, "SerialNo, 100, 0", null, false, null);
                        ObjC.GridConfiguration(ref gridGroupingControl_SerialMast, "serialid, 0, 0", null, false, null);
                        gridGroupingControl_SerialMast.TableDescriptor.Columns["SerialNo"].HeaderText = "Serial No";
                        gridGroupingControl_SerialMast.TableDescriptor.Columns["isselect"].HeaderText = "Select";
                        gridGroupingControl_SerialMast.TableDescriptor.AllowNew = false;
                        gridGroupingControl_SerialMast.TableDescriptor.Columns["batchid"].ReadOnly = true;
                        gridGroupingControl_SerialMast.TableDescriptor.Columns["InQty"].ReadOnly = true;
                        gridGroupingControl_SerialMast.TableDescriptor.Columns["SerialNo"].ReadOnly = true;
                    }
                    ObjC.BindGridDatePicker(ref gridGroupingControl_SerialMast, "SerialDate|MFGDate|ExpiryDate");

                    // The rack combo displays RackCode and stores RackId in FromRack; Apply counts
                    // rows with FromRack>0 as racked.
                    ObjC.BindGridCombo(ref gridGroupingControl_SerialMast, "FromRack", ObjM.DVRack, "RackCode", "RackId");

                    // Guarantees at least one row, so the first-row assignment below and the
                    // SetCurrent call at the end have a record to use.
                    if (ObjM.DVSerial.Count <= 0) { ObjM.DVSerial.Table.Rows.Add(); }
                    
                    // Outside scan mode, the whole required quantity starts on the first row, so a
                    // single-row entry already meets Apply's sum check; for example, ItemQty 5
                    // gives InQty 5. In scan mode, quantities come only from ticks.
                    if (!ObjM.IsScan)
                    {
                        ObjM.DVSerial[0]["InQty"] = ObjM.ItemQty;
                    }
                    // Commits the blank row and preset quantity, so they count as original values
                    // in the table's row states rather than as pending edits.
                    ObjM.DVSerial.Table.AcceptChanges();


                    gridGroupingControl_SerialMast.TableControl.Refresh();

                    // A width of 0 is used when ObjM asks to hide the rack column, and 150
                    // otherwise.
                    if (ObjM.IsHideRack) { ObjC.GridConfiguration(ref gridGroupingControl_SerialMast, "FromRack,0,0", null, false, null); }
                    else { ObjC.GridConfiguration(ref gridGroupingControl_SerialMast, "FromRack,150,0", null, false, null); }
                    // Starts editing at InQty of the first record, which exists because of the
                    // empty-row step above.
                    gridGroupingControl_SerialMast.Table.FilteredRecords[0].SetCurrent("InQty");
                }
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        /// <summary>
        /// Runs after each cell edit. The message label is cleared first, so only the rule hit by
        /// this edit is shown. Dates left empty take the document date, prices that are empty or
        /// negative become 0 (for example, -5 becomes 0), and in update mode the row is flagged
        /// IsModified whatever column changed.
        /// </summary>
        private void gridGroupingControl_SerialMast_RecordValueChanged(object sender, Syncfusion.Grouping.RecordValueChangedEventArgs e)
        {
            try
            {
                autoLabel_Message.Text = "";
                autoLabel2.Visible = false;
                string ColName = e.Column;
                switch (ColName)
                {
                    case "SerialDate":
                    case "MFGDate":
                    case "ExpiryDate":
                        if (e.Record.GetValue(ColName) == DBNull.Value)
                        {
                            e.Record.SetValue(ColName, ObjM.DocDate);
                            autoLabel_Message.Text = "Default Document Date Applied!";
                            autoLabel2.Visible = true;
                        }
                        break;
                    case "MRP":
                    case "CostPrice":
                        if (e.Record.GetValue(ColName) == DBNull.Value || Convert.ToDecimal(e.Record.GetValue(ColName)) < 0)
                        {
                            e.Record.SetValue(ColName, 0);
                            autoLabel_Message.Text = "Default Value Applied!";
                            autoLabel2.Visible = true;
                        }
                        break;
                    // Ticking a scanned serial gives it one unit in both InQty and ItemQty, and
                    // unticking sets both to 0. AcceptChanges then commits the values straight to
                    // the table.
                    case "isselect":
                        if (Convert.ToBoolean(e.Record.GetValue(ColName)))
                        {
                            e.Record.SetValue("InQty", 1);
                            e.Record.SetValue("ItemQty", 1);
                            autoLabel_Message.Text = "Default Value Applied!";
                            autoLabel2.Visible = true;
                            ObjM.DVSerial.Table.AcceptChanges();
                        }
                        else
                        {
                            e.Record.SetValue("InQty", 0);
                            e.Record.SetValue("ItemQty", 0);
                            autoLabel_Message.Text = "Default Value Applied!";
                            autoLabel2.Visible = true;
                            ObjM.DVSerial.Table.AcceptChanges();
                        }
                        break;
                    default:
                        // Outside update mode, a row with a user serial number may hold only one
                        // unit. Example: entering a serial on a row with InQty 3 resets it to 1. A
                        // row with an empty InQty, InQty 1 or less, or no serial, is left alone.
                        if (!ObjM.IsUpdateMode && (ColName == "InQty" || ColName == "UserSerialNo"))
                        {
                            if (e.Record.GetValue("UserSerialNo") == null) { }
                            else if (e.Record.GetValue("InQty") == DBNull.Value || Convert.ToDecimal(e.Record.GetValue("InQty")) <= 1) { }
                            else
                            {

                                if (e.Record.GetValue("UserSerialNo").ToString().Trim().Length > 0)
                                {
                                    e.Record.SetValue("InQty", 1);
                                    autoLabel_Message.Text = "If user serial number there,InQty must be 1!";
                                    autoLabel2.Visible = true;
                                }

                            }
                        }
                        break;
                }
                if (ObjM.IsUpdateMode) { e.Record.SetValue("IsModified", true); }

            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        /// <summary>
        /// In update mode nothing is checked and the dialog simply closes with Yes. Otherwise the
        /// rows are validated against the current item, store stage, store flag and parent filter;
        /// on failure a message is shown and the dialog stays open with no rows deleted.
        /// </summary>
        private void buttonAdv_Apply_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!ObjM.IsUpdateMode)
                {
                    int i;
                    // For form 626, racks on unticked rows are cleared first, so those rows do not
                    // enter the rack counts below.
                    if (ObjM.FormId == 626)
                    {
                        for (i = ObjM.DVSerial.Table.Rows.Count - 1; i >= 0; i--)
                        {
                            if (!Convert.ToBoolean(ObjM.DVSerial.Table.Rows[i]["isselect"]))
                            {
                                ObjM.DVSerial.Table.Rows[i]["FromRack"] = DBNull.Value;
                            }
                        }
                    }

                    // i counts rows with a quantity, j rows with a rack, and k rows with both.
                    // They all match only when each quantity row has a rack and each racked row
                    // has a quantity. Example: rows (InQty 2, rack 7) and (InQty 3, no rack) give
                    // i=2, j=1, k=1 and stop the apply.
                    i = Convert.ToInt32(ObjM.DVSerial.Table.Compute("Count(InQty)", "InQty>0 and ItemId=" + ObjM.ItemId + " and fstorestageid=" + ObjM.FStoreStageId + " and isfstore=" + ObjM.IsFStore + " and parentid=" + ObjM.ParentId + ""));
                    int j = Convert.ToInt32(ObjM.DVSerial.Table.Compute("Count(InQty)", "FromRack>0 and ItemId=" + ObjM.ItemId + " and fstorestageid=" + ObjM.FStoreStageId + " and isfstore=" + ObjM.IsFStore + " and parentid=" + ObjM.ParentId + ""));
                    int k = Convert.ToInt32(ObjM.DVSerial.Table.Compute("Count(InQty)", "InQty>0 and FromRack>0 and ItemId=" + ObjM.ItemId + " and fstorestageid=" + ObjM.FStoreStageId + " and isfstore=" + ObjM.IsFStore + " and parentid=" + ObjM.ParentId + ""));
                    if (i != j || i != k || j != k)
                    {
                        autoLabel_Message.Text = "'FromRack' must be selected only if 'InQty'>0 !";
                        autoLabel2.Visible = true;
                        return;
                    }
                    // The InQty sum for the same item, stage and parent filter must equal the
                    // required quantity exactly. Example: ItemQty 5 passes with rows of 2 and 3
                    // and fails with 2 and 2. An empty match gives DBNull, which counts as 0.
                    Object Obj = ObjM.DVSerial.Table.Compute("sum(InQty)", "ItemId=" + ObjM.ItemId + " and fstorestageid=" + ObjM.FStoreStageId + " and isfstore=" + ObjM.IsFStore + " and parentid=" + ObjM.ParentId + "");
                    if (Obj == DBNull.Value) { Obj = 0; }
                    // The comparison is exact in decimal, so a fractional shortfall such as 4.5
                    // against 5 also fails.
                    if (Convert.ToDecimal(Obj) != ObjM.ItemQty)
                    {
                        autoLabel_Message.Text = "Total 'InQty' must be equal to 'ItemQty'.";
                        autoLabel2.Visible = true;
                        return;
                    }
                    // Unticked rows are removed for form 626 only after both checks pass. The loop
                    // runs backwards so that rows removed during the loop do not shift the indexes
                    // still to visit, and AcceptChanges finalises the deletions.
                    if (ObjM.FormId == 626)
                    {
                        for (i = ObjM.DVSerial.Table.Rows.Count - 1; i >= 0; i--)
                        {
                            if (!Convert.ToBoolean(ObjM.DVSerial.Table.Rows[i]["isselect"]))
                            {
                                ObjM.DVSerial.Table.Rows[i].Delete();
                            }
                        }
                        ObjM.DVSerial.Table.AcceptChanges();
                    }
                }

                // ItemFlag and DialogResult.Yes mark the serials as accepted. Cancel closes with
                // DialogResult.Cancel and leaves ItemFlag untouched.
                ObjM.ItemFlag = true;
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        private void checkBoxAdv_IsShowSavedSerial_CheckStateChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Copies the checkbox into ObjM, so the choice outlives the dialog.
                ObjM.IsShowSavedSerial = checkBoxAdv_IsShowSavedSerial.Checked;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        private void SerialMaster_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so the form sees Ctrl+A before the grid does. Each press flips
                // the hidden select-all checkbox, and its CheckStateChanged handler does the work.
                // Only scanned serials have the select column it ticks.
                if (e.Control && e.KeyCode == Keys.A && ObjM.IsScan)
                {
                    checkBoxAdv_SelectAll.Checked = !checkBoxAdv_SelectAll.Checked;
                }
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        /// <summary>
        /// Only item types 3 and 4 react; for any other type, ticking or clearing the hidden
        /// checkbox changes no row.
        /// </summary>
        private void checkBoxAdv_SelectAll_CheckStateChanged(object sender, System.EventArgs e)
        {
            try
            {

                switch (ObjM.ItemType)
                {
                    case 3:
                    case 4:
                        // When the ticked rows already reach or pass ItemQty, the Take count is
                        // zero or negative and no further row is ticked.
                        if (checkBoxAdv_SelectAll.Checked)
                        {

                            // Take caps the selection at what the required quantity still lacks.
                            // Example: with ItemQty 4, one row already ticked and ten unselected
                            // rows, only the first three get isselect, quantity 1 and the default
                            // rack. Together they sum to 4, which the apply check expects.
                            ObjM.DVSerial.Table.Select("ItemId=" + ObjM.ItemId + " and (isselect=false or InQty=0)").Take(Convert.ToInt32(ObjM.ItemQty) - ObjM.DVSerial.Table.Select("ItemId=" + ObjM.ItemId + " and isselect=true and InQty>0").Length).ToList().ForEach(r => { r["isselect"] = true; r["InQty"] = 1; r["ItemQty"] = 1; r["FromRack"] = ObjM.DefaultRackF; });
                            ObjM.DVSerial.Table.AcceptChanges();

                        }
                        else
                        {
                            // The clear takes every selected row. Rack values are left as they
                            // are, and apply clears them for unselected rows in form 626.
                            ObjM.DVSerial.Table.Select("ItemId=" + ObjM.ItemId + " and (isselect=true or InQty>0)").ToList().ForEach(r => { r["isselect"] = false; r["ItemQty"] = 0; r["InQty"] = 0; });
                            ObjM.DVSerial.Table.AcceptChanges();
                        }
                        break;
                }
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }
        #endregion Events

        #region Windows Forms Designer Generated Code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanel_Top;
        private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanel_Bottom;
        private Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl gridGroupingControl_SerialMast;
        internal Syncfusion.Windows.Forms.ButtonAdv buttonAdv_Apply;
        internal Syncfusion.Windows.Forms.ButtonAdv BtnCancel_Cancel;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_1;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_2;
        /// <summary>
        /// Caption for the message label; the handlers make it visible whenever they set a message.
        /// </summary>
        private AutoLabel autoLabel2;
        private AutoLabel autoLabel_Message;
        private AutoLabel autoLabel_4;
        private AutoLabel autoLabel_3;
        private Syncfusion.Windows.Forms.Tools.CheckBoxAdv checkBoxAdv_IsShowSavedSerial;
        private AutoLabel autoLabel_Desc;
        private Syncfusion.Windows.Forms.Tools.CheckBoxAdv checkBoxAdv_SelectAll;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit Dispose, then lets
            // the base form release its controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gradientPanel_Top = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.autoLabel_Desc = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_4 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_3 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_2 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_1 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.gradientPanel_Bottom = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.checkBoxAdv_IsShowSavedSerial = new Syncfusion.Windows.Forms.Tools.CheckBoxAdv();
            this.autoLabel2 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_Message = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.buttonAdv_Apply = new Syncfusion.Windows.Forms.ButtonAdv();
            this.BtnCancel_Cancel = new Syncfusion.Windows.Forms.ButtonAdv();
            this.gridGroupingControl_SerialMast = new Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl();
            this.checkBoxAdv_SelectAll = new Syncfusion.Windows.Forms.Tools.CheckBoxAdv();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Top)).BeginInit();
            this.gradientPanel_Top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Bottom)).BeginInit();
            this.gradientPanel_Bottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxAdv_IsShowSavedSerial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl_SerialMast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxAdv_SelectAll)).BeginInit();
            this.SuspendLayout();
            // 
            // gradientPanel_Top
            // 
            this.gradientPanel_Top.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))))
                        , System.Drawing.Color.White);
            this.gradientPanel_Top.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanel_Top.Controls.Add(this.autoLabel_Desc);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_4);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_3);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_2);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_1);
            this.gradientPanel_Top.Dock = System.Windows.Forms.DockStyle.Top;
            this.gradientPanel_Top.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gradientPanel_Top.Location = new System.Drawing.Point(0, 0);
            this.gradientPanel_Top.Name = "gradientPanel_Top";
            this.gradientPanel_Top.Size = new System.Drawing.Size(880, 48);
            this.gradientPanel_Top.TabIndex = 0;
            // 
            // autoLabel_Desc
            // 
            this.autoLabel_Desc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.autoLabel_Desc.AutoSize = false;
            this.autoLabel_Desc.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_Desc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_Desc.Location = new System.Drawing.Point(287, 3);
            this.autoLabel_Desc.Name = "autoLabel_Desc";
            this.autoLabel_Desc.Size = new System.Drawing.Size(588, 36);
            this.autoLabel_Desc.TabIndex = 9;
            this.autoLabel_Desc.UseCompatibleTextRendering = true;
            // 
            // autoLabel_4
            // 
            this.autoLabel_4.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_4.Location = new System.Drawing.Point(118, 26);
            this.autoLabel_4.Name = "autoLabel_4";
            this.autoLabel_4.Size = new System.Drawing.Size(0, 13);
            this.autoLabel_4.TabIndex = 5;
            // 
            // autoLabel_3
            // 
            this.autoLabel_3.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_3.Location = new System.Drawing.Point(5, 26);
            this.autoLabel_3.Name = "autoLabel_3";
            this.autoLabel_3.Size = new System.Drawing.Size(78, 13);
            this.autoLabel_3.TabIndex = 4;
            this.autoLabel_3.Text = "Store / Stage :";
            // 
            // autoLabel_2
            // 
            this.autoLabel_2.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_2.Location = new System.Drawing.Point(118, 6);
            this.autoLabel_2.Name = "autoLabel_2";
            this.autoLabel_2.Size = new System.Drawing.Size(0, 13);
            this.autoLabel_2.TabIndex = 1;
            // 
            // autoLabel_1
            // 
            this.autoLabel_1.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_1.Location = new System.Drawing.Point(6, 6);
            this.autoLabel_1.Name = "autoLabel_1";
            this.autoLabel_1.Size = new System.Drawing.Size(0, 13);
            this.autoLabel_1.TabIndex = 0;
            // 
            // gradientPanel_Bottom
            // 
            this.gradientPanel_Bottom.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))))
                        , System.Drawing.Color.White);
            this.gradientPanel_Bottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanel_Bottom.Controls.Add(this.checkBoxAdv_SelectAll);
            this.gradientPanel_Bottom.Controls.Add(this.checkBoxAdv_IsShowSavedSerial);
            this.gradientPanel_Bottom.Controls.Add(this.autoLabel2);
            this.gradientPanel_Bottom.Controls.Add(this.autoLabel_Message);
            this.gradientPanel_Bottom.Controls.Add(this.buttonAdv_Apply);
            this.gradientPanel_Bottom.Controls.Add(this.BtnCancel_Cancel);
            this.gradientPanel_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gradientPanel_Bottom.Location = new System.Drawing.Point(0, 421);
            this.gradientPanel_Bottom.Name = "gradientPanel_Bottom";
            this.gradientPanel_Bottom.Size = new System.Drawing.Size(880, 29);
            this.gradientPanel_Bottom.TabIndex = 1;
            // 
            // checkBoxAdv_IsShowSavedSerial
            // 
            this.checkBoxAdv_IsShowSavedSerial.Location = new System.Drawing.Point(554, 4);
            this.checkBoxAdv_IsShowSavedSerial.MetroColor = System.Drawing.Color.Empty;
            this.checkBoxAdv_IsShowSavedSerial.Name = "checkBoxAdv_IsShowSavedSerial";
            this.checkBoxAdv_IsShowSavedSerial.Size = new System.Drawing.Size(139, 18);
            this.checkBoxAdv_IsShowSavedSerial.TabIndex = 8;
            this.checkBoxAdv_IsShowSavedSerial.Text = "Is Show Saved Serials ";
            this.checkBoxAdv_IsShowSavedSerial.CheckStateChanged += new System.EventHandler(this.checkBoxAdv_IsShowSavedSerial_CheckStateChanged);
            // 
            // autoLabel2
            // 
            this.autoLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.autoLabel2.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel2.Location = new System.Drawing.Point(11, 7);
            this.autoLabel2.Name = "autoLabel2";
            this.autoLabel2.Size = new System.Drawing.Size(76, 13);
            this.autoLabel2.TabIndex = 7;
            this.autoLabel2.Text = "Last Message:";
            // 
            // autoLabel_Message
            // 
            this.autoLabel_Message.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.autoLabel_Message.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_Message.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_Message.ForeColor = System.Drawing.Color.Red;
            this.autoLabel_Message.Location = new System.Drawing.Point(90, 7);
            this.autoLabel_Message.Name = "autoLabel_Message";
            this.autoLabel_Message.Size = new System.Drawing.Size(11, 13);
            this.autoLabel_Message.TabIndex = 6;
            this.autoLabel_Message.Text = "-";
            // 
            // buttonAdv_Apply
            // 
            this.buttonAdv_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdv_Apply.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.buttonAdv_Apply.BeforeTouchSize = new System.Drawing.Size(79, 25);
            this.buttonAdv_Apply.BorderStyleAdv = Syncfusion.Windows.Forms.ButtonAdvBorderStyle.Rectangular;
            this.buttonAdv_Apply.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdv_Apply.ForeColor = System.Drawing.Color.Black;
            this.buttonAdv_Apply.Location = new System.Drawing.Point(700, 1);
            this.buttonAdv_Apply.Name = "buttonAdv_Apply";
            this.buttonAdv_Apply.Size = new System.Drawing.Size(79, 25);
            this.buttonAdv_Apply.TabIndex = 5;
            this.buttonAdv_Apply.Text = "&Apply";
            this.buttonAdv_Apply.ThemeName = "Office2007";
            this.buttonAdv_Apply.UseVisualStyle = true;
            this.buttonAdv_Apply.Click += new System.EventHandler(this.buttonAdv_Apply_Click);
            // 
            // BtnCancel_Cancel
            // 
            this.BtnCancel_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel_Cancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.BtnCancel_Cancel.BeforeTouchSize = new System.Drawing.Size(79, 25);
            this.BtnCancel_Cancel.BorderStyleAdv = Syncfusion.Windows.Forms.ButtonAdvBorderStyle.Rectangular;
            this.BtnCancel_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel_Cancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel_Cancel.ForeColor = System.Drawing.Color.Black;
            this.BtnCancel_Cancel.Location = new System.Drawing.Point(792, 1);
            this.BtnCancel_Cancel.Name = "BtnCancel_Cancel";
            this.BtnCancel_Cancel.Size = new System.Drawing.Size(79, 25);
            this.BtnCancel_Cancel.TabIndex = 4;
            this.BtnCancel_Cancel.Text = "&Cancel";
            this.BtnCancel_Cancel.ThemeName = "Office2007";
            this.BtnCancel_Cancel.UseVisualStyle = true;
            // 
            // gridGroupingControl_SerialMast
            // 
            this.gridGroupingControl_SerialMast.AlphaBlendSelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(10)))), ((int)(((byte)(36)))), ((int)(((byte)(106)))));
            this.gridGroupingControl_SerialMast.BackColor = System.Drawing.SystemColors.Window;
            this.gridGroupingControl_SerialMast.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridGroupingControl_SerialMast.ColorStyles = Syncfusion.Windows.Forms.ColorStyles.NonIntense;
            this.gridGroupingControl_SerialMast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridGroupingControl_SerialMast.GridOfficeScrollBars = Syncfusion.Windows.Forms.OfficeScrollBars.None;
            this.gridGroupingControl_SerialMast.GridVisualStyles = Syncfusion.Windows.Forms.GridVisualStyles.Office2007Blue;
            this.gridGroupingControl_SerialMast.Location = new System.Drawing.Point(0, 48);
            this.gridGroupingControl_SerialMast.Name = "gridGroupingControl_SerialMast";
            this.gridGroupingControl_SerialMast.Office2007ScrollBars = true;
            this.gridGroupingControl_SerialMast.Size = new System.Drawing.Size(880, 373);
            this.gridGroupingControl_SerialMast.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.GrayWhenLostFocus;
            this.gridGroupingControl_SerialMast.TableDescriptor.TableOptions.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Multiple;
            this.gridGroupingControl_SerialMast.TabIndex = 1;
            this.gridGroupingControl_SerialMast.Text = "gridGroupingControl1";
            this.gridGroupingControl_SerialMast.TopLevelGroupOptions.CaptionText = "RecordCount: {RecordCount}";
            this.gridGroupingControl_SerialMast.TopLevelGroupOptions.ShowAddNewRecordAfterDetails = true;
            this.gridGroupingControl_SerialMast.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails = false;
            this.gridGroupingControl_SerialMast.UseRightToLeftCompatibleTextBox = true;
            this.gridGroupingControl_SerialMast.VersionInfo = "11.3040.0.30";
            this.gridGroupingControl_SerialMast.RecordValueChanged += new Syncfusion.Grouping.RecordValueChangedEventHandler(this.gridGroupingControl_SerialMast_RecordValueChanged);
            // 
            // checkBoxAdv_SelectAll
            // 
            this.checkBoxAdv_SelectAll.BeforeTouchSize = new System.Drawing.Size(22, 21);
            this.checkBoxAdv_SelectAll.Location = new System.Drawing.Point(526, 3);
            this.checkBoxAdv_SelectAll.MetroColor = System.Drawing.Color.Empty;
            this.checkBoxAdv_SelectAll.Name = "checkBoxAdv_SelectAll";
            this.checkBoxAdv_SelectAll.Size = new System.Drawing.Size(22, 21);
            this.checkBoxAdv_SelectAll.TabIndex = 14;
            this.checkBoxAdv_SelectAll.Visible = false;
            this.checkBoxAdv_SelectAll.CheckStateChanged += new System.EventHandler(this.checkBoxAdv_SelectAll_CheckStateChanged);
            // 
            // SerialMaster
            // 
            this.AcceptButton = this.buttonAdv_Apply;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel_Cancel;
            this.ClientSize = new System.Drawing.Size(880, 450);
            this.Controls.Add(this.gridGroupingControl_SerialMast);
            this.Controls.Add(this.gradientPanel_Bottom);
            this.Controls.Add(this.gradientPanel_Top);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "SerialMaster";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Rack Serial Master";
            this.Load += new System.EventHandler(this.SerialMaster_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SerialMaster_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Top)).EndInit();
            this.gradientPanel_Top.ResumeLayout(false);
            this.gradientPanel_Top.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Bottom)).EndInit();
            this.gradientPanel_Bottom.ResumeLayout(false);
            this.gradientPanel_Bottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxAdv_IsShowSavedSerial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl_SerialMast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxAdv_SelectAll)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
