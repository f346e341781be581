/*
 * Lets the user split one item's inward quantity across racks, and across batches when the item
 * has them, in a grid bound to the caller's DVStock view. The constructor copies the required
 * quantity and store or stage name into the header labels. Load configures the grid, seeds the
 * first row with the full quantity, and may run Apply at once. Apply checks that the rack choices
 * and InQty values agree and that the quantities add up to ItemQty. Only then does it set ItemFlag
 * on the shared C_Main object and close with DialogResult.Yes.
 */
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid.Grouping;
using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;

namespace RackStock_DLL
{
    public partial class Rack : Form
    {
        #region Defined class


        /// <summary>
        /// Shared with the caller: the form reads its settings and views from this object and
        /// writes its results back into it.
        /// </summary>
        private C_Main ObjM;
        private C_Common ObjC;
        #endregion Defined class

        #region Constructor

        public Rack(C_Main PObjM)
        {

            try
            {

                // Must run first, because the labels set below are created here.
                InitializeComponent();
                ObjM = PObjM;
                this.ObjC = new C_Common(PObjM);

                autoLabel_1.Text = "Required Total Qty:";
                autoLabel_2.Text = PObjM.ItemQty.ToString();
                autoLabel_4.Text = ObjM.StoreStageName ;
            }
            catch (Exception ex)
            {
                (ObjC ?? new C_Common(PObjM)).WriteLog(ex, "");
                // The log call above builds a fresh C_Common if the failure came before ObjC was
                // assigned; the exception then goes on to the caller.
                throw ex;
            }
        }
        #endregion
        #region Form load
        private void Rack_Load(object sender, EventArgs e)
        {
            try
            {
                gridGroupingControl_Rack.DataSource = ObjM.DVStock;

                ObjC.GridConfiguration(ref gridGroupingControl_Rack, "itemtype,0,1|itemid,0,1|itemqty,0,1|InQty,80,0|OutQty,0,1|RejQty,0,1|isfstore,0,1|fstorestageid,0,1|CostPrice,80,0|parentid,0,1|batchid,0,0", "InQty,Sum", true, null);


                // The batch column is widened, renamed and bound to DVBatch only for batch-tracked
                // items.
                if (ObjM.IsBatch)
                {
                    ObjC.GridConfiguration(ref gridGroupingControl_Rack, "batchid,100,0", null, false, null);
                    gridGroupingControl_Rack.TableDescriptor.Columns["batchid"].HeaderText = "Batch No";
                    ObjC.BindGridCombo(ref gridGroupingControl_Rack, "batchid", ObjM.DVBatch, "BatchNo", "BatchId");
                }
                ObjC.BindGridCombo(ref gridGroupingControl_Rack, "FromRack", ObjM.DVRack, "RackCode", "RackId");

                // An empty view gets one blank row so that DVStock[0] below and FilteredRecords[0]
                // at the end both exist.
                if (!(ObjM.DVStock.Count > 0))
                {
                    ObjM.DVStock.Table.Rows.Add();
                }
                // The first row starts with the whole quantity, so a single untouched row already
                // passes Apply's sum check; AcceptChanges then marks that value as committed.
                ObjM.DVStock[0]["InQty"] = ObjM.ItemQty;
                ObjM.DVStock.Table.AcceptChanges();
                gridGroupingControl_Rack.TableControl.Refresh();
                if (ObjM.IsHideRack)
                {
                    ObjC.GridConfiguration(ref gridGroupingControl_Rack, "FromRack,0,0", null, false, null);
             
                    // With racks hidden and no batch to pick (not batch-tracked, or exactly one
                    // batch), Apply runs at once and the form can close while still loading.
                    if (!(ObjM.IsBatch) || ObjM.DVBatch.Count == 1)
                    {
                        buttonAdv_Apply_Click(sender, e);
                    }
                }
                else
                {
                    ObjC.GridConfiguration(ref gridGroupingControl_Rack, "FromRack,150,0", null, false, null);
                }
               
                gridGroupingControl_Rack.TableControl.Focus();
                // Leaves the cursor on the first record's InQty cell, ready for typing.
                gridGroupingControl_Rack.Table.FilteredRecords[0].SetCurrent("InQty");
            }
            catch (Exception ex)
            {
                ObjC.WriteLog(ex, "");
                throw ex;
            }
        }
        #endregion
        #region Control events
        private void gridGroupingControl_Rack_RecordValueChanged(object sender, RecordValueChangedEventArgs e)
        {

        }
        #endregion

