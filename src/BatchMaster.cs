/*
 * Shows batch rows in a Syncfusion grouping grid as a dialog. In update mode the rows are saved
 * batches to edit; otherwise they are new batches being created for an inward entry. The
 * constructor sets the header labels from C_Main's mode. Load binds the grid to DVSavedBatch or
 * DVBatch and lets C_Common set up the columns. Cell edits put defaults back into emptied or
 * negative fields. Apply fills any missing lot numbers from BatchNo, commits the table, sets
 * ItemFlag and closes with DialogResult.Yes. The C_Main instance is the state shared with the
 * caller: the handlers read its mode and dates and write ItemFlag and IsShowSavedBatch.
 */
#region Namespace

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using System.Data.Common;
using System.Linq;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid.Grouping;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Drawing;


#endregion




namespace RackStock_DLL
{
    #region Class

    public class BatchMaster : System.Windows.Forms.Form
    {
         private System.ComponentModel.IContainer components = null;


        #region Constructor

        public BatchMaster(C_Main PObjM)
        {
            try
            {
                // Required for Windows Form Designer support
                InitializeComponent();

                // Load and every handler below read and write this object, so it must be set
                // before the form is shown.
                ObjM = PObjM;
                ObjC = new C_Common(PObjM);

                if (ObjM.IsUpdateMode)
                {
                    autoLabel_Desc.Text = "Update created batch details. You can filter and apply to all records.";
                    autoLabel_3.Visible = false;
                    checkBoxAdv_IsShowSavedBatch.Visible = false;
                }
                else
                {
                    // Only the create mode shows the required total quantity and the store/stage
                    // name; update mode hides that label and the checkbox.
                    autoLabel_1.Text = "Required Total Qty:";
                    autoLabel_2.Text = PObjM.ItemQty.ToString();
                    autoLabel_4.Text = ObjM.StoreStageName;
                    autoLabel_3.Visible = true;

                    checkBoxAdv_IsShowSavedBatch.Visible = true;
                    checkBoxAdv_IsShowSavedBatch.Checked = ObjM.IsShowSavedBatch;

                    autoLabel_Desc.Text = "Create the new batch's for inward transactions. Rack and qty is not applicable here.";
                }
            }
            catch (Exception ex)
            {
                (ObjC ?? new C_Common(PObjM)).WriteLog(ex, "");
                throw ex;
            }
        }

        #endregion

