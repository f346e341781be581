/*
 * Shows the rack detail DataSet held by the C_Main object passed in. The constructor stores that
 * object and builds a C_Common from it; on Load the grid binds to the DataSet's first table and
 * configures its columns and InQty/OutQty sums. Errors are logged through C_Common and rethrown.
 */
using System;
using System.Windows.Forms;

namespace RackStock_DLL
{
    public partial class ViewRackDetail : Form
    {
        C_Main ObjM;
        C_Common ObjC;
        public ViewRackDetail(C_Main PObjM)
        {
            try
            {
                InitializeComponent();
                ObjM = PObjM;
                // Load depends on ObjC for grid setup and logging, so it must be set here.
                ObjC = new C_Common(PObjM);
                autoLabel_1.Text = "Rack/Batch/Serial details of selected document.";
            }
            catch (Exception Ex){(ObjC ?? new C_Common(PObjM)).WriteLog(Ex,""); throw Ex;}
        }
        private void ViewRackDetail_Load(object sender, EventArgs e)
        {
            try
            {
                // DSRackDet must already hold at least one table before the form loads.
                gridGroupingControl_RackDet.DataSource = ObjM.DSRackDet;
                gridGroupingControl_RackDet.DataMember = ObjM.DSRackDet.Tables[0].TableName;
                // Columns given width 0 are the hidden ids.
                ObjC.GridConfiguration(ref gridGroupingControl_RackDet, "branchid,0,1|storestageid,0,1|isstore,0,1|itemid,0,1|batchid,0,1|rackid,0,1|RackCode,150,1|ItemName,200,1|BatchNo,100,1|UserLotNo,100,1|InQty,50,1|OutQty,50,1|docdetailid,0,1|stockdetailid,0,1", "OutQty,Sum|InQty,Sum", true, null);
                // A second table, when present, is configured separately by table name, counting
                // SerialNo.
                if (ObjM.DSRackDet.Tables.Count > 1)
                    ObjC.GridConfiguration(ref gridGroupingControl_RackDet, "SerialNo,100,1|UserSerialNo,100,1|docdetailid,0,1|itemid,0,1|batchid,0,1|serialdetailid,0,1|serialid,0,1|logtgop,0,1|logcreatedon,0,1", "SerialNo,Count", true, ObjM.DSRackDet.Tables[1].TableName);
            }
            catch (Exception Ex) {ObjC.WriteLog(Ex,""); throw Ex;}
        }
    }
}