        private void buttonAdv_Apply_Click(object sender, EventArgs e)
        {
            try
            {
                autoLabel_Message.Text = "";
                autoLabel2.Visible = false;

                // All three counts share the same item, store or stage, flag and parent filter;
                // they count rows with a quantity, rows with a rack, and rows with both. They
                // agree only when every row has both or neither; for example, two quantity rows
                // with one rack give 2, 1, 1 and are refused. The filter values are spliced into
                // the expression text as they are.
                int QtyCount = Convert.ToInt32(ObjM.DVStock.Table.Compute("Count(InQty)", "InQty>0 and ItemId=" + ObjM.ItemId + " and fstorestageid=" + ObjM.FStoreStageId + " and isfstore=" + ObjM.IsFStore + " and parentid=" + ObjM.ParentId));
                int RackCount = Convert.ToInt32(ObjM.DVStock.Table.Compute("Count(InQty)", "FromRack>0 and ItemId=" + ObjM.ItemId + " and IsFStore=" + ObjM.IsFStore + " and FStoreStageId=" + ObjM.FStoreStageId + " and parentid=" + ObjM.ParentId));
                int QtyRackCount = Convert.ToInt32(ObjM.DVStock.Table.Compute("Count(InQty)", "InQty>0 and FromRack>0 and ItemId=" + ObjM.ItemId + " and fstorestageid=" + ObjM.FStoreStageId + " and isfstore=" + ObjM.IsFStore + " and parentid=" + ObjM.ParentId));

                if (QtyCount != RackCount || QtyCount != QtyRackCount || RackCount != QtyRackCount)
                {
                    autoLabel_Message.Text = "'FromRack' must be selected only if 'InQty'>0 !";
                    autoLabel2.Visible = true;
                    return;
                }

                // When the current or previous form id is 34, the sum is also limited to the
                // current predocdetailid.
                if (ObjM.FormId == 34 || ObjM.PreFormId == 34)
                {
                    // The sum must equal ItemQty exactly. A split of 10 as 6 and 4 passes; 6 and 3
                    // is refused and the dialog stays open. A sum over no rows, or over emptied
                    // cells only, is DBNull and counts as 0.
                    Object Obj = ObjM.DVStock.Table.Compute("sum(InQty)", "ItemId=" + ObjM.ItemId + " and fstorestageid=" + ObjM.FStoreStageId + " and predocdetailid=" + ObjM.PreDocDetailId+ " and isfstore=" + ObjM.IsFStore + " and parentid=" + ObjM.ParentId);
                    if (Obj == DBNull.Value) { Obj = 0; }
                    if (Convert.ToDecimal(Obj) != ObjM.ItemQty)
                    {
                        autoLabel_Message.Text = "Total 'InQty' must be equal to 'ItemQty'.";
                        autoLabel2.Visible = true;
                        return;
                    }
                    ObjM.ItemFlag = true;
                    // Setting the result before Close is what lets the caller's ShowDialog return
                    // Yes.
                    this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                    this.Close();
                }
                else
                {
                    // Same check as above, without the predocdetailid condition.
                    Object Obj = ObjM.DVStock.Table.Compute("sum(InQty)", "ItemId=" + ObjM.ItemId + " and fstorestageid=" + ObjM.FStoreStageId + " and isfstore=" + ObjM.IsFStore + " and parentid=" + ObjM.ParentId);
                    if (Obj == DBNull.Value) { Obj = 0; }
                    if (Convert.ToDecimal(Obj) != ObjM.ItemQty)
                    {
                        autoLabel_Message.Text = "Total 'InQty' must be equal to 'ItemQty'.";
                        autoLabel2.Visible = true;
                        return;
                    }
                    ObjM.ItemFlag = true;
                    this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                    this.Close();
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and then passed on to the caller.
                ObjC.WriteLog(ex, "");
                throw ex;
            }
        }



    }
}