        #region Designer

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
            this.checkBoxAdv_IsShowSavedBatch = new Syncfusion.Windows.Forms.Tools.CheckBoxAdv();
            this.autoLabel2 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_Message = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.buttonAdv_Apply = new Syncfusion.Windows.Forms.ButtonAdv();
            this.BtnCancel_Cancel = new Syncfusion.Windows.Forms.ButtonAdv();
            this.gridGroupingControl_BatchMast = new Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Top)).BeginInit();
            this.gradientPanel_Top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Bottom)).BeginInit();
            this.gradientPanel_Bottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxAdv_IsShowSavedBatch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl_BatchMast)).BeginInit();
            this.SuspendLayout();
            // 
            // gradientPanel_Top
            // 
            this.gradientPanel_Top.BackgroundColor = new Syncfusion.Drawing.BrushInfo((Syncfusion.Drawing.GradientStyle)4, System.Drawing.Color.FromArgb(216, 228, 248), System.Drawing.Color.White);
            this.gradientPanel_Top.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanel_Top.Controls.Add(this.autoLabel_Desc);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_4);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_3);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_2);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_1);
            this.gradientPanel_Top.Dock = System.Windows.Forms.DockStyle.Top;
            this.gradientPanel_Top.Location = new System.Drawing.Point(0, 0);
            this.gradientPanel_Top.Name = "gradientPanel_Top";
            this.gradientPanel_Top.Size = new System.Drawing.Size(815, 47);
            this.gradientPanel_Top.TabIndex = 0;
            // 
            // autoLabel_Desc
            // 
            this.autoLabel_Desc.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_Desc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_Desc.Location = new System.Drawing.Point(392, 5);
            this.autoLabel_Desc.Name = "autoLabel_Desc";
            this.autoLabel_Desc.Size = new System.Drawing.Size(0, 13);
            this.autoLabel_Desc.TabIndex = 8;
            // 
            // autoLabel_4
            // 
            this.autoLabel_4.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_4.Location = new System.Drawing.Point(127, 26);
            this.autoLabel_4.Name = "autoLabel_4";
            this.autoLabel_4.Size = new System.Drawing.Size(0, 13);
            this.autoLabel_4.TabIndex = 7;
            // 
            // autoLabel_3
            // 
            this.autoLabel_3.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_3.Location = new System.Drawing.Point(7, 26);
            this.autoLabel_3.Name = "autoLabel_3";
            this.autoLabel_3.Size = new System.Drawing.Size(78, 13);
            this.autoLabel_3.TabIndex = 6;
            this.autoLabel_3.Text = "Store / Stage :";
            // 
            // autoLabel_2
            // 
            this.autoLabel_2.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_2.Location = new System.Drawing.Point(127, 6);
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
            this.gradientPanel_Bottom.BackgroundColor = new Syncfusion.Drawing.BrushInfo((Syncfusion.Drawing.GradientStyle)4, System.Drawing.Color.FromArgb(216, 228, 248), System.Drawing.Color.White);
            this.gradientPanel_Bottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanel_Bottom.Controls.Add(this.checkBoxAdv_IsShowSavedBatch);
            this.gradientPanel_Bottom.Controls.Add(this.autoLabel2);
            this.gradientPanel_Bottom.Controls.Add(this.autoLabel_Message);
            this.gradientPanel_Bottom.Controls.Add(this.buttonAdv_Apply);
            this.gradientPanel_Bottom.Controls.Add(this.BtnCancel_Cancel);
            this.gradientPanel_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gradientPanel_Bottom.Location = new System.Drawing.Point(0, 376);
            this.gradientPanel_Bottom.Name = "gradientPanel_Bottom";
            this.gradientPanel_Bottom.Size = new System.Drawing.Size(815, 29);
            this.gradientPanel_Bottom.TabIndex = 1;
            // 
            // checkBoxAdv_IsShowSavedBatch
            // 
            this.checkBoxAdv_IsShowSavedBatch.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxAdv_IsShowSavedBatch.Location = new System.Drawing.Point(498, 4);
            this.checkBoxAdv_IsShowSavedBatch.MetroColor = System.Drawing.Color.Empty;
            this.checkBoxAdv_IsShowSavedBatch.Name = "checkBoxAdv_IsShowSavedBatch";
            this.checkBoxAdv_IsShowSavedBatch.Size = new System.Drawing.Size(130, 18);
            this.checkBoxAdv_IsShowSavedBatch.TabIndex = 10;
            this.checkBoxAdv_IsShowSavedBatch.Text = "Is Show Saved Batch";
            this.checkBoxAdv_IsShowSavedBatch.ThemesEnabled = false;
            this.checkBoxAdv_IsShowSavedBatch.CheckStateChanged += new System.EventHandler(this.checkBoxAdv_IsShowSavedBatch_CheckStateChanged);
            // 
            // autoLabel2
            // 
            this.autoLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.autoLabel2.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel2.Location = new System.Drawing.Point(9, 7);
            this.autoLabel2.Name = "autoLabel2";
            this.autoLabel2.Size = new System.Drawing.Size(76, 13);
            this.autoLabel2.TabIndex = 9;
            this.autoLabel2.Text = "Last Message:";
            this.autoLabel2.Visible = false;
            // 
            // autoLabel_Message
            // 
            this.autoLabel_Message.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.autoLabel_Message.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_Message.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_Message.ForeColor = System.Drawing.Color.Red;
            this.autoLabel_Message.Location = new System.Drawing.Point(88, 7);
            this.autoLabel_Message.Name = "autoLabel_Message";
            this.autoLabel_Message.Size = new System.Drawing.Size(11, 13);
            this.autoLabel_Message.TabIndex = 8;
            this.autoLabel_Message.Text = "-";
            // 
            // buttonAdv_Apply
            // 
            this.buttonAdv_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdv_Apply.Appearance = (Syncfusion.Windows.Forms.ButtonAppearance)6;
            this.buttonAdv_Apply.BorderStyleAdv = (Syncfusion.Windows.Forms.ButtonAdvBorderStyle)6;
            this.buttonAdv_Apply.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdv_Apply.ForeColor = System.Drawing.Color.Black;
            this.buttonAdv_Apply.Location = new System.Drawing.Point(636, 1);
            this.buttonAdv_Apply.Name = "buttonAdv_Apply";
            this.buttonAdv_Apply.Size = new System.Drawing.Size(79, 25);
            this.buttonAdv_Apply.TabIndex = 5;
            this.buttonAdv_Apply.Text = "&Apply";
            this.buttonAdv_Apply.UseVisualStyle = true;
            this.buttonAdv_Apply.Click += new System.EventHandler(this.buttonAdv_Apply_Click);
            // 
            // BtnCancel_Cancel
            // 
            this.BtnCancel_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel_Cancel.Appearance = (Syncfusion.Windows.Forms.ButtonAppearance)6;
            this.BtnCancel_Cancel.BorderStyleAdv = (Syncfusion.Windows.Forms.ButtonAdvBorderStyle)6;
            this.BtnCancel_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel_Cancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel_Cancel.ForeColor = System.Drawing.Color.Black;
            this.BtnCancel_Cancel.Location = new System.Drawing.Point(727, 1);
            this.BtnCancel_Cancel.Name = "BtnCancel_Cancel";
            this.BtnCancel_Cancel.Size = new System.Drawing.Size(79, 25);
            this.BtnCancel_Cancel.TabIndex = 4;
            this.BtnCancel_Cancel.Text = "&Cancel";
            this.BtnCancel_Cancel.UseVisualStyle = true;
            // 
            // gridGroupingControl_BatchMast
            // 
            this.gridGroupingControl_BatchMast.BackColor = System.Drawing.SystemColors.Window;
            this.gridGroupingControl_BatchMast.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridGroupingControl_BatchMast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridGroupingControl_BatchMast.GridOfficeScrollBars = Syncfusion.Windows.Forms.OfficeScrollBars.None;
            this.gridGroupingControl_BatchMast.GridVisualStyles = Syncfusion.Windows.Forms.GridVisualStyles.Office2007Blue;
            this.gridGroupingControl_BatchMast.Location = new System.Drawing.Point(0, 47);
            this.gridGroupingControl_BatchMast.Name = "gridGroupingControl_BatchMast";
            this.gridGroupingControl_BatchMast.Office2007ScrollBars = true;
            this.gridGroupingControl_BatchMast.Size = new System.Drawing.Size(815, 329);
            this.gridGroupingControl_BatchMast.TabIndex = 1;
            this.gridGroupingControl_BatchMast.Text = "gridGroupingControl1";
            this.gridGroupingControl_BatchMast.TopLevelGroupOptions.CaptionText = "RecordCount: {RecordCount}";
            this.gridGroupingControl_BatchMast.TopLevelGroupOptions.ShowAddNewRecordAfterDetails = true;
            this.gridGroupingControl_BatchMast.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails = false;
            this.gridGroupingControl_BatchMast.VersionInfo = "11.3040.0.30";
            this.gridGroupingControl_BatchMast.RecordValueChanged += new Syncfusion.Grouping.RecordValueChangedEventHandler(this.gridGroupingControl_BatchMast_RecordValueChanged);
            // 
            // BatchMaster
            // 
            this.AcceptButton = this.buttonAdv_Apply;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel_Cancel;
            this.ClientSize = new System.Drawing.Size(815, 405);
            this.Controls.Add(this.gridGroupingControl_BatchMast);
            this.Controls.Add(this.gradientPanel_Bottom);
            this.Controls.Add(this.gradientPanel_Top);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "BatchMaster";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Rack Batch Master";
            this.Load += new System.EventHandler(this.BatchMaster_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Top)).EndInit();
            this.gradientPanel_Top.ResumeLayout(false);
            this.gradientPanel_Top.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Bottom)).EndInit();
            this.gradientPanel_Bottom.ResumeLayout(false);
            this.gradientPanel_Bottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxAdv_IsShowSavedBatch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl_BatchMast)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Functions

        #region Form Events

        /// <summary>
        /// Picks the view to bind by mode, then has C_Common apply the column layout, date pickers
        /// and grid settings to the bound data.
        /// </summary>
        private void BatchMaster_Load(object sender, System.EventArgs e)
        {
            try
            {
                if (ObjM.IsUpdateMode)
                {
                    gridGroupingControl_BatchMast.DataSource = ObjM.DVSavedBatch;
                }
                else
                {
                    gridGroupingControl_BatchMast.DataSource = ObjM.DVBatch;
                }

                // Column spec entries are "name,width,flag" separated by '|'. Flag 1 makes the
                // column read-only; width 0 hides helper columns. "BatchNo,Count" is passed as the
                // summary spec.
                ObjC.GridConfiguration(ref gridGroupingControl_BatchMast, "UserLotNo,100,0|itemid,0,1|batchid,0,1|ItemName,200,1|BatchNo,100,1|BatchDate,90,1|MFGDate,90,0|ExpiryDate,90,0|CostPrice,80,0|isfstore,0,1|fstorestageid,0,1|itemtype,0,1|itemqty,0,1|InQty,0,1|OutQty,0,1|RejQty,0,1|parentbatchid,0,1|parentid,0,1|,field1,0,1|field2,0,1|field3,0,1|field4,0,1|field5,0,1|field6,0,1|field7,0,1|field8,0,1|field9,0,1|field10,0,1|branchid,0,1|formid,0,1|docid,0,1|docdetailid,0,1|IsModified,50,1", "BatchNo,Count", true, null);
                // These three date columns match the ones the RecordValueChanged handler refills
                // when they are cleared.
                ObjC.BindGridDatePicker(ref gridGroupingControl_BatchMast, "BatchDate|MFGDate|ExpiryDate");
                ObjC.SetSpecification(ref gridGroupingControl_BatchMast, true);
                // Focuses the UserLotNo cell of the first filtered record. A bound view with no
                // rows opens empty.
                if (gridGroupingControl_BatchMast.Table.FilteredRecords.Count > 0)
                {
                    gridGroupingControl_BatchMast.Table.FilteredRecords[0].SetCurrent("UserLotNo");
                }
            }
            catch (Exception ex)
            {
                ObjC.WriteLog(ex, "");
                throw ex;
            }
        }

        /// <summary>
        /// Runs for each cell edit. The message label is cleared first, so a notice from an earlier
        /// edit does not stay on screen.
        /// </summary>
        private void gridGroupingControl_BatchMast_RecordValueChanged(object sender, RecordValueChangedEventArgs e)
        {
            try
            {
                autoLabel_Message.Text = "";
                autoLabel2.Visible = false;
                switch (e.Column)
                {
                    case "BatchDate":
                    case "MFGDate":
                    case "ExpiryDate":
                        {
                            // A cleared date becomes the document date. For example, blanking
                            // ExpiryDate sets it to ObjM.DocDate and shows "Default Date
                            // Applied!".
                            if (Convert.IsDBNull(e.Record.GetValue(e.Column)))
                            {
                                e.Record.SetValue(e.Column, ObjM.DocDate);
                                autoLabel_Message.Text = "Default Date Applied!";
                                autoLabel2.Visible = true;
                            }
                            break;
                        }
                    case "MRP":
                    case "CostPrice":
                        {
                            // A null or negative price is set to 0, so a CostPrice of -5 becomes
                            // 0. If the value cannot be converted to decimal, Convert.ToDecimal
                            // throws, and the error is logged and rethrown.
                            if (Convert.IsDBNull(e.Record.GetValue(e.Column)) || Convert.ToDecimal(e.Record.GetValue(e.Column)) < 0)
                            {
                                e.Record.SetValue(e.Column, 0);
                                autoLabel_Message.Text = "Default Value Applied!";
                                autoLabel2.Visible = true;
                            }
                            break;
                        }
                }

                // In update mode every edit marks its row, even one that had a default filled in.
                // The read-only IsModified column shows these marks.
                if (ObjM.IsUpdateMode)
                {
                    e.Record.SetValue("IsModified", true);
                }

            }
            catch (Exception ex)
            {
                ObjC.WriteLog(ex, "");
                throw ex;
            }
        }

        private void buttonAdv_Apply_Click(object sender, System.EventArgs e)
        {
            try
            {
                // In update mode, every row in the saved table that has a null UserLotNo gets its
                // BatchNo.
                if (ObjM.IsUpdateMode)
                {
                    // Copy batch no into lot no if not given.
                    ObjM.DVSavedBatch.Table.Select("UserLotNo is null").ToList().ForEach(r => r["UserLotNo"] = r["BatchNo"]);
                    // AcceptChanges commits every pending edit in the table, including edits made
                    // in the grid. After this, each row's RowState is Unchanged.
                    ObjM.DVSavedBatch.Table.AcceptChanges();
                }
                else
                {
                    // Copy batch no into lot no if not given.
                    ObjM.DVBatch.Table.Select("UserLotNo is null and itemid=" + ObjM.ItemId + " and parentid=" + ObjM.ParentId).ToList().ForEach(r => r["UserLotNo"] = r["BatchNo"]);
                    ObjM.DVBatch.Table.AcceptChanges();
                }

                // The caller can tell Apply from Cancel by ItemFlag and DialogResult.Yes. The
                // Cancel button returns DialogResult.Cancel and skips the fill and the commit.
                ObjM.ItemFlag = true;
                DialogResult = System.Windows.Forms.DialogResult.Yes;
                Close();
            }
            catch (Exception ex)
            {
                ObjC.WriteLog(ex, "");
                throw ex;
            }
        }

        private void checkBoxAdv_IsShowSavedBatch_CheckStateChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The choice is written to ObjM at once, so it is kept even if the dialog is then
                // cancelled.
                ObjM.IsShowSavedBatch = checkBoxAdv_IsShowSavedBatch.Checked;
            }
            catch (Exception ex)
            {
                ObjC.WriteLog(ex, "");
                throw ex;
            }
        }

        #endregion

        #endregion

        #region Declaration

        private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanel_Top;
        private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanel_Bottom;
        private Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl gridGroupingControl_BatchMast;
        internal Syncfusion.Windows.Forms.ButtonAdv buttonAdv_Apply;
        internal Syncfusion.Windows.Forms.ButtonAdv BtnCancel_Cancel;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_1;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_2;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel2;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_Message;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_4;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_3;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_Desc;
        private Syncfusion.Windows.Forms.Tools.CheckBoxAdv checkBoxAdv_IsShowSavedBatch;

        C_Main ObjM;
        C_Common ObjC;

        #endregion

        #region Dispose

        /// <summary>
        /// The components container holds the designer's components and is disposed only when
        /// disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
    #endregion
}
