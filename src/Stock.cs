/*
 * Shows one item's current stock, one row per rack, batch or serial, so the user can choose how
 * much leaves each row and to which rack, and stores the choice back into the shared dataset. The
 * constructor keeps the C_Main object, which holds the DataSet, the required quantity, the item
 * type, the form id and the default target rack; the load handler then binds the grid to the table
 * "Item{ItemId}_{ParentId}" in that DataSet. Grid edits, the select-all box, Ctrl+A, the Add-row
 * button and Delete all change that same table. Apply checks the totals and, only when they match,
 * sets ObjM.ItemFlag and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Grid;
namespace RackStock_DLL
{
    public partial class Stock : Form
    {
        #region "Constructor"

        // Instance variables
        C_Main ObjM = null;
        /// <summary>
        /// Built from the same C_Main object in the constructor; every handler uses it for logging
        /// and grid setup, so it must be assigned before Load runs.
        /// </summary>
        C_Common ObjC = null;

        //Constructor
        public Stock(C_Main PObjM)   
        {
            try
            {
                // InitializeComponent must run before the labels below are written, because it
                // creates them.
                InitializeComponent();
                ObjM = PObjM;
                ObjC = new C_Common(PObjM);

                autoLabel_1.Text = "Required Total Qty:";
                // Shows the quantity that Apply later demands: the OutQty sum for item types 1 and
                // 2, or the count of ticked serials for types 3 and 4.
                autoLabel_2.Text = PObjM.ItemQty.ToString();
                autoLabel_4.Text = ObjM.StoreStageName;
            }
            catch (Exception Ex)
            {
                (ObjC ?? new C_Common(PObjM)).WriteLog(Ex, "");
                // If the failure came before ObjC was assigned, the catch above logs through a
                // fresh C_Common; either way the exception is thrown again to the caller.
                throw Ex;
            }
        }

        //Form Load
        private void Stock_Load(object sender, EventArgs e)
        {
            try
            {
                // Form id 88 is rack-to-rack transfer, the only mode in which rows can be added or
                // deleted on this screen.
                if (ObjM.FormId == 88) //Rack To Rack
                {
                    // The AddRow column serves as the marker that this table was already prepared,
                    // so reopening the form for the same item does not add the three columns
                    // again.
                    if (!ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Columns.Contains("AddRow"))
                    {
                        ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Columns.Add("IsNew", typeof(bool));
                        ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Columns.Add("SequenceNo", typeof(int));
                        ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Columns.Add("AddRow", typeof(string));
                        ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Columns["IsNew"].DefaultValue = false;

                        // Numbers the rows loaded so far from 1 and marks them as not new; the
                        // Delete handler later refuses to remove any row whose IsNew is false.
                        int I = 0;
                        foreach (DataRow DR in ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Rows)
                        {
                            DR.SetField<bool>("IsNew", false);
                            DR.SetField<int>("SequenceNo", ++I);
                        }
                        ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Columns["SequenceNo"].AutoIncrement = true;
                        // Seeds the auto-increment just past the highest number given above; with
                        // rows 1 to 5 the seed is 6, so rows added by the Add button get 6, 7 and
                        // so on and never repeat an existing SequenceNo, which the Delete handler
                        // selects on.
                        ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Columns["SequenceNo"].AutoIncrementSeed = (Convert.ToInt32(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("MAX(SequenceNo)", "")) + 1);
                        ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Columns["SequenceNo"].AutoIncrementStep = 1;
                        // Marks the new columns and numbers as accepted, so the prepared rows
                        // count as unchanged data.
                        ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].AcceptChanges();
                    }
                }
                // The grid is bound straight to the shared DataTable, so edits in the grid land in
                // ObjM.DSStock with no copy step.
                gridGroupingControl_Stock.DataSource = ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId];
                //Grid Conf
                ObjC.GridConfiguration(ref gridGroupingControl_Stock, "branchid,0,1|fstorestageid,0,1|isfstore,0,1|tstorestageid,0,1|iststore,0,1|FromRack,0,1|itemid,0,1|batchid,0,1|ItemName,200,1|BatchNo,0,1|Stock,50,1|serialid,0,1|SerialNo,0,1|UserSerialNo,0,1|OutQty,50,0|IsConsumed,0,1|CostPrice,80,1|ToRack,0,0|docid,0,1|docdetailid,0,1|stockdetailid,0,0|oldisconsumed,0,0|parentid,0,1", "OutQty,Sum|Stock,Sum",true);


                if (ObjM.IsBatch) //Batch wise Grouping
                {
                    // Shows BatchNo, at width 100, only for batch items.
                    ObjC.GridConfiguration(ref gridGroupingControl_Stock, "BatchNo,100,0", null, false);
                }

                if (ObjM.IsSerial)  //IsSerial Available
                {
                    // Serial items get their serial columns and the IsConsumed tick box; the grid
                    // edit handler and Apply use this tick to count serials.
                    ObjC.GridConfiguration(ref gridGroupingControl_Stock, "SerialNo,100,1|UserSerialNo,100,1|IsConsumed,80,0", null, true);
                }
                // The ToRack column is shown only when there is a target store or stage and racks
                // are not hidden; Apply runs its ToRack checks under the same TStoreStageId
                // condition.
                if (ObjM.TStoreStageId != 0 && !ObjM.IsHideRack)    //if tostage available
                {
                    ObjC.GridConfiguration(ref gridGroupingControl_Stock, "ToRack,150,0", null, false);
                }
                if (ObjM.IsHideRack)    //Rack Option
                {
                    ObjC.GridConfiguration(ref gridGroupingControl_Stock, "Rack,0,1", null, false);
                }
                else
                {
                    ObjC.GridConfiguration(ref gridGroupingControl_Stock, "Rack,150,1", null, false);
                }
                // ToRack becomes a drop-down of ObjM.DVRack that shows RackCode and stores RackId,
                // so the stored value is the integer id compared with FromRack.
                ObjC.BindGridCombo(ref gridGroupingControl_Stock, "ToRack", ObjM.DVRack, "RackCode", "RackId");   //Combo For Rack


                // Setting the box to checked raises CheckStateChanged, so the form opens with the
                // required quantity already spread over the rows.
                checkBoxAdv_SelectAll.Checked = true;
                // Puts the cursor on the OutQty cell of the first visible record; this relies on
                // the table holding at least one row.
                gridGroupingControl_Stock.Table.FilteredRecords[0].SetCurrent("OutQty");

                //RackWise Configuration Start ON Stock Screen

                if (ObjM.FormId == 88)  //RackTransfer
                {


                    // Turns the AddRow cells into buttons; the handler wired on the next line adds
                    // a copy of the clicked row.
                    this.gridGroupingControl_Stock.TableDescriptor.Columns["AddRow"].Appearance.AnyRecordFieldCell.CellType = GridCellTypeName.PushButton;
                    this.gridGroupingControl_Stock.TableControlPushButtonClick += new GridTableControlCellPushButtonClickEventHandler(gridGroupingControl_Stock_TableControlPushButtonClick);
                    ObjC.GridConfiguration(ref gridGroupingControl_Stock, "Add New,150,0", null, false);
                    ObjC.GridConfiguration(ref gridGroupingControl_Stock, "IsNew,0,0", null, false);
                    ObjC.GridConfiguration(ref gridGroupingControl_Stock, "SequenceNo,0,0", null, false);
                }

            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

     
        #endregion

        #region "Events"

        //RackWise Stock Qty Change
        private void gridGroupingControl_Stock_RecordValueChanged(object sender, RecordValueChangedEventArgs e)
        {
            try
            {
                // Clears the previous message first, so a message shown after this edit always
                // belongs to this edit.
                autoLabel_Message.Text = ""; autoLabel2.Visible = false;

                //*************OutQty**************
                if (e.Column == "OutQty")
                {
                    // A blank or negative quantity resets the row: OutQty 0, no target rack,
                    // serial unticked.
                    if (e.Record.GetValue("OutQty") == System.DBNull.Value || Convert.ToDecimal(e.Record.GetValue("OutQty")) < 0)    //OutQty<0
                    {
                        autoLabel_Message.Text = "Invalid 'OutQty'.";
                        autoLabel2.Visible = true;
                        e.Record.SetValue("OutQty", 0);
                        e.Record.SetValue("ToRack", 0);
                        e.Record.SetValue("IsConsumed", false);
                    }
                    else if (Convert.ToDecimal(e.Record["OutQty"]) > Convert.ToDecimal(e.Record["Stock"]))  //OutQty>Stock
                    {
                        autoLabel_Message.Text = "'OutQty' more then 'Stock'.";
                        autoLabel2.Visible = true;
                        e.Record.SetValue("OutQty", 0);
                        e.Record.SetValue("ToRack", 0);
                        e.Record.SetValue("IsConsumed", false);
                    }
                    else if (Convert.ToDecimal(e.Record["OutQty"]) > 0 && Convert.ToInt32(e.Record.GetValue("ToRack")) <= 0)   //OutQty>O and Torack<=0
                    {
                        e.Record.SetValue("ToRack", this.ObjM.DefaultRackT);
                        e.Record.SetValue("IsConsumed", true);
                    }
                    else if (Convert.ToDecimal(e.Record["OutQty"]) <= 0 && Convert.ToInt32(e.Record.GetValue("ToRack")) > 0)   //OutQty<=0 and Torack>0
                    {
                        e.Record.SetValue("ToRack", 0);
                        e.Record.SetValue("IsConsumed", false);
                    }

                    // In rack transfer one source row can be split over added rows, so the check
                    // has to cover every row for the same FromRack and batch.
                    if (ObjM.FormId == 88)  //RackTransfer    
                    {
                        // Adds OutQty over the original row and its copies; Max(Stock) gives the
                        // single stock value they share, since the Add button copies Stock into
                        // each new row. With Stock 10, 6 on the original and 5 on a copy gives 11,
                        // so the edited row is reset to 0.
                        decimal OutQty = Convert.ToDecimal(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Sum(OutQty)", "[FromRack]=" + Convert.ToInt32(e.Record.GetValue("FromRack")) + " and batchid=" + Convert.ToInt32(e.Record.GetValue("batchid")) + " and ItemId=" + ObjM.ItemId));
                        decimal Stock = Convert.ToDecimal(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Max([Stock])", "[FromRack]=" + Convert.ToInt32(e.Record.GetValue("FromRack")) + " and batchid=" + Convert.ToInt32(e.Record.GetValue("batchid")) + " and ItemId=" + ObjM.ItemId));
                        if (OutQty > Stock)  //OutQty>Stock
                        {
                            autoLabel_Message.Text = "'OutQty' more then 'Stock'.";
                            autoLabel2.Visible = true;
                            e.Record.SetValue("OutQty", 0);
                            e.Record.SetValue("ToRack", 0);
                        }
                    }
                }
                //*************IsConsumed**************
                else if (e.Column == "IsConsumed")
                {
                    // Ticking a serial sets OutQty to 1; unticking clears OutQty and ToRack.
                    if (Convert.ToBoolean(e.Record["IsConsumed"]))
                    {
                        //Batch Stock Maintained and checks for consumd also
                        if (ObjM.ItemType == 4)
                        {
                            // Commits the table's pending changes before the Count below reads
                            // IsConsumed from it.
                            ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].AcceptChanges();
                            // Type 4 items are serial with batch: the number of ticked serials in
                            // a rack and batch may not exceed that batch's stock in the separate
                            // "Batch{ItemId}_{ParentId}" table. With batch stock 2, ticking a
                            // third serial gives a count of 3, so the tick is undone.
                            decimal BatchStock = Convert.ToDecimal(ObjM.DSStock.Tables["Batch" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Sum(stock)", "rackid=" + Convert.ToInt32(e.Record.GetValue("FromRack")) + " and batchid=" + Convert.ToInt32(e.Record.GetValue("batchid")) + " and ItemId=" + ObjM.ItemId));
                            decimal Count = Convert.ToInt32(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Count(IsConsumed)", "[FromRack]=" + Convert.ToInt32(e.Record.GetValue("FromRack")) + " and batchid=" + Convert.ToInt32(e.Record.GetValue("batchid")) + " and IsConsumed=true and ItemId=" + ObjM.ItemId));
                            if (BatchStock < Count)
                            {
                                autoLabel_Message.Text = "'Cant't Consume' more then 'Batch Stock'.";
                                autoLabel2.Visible = true;
                                e.Record.SetValue("OutQty", 0);
                                e.Record.SetValue("ToRack", 0);
                                e.Record.SetValue("IsConsumed", false);
                                ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].AcceptChanges();
                            }
                            else
                            {
                                // The tick is within batch stock, so this serial leaves as a
                                // quantity of one, going to the default rack unless a rack was
                                // already chosen.
                                e.Record.SetValue("OutQty", 1);
                                if (Convert.ToInt32(e.Record.GetValue("ToRack")) <= 0)
                                    e.Record.SetValue("ToRack", this.ObjM.DefaultRackT);
                            }
                        }
                        else
                        {
                            // Serial items with no batch limit take the tick as it is.
                            e.Record.SetValue("OutQty", 1);
                            if (Convert.ToInt32(e.Record.GetValue("ToRack")) <= 0)
                                e.Record.SetValue("ToRack", this.ObjM.DefaultRackT);
                        }
                    }
                    else
                    {
                        e.Record.SetValue("OutQty", 0);
                        e.Record.SetValue("ToRack", 0);
                    }
                }
                //*******For All******
                if (Convert.ToInt32(e.Record.GetValue("FromRack")) == Convert.ToInt32(e.Record.GetValue("ToRack")))   //Rack is Different validation
                {
                    autoLabel_Message.Text = "'FromRack' and 'ToRack' are same.";
                    autoLabel2.Visible = true;
                    e.Record.SetValue("ToRack", 0);
                }
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        //Delete added rows
        private void gridGroupingControl_Stock_TableControlCurrentCellKeyDown(object sender, GridTableControlKeyEventArgs e)
        {
            try
            {
                // Only Delete and Backspace act as row removal here; other keys pass through
                // untouched.
                if (e.Inner.KeyCode == Keys.Delete || e.Inner.KeyCode == Keys.Back)
                {
                    Record currentrecord = e.TableControl.Table.CurrentRecord;
                    e.TableControl.AllowDrop = false;

                    if (currentrecord != null)
                    {
                        // Rows with SequenceNo 0 are skipped; numbered rows can be removed only if
                        // the Add button created them.
                        if (Convert.ToInt32(currentrecord.GetValue("SequenceNo")) != 0)
                        {
                            if (Convert.ToBoolean(currentrecord.GetValue("IsNew")))
                            {
                                string iSequence = Convert.ToInt32(currentrecord.GetValue("SequenceNo")).ToString();
                                // Finds the row by its SequenceNo, which the load handler made
                                // unique, and removes it from the table itself, so the bound grid
                                // drops it too.
                                DataRow[] rowsToDelete = ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Select("SequenceNo = " + iSequence);
                                for (int i = 0; i < rowsToDelete.Length; i++)
                                {
                                    ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Rows.Remove(rowsToDelete[i]);
                                }
                            }
                            else
                            {
                                autoLabel_Message.Text = "Can Not Delete Prefilled Records";
                                autoLabel2.Visible = true;
                            }
                        }
                        // Commits the table after the key press.
                        ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].AcceptChanges();
                    }
                }
            }
            catch (Exception Ex)
            {
                // Unlike the other handlers, a failure here is only logged and the form stays
                // usable.
                ObjC.WriteLog(Ex, "");
            }

        }


        //Apply 
        private void buttonAdv_Apply_Click(object sender, EventArgs e)
        {
            try
            {
                // Each Apply starts with an empty message; any early return below leaves its own
                // message and keeps the form open.
                autoLabel_Message.Text = ""; autoLabel2.Visible = false;

                //Validating Count of selected row
                if (ObjM.TStoreStageId != 0)
                {
                    // i counts rows with a quantity, j rows with a target rack, and k rows with
                    // both.
                    int i = 0, j = 0, k = 0;
                    if (ObjM.ItemType == 1 || ObjM.ItemType == 2)
                    {
                        i = Convert.ToInt32(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Count(OutQty)", "OutQty>0 and ItemId=" + ObjM.ItemId));
                        j = Convert.ToInt32(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Count(OutQty)", "ToRack>0 and ItemId=" + ObjM.ItemId));
                        k = Convert.ToInt32(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Count(OutQty)", "OutQty>0 and ToRack>0 and ItemId=" + ObjM.ItemId));
                        if (ObjM.FormId == 88) //RackTransfer
                        {
                            // Copies the rows as distinct FromRack, batch and ToRack triples; an
                            // original and an added copy sending the same batch from the same rack
                            // to the same rack make fewer distinct rows than table rows.
                            DataTable DTDistinct = ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].DefaultView.ToTable(true, "FromRack", "batchid", "ToRack");
                            if (DTDistinct.Rows.Count != ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Rows.Count)
                            {
                                autoLabel_Message.Text = "'FromRack',BatchNo and 'ToRack' Repeated !";
                                autoLabel2.Visible = true;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Serial items count ticked rows instead of rows with a quantity.
                        i = Convert.ToInt32(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Count(IsConsumed)", "IsConsumed=true and ItemId=" + ObjM.ItemId));
                        j = Convert.ToInt32(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Count(IsConsumed)", "ToRack>0 and ItemId=" + ObjM.ItemId));
                        k = Convert.ToInt32(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Count(IsConsumed)", "IsConsumed=true and ToRack>0 and ItemId=" + ObjM.ItemId));
                    }

                    //validating Rack
                    if (i != j || i != k || j != k)
                    {
                        autoLabel_Message.Text = "'ToRack' must be selected only if 'OutQty'>0 !";
                        autoLabel2.Visible = true;
                        return;                        
                    }
                }

                // Types 2 and 4 jump to the checks of 1 and 3, and each passing path ends in case
                // 0. An item type outside 0 to 4 matches no case, so Apply does nothing and the
                // form stays open.
                switch (ObjM.ItemType) //Validating Outqty with ItemQty Requirement
                {
                    case 1: //No Serial
                        Object Obj = ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("sum(OutQty)", "ItemId=" + ObjM.ItemId);
                        // Sum over no matching rows, or over only null values, gives DBNull, whose
                        // text is empty; it is treated as 0.
                        if (Obj.ToString() == "")
                        {
                            Obj = 0;
                        }
                        //validation only for Material Rejection
                        if (ObjM.FormId == 47)
                        {
                            //RejectedQty+OutQty can not greater than Stock
                            foreach (DataRow R in ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Rows)
                            {
                                // Form 47 adds a per-row rule: OutQty plus RejQty may not exceed
                                // Stock, and a row with rejected quantity must also have an
                                // OutQty.
                                if ((Convert.ToDecimal(R["OutQty"]) + Convert.ToDecimal(R["RejQty"])) > Convert.ToDecimal(R["Stock"]))
                                {
                                    autoLabel_Message.Text = "Total 'OutQty' and RejQty must be equal to or less than  'Stock' Qty!";
                                    autoLabel2.Visible = true;
                                    return;
                                }
                                //Batchwise validating Rejected Qty,atleast greater than 1
                                else if (Convert.ToDecimal(R["OutQty"]) == 0 && Convert.ToDecimal(R["RejQty"]) > 0)
                                {
                                    autoLabel_Message.Text = "Must Enter OutQty For Rejected Batch";
                                    autoLabel2.Visible = true;
                                    return;
                                }
                            }
                        }
                        // The total must equal the required quantity exactly; for ItemQty 10, a
                        // total of 9 or 11 both fail.
                        if (Convert.ToDecimal(Obj) != ObjM.ItemQty)
                        {
                            autoLabel_Message.Text = "Total 'OutQty' must be equal to 'ItemQty' and 'Stock' must be available!";
                            autoLabel2.Visible = true;
                            return;
                        }
                        goto case 0;
                    case 2: //Batch
                        goto case 1;
                    case 3: //All Serial
                        // Each ticked serial is one unit, so the number of ticked rows must equal
                        // ItemQty.
                        if (Convert.ToDecimal(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("count(IsConsumed)", "IsConsumed=true and ItemId=" + ObjM.ItemId)) != ObjM.ItemQty)
                        {
                            autoLabel_Message.Text = "Total 'Select' must be equal to 'ItemQty' and 'Stock' must be available!";
                            autoLabel2.Visible = true;
                            return;
                        }
                        goto case 0;
                    case 4: //Serial & Batch
                        goto case 3;
                    case 0: //Total
                        // Reaching here means all checks passed; ItemFlag tells the caller the
                        // stock choice in DSStock is ready.
                        ObjM.ItemFlag = true;
                        Close();
                        break;
                } 
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        //SelectAll
        private void checkBoxAdv_SelectAll_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs for both ticking and unticking, including the tick set during Load.
                decimal RemainingQty, RowStock; int Count;
                switch (ObjM.ItemType) //Validating Outqty with ItemQty Requirement
                {
                    case 1:
                        if (checkBoxAdv_SelectAll.Checked)
                        {
                            // Fills rows in table order until the required quantity is used up.
                            // With ItemQty 10 and rows of Stock 4, 3 and 5: the first gets 4 (6
                            // left), the second 3 (3 left), the third 3, and the loop stops; rows
                            // after it keep their values.
                            RemainingQty = ObjM.ItemQty;
                            foreach (DataRow r in ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Rows)
                            {
                                // The default rack is set on each row the loop reaches, even
                                // before knowing how much that row will take.
                                r["ToRack"] = this.ObjM.DefaultRackT;
                                RowStock = Convert.ToDecimal(r["Stock"]);
                                if (RemainingQty <= RowStock)
                                {
                                    r["OutQty"] = RemainingQty;
                                    break;
                                }
                                else
                                {
                                    if (RemainingQty > RowStock)
                                    {
                                        r["OutQty"] = RowStock;
                                        RemainingQty -= RowStock;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Clears every row that currently has a quantity.
                            ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Select("ItemId=" + ObjM.ItemId + " and (OutQty>0)").
                             ToList().
                                    ForEach(r => { r["OutQty"] = 0; r["ToRack"] = 0; });
                        }
                        break;
                    case 3:
                        if (checkBoxAdv_SelectAll.Checked)
                        {
                            // Case 4 jumps here, so this test tells serial-with-batch apart from
                            // plain serial items.
                            if (ObjM.ItemType == 4)
                            {
                                Count = 0;
                                foreach (DataRow r in ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Rows)
                                {
                                    // Stops once ItemQty serials have been ticked by this loop.
                                    if (Count == ObjM.ItemQty)
                                    {
                                        break;
                                    }
                                    decimal BatchStock = Convert.ToDecimal(ObjM.DSStock.Tables["Batch" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Sum(stock)", "rackid=" + Convert.ToInt32(r["FromRack"]) + " and batchid=" + Convert.ToInt32(r["batchid"]) + " and ItemId=" + ObjM.ItemId));
                                    decimal ConsumedCount = Convert.ToInt32(ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Compute("Count(IsConsumed)", "[FromRack]=" + Convert.ToInt32(r["FromRack"]) + " and batchid=" + Convert.ToInt32(r["batchid"]) + " and IsConsumed=true and ItemId=" + ObjM.ItemId));
                                    // Skips a serial when ticking it would put more serials on its
                                    // rack and batch than the batch table holds; counting
                                    // ConsumedCount+1 checks the state after this tick.
                                    if (BatchStock < (ConsumedCount + 1))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        r["IsConsumed"] = true;
                                        r["OutQty"] = 1;
                                        r["ToRack"] = this.ObjM.DefaultRackT;
                                        Count++;
                                    }
                                }
                            }
                            else
                            {
                                // Plain serial items take the first ItemQty rows of the item, in
                                // table order, with no batch limit.
                                ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Select("ItemId=" + ObjM.ItemId).Take(Convert.ToInt32(ObjM.ItemQty)).ToList().
                                 ForEach(r => { r["IsConsumed"] = true; r["OutQty"] = 1; r["ToRack"] = this.ObjM.DefaultRackT; });
                            }
                        }
                        else
                        {
                            // IsConsumed, OutQty and ToRack are cleared on every selected row, as
                            // unticking one serial does.
                            ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Select("ItemId=" + ObjM.ItemId + " and (IsConsumed=true or OutQty>0)").
                             ToList().
                            ForEach(r => { r["IsConsumed"] = false; r["OutQty"] = 0; r["ToRack"] = 0; });
                        }
                        break;
                    case 2:
                        goto case 1;
                    case 4:
                        goto case 3;
                }
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        //KeyPreview
        private void Stock_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The designer sets KeyPreview, so the form sees Ctrl+A before the grid does;
                // toggling the box runs the select-all handler above.
                if (e.Control && e.KeyCode == Keys.A)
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
        /// Adds a row to move part of the clicked row's batch to another rack during rack transfer.
        /// </summary>
        private void gridGroupingControl_Stock_TableControlPushButtonClick(object sender, GridTableControlCellPushButtonClickEventArgs e)
        {
            // Maps the clicked cell back to its grid record.
            GridTableCellStyleInfo gs = gridGroupingControl_Stock.TableControl.GetTableViewStyleInfo(e.Inner.RowIndex, e.Inner.ColIndex);
            GridTableCellStyleInfoIdentity identity = gs.CellIdentity as GridTableCellStyleInfoIdentity;
            Record r = identity.DisplayElement.GetRecord();

            if (r != null)
            {
                // Finds the source rows that share item, from-store, FromRack and batch; the
                // clicked row is one of them, so dr[0] is its data or an earlier row with the same
                // key.
                DataRow[] dr = ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Select("ItemId=" + ObjM.ItemId + " and fstorestageid=" + ObjM.FStoreStageId + " and [FromRack]=" + r.GetValue("FromRack").ToString() + " and batchid=" + r.GetValue("batchid").ToString());
                DataRow drow = ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].NewRow();
                // Values are copied as text and converted back by the DataRow to each column's
                // type.
                drow["branchid"] = dr[0]["branchid"].ToString();
                drow["FromRack"] = dr[0]["FromRack"].ToString();
                drow["fstorestageid"] = dr[0]["fstorestageid"].ToString();
                drow["isfstore"] = dr[0]["isfstore"].ToString();
                drow["itemid"] = dr[0]["itemid"].ToString();
                drow["batchid"] = dr[0]["batchid"].ToString();
                drow["Rack"] = dr[0]["Rack"].ToString();
                drow["ItemName"] = dr[0]["ItemName"].ToString();
                drow["BatchNo"] = dr[0]["BatchNo"].ToString();
                // Copying Stock lets the Max(Stock) check in the grid edit handler treat the new
                // row as sharing the source's stock.
                drow["Stock"] = dr[0]["Stock"].ToString();
                // Starts with no quantity and the default target rack; Apply's count check needs
                // the user to enter an OutQty on this row before it can pass.
                drow["OutQty"] = 0;
                drow["ToRack"] = this.ObjM.DefaultRackT;
                drow["CostPrice"] = dr[0]["CostPrice"].ToString();
                drow["iststore"] = ObjM.IsTStore;
                drow["tstorestageid"] = ObjM.TStoreStageId;
                drow["parentid"] = 0;
                drow["RejQty"] = 0;
                // IsNew true is what allows the Delete key to remove this row later; SequenceNo is
                // filled by the auto-increment set up during Load.
                drow["IsNew"] = true;
                ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].Rows.Add(drow);
                // Commits the new row so it counts as unchanged data like the rows loaded before
                // it.
                ObjM.DSStock.Tables["Item" + ObjM.ItemId + "_" + ObjM.ParentId].AcceptChanges();
            }
        }

        #endregion

    }
}
