/*
 * Keeps the stock movement state of one document while items are put into racks or taken out of
 * them. The state lives in DataViews and DataTables built from PostgreSQL queries, and modal
 * dialogs edit it after receiving this instance. For stock in, ShowPopupIn finds the default rack,
 * derives the item type from the batch and serial flags, and opens the rack, batch or serial grid.
 * SaveStockIn then sends the filtered rows as JSON to database functions on the caller's
 * connection and transaction. For stock out, ShowPopupOut caches available stock in DSStock per
 * item and parent, and SaveStockOut sends the changed rows. AdvisoryLock, validation, authorize
 * and cancel run in the same transaction, and ResetAll clears the cached state between documents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Devart.Data.PostgreSql;
using Newtonsoft.Json;


namespace RackStock_DLL
{
    /// <summary>
    /// Holds the context of one document and its current item, and the grids built for it. The
    /// public methods set that context, fill the views, open dialogs that work on the same
    /// instance, and later read the views back when saving. Calling ResetAll clears the caches
    /// between documents.
    /// </summary>
    public class C_Main
    {
        #region Variables
        /// <summary>
        /// Document date as text. It is quoted into SQL for generated batches, serials and the
        /// stock functions, and it is the default for serial dates. ResetAll sets it to CurrDate.
        /// </summary>
        string _DocDate;
        /// <summary>
        /// Batch rows for stock in. LoadBatchGrid creates the table once and then appends rows for
        /// every later item, so one table holds all items of the document and each use narrows it
        /// with RowFilter.
        /// </summary>
        DataView _DVBatch;
        /// <summary>
        /// Active leaf racks with their store or stage name, loaded once until ResetAll clears it.
        /// Each popup re-filters it by store and sorts default racks first.
        /// </summary>
        DataView _DVRack;
        /// <summary>
        /// One row per ItemId holding ItemType, IsBatch and IsSerial as they were at popup time, so
        /// the save methods can restore the same flags later.
        /// </summary>
        DataTable _DTItem;
        /// <summary>
        /// Serial rows for stock in, shared by all items like DVBatch. LoadSerialGrid filters it
        /// per item, store and parent.
        /// </summary>
        DataView _DVSerial;
        /// <summary>
        /// Rack quantity rows for stock in. Its first query returns no rows and only fixes the
        /// column layout; the Rack dialog adds the actual rows.
        /// </summary>
        DataView _DVStock;
        /// <summary>
        /// ViewRackDetail reloads the detail tables whenever this view is null or has no rows;
        /// ResetAll sets it to null.
        /// </summary>
        DataView _DVRackDet;
        /// <summary>
        /// Rack detail of the saved document, plus serial detail and a relation between them when
        /// serials exist. ViewRackDetail rebuilds it.
        /// </summary>
        DataSet _DSRackDet;
        #endregion

        #region Properties

        /// <summary>
        /// Static, so every instance in the process shares it. It is passed as the user id to the
        /// stock, serial, authorize and cancel functions and stored as createdby for new batches.
        /// </summary>
        public static int CurrUser;
        /// <summary>
        /// CurrDateTime and CurrDate are overwritten each time a C_Main is constructed, so the last
        /// constructed instance decides their value for all instances.
        /// </summary>
        public static string CurrDateTime;
        public static string CurrDate;
        /// <summary>
        /// Process-wide settings kept as static fields; every instance reads the same values.
        /// </summary>
        public static string LogDirectory;
        public static bool DBLogFlag, TxtLogFlag;
        public static string PGConStr;
        public static int PGCmdTimeOut;
        public static bool IsDebugMode;

        /// <summary>
        /// Context of the current call: branch, form, transaction type, and the source and
        /// destination store or stage ids. IsFStore and IsTStore are matched against the IsStore
        /// column of the rack master to tell which kind each id is.
        /// </summary>
        int _BranchId, _FormId, _TranType, _FStoreStageId, _TStoreStageId;
        /// <summary>
        /// ItemFlag is cleared before each popup's dialogs. If it is still false afterwards, the
        /// item's rows are removed and the popup returns false.
        /// </summary>
        bool _IsFStore, _IsTStore, _ItemFlag;
        /// <summary>
        /// Item kind derived in SetItemType: 1 plain, 2 batch only, 3 serial only, 4 batch and
        /// serial. ResetAll sets it to 0. The save and popup switches branch on it.
        /// </summary>
        Int16 _ItemType;
        decimal _ItemQty;
        int _ItemId;
        int _ParentId;
        /// <summary>
        /// Tracking flags of the current item. They become ItemType and are also stored per item in
        /// DTItem.
        /// </summary>
        bool _IsBatch, _IsSerial;
        int _DocId;
        bool _IsAuthorized;
        DataSet _DSStock;
        /// <summary>
        /// IsOnlyBatch stops after the batch step, in both the popup and the save. ShowPopupIn
        /// clears it and IsExistingBatch in its finally block, so callers set them before each
        /// popup.
        /// </summary>
        bool _IsOnlyBatch;
        /// <summary>
        /// When set, batches are read from comn_batchmaster for the earlier document instead of
        /// being generated. Together with a false IsOnlyBatch it also skips the BatchMaster dialog.
        /// </summary>
        bool _IsExistingBatch;
        /// <summary>
        /// Number of batch rows to generate for a new item. LoadBatchGrid raises zero or negative
        /// values to 1.
        /// </summary>
        int _BatchCount;
        /// <summary>
        /// Earlier document id used to find existing batches and scanned serials. With PreFormId it
        /// selects the batches; with the MRN join it selects temp serials.
        /// </summary>
        int _PreDocId;
        /// <summary>
        /// Detail line of the earlier document. When FormId or PreFormId is 34, it becomes the
        /// predocdetailid column and is part of the row filters.
        /// </summary>
        int _PreDocDetailId;
        int _PreFormId;
        /// <summary>
        /// Scan mode. Combined with IsSerial, new batches take values from MFG_Date, and serials
        /// are preloaded from the temp serial table of the earlier document.
        /// </summary>
        bool _IsScan;
        /// <summary>
        /// Exposed as Challan_Type_ID. The value 8 changes how MFG_Date is used for batches and
        /// where serial MFGDate comes from.
        /// </summary>
        int _ChTypeID;
        /// <summary>
        /// Comma-separated list fed to string_to_array and unnest. Depending on Challan_Type_ID, it
        /// fills parentbatchid or MFGDate of the generated batches.
        /// </summary>
        string _MFG_Date;
        string _StoreStageName;
        /// <summary>
        /// Rack id of the first rack found for the source store and for the destination store.
        /// DefaultRackF is the default FromRack of new rack and serial rows. ShowPopupOut resets
        /// DefaultRackT to 0 when it ends.
        /// </summary>
        int _DefaultRackF, _DefaultRackT;
        bool _IsHideRack;
        /// <summary>
        /// Active named specifications ordered by id, loaded once in the constructor for the
        /// dialogs.
        /// </summary>
        DataView _DVSpec;
        /// <summary>
        /// Optional list of serialid values. When it is set before ShowPopupOut for a serial item,
        /// those serials are marked out directly without the Stock dialog. That method clears it
        /// when it ends.
        /// </summary>
        DataTable _DTSerialId;
        /// <summary>
        /// Saved batches and serials of the document. They exist only while SavedBatchSerialPopUp
        /// runs and are set to null in its finally block.
        /// </summary>
        DataView _DVSavedBatch;
        DataView _DVSavedSerial;
        bool _IsShowSavedBatch, _IsShowSavedSerial;
        /// <summary>
        /// True only while SavedBatchSerialPopUp shows its dialogs.
        /// </summary>
        bool _IsUpdateMode;


        /// <summary>
        /// Plain pass-through properties. Callers and the dialogs that get this instance reach the
        /// shared state through them.
        /// </summary>
        public string DocDate { get { return _DocDate; } set { _DocDate = value; } }
        public DataView DVBatch { get { return _DVBatch; } set { _DVBatch = value; } }
        public DataView DVRack { get { return _DVRack; } set { _DVRack = value; } }
        public DataTable DTItem { get { return _DTItem; } set { _DTItem = value; } }
        public DataView DVSerial { get { return _DVSerial; } set { _DVSerial = value; } }
        public DataView DVStock { get { return _DVStock; } set { _DVStock = value; } }
        public DataView DVRackDet { get { return _DVRackDet; } set { _DVRackDet = value; } }
        public DataSet DSRackDet { get { return _DSRackDet; } set { _DSRackDet = value; } }
        public int BranchId { get { return _BranchId; } set { _BranchId = value; } }
        public int FormId { get { return _FormId; } set { _FormId = value; } }
        public int TranType { get { return _TranType; } set { _TranType = value; } }
        public int FStoreStageId { get { return _FStoreStageId; } set { _FStoreStageId = value; } }
        public int TStoreStageId { get { return _TStoreStageId; } set { _TStoreStageId = value; } }
        public bool IsFStore { get { return _IsFStore; } set { _IsFStore = value; } }
        public bool IsTStore { get { return _IsTStore; } set { _IsTStore = value; } }
        public bool ItemFlag { get { return _ItemFlag; } set { _ItemFlag = value; } }
        public Int16 ItemType { get { return _ItemType; } set { _ItemType = value; } }
        public decimal ItemQty { get { return _ItemQty; } set { _ItemQty = value; } }
        public int ItemId { get { return _ItemId; } set { _ItemId = value; } }
        public int ParentId { get { return _ParentId; } set { _ParentId = value; } }
        public bool IsBatch { get { return _IsBatch; } set { _IsBatch = value; } }
        public bool IsSerial { get { return _IsSerial; } set { _IsSerial = value; } }
        public int DocId { get { return _DocId; } set { _DocId = value; } }
        public bool IsAuthorized { get { return _IsAuthorized; } set { _IsAuthorized = value; } }
        public DataSet DSStock { get { return _DSStock; } set { _DSStock = value; } }
        public bool IsOnlyBatch { get { return _IsOnlyBatch; } set { _IsOnlyBatch = value; } }
        public bool IsExistingBatch { get { return _IsExistingBatch; } set { _IsExistingBatch = value; } }
        public int BatchCount { get { return _BatchCount; } set { _BatchCount = value; } }
        public int PreDocId { get { return _PreDocId; } set { _PreDocId = value; } }
        public int PreDocDetailId { get { return _PreDocDetailId; } set { _PreDocDetailId = value; } }
        public int PreFormId { get { return _PreFormId; } set { _PreFormId = value; } }
        public bool IsScan { get { return _IsScan; } set { _IsScan = value; } }
        /// <summary>
        /// The field behind this property is _ChTypeID.
        /// </summary>
        public int Challan_Type_ID { get { return _ChTypeID; } set { _ChTypeID = value; } }
        public string MFG_Date { get { return _MFG_Date; } set { _MFG_Date = value; } }
        public string StoreStageName { get { return _StoreStageName; } set { _StoreStageName = value; } }
        public int DefaultRackF { get { return _DefaultRackF; } set { _DefaultRackF = value; } }
        public int DefaultRackT { get { return _DefaultRackT; } set { _DefaultRackT = value; } }
        public bool IsHideRack { get { return _IsHideRack; } set { _IsHideRack = value; } }
        public DataView DVSpec { get { return _DVSpec; } set { _DVSpec = value; } }
        public DataTable DTSerialId { get { return _DTSerialId; } set { _DTSerialId = value; } }
        public DataView DVSavedBatch { get { return _DVSavedBatch; } set { _DVSavedBatch = value; } }
        public DataView DVSavedSerial { get { return _DVSavedSerial; } set { _DVSavedSerial = value; } }
        public bool IsShowSavedBatch { get { return _IsShowSavedBatch; } set { _IsShowSavedBatch = value; } }
        public bool IsShowSavedSerial { get { return _IsShowSavedSerial; } set { _IsShowSavedSerial = value; } }
        public bool IsUpdateMode { get { return _IsUpdateMode; } set { _IsUpdateMode = value; } }
        #endregion

        /// <summary>
        /// Helper created in the constructor with this instance. Every query, script, quoting
        /// helper and log write in this class goes through it.
        /// </summary>
        C_Common ObjC;

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal. Null is returned
        /// as null, and concatenating null into a string adds nothing, so a null DocDate becomes an
        /// empty literal.
        /// </summary>
        private static string SqlText(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }

        /// <summary>
        /// Sets the static date strings, creates the helper and an empty DSStock, and loads the
        /// specification list. Any failure is logged and rethrown.
        /// </summary>
        public C_Main()
        {
            try
            {
                // Keeps only letters, digits, spaces and hyphens, so separators from the culture's
                // date and time format, such as slashes, colons and periods, are removed.
                System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9 -]");
                C_Main.CurrDateTime = rgx.Replace(DateTime.Now.ToString(), "");
                C_Main.CurrDate = rgx.Replace(DateTime.Today.ToString(), "");
                ObjC = new C_Common(this);
                DSStock = new DataSet();
                // DVSpec keeps only active specifications that have a name, ordered by
                // specificationid.
                DVSpec = ObjC.GetDetDV("SELECT isbatch,specificationid,specificationname,specificationtype,field,description " +
                " FROM stor_bsspecification " +
                " WHERE isactive=TRUE AND specificationname IS NOT NULL ORDER BY specificationid;");
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        /// <summary>
        /// Queries racks only when DVRack is null. Later calls return the cached view with whatever
        /// filter it last had, so callers set RowFilter and Sort right after.
        /// </summary>
        void LoadRack()
        {
            try
            {
                if (DVRack == null)
                {
                    // Only active racks without children are offered. The left join keeps racks
                    // with no matching store or stage, whose storestagename is then null. Ordering
                    // by IsDefaultRack DESC lists default racks first.
                    DVRack = ObjC.GetDetDV("SELECT r.RackId,r.RackCode,r.storeid,r.IsStore,s.storestagename,r.IsDefaultRack " +
                    "FROM stor_rackmaster r " +
                    "LEFT JOIN view_storestage s ON r.storeid=s.storestageid AND r.isstore=s.isstore " +
                    "WHERE r.isactive=TRUE " +
                    " AND r.haschild=FALSE " +
                    " ORDER BY r.IsDefaultRack DESC,r.rackCode;");
                }
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        /// <summary>
        /// Prepares DVStock for the current item and opens the Rack dialog. The view is created
        /// once from a query with limit 0 that yields only columns. Each call then refreshes the
        /// column defaults, so rows added in the dialog carry the current item, store, parent,
        /// quantity and default rack.
        /// </summary>
        void LoadRackGrid()
        {
            try
            {
                if (DVStock == null)
                {
                    // With FormId or PreFormId 34, the layout gets an extra predocdetailid column.
                    // The layout is chosen only when the view is first created, so later calls
                    // under another form keep it.
                    if (FormId == 34 || PreFormId == 34)
                    {
                        // IsFStore is concatenated as a C# bool, which writes True or False, and
                        // PostgreSQL reads that as a boolean literal. FStoreStageId and ParentId
                        // become integer constants.
                        DVStock = ObjC.GetDetDV("select  0 as \"FromRack\"," + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId, " +
                        "0 as ItemType, 0 as ItemId,0 as BatchId,0.0 as ItemQty,0.0 as \"InQty\",0.0 as \"OutQty\",0.0 as \"CostPrice\"," + ParentId + " as parentid," +
                        "0.0 as \"RejQty\"," + PreDocDetailId + " as predocdetailid " +
                        "  limit 0;");
                    }
                    else
                    {
                        DVStock = ObjC.GetDetDV("select  0 as \"FromRack\"," + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId, " +
                        "0 as ItemType, 0 as ItemId,0 as BatchId,0.0 as ItemQty,0.0 as \"InQty\",0.0 as \"OutQty\",0.0 as \"CostPrice\"," + ParentId + " as parentid," +
                        "0.0 as \"RejQty\" " +
                        "  limit 0;");
                    }
                }

                // Defaults are set again on every call because all items share the table. A
                // DefaultValue only affects rows added afterwards, so earlier rows keep their own
                // values.
                DVStock.Table.Columns["ItemType"].DefaultValue = ItemType;
                DVStock.Table.Columns["IsFStore"].DefaultValue = IsFStore;
                DVStock.Table.Columns["FStoreStageId"].DefaultValue = FStoreStageId;

                DVStock.Table.Columns["ItemId"].DefaultValue = ItemId;
                DVStock.Table.Columns["parentid"].DefaultValue = ParentId;
                // DataTable column lookup by name falls back to a case-insensitive match, so
                // batchid reaches the BatchId column.
                DVStock.Table.Columns["batchid"].DefaultValue = 0;
                DVStock.Table.Columns["ItemQty"].DefaultValue = ItemQty;
                DVStock.Table.Columns["InQty"].DefaultValue = 0;
                DVStock.Table.Columns["OutQty"].DefaultValue = 0;
                DVStock.Table.Columns["CostPrice"].DefaultValue = 0;
                DVStock.Table.Columns["RejQty"].DefaultValue = 0;
                DVStock.Table.Columns["FromRack"].DefaultValue = DefaultRackF;
                // The predocdetailid column exists only when the view was first built under form
                // 34.
                if (DVStock.Table.Columns.Contains("predocdetailid"))
                {
                    DVStock.Table.Columns["predocdetailid"].DefaultValue = PreDocDetailId;
                }
                // For batch items, new rack rows default to the first batch row visible in
                // DVBatch. ShowPopupIn calls LoadBatchGrid first, and it leaves DVBatch filtered
                // to this item, store and parent.
                if (DVBatch != null && DVBatch.Count > 0)
                {
                    if (IsBatch)
                    {
                        DVStock.Table.Columns["batchid"].DefaultValue = DVBatch[0]["batchid"];
                    }
                }
                // Shows only this item's rows for the current store and parent, and under form 34
                // only the current detail line. For example, ItemId 7, FStoreStageId 3, IsFStore
                // true and ParentId 0 give ItemId=7 and fstorestageid=3 and isfstore=True and
                // parentid=0.
                if (FormId == 34 || PreFormId == 34)
                {
                    DVStock.RowFilter = "ItemId=" + ItemId + " and fstorestageid=" + FStoreStageId + " and predocdetailid=" + PreDocDetailId + " and isfstore=" + IsFStore + " and parentid=" + ParentId + "";
                }
                else
                {
                    DVStock.RowFilter = "ItemId=" + ItemId + " and fstorestageid=" + FStoreStageId + " and isfstore=" + IsFStore + " and parentid=" + ParentId + "";
                }
                // The modal dialog gets this instance and works on the filtered DVStock.
                Rack rack = new Rack(this);
                rack.ShowDialog();
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }
        /// <summary>
        /// Builds DVBatch, or extends it, for the current item, then shows BatchMaster. Returns
        /// true when the dialog answers Yes. When IsExistingBatch is set without IsOnlyBatch, the
        /// dialog is skipped and true is returned.
        /// </summary>
        bool LoadBatchGrid()
        {
            try
            {
                // Guarantees at least one generated batch row.
                if (!(BatchCount > 0))
                {
                    BatchCount = 1;
                }
                // On the first call the query result becomes the whole table. Later calls take the
                // else branch, which appends rows for a new item into the same table.
                if (DVBatch == null)
                {
                    // Existing batches are read from comn_batchmaster instead of being numbered
                    // anew. ItemQty and parentid come from this call, not from the stored rows.
                    if (IsExistingBatch)
                    {
                        if (PreFormId == 34)
                        {
                            // When PreFormId is 34 and the earlier document has rows in
                            // pur_inspectionaftermrn, batches saved by this form with refdocid
                            // equal to the earlier document are preferred. If there are none,
                            // batches saved by the earlier form with docid equal to it are used.
                            if ((Convert.ToInt32(ObjC.PgScaler("select count(*) from pur_inspectionaftermrn where mrnid=" + PreDocId + " "))) > 0)
                            {
                                if ((Convert.ToInt32(ObjC.PgScaler("select count(*) from comn_batchmaster where isactive=true and itemid=" + ItemId + " and branchid=" + BranchId + " and refdocid=" + PreDocId + " and refdocdetailid=" + PreDocDetailId + " and formid=" + FormId + " ;"))) > 0)
                                {
                                    // Column names and order match the generated branches, so rows
                                    // fetched later into DTEx can be appended by position.
                                    DVBatch = ObjC.GetDetDV("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId," +
                                    "batchid as  BatchId, 2 as ItemType," +
                                    "itemid as ItemId," + ItemQty + " as ItemQty, batchno as \"BatchNo\"," +
                                    "userlotno as \"UserLotNo\",batchdate as \"BatchDate\", mfgdate as \"MFGDate\"," +
                                    "expirydate as \"ExpiryDate\",costprice as \"CostPrice\",mrp as	\"MRP\"," +
                                    "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,field1,field2,field3,field4,field5," +
                                    "field6,field7,field8,field9,field10,0.0 as \"RejQty\",'0' as parentbatchid,refdocdetailid as predocdetailid " +
                                    "from comn_batchmaster  where isactive=true and itemid=" + ItemId + " and branchid=" + BranchId + " and refdocid=" + PreDocId + " and refdocdetailid=" + PreDocDetailId + " and formid=" + FormId + " ;");
                                }
                                else
                                {
                                    DVBatch = ObjC.GetDetDV("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId," +
                                    "batchid as  BatchId, 2 as ItemType," +
                                    "itemid as ItemId," + ItemQty + " as ItemQty, batchno as \"BatchNo\"," +
                                    "userlotno as \"UserLotNo\",batchdate as \"BatchDate\", mfgdate as \"MFGDate\"," +
                                    "expirydate as \"ExpiryDate\",costprice as \"CostPrice\",mrp as	\"MRP\"," +
                                    "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,field1,field2,field3,field4,field5," +
                                    "field6,field7,field8,field9,field10,0.0 as \"RejQty\",'0' as parentbatchid,refdocdetailid as predocdetailid " +
                                    "from comn_batchmaster  where isactive=true and itemid=" + ItemId + " and branchid=" + BranchId + " and docid=" + PreDocId + " and refdocdetailid=" + PreDocDetailId + " and formid=" + PreFormId + " ;");
                                }
                            }
                            else
                            {
                                // No inspection rows for the earlier document: batches are matched
                                // by docid, the earlier form and the detail line.
                                DVBatch = ObjC.GetDetDV("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId," +
                                    "batchid as  BatchId, 2 as ItemType," +
                                    "itemid as ItemId," + ItemQty + " as ItemQty, batchno as \"BatchNo\"," +
                                    "userlotno as \"UserLotNo\",batchdate as \"BatchDate\", mfgdate as \"MFGDate\"," +
                                    "expirydate as \"ExpiryDate\",costprice as \"CostPrice\",mrp as	\"MRP\"," +
                                    "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,field1,field2,field3,field4,field5," +
                                    "field6,field7,field8,field9,field10,0.0 as \"RejQty\",'0' as parentbatchid,refdocdetailid as predocdetailid " +
                                    "from comn_batchmaster  where isactive=true and itemid=" + ItemId + " and branchid=" + BranchId + " and docid=" + PreDocId + " and refdocdetailid=" + PreDocDetailId + " and formid=" + PreFormId + " ;");
                            }
                        }
                        else
                        {
                            // For other earlier forms, batches match by docid and form only,
                            // without a detail line, and the layout has no predocdetailid column.
                            DVBatch = ObjC.GetDetDV("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId," +
                                    "batchid as  BatchId, 2 as ItemType," +
                                    "itemid as ItemId," + ItemQty + " as ItemQty, batchno as \"BatchNo\"," +
                                    "userlotno as \"UserLotNo\",batchdate as \"BatchDate\", mfgdate as \"MFGDate\"," +
                                    "expirydate as \"ExpiryDate\",costprice as \"CostPrice\",mrp as	\"MRP\"," +
                                    "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,field1,field2,field3,field4,field5," +
                                    "field6,field7,field8,field9,field10,0.0 as \"RejQty\",'0' as parentbatchid " +
                                    "from comn_batchmaster " +
                                    "where isactive=true and itemid=" + ItemId + " and branchid=" + BranchId + " and docid=" + PreDocId + " and formid=" + PreFormId + " ;");
                        }
                    }
                    else
                    {
                        // New batches are numbered after the highest SeriesNo of this item and
                        // branch. generate_series yields BatchCount values; for example,
                        // MAX(SeriesNo) 12 and BatchCount 3 give BatchId and BatchNo 13, 14 and
                        // 15. This BatchId is provisional, and SaveStockIn replaces it with the
                        // database id.
                        if (IsScan && IsSerial)
                        {
                            // With Challan_Type_ID 8, the comma list in MFG_Date is unnested into
                            // parentbatchid and MFGDate is DocDate. Otherwise the list is unnested
                            // into MFGDate and parentbatchid is '0'. The set-returning calls share
                            // one select list, so their values line up row by row.
                            if (Challan_Type_ID == 8)
                            {
                                DVBatch = ObjC.GetDetDV("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId"
                                + ",generate_series(COALESCE(MAX(SeriesNo),0)+1,COALESCE(MAX(SeriesNo),0)+" + BatchCount + ",1) as  BatchId, 2 as ItemType,"
                                + "" + ItemId + " as ItemId," + ItemQty + " as ItemQty"
                                + ", generate_series(COALESCE(MAX(SeriesNo),0)+1,COALESCE(MAX(SeriesNo),0)+" + BatchCount + ",1) as \"BatchNo\",null as \"UserLotNo\",'" + SqlText(DocDate) + "' as \"BatchDate\""
                                + ", '" + SqlText(DocDate) + "' as \"MFGDate\",'" + SqlText(DocDate) + "' as \"ExpiryDate\",0.0 as \"CostPrice\",0.0 as	\"MRP\"," +
                                "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,NULL field1,NULL field2,NULL field3,NULL field4,NULL field5," +
                                "NULL field6,NULL field7,NULL field8,NULL field9,NULL field10,0.0 as \"RejQty\",unnest(string_to_array('" + SqlText(MFG_Date) + "',',')) as parentbatchid," + PreDocDetailId + " as predocdetailid from comn_batchmaster  where itemid=" + ItemId + " and branchid=" + BranchId + " limit " + BatchCount + ";");
                            }
                            else
                            {
                                DVBatch = ObjC.GetDetDV("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId"
                                + ",generate_series(COALESCE(MAX(SeriesNo),0)+1,COALESCE(MAX(SeriesNo),0)+" + BatchCount + ",1) as  BatchId, 2 as ItemType,"
                                + "" + ItemId + " as ItemId," + ItemQty + " as ItemQty"
                                + ", generate_series(COALESCE(MAX(SeriesNo),0)+1,COALESCE(MAX(SeriesNo),0)+" + BatchCount + ",1) as \"BatchNo\",null as \"UserLotNo\",'" + SqlText(DocDate) + "' as \"BatchDate\""
                                + ", unnest(string_to_array('" + SqlText(MFG_Date) + "',',')) as \"MFGDate\",'" + SqlText(DocDate) + "' as \"ExpiryDate\",0.0 as \"CostPrice\",0.0 as	\"MRP\"," +
                                "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,NULL field1,NULL field2,NULL field3,NULL field4,NULL field5," +
                                "NULL field6,NULL field7,NULL field8,NULL field9,NULL field10,0.0 as \"RejQty\",'0' as parentbatchid,"+ PreDocDetailId + " as predocdetailid from comn_batchmaster  where itemid=" + ItemId + " and branchid=" + BranchId + " limit " + BatchCount + ";");
                            }
                        }
                        else
                        {
                            // Without scanning, every date is DocDate and parentbatchid is '0'.
                            // The aggregate returns one row even when the item has no batches, and
                            // COALESCE then starts numbering at 1.
                            DVBatch = ObjC.GetDetDV("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId"
                            + ",generate_series(COALESCE(MAX(SeriesNo),0)+1,COALESCE(MAX(SeriesNo),0)+" + BatchCount + ",1) as  BatchId, 2 as ItemType,"
                            + "" + ItemId + " as ItemId," + ItemQty + " as ItemQty"
                            + ", generate_series(COALESCE(MAX(SeriesNo),0)+1,COALESCE(MAX(SeriesNo),0)+" + BatchCount + ",1) as \"BatchNo\",null as \"UserLotNo\",'" + SqlText(DocDate) + "' as \"BatchDate\""
                            + ", '" + SqlText(DocDate) + "' as \"MFGDate\",'" + SqlText(DocDate) + "' as \"ExpiryDate\",0.0 as \"CostPrice\",0.0 as	\"MRP\"," +
                            "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,NULL field1,NULL field2,NULL field3,NULL field4,NULL field5," +
                            "NULL field6,NULL field7,NULL field8,NULL field9,NULL field10,0.0 as \"RejQty\",'0' as parentbatchid,"+ PreDocDetailId + " as predocdetailid from comn_batchmaster  where itemid=" + ItemId + " and branchid=" + BranchId + " limit " + BatchCount + ";");
                        }
                    }
                }
                else
                {
                    // The table already exists. First filter it to this item to see whether it has
                    // batch rows. If it does, they are shown again unchanged, so reopening the
                    // popup keeps earlier edits.
                    if (FormId == 34)
                    {
                        DVBatch.RowFilter = "ItemId=" + ItemId + " and fstorestageid=" + FStoreStageId + " and predocdetailid=" + PreDocDetailId + " and isfstore=" + IsFStore + " and parentid=" + ParentId + "";
                    }
                    else
                    {
                        DVBatch.RowFilter = "ItemId=" + ItemId + " and fstorestageid=" + FStoreStageId + " and isfstore=" + IsFStore + " and parentid=" + ParentId + "";
                    }
                    // No rows for this item yet: fetch them into a separate table and copy each
                    // one into the shared table.
                    if (!(DVBatch.Count > 0))
                    {
                        if (IsExistingBatch)
                        {
                            // Same query choices as the first-load path, read into DTEx so they
                            // can be appended instead of replacing the table.
                            DataTable DTEx;
                            if (PreFormId == 34)
                            {
                                if ((Convert.ToInt32(ObjC.PgScaler("select count(*) from pur_inspectionaftermrn where mrnid=" + PreDocId + " "))) > 0)
                                {
                                    if ((Convert.ToInt32(ObjC.PgScaler("select count(*) from comn_batchmaster where isactive=true and itemid=" + ItemId + " and branchid=" + BranchId + " and refdocid=" + PreDocId + " and refdocdetailid=" + PreDocDetailId + " and formid=" + FormId + " ;"))) > 0)
                                    {
                                        DTEx = ObjC.GetDetDT("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId,"
                                 + "batchid as  BatchId, 2 as ItemType,"
                                    + "itemid as ItemId," + ItemQty + " as ItemQty, batchno as \"BatchNo\"," +
                                    "userlotno as \"UserLotNo\",batchdate as \"BatchDate\", mfgdate as \"MFGDate\"," +
                                    "expirydate as \"ExpiryDate\",costprice as \"CostPrice\",mrp as	\"MRP\"," +
                                    "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,field1,field2,field3,field4,field5," +
                                    "field6,field7,field8,field9,field10,0.0 as \"RejQty\",'0' as parentbatchid,refdocdetailid as predocdetailid " +
                                    "from comn_batchmaster  where isactive=true and itemid=" + ItemId + " and branchid=" + BranchId + " and refdocid=" + PreDocId + " and refdocdetailid=" + PreDocDetailId + " and formid=" + FormId + " ;");
                                    }
                                    else
                                    {
                                        DTEx = ObjC.GetDetDT("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId,"
                                 + "batchid as  BatchId, 2 as ItemType,"
                                    + "itemid as ItemId," + ItemQty + " as ItemQty, batchno as \"BatchNo\"," +
                                    "userlotno as \"UserLotNo\",batchdate as \"BatchDate\", mfgdate as \"MFGDate\"," +
                                    "expirydate as \"ExpiryDate\",costprice as \"CostPrice\",mrp as	\"MRP\"," +
                                    "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,field1,field2,field3,field4,field5," +
                                    "field6,field7,field8,field9,field10,0.0 as \"RejQty\",'0' as parentbatchid,refdocdetailid as predocdetailid " +
                                    "from comn_batchmaster  where isactive=true and itemid=" + ItemId + " and branchid=" + BranchId + " and docid=" + PreDocId + " and refdocdetailid=" + PreDocDetailId + " and formid=" + PreFormId + " ;");
                                    }
                                }
                                else
                                {
                                    DTEx = ObjC.GetDetDT("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId,"
                                 + "batchid as  BatchId, 2 as ItemType,"
                                    + "itemid as ItemId," + ItemQty + " as ItemQty, batchno as \"BatchNo\"," +
                                    "userlotno as \"UserLotNo\",batchdate as \"BatchDate\", mfgdate as \"MFGDate\"," +
                                    "expirydate as \"ExpiryDate\",costprice as \"CostPrice\",mrp as	\"MRP\"," +
                                    "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,field1,field2,field3,field4,field5," +
                                    "field6,field7,field8,field9,field10,0.0 as \"RejQty\",'0' as parentbatchid,refdocdetailid as predocdetailid " +
                                    "from comn_batchmaster  where isactive=true and itemid=" + ItemId + " and branchid=" + BranchId + " and docid=" + PreDocId + " and refdocdetailid=" + PreDocDetailId + " and formid=" + PreFormId + " ;");
                                }
                            }
                            else
                            {
                                DTEx = ObjC.GetDetDT("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId,"
                                 + "batchid as  BatchId, 2 as ItemType,"
                                    + "itemid as ItemId," + ItemQty + " as ItemQty, batchno as \"BatchNo\"," +
                                    "userlotno as \"UserLotNo\",batchdate as \"BatchDate\", mfgdate as \"MFGDate\"," +
                                    "expirydate as \"ExpiryDate\",costprice as \"CostPrice\",mrp as	\"MRP\"," +
                                    "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,field1,field2,field3,field4,field5," +
                                    "field6,field7,field8,field9,field10,0.0 as \"RejQty\",'0' as parentbatchid " +
                                    "from comn_batchmaster " +
                                    "where isactive=true and itemid=" + ItemId + " and branchid=" + BranchId + " and docid=" + PreDocId + " and formid=" + PreFormId + " ;");
                            }
                            // A cached table with a predocdetailid column gives the appended
                            // rows the current PreDocDetailId, so its filters and the save see them.
                            if (DVBatch.Table.Columns.Contains("predocdetailid"))
                            {
                                DVBatch.Table.Columns["predocdetailid"].DefaultValue = PreDocDetailId;
                            }
                            foreach (DataRow DRR in DTEx.Rows)
                            {
                                // Rows.Add is positional, so the values must follow the column
                                // order of the DVBatch query. The trailing parentbatchid here is
                                // always '0'; predocdetailid, when present, takes its default.
                                DVBatch.Table.Rows.Add(IsFStore, FStoreStageId, DRR["BatchId"], 2, DRR["ItemId"],
                                ItemQty, DRR["BatchNo"], DRR["UserLotNo"], DRR["BatchDate"], DRR["MFGDate"], DRR["ExpiryDate"], DRR["CostPrice"],
                                DRR["MRP"], 0, 0, DRR["parentid"],
                                null, null, null, null, null, null, null, null, null, null, 0, '0');
                            }
                        }
                        else
                        {
                            // Scan mode with serials: batch numbers again continue from
                            // MAX(SeriesNo), and MFG_Date is spread over parentbatchid or MFGDate
                            // depending on Challan_Type_ID.
                            if (IsScan && IsSerial)
                            {
                                DataTable DTEx;
                                if (Challan_Type_ID == 8)
                                {
                                    DTEx = ObjC.GetDetDT("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId"
                        + ",generate_series(COALESCE(MAX(SeriesNo),0)+1,COALESCE(MAX(SeriesNo),0)+" + BatchCount + ",1) as  BatchId, 2 as ItemType,"
                        + "" + ItemId + " as ItemId," + ItemQty + " as ItemQty"
                        + ", generate_series(COALESCE(MAX(SeriesNo),0)+1,COALESCE(MAX(SeriesNo),0)+" + BatchCount + ",1) as \"BatchNo\",null as \"UserLotNo\",'" + SqlText(DocDate) + "' as \"BatchDate\""
                        + ", '" + SqlText(DocDate) + "' as \"MFGDate\",'" + SqlText(DocDate) + "' as \"ExpiryDate\",0.0 as \"CostPrice\",0.0 as	\"MRP\"," +
                        "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,NULL field1,NULL field2,NULL field3,NULL field4,NULL field5," +
                        "NULL field6,NULL field7,NULL field8,NULL field9,NULL field10,0.0 as \"RejQty\",unnest(string_to_array('" + SqlText(MFG_Date) + "',',')) as parentbatchid," + PreDocDetailId + " as predocdetailid from comn_batchmaster  where itemid=" + ItemId + " and branchid=" + BranchId + " limit " + BatchCount + ";");
                                }
                                else
                                {
                                    DTEx = ObjC.GetDetDT("select " + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId"
                        + ",generate_series(COALESCE(MAX(SeriesNo),0)+1,COALESCE(MAX(SeriesNo),0)+" + BatchCount + ",1) as  BatchId, 2 as ItemType,"
                        + "" + ItemId + " as ItemId," + ItemQty + " as ItemQty"
                        + ", generate_series(COALESCE(MAX(SeriesNo),0)+1,COALESCE(MAX(SeriesNo),0)+" + BatchCount + ",1) as \"BatchNo\",null as \"UserLotNo\",'" + SqlText(DocDate) + "' as \"BatchDate\""
                        + ", unnest(string_to_array('" + SqlText(MFG_Date) + "',',')) as \"MFGDate\",'" + SqlText(DocDate) + "' as \"ExpiryDate\",0.0 as \"CostPrice\",0.0 as	\"MRP\"," +
                        "0.0 as \"InQty\",0.0 as \"OutQty\"," + ParentId + " as parentid,NULL field1,NULL field2,NULL field3,NULL field4,NULL field5," +
                        "NULL field6,NULL field7,NULL field8,NULL field9,NULL field10,0.0 as \"RejQty\",'0' as parentbatchid,"+ PreDocDetailId + " as predocdetailid from comn_batchmaster  where itemid=" + ItemId + " and branchid=" + BranchId + " limit " + BatchCount + ";");
                                }
                                // Unlike the existing-batch copy above, this passes parentbatchid
                                // and predocdetailid from the query, so the values unnested from
                                // MFG_Date reach the cached rows.
                                foreach (DataRow DRR in DTEx.Rows)
                                {
                                    DVBatch.Table.Rows.Add(IsFStore, FStoreStageId, DRR["BatchId"], 2, DRR["ItemId"],
                                ItemQty, DRR["BatchNo"], DRR["UserLotNo"], DRR["BatchDate"], DRR["MFGDate"], DRR["ExpiryDate"], DRR["CostPrice"],
                                DRR["MRP"], 0, 0, DRR["parentid"],
                                null, null, null, null, null, null, null, null, null, null, 0, DRR["parentbatchid"],DRR["predocdetailid"]);
                                }
                            }
                            else
                            {
                                // Reads only the next number, MAX(SeriesNo)+1, as one row, then
                                // builds BatchCount rows locally. The IsFStore and FStoreStageId
                                // of that row are not used; the added rows take the current
                                // context.
                                DataRow DRR = ObjC.GetDetDR("select false as IsFStore,0 as FStoreStageId,0 as BatchId, 2 as ItemType," + ItemId + " as ItemId," + ItemQty + " as ItemQty, "
                                + "COALESCE(MAX(SeriesNo),0)+1 as \"BatchNo\",null as \"UserLotNo\",null as \"BatchDate\", null as \"MFGDate\","
                                + "null as \"ExpiryDate\",null as	\"CostPrice\",null as \"MRP\",null as \"InQty\",null as \"OutQty\"," + ParentId + " as parentid "
                                + ",NULL field1,NULL field2,NULL field3,NULL field4,NULL field5,NULL field6,NULL field7,NULL field8,NULL field9,NULL field10,0.0 as \"RejQty\",'0' as parentbatchid,"+ PreDocDetailId + " as predocdetailid  from comn_batchmaster  where itemid=" + ItemId + " and branchid=" + BranchId + "  limit 1;");
                                // Each new row gets the next number as both BatchId and BatchNo.
                                // For example, a next number of 8 with BatchCount 2 adds 8 and 9,
                                // each dated DocDate with zero prices.
                                for (int i = 0; BatchCount > i; i++)
                                {
                                    DVBatch.Table.Rows.Add(IsFStore, FStoreStageId, Convert.ToInt32(DRR["BatchNo"]) + i, 2, ItemId, ItemQty, Convert.ToInt32(DRR["BatchNo"]) + i,
                                    null, DocDate, DocDate, DocDate, 0, 0, 0, 0, DRR["parentid"],
                                    null, null, null, null, null, null, null, null, null, null, 0, '0',DRR["predocdetailid"]);
                                }
                            }
                        }
                    }
                }
                // Filter is applied after either path so BatchMaster, and then LoadRackGrid or
                // LoadSerialGrid, see only this item's batches. Here only FormId 34 adds the
                // predocdetailid term.
                if (FormId == 34)
                {
                    DVBatch.RowFilter = "ItemId=" + ItemId + " and fstorestageid=" + FStoreStageId + " and predocdetailid=" + PreDocDetailId + " and isfstore=" + IsFStore + " and parentid=" + ParentId + "";
                }
                else
                {
                    DVBatch.RowFilter = "ItemId=" + ItemId + " and fstorestageid=" + FStoreStageId + " and isfstore=" + IsFStore + " and parentid=" + ParentId + "";
                }
                DialogResult res = DialogResult.None;
                // Existing batches that are not edited alone need no dialog and count as
                // confirmed.
                if (IsExistingBatch && !IsOnlyBatch)
                {
                    res = DialogResult.Yes;
                }
                else
                {
                    BatchMaster BM = new BatchMaster(this);
                    res = BM.ShowDialog();
                }
                return res == DialogResult.Yes;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        /// <summary>
        /// Builds DVSerial, or extends it, for the current item and opens SerialMaster. In scan
        /// mode, serials are preloaded from temp serial rows of the earlier document joined to its
        /// MRN detail lines. In manual mode the view starts from an empty layout that the dialog
        /// fills.
        /// </summary>
        void LoadSerialGrid()
        {
            try
            {
                if (DVSerial == null)
                {
                    if (IsScan)
                    {
                        int BatchId = 0;
                        // For batch-and-serial items, scanned serials without a batch_id fall back
                        // to the lowest BatchId among the cached batch rows of this item.
                        // Table.Select ignores the view filter, so it looks at every store and
                        // parent.
                        if (IsBatch)
                        {
                            DataRow DRR = DVBatch.Table.Select("itemid=" + ItemId + "", "BatchID").FirstOrDefault();
                            BatchId = Convert.ToInt32(DRR["batchid"]);
                        }
                        // Challan_Type_ID 8 also joins comn_serialmaster and prefers its mfgdate
                        // over the temp row's manufacturingdate.
                        if (Challan_Type_ID == 8)
                        {
                            DVSerial = ObjC.GetDetDV("select " + " false as isselect," + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId,"
                            + "coalesce(tempserial.batch_id," + BatchId + ") as BatchId," +
                            ItemType + " as ItemType, " + ItemId + " as ItemId,1 as ItemQty, " + DefaultRackF + " as \"FromRack\",0 as \"InQty\",tempserial.serialno as \"SerialNo\","
                            + "tempserial.serialno as \"UserSerialNo\",'" + SqlText(DocDate) + "' as \"SerialDate\", coalesce(psm.mfgdate,tempserial.manufacturingdate) as \"MFGDate\",'"
                            + "" + SqlText(DocDate) + "' as \"ExpiryDate\",0 as \"CostPrice\",0 as \"MRP\",null as \"OutQty\"," + ParentId + " as parentid,"
                            + "NULL field1,NULL field2,NULL field3,NULL field4,NULL field5,NULL field6,NULL field7,NULL field8,NULL field9,NULL field10,"
                            + "tempserial.serialdetailid as serialid from pur_inwardchallantempserialdetail tempserial "
                            + "inner join pur_inwardchallandetail icd on icd.inwardchallanid=tempserial.inwardchallanid and icd.inwardchallandetailid=tempserial.inwardchallandetailid "
                            + "inner join pur_mrndetail mrnd on mrnd.inwardchallandetailid=icd.inwardchallandetailid and mrnd.mrnid=" + PreDocId + " and mrnd.itemid=" + ItemId + " "
                            + "left join comn_serialmaster psm on psm.serialid=tempserial.serialid;");
                        }
                        else
                        {
                            DVSerial = ObjC.GetDetDV("select " + " false as isselect," + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId,"
                            + "coalesce(tempserial.batch_id," + BatchId + ") as BatchId," +
                            ItemType + " as ItemType, " + ItemId + " as ItemId,1 as ItemQty, " + DefaultRackF + " as \"FromRack\",0 as \"InQty\",tempserial.serialno as \"SerialNo\","
                            + "tempserial.serialno as \"UserSerialNo\",'" + SqlText(DocDate) + "' as \"SerialDate\", tempserial.manufacturingdate as \"MFGDate\",'"
                            + "" + SqlText(DocDate) + "' as \"ExpiryDate\",0 as \"CostPrice\",0 as \"MRP\",null as \"OutQty\"," + ParentId + " as parentid,"
                            + "NULL field1,NULL field2,NULL field3,NULL field4,NULL field5,NULL field6,NULL field7,NULL field8,NULL field9,NULL field10,"
                            + "tempserial.serialdetailid as serialid from pur_inwardchallantempserialdetail tempserial "
                            + "inner join pur_inwardchallandetail icd on icd.inwardchallanid=tempserial.inwardchallanid and icd.inwardchallandetailid=tempserial.inwardchallandetailid "
                            + "inner join pur_mrndetail mrnd on mrnd.inwardchallandetailid=icd.inwardchallandetailid and mrnd.mrnid=" + PreDocId + " and mrnd.itemid=" + ItemId + ";");
                        }
                        // Loaded rows start unselected through the query; the default makes rows
                        // added later start unselected too.
                        DVSerial.Table.Columns["IsSelect"].DefaultValue = false;
                    }
                    else
                    {
                        // Manual layout has no isselect or serialid column, and limit 0 makes it
                        // empty, so all serials come from the dialog.
                        DVSerial = ObjC.GetDetDV("select  false as IsFStore,0 as FStoreStageId,0 as BatchId, 0 as ItemType, 0 as ItemId,0.0 as ItemQty, 0 as \"FromRack\",0.0 as \"InQty\",'' as \"SerialNo\"," +
                        "'' as \"UserSerialNo\",null as \"SerialDate\", null as \"MFGDate\",null as \"ExpiryDate\",0 as \"CostPrice\",0 as \"MRP\",null as \"OutQty\"," + ParentId + " as parentid," +
                        "NULL field1,NULL field2,NULL field3,NULL field4,NULL field5,NULL field6,NULL field7,NULL field8,NULL field9,NULL field10   limit 0;");
                    }
                    // These defaults are set only when the view is created; the ones below are
                    // refreshed on every call.
                    DVSerial.Table.Columns["BatchId"].DefaultValue = 0;
                    DVSerial.Table.Columns["SerialDate"].DefaultValue = DocDate;
                    DVSerial.Table.Columns["MFGDate"].DefaultValue = DocDate;
                    DVSerial.Table.Columns["ExpiryDate"].DefaultValue = DocDate;
                    DVSerial.Table.Columns["InQty"].DefaultValue = 0;
                    DVSerial.Table.Columns["OutQty"].DefaultValue = 0;
                }
                else
                {
                    if (IsScan)
                    {
                        // The list starts with "0" so that NOT IN always has a value. Every
                        // serialid still loaded is added; rows deleted by a cancelled popup are
                        // skipped, so their serials can be fetched again.
                        string SerialIds = "0";
                        foreach (DataRow DR in DVSerial.Table.Rows)
                        {
                            if (DR.RowState != DataRowState.Deleted)
                            {
                                SerialIds = SerialIds + "," + DR["serialid"].ToString();
                            }
                        }
                        // When this item already has visible serial rows for the store and parent,
                        // they are kept as they are. Only when none are visible are more serials
                        // fetched, leaving out every serialdetailid already in the table.
                        DVSerial.RowFilter = "ItemId=" + ItemId + " and fstorestageid=" + FStoreStageId + " and isfstore=" + IsFStore + " and parentid=" + ParentId + "";
                        if (!(DVSerial.Count > 0))
                        {
                            DataTable DTEx;
                            int BatchId = 0;
                            if (IsBatch)
                            {
                                DataRow DRR = DVBatch.Table.Select("itemid=" + ItemId + "", "BatchID").FirstOrDefault();
                                BatchId = Convert.ToInt32(DRR["batchid"]);
                            }
                            if (Challan_Type_ID == 8)
                            {
                                DTEx = ObjC.GetDetDT("select " + " false as isselect," + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId,"
                           + "coalesce(tempserial.batch_id," + BatchId + ") as BatchId," +
                           ItemType + " as ItemType, " + ItemId + " as ItemId,1 as ItemQty, " + DefaultRackF + " as \"FromRack\",0 as \"InQty\",tempserial.serialno as \"SerialNo\","
                           + "tempserial.serialno as \"UserSerialNo\",'" + SqlText(DocDate) + "' as \"SerialDate\", coalesce(psm.mfgdate,tempserial.manufacturingdate) as \"MFGDate\",'"
                           + "" + SqlText(DocDate) + "' as \"ExpiryDate\",0 as \"CostPrice\",0 as \"MRP\",null as \"OutQty\"," + ParentId + " as parentid,"
                           + "NULL field1,NULL field2,NULL field3,NULL field4,NULL field5,NULL field6,NULL field7,NULL field8,NULL field9,NULL field10,"
                           + "tempserial.serialdetailid as serialid from pur_inwardchallantempserialdetail tempserial "
                           + "inner join pur_inwardchallandetail icd on icd.inwardchallanid=tempserial.inwardchallanid and icd.inwardchallandetailid=tempserial.inwardchallandetailid "
                           + "inner join pur_mrndetail mrnd on mrnd.inwardchallandetailid=icd.inwardchallandetailid and mrnd.mrnid=" + PreDocId + " and mrnd.itemid=" + ItemId + " "
                           + "left join comn_serialmaster psm on psm.serialid=tempserial.serialid where tempserial.serialdetailid not in (" + SerialIds + "); ");
                            }
                            else
                            {
                                DTEx = ObjC.GetDetDT("select " + " false as isselect," + IsFStore + " as IsFStore," + FStoreStageId + " as FStoreStageId,"
                           + "coalesce(tempserial.batch_id," + BatchId + ") as BatchId," +
                           ItemType + " as ItemType, " + ItemId + " as ItemId,1 as ItemQty, " + DefaultRackF + " as \"FromRack\",0 as \"InQty\",tempserial.serialno as \"SerialNo\","
                           + "tempserial.serialno as \"UserSerialNo\",'" + SqlText(DocDate) + "' as \"SerialDate\", tempserial.manufacturingdate as \"MFGDate\",'"
                           + "" + SqlText(DocDate) + "' as \"ExpiryDate\",0 as \"CostPrice\",0 as \"MRP\",null as \"OutQty\"," + ParentId + " as parentid,"
                           + "NULL field1,NULL field2,NULL field3,NULL field4,NULL field5,NULL field6,NULL field7,NULL field8,NULL field9,NULL field10,"
                           + "tempserial.serialdetailid as serialid from pur_inwardchallantempserialdetail tempserial "
                           + "inner join pur_inwardchallandetail icd on icd.inwardchallanid=tempserial.inwardchallanid and icd.inwardchallandetailid=tempserial.inwardchallandetailid "
                           + "inner join pur_mrndetail mrnd on mrnd.inwardchallandetailid=icd.inwardchallandetailid and mrnd.mrnid=" + PreDocId + " and mrnd.itemid=" + ItemId + " where tempserial.serialdetailid not in (" + SerialIds + "); ");
                            }
                            foreach (DataRow DRS in DTEx.Rows)
                            {
                                // Appended scanned serials are stored with the current ItemType.
                                DVSerial.Table.Rows.Add(DRS["isselect"], IsFStore, FStoreStageId,
                                DRS["BatchId"],
                                ItemType, DRS["ItemId"],
                                1, DRS["FromRack"], 0, DRS["SerialNo"], DRS["UserSerialNo"], DRS["SerialDate"],
                                DRS["MFGDate"], DRS["ExpiryDate"], DRS["CostPrice"], DRS["MRP"], 0, DRS["parentid"],
                                null, null, null, null, null, null, null, null, null, null, DRS["serialid"]);
                            }
                        }
                    }
                }

                // Refreshed on each call so rows added in the dialog belong to the current item,
                // store and parent.
                DVSerial.Table.Columns["ItemType"].DefaultValue = ItemType;
                DVSerial.Table.Columns["ItemId"].DefaultValue = ItemId;
                DVSerial.Table.Columns["parentid"].DefaultValue = ParentId;
                DVSerial.Table.Columns["IsFStore"].DefaultValue = IsFStore;
                DVSerial.Table.Columns["FStoreStageId"].DefaultValue = FStoreStageId;
                // A scanned serial counts as one unit; a manually entered row defaults to the
                // whole ItemQty.
                if (IsScan)
                {
                    DVSerial.Table.Columns["ItemQty"].DefaultValue = 1;
                }
                else
                {
                    DVSerial.Table.Columns["ItemQty"].DefaultValue = ItemQty;
                }
                DVSerial.Table.Columns["CostPrice"].DefaultValue = 0;
                DVSerial.Table.Columns["MRP"].DefaultValue = 0;
                DVSerial.Table.Columns["FromRack"].DefaultValue = DefaultRackF;
                if (IsBatch && DVBatch.Count > 0)
                {
                    // The default batch is the first row of the batch view, which LoadBatchGrid
                    // filtered to this item, store and parent.
                    DVSerial.Table.Columns["BatchId"].DefaultValue = DVBatch[0]["batchid"];
                }
                // Serial filter has no predocdetailid term, even under form 34.
                DVSerial.RowFilter = "ItemId=" + ItemId + " and fstorestageid=" + FStoreStageId + "  and isfstore=" + IsFStore + " and parentid=" + ParentId + "";
                // The modal dialog gets this instance and edits the filtered serial rows.
                SerialMaster SM = new SerialMaster(this);
                SM.ShowDialog();
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        #region Public Methods 

        /// <summary>
        /// With IsSave false, derives ItemType from the flags and records the item in DTItem the
        /// first time it is seen; later popups for the same ItemId keep that first row. With IsSave
        /// true, restores ItemType, IsBatch and IsSerial from DTItem, so a save follows what the
        /// popup used. An unknown item leaves the current values.
        /// </summary>
        void SetItemType(bool IsSave)
        {
            try
            {
                if (!IsSave)
                {
                    // For example, IsBatch true and IsSerial false give 2, and both true give 4.
                    if (!IsBatch && !IsSerial) { ItemType = 1; } else if (IsBatch && !IsSerial) { ItemType = 2; }
                    else if (!IsBatch && IsSerial) { ItemType = 3; } else if (IsBatch && IsSerial) { ItemType = 4; }
                    // Created on demand and dropped by ResetAll. IsInspection is stored as false
                    // and is not read in this class.
                    if (DTItem == null)
                    {
                        DTItem = new DataTable();
                        DTItem.Columns.Add("ItemId", typeof(int));
                        DTItem.Columns.Add("ItemType", typeof(Int16));
                        DTItem.Columns.Add("IsBatch", typeof(bool));
                        DTItem.Columns.Add("IsSerial", typeof(bool));
                        DTItem.Columns.Add("IsInspection", typeof(bool));
                    }
                    DataRow[] DR = DTItem.Select("ItemId=" + ItemId + "");
                    if (!(DR.Length > 0))
                    {
                        DTItem.Rows.Add(ItemId, ItemType, IsBatch, IsSerial, false);
                    }
                }
                else
                {
                    // Lookup is by ItemId only, so one item under different parents shares a
                    // single set of flags.
                    DataRow[] DR = DTItem.Select("ItemId=" + ItemId + "");
                    if (DR.Length > 0)
                    {
                        ItemType = Convert.ToInt16(DR[0]["ItemType"]);
                        IsBatch = Convert.ToBoolean(DR[0]["IsBatch"]);
                        IsSerial = Convert.ToBoolean(DR[0]["IsSerial"]);
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }
        /// <summary>
        /// Stock-in entry point for one item. Sets the context, finds the source store's default
        /// rack, derives ItemType and opens dialogs: the rack grid for plain items, the serial grid
        /// for serial items, and for batch items the batch grid followed by the rack or serial grid
        /// unless IsOnlyBatch is set. ParentId is not a parameter and keeps its current value.
        /// Returns ItemFlag.
        /// </summary>
        public bool ShowPopupIn(int PItemId, decimal PItemQty, bool pIsBatch, bool pIsSerial,
            bool pIsFStore, int pFStoreStageId, bool pIsHideRack)
        {
            try
            {
                this.ItemQty = PItemQty;
                this.ItemId = PItemId;
                this.IsBatch = pIsBatch;
                this.IsSerial = pIsSerial;
                this.IsFStore = pIsFStore;
                this.FStoreStageId = pFStoreStageId;
                this.IsHideRack = pIsHideRack;
                LoadRack();
                // Sort puts default racks first, so row 0 is a default rack when the store has
                // one. That rack's id becomes DefaultRackF and its store name is kept for display.
                DVRack.RowFilter = "storeid=" + FStoreStageId + " and IsStore=" + IsFStore + "";
                DVRack.Sort = "IsDefaultRack desc";
                if (DVRack.Count > 0)
                {
                    StoreStageName = DVRack[0]["storestagename"].ToString();
                    DefaultRackF = Convert.ToInt32(DVRack[0]["RackId"]);
                }
                else
                {
                    // No rack in this store: the popup stops before DTItem or any grid is touched.
                    MessageBox.Show("Rack not found under this store/stage!");
                    return false;
                }
                // Cleared before the dialogs so only a dialog run in this call can make the result
                // true.
                ItemFlag = false;
                SetItemType(false);
                switch (ItemType)
                {
                    case 1: LoadRackGrid(); break;
                    // For batch items the flag is cleared again after the batch dialog, so the
                    // result reflects the second dialog. With IsOnlyBatch the batch dialog's
                    // answer does not set ItemFlag here.
                    case 2: if (LoadBatchGrid() && !IsOnlyBatch) { ItemFlag = false; LoadRackGrid(); } break;
                    case 3: LoadSerialGrid(); break;
                    case 4: if (LoadBatchGrid() && !IsOnlyBatch) { ItemFlag = false; LoadSerialGrid(); } break;
                }
                // Deletes this item's stock, batch and serial rows for the current store and
                // parent, so an abandoned popup leaves nothing to save.
                if (!ItemFlag)
                {
                    RemoveItem(ItemId, true, false);
                }
                return ItemFlag;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
            finally
            {
                IsOnlyBatch = false;
                IsExistingBatch = false;
            }
        }
        /// <summary>
        /// Writes the stock-in rows of one item through the caller's open connection and
        /// transaction. Plain items send rack rows with InQty above zero to Fun_Comn_StockSave, and
        /// serial items send serial rows to Fun_Comn_SaveSerial. Batch items first insert each new
        /// batch, copy the new id into matching rack and serial rows, then continue as a plain or
        /// serial item. Returns the script result, true after batch inserts with IsOnlyBatch, or
        /// false when nothing was sent.
        /// </summary>
        public bool SaveStockIn(int DocDetailId, int PItemId, ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2)
        {
            try
            {
                this.ItemId = PItemId;
                SetItemType(true);
                string Str = "";
                switch (ItemType)
                {
                    case 1:
                        {
                            Str = "";
                            if (DVStock != null)
                            {
                                if (FormId == 34 || PreFormId == 34)
                                {
                                    // Only rows with InQty above zero are saved, and under form 34
                                    // only those of the current detail line. The store is not in
                                    // this filter, so rows of every source store for this item and
                                    // parent go into one call.
                                    DVStock.RowFilter = "InQty>0 and itemid=" + ItemId + " and predocdetailid=" + PreDocDetailId + " and parentid=" + ParentId + "";
                                }
                                else
                                {
                                    DVStock.RowFilter = "InQty>0 and itemid=" + ItemId + " and parentid=" + ParentId + "";
                                }
                                if (DVStock.Count > 0)
                                {
                                    // ToTable copies only the rows the filter shows, so the JSON
                                    // is an array holding this item's rows with every column.
                                    string JSON = JsonConvert.SerializeObject(DVStock.ToTable());
                                    // Quotes in the JSON are doubled so it fits inside the SQL
                                    // literal. IsAuthorized is written as True or False.
                                    Str = "select Fun_Comn_StockSave(" + BranchId + "," + FormId + ",'" + SqlText(DocDate) + "'," + DocId + "," + DocDetailId + ",'" + JSON.Replace("'", "''") + "'," + CurrUser + "," + IsAuthorized + "," + TranType + ")";
                                    return ObjC.PgScript(Str, ref PgCon2, ref PgTran2);
                                }
                            }
                            break;
                        }
                    case 2:
                        {
                            Str = "";
                            if (DVBatch != null)
                            {
                                if (FormId == 34 || PreFormId == 34)
                                {
                                    DVBatch.RowFilter = "itemid=" + ItemId + " and predocdetailid=" + PreDocDetailId + " and parentid=" + ParentId + "";
                                }
                                else
                                {
                                    DVBatch.RowFilter = "itemid=" + ItemId + "  and parentid=" + ParentId + "";
                                }
                                // With existing batches nothing is inserted, because the rack and
                                // serial rows already hold stored batch ids.
                                if (!IsExistingBatch)
                                {
                                    foreach (DataRowView DRV in DVBatch)
                                    {
                                        // Str is rebuilt for each row, so each batch is a separate
                                        // INSERT whose new id is read back at once.
                                        Str = " INSERT INTO comn_batchmaster ";
                                        Str += "\n (branchid, formid, docid, docdetailid, itemid,userlotno, batchdate, mfgdate, expirydate, costprice, mrp,  isauthorized, createdby, batchno,SeriesNo,seriesid ";
                                        Str += "\n ,field1,field2,field3,field4,field5,field6,field7,field8,field9,field10,parentbatchid,refdocdetailid) ";
                                        // The series columns display_series_no, series_no and
                                        // series_id come from the single row of genereate_series.
                                        // The provisional BatchId is not stored. Dates pass
                                        // through SingleQuote with mode 1 and the field columns
                                        // with mode 0.
                                        Str += "\n SELECT " + BranchId + "," + FormId + "," + DocId + "," + DocDetailId + "," + DRV["ItemId"] + ",'" + DRV["UserLotNo"].ToString().Replace("'", "''") + "'," + ObjC.SingleQuote(DRV["BatchDate"], 1) + "," + ObjC.SingleQuote(DRV["MFGDate"], 1) + "," + ObjC.SingleQuote(DRV["ExpiryDate"], 1) + ",0,0," + IsAuthorized + "," + CurrUser + ",display_series_no,series_no,COALESCE(series_id,0) ";
                                        // Under form 34 the row's predocdetailid becomes
                                        // refdocdetailid; other forms store 0. parentbatchid goes
                                        // through Convert.ToInt32, so it has to hold integer text
                                        // such as '0'.
                                        if (FormId == 34)
                                        {
                                            Str += "\n ," + ObjC.SingleQuote(DRV["field1"], 0) + "," + ObjC.SingleQuote(DRV["field2"], 0) + "," + ObjC.SingleQuote(DRV["field3"], 0) + "," + ObjC.SingleQuote(DRV["field4"], 0) + "," + ObjC.SingleQuote(DRV["field5"], 0) +
                                            "," + ObjC.SingleQuote(DRV["field6"], 0) + "," + ObjC.SingleQuote(DRV["field7"], 0) + "," + ObjC.SingleQuote(DRV["field8"], 0) + "," + ObjC.SingleQuote(DRV["field9"], 0) + "," + ObjC.SingleQuote(DRV["field10"], 0) +
                                            "," + Convert.ToInt32(DRV["parentbatchid"]) + "," + Convert.ToInt32(DRV["predocdetailid"]) + " ";
                                        }
                                        else
                                        {
                                            Str += "\n ," + ObjC.SingleQuote(DRV["field1"], 0) + "," + ObjC.SingleQuote(DRV["field2"], 0) + "," + ObjC.SingleQuote(DRV["field3"], 0) + "," + ObjC.SingleQuote(DRV["field4"], 0) + "," + ObjC.SingleQuote(DRV["field5"], 0) +
                                            "," + ObjC.SingleQuote(DRV["field6"], 0) + "," + ObjC.SingleQuote(DRV["field7"], 0) + "," + ObjC.SingleQuote(DRV["field8"], 0) + "," + ObjC.SingleQuote(DRV["field9"], 0) + "," + ObjC.SingleQuote(DRV["field10"], 0) +
                                            "," + Convert.ToInt32(DRV["parentbatchid"]) + ",0 ";
                                        }

                                        Str += "\n FROM genereate_series('BATCH'" +
                                             "  ," + DRV["ItemId"] + ", TIMESTAMP " + ObjC.SingleQuote(DRV["BatchDate"], 1) + "  ," + BranchId + ",'comn_batchmaster'" +
                                             "  ,'batchdate'" +
                                            "  ,Null,NULL)";
                                        Str += "\n RETURNING batchid;";
                                        // RETURNING batchid yields the new id, which replaces the
                                        // provisional number in the batch row.
                                        DRV["BatchId"] = ObjC.PgScaler(Str, ref PgCon2, ref PgTran2);
                                        if (DVStock != null)
                                        {
                                            // Rack and serial rows still carry the provisional
                                            // number, which equalled BatchNo when it was
                                            // generated, so they are matched on batchid equal to
                                            // BatchNo. For example, a batch generated as 13 and
                                            // inserted as 5012 moves its rack rows from batchid 13
                                            // to 5012.
                                            DataRow[] DRS = DVStock.Table.Select("ItemId=" + ItemId + " and parentid=" + ParentId + " and batchid=" + DRV["BatchNo"] + "");
                                            DRS.ToList().ForEach(r => r["BatchId"] = DRV["BatchId"]);
                                        }
                                        if (DVSerial != null)
                                        {
                                            DataRow[] DRE = DVSerial.Table.Select("ItemId=" + ItemId + " and parentid=" + ParentId + " and batchid=" + DRV["BatchNo"] + "");
                                            DRE.ToList().ForEach(r => r["BatchId"] = DRV["BatchId"]);
                                        }
                                    }
                                }
                                // After the inserts, batch-only items continue to the rack save
                                // and batch-and-serial items to the serial save. With IsOnlyBatch
                                // the method stops here and returns true.
                                if (!IsOnlyBatch)
                                {
                                    if (ItemType == 2) { goto case 1; }
                                    else if (ItemType == 4) { goto case 3; }
                                }
                                else
                                {
                                    return true;
                                }
                            }
                            break;
                        }
                    case 3:
                        {
                            Str = "";
                            string XStr = "";
                            if (DVSerial != null)
                            {
                                // Only serial rows with InQty above zero are serialized. If none
                                // match, the function receives an empty JSON array.
                                DVSerial.RowFilter = "InQty>0 and itemid=" + ItemId + " and parentid=" + ParentId + "";
                                XStr = JsonConvert.SerializeObject(DVSerial.ToTable());
                                Str = " select Fun_Comn_SaveSerial ";
                                Str += " (" + BranchId + "," + FormId + ",'" + SqlText(DocDate) + "'," + DocId + "," + DocDetailId + "," + ItemId + ",'" + XStr.Replace("'", "''") + "'," + CurrUser + "," + IsAuthorized + "); ";
                                return ObjC.PgScript(Str, ref PgCon2, ref PgTran2);
                            }
                            break;
                        }
                    case 4:
                        // Batch-and-serial items go through the batch inserts first, which then
                        // jump to the serial save.
                        goto case 2;
                }
                return false;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }
        /// <summary>
        /// Stock-out entry point. Sets the context including ParentId and checks for a destination
        /// rack when a destination store is given. Available stock of the item is cached in DSStock
        /// as a table named Item, the item id, an underscore and the parent id; item 7 under parent
        /// 0 gives Item7_0. Serial items also get a matching Batch table. Returns ItemFlag, and a
        /// false result drops those cached tables.
        /// </summary>
        public bool ShowPopupOut(int PItemId, decimal PItemQty, bool pIsBatch, bool pIsSerial,
            int DocDetailId, bool pIsFStore, int pFStoreStageId, bool pIsTStore, int pTStoreStageId,int PParentId, bool pIsHideRack)
        {
            try
            {
                string Str = "";
                this.ItemQty = PItemQty;
                this.ItemId = PItemId;
                this.ParentId = PParentId;
                this.IsSerial = pIsSerial;
                this.IsBatch = pIsBatch;
                this.IsFStore = pIsFStore;
                this.FStoreStageId = pFStoreStageId;
                this.IsTStore = pIsTStore;
                this.TStoreStageId = pTStoreStageId;
                this.IsHideRack = pIsHideRack;
                // ItemType is derived before loading stock because the query below depends on it.
                SetItemType(false);
                LoadRack();
                // TStoreStageId 0 means no destination. Otherwise the destination store needs a
                // rack, and its first default rack becomes DefaultRackT.
                if (TStoreStageId != 0)
                {
                    DVRack.RowFilter = "storeid=" + TStoreStageId + " and IsStore=" + IsTStore + "";
                    DVRack.Sort = "IsDefaultRack desc";
                    if (DVRack.Count > 0)
                    {
                        StoreStageName = DVRack[0]["storestagename"].ToString();
                        DefaultRackT = Convert.ToInt32(DVRack[0]["RackId"]);
                    }
                    else
                    {
                        MessageBox.Show("Rack not found under this store/stage!");
                        return false;
                    }
                }
                ItemFlag = false;
                DataTable DT;
                // Stock is loaded only the first time for an item and parent. Reopening the popup
                // reuses the table with the earlier OutQty and IsConsumed edits.
                if (!(DSStock.Tables.Contains("Item" + ItemId + "_" + ParentId + "")))
                {
                    // Runs Fun_Comn_Stock for the item, document and detail line; the selects that
                    // follow read temp_stock.
                    ObjC.PgExecute("select * from Fun_Comn_Stock('" + SqlText(DocDate) + "'," + BranchId + "," + FStoreStageId + "," + IsFStore + ",null," + ItemId + ",null," + ItemType + "," + DocId + "," + DocDetailId + ");");
                    if (ItemType == 1 || ItemType == 2)
                    {
                        // Plain and batch items give one row per rack and batch with stock above
                        // zero. Each row is joined to any stock detail already saved for this
                        // document line, so a saved OutQty shows again.
                        Str = "SELECT sd.branchid,sd.storestageid as FStoreStageId,sd.isstore as IsFStore,sd.rackid as \"FromRack\",sd.itemid,sd.batchid ";
                        Str += "\n ,rm.rackcode as \"Rack\",im.itemname as \"ItemName\",bm.batchno as \"BatchNo\",sd.Stock as \"Stock\" ";
                        Str += "\n ,0 as serialid,'' as \"SerialNo\",'' as \"UserSerialNo\",sd2.DocId,sd2.DocDetailid,coalesce(sd2.OutQty,0) as \"OutQty\",false as oldisconsumed,false as \"IsConsumed\",0 as \"CostPrice\" ";
                        Str += "\n ,0 as \"ToRack\"," + IsTStore + " as IsTStore," + TStoreStageId + " as TStoreStageId,sd2.stockdetailid," + ParentId + " as parentid ,0.0 as \"RejQty\"";
                        Str += "\n FROM temp_stock sd ";
                        Str += "\n LEFT JOIN stor_rackmaster rm ON sd.rackid=rm.rackid  ";
                        Str += "\n LEFT JOIN stor_itemmaster im ON sd.itemid=im.itemid";
                        Str += "\n LEFT JOIN comn_batchmaster bm ON sd.batchid=bm.batchid ";
                        Str += "\n LEFT JOIN comn_stockdetail sd2 ON sd.branchid=sd2.branchid and sd.storestageid=sd2.storestageid and sd.isstore=sd2.isstore and sd.rackid=sd2.rackid and sd.itemid=sd2.itemid and sd.batchid=sd2.batchid ";
                        Str += "\n and sd2.DocId>0 and sd2.DocDetailId>0 and sd2.DocId=" + DocId + " and sd2.DocDetailId=" + DocDetailId + "";
                        Str += "\n where sd.stock>0 ";
                        Str += "\n ORDER BY bm.batchdate,im.itemname,bm.batchno,sd.rackid ";
                    }
                    else if (ItemType == 3 || ItemType == 4)
                    {
                        // Serial items give one row per serial with Stock fixed at 1 and OutQty 1
                        // when consumed. oldisconsumed keeps the loaded state so the save can send
                        // only serials whose state changed. This branch has no stock filter.
                        Str = " SELECT sd.branchid,sd.storestageid as FStoreStageId,sd.isstore as IsFStore,sd.rackid as \"FromRack\",sd.itemid,sd.batchid";
                        Str += "\n ,rm.rackcode as \"Rack\",im.itemname as \"ItemName\",bm.batchno as \"BatchNo\",1 as \"Stock\" ";
                        Str += "\n ,sm.serialid,sm.serialno as \"SerialNo\",sm.userserialno as \"UserSerialNo\",sd2.DocId,sd2.DocDetailid ,(case When sd.IsConsumed=true then 1 else 0 end) as \"OutQty\",sd.IsConsumed as oldisconsumed,sd.IsConsumed as \"IsConsumed\" ,0 as \"CostPrice\"";
                        Str += "\n ,0 as \"ToRack\" ," + IsTStore + " as IsTStore," + TStoreStageId + " as TStoreStageId,sd2.stockdetailid," + ParentId + " as parentid,0.0 as \"RejQty\"";
                        Str += "\n FROM temp_stock sd";
                        Str += "\n INNER JOIN comn_serialmaster sm ON sd.branchid=sm.branchid AND sd.storestageid=sm.storestageid AND sd.isstore=sm.isstore AND sd.rackid=sm.rackid AND sd.itemid=sm.itemid AND sd.batchid=sm.batchid ";
                        Str += "\n AND sd.serialid=sm.serialid";
                        Str += "\n LEFT JOIN comn_batchmaster bm ON sd.batchid=bm.batchid";
                        Str += "\n LEFT JOIN stor_rackmaster rm ON sd.rackid=rm.rackid ";
                        Str += "\n LEFT JOIN stor_itemmaster im ON sd.itemid=im.itemid";
                        Str += "\n LEFT JOIN comn_stockdetail sd2 ON sd.branchid=sd2.branchid and sd.storestageid=sd2.storestageid and sd.isstore=sd2.isstore and sd.rackid=sd2.rackid and sd.itemid=sd2.itemid and sd.batchid=sd2.batchid ";
                        Str += "\n and sd2.DocId>0 and sd2.DocDetailId>0 and sd2.DocId=" + DocId + " and sd2.DocDetailId=" + DocDetailId + "";
                        Str += "\n ORDER BY bm.batchdate,im.itemname,bm.batchno,sm.serialno;";
                    }
                    DT = ObjC.GetDetDT(Str);
                    DT.TableName = "Item" + ItemId + "_" + ParentId + "";
                    DSStock.Tables.Add(DT);
                    // Serial items also keep batch-level stock, loaded with item type 2, as the
                    // Batch table of this item and parent.
                    if (ItemType == 3 || ItemType == 4)
                    {
                        ObjC.PgExecute("select * from Fun_Comn_Stock('" + SqlText(DocDate) + "'," + BranchId + "," + FStoreStageId + "," + IsFStore + ",null," + ItemId + ",null,2," + DocId + "," + DocDetailId + ");");
                        Str = "select * from temp_stock;";
                        DataTable DT1 = ObjC.GetDetDT(Str);
                        DT1.TableName = "Batch" + ItemId + "_" + ParentId + "";
                        DSStock.Tables.Add(DT1);
                    }
                }
                // Preset serials replace any earlier selection: first every consumed or out row is
                // cleared, then each listed serialid is marked consumed with OutQty 1. ItemFlag
                // turns true as soon as DTSerialId has a row, even if no serial matches.
                if ((ItemType == 3 || ItemType == 4) && DTSerialId != null)
                {
                    DSStock.Tables["Item" + ItemId + "_" + ParentId + ""].Select("IsConsumed=true or OutQty>0")
                        .ToList().ForEach(r => { r["IsConsumed"] = false; r["OutQty"] = 0; });
                    foreach (DataRow DR in DTSerialId.Rows)
                    {
                        DSStock.Tables["Item" + ItemId + "_" + ParentId + ""].Select("serialid=" + DR["serialid"] + "")
                            .ToList().ForEach(r => { r["IsConsumed"] = true; r["OutQty"] = 1; });
                        ItemFlag = true;
                    }
                }
                else
                {
                    Stock ST = new Stock(this);
                    ST.ShowDialog();
                }
                // Dropping the cached tables makes the next popup load stock again.
                if (!ItemFlag)
                {
                    RemoveItem(ItemId, false, true);
                }
                return ItemFlag;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
            finally
            {
                // Runs on every exit. DefaultRackF and StoreStageName keep their values.
                DTSerialId = null;
                DefaultRackT = 0;
            }
        }

        /// <summary>
        /// Sends the stock-out changes held in DSStock for one item and parent. Plain and batch
        /// items pass rows with OutQty above zero to Fun_Comn_StockSave. Serial items pass rows
        /// whose consumed state changed, or that are out, to Fun_UpdateSerial together with
        /// ItemQty. Display columns are removed first. Returns false when the item has no cached
        /// table or no rows qualify.
        /// </summary>
        public bool SaveStockOut(int DocDetailId, int PItemId, decimal PItemQty, ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2, int PParentId)
        {
            try
            {
                this.ItemId = PItemId;
                this.ItemQty = PItemQty;
                this.ParentId = PParentId;
                SetItemType(true);
                string Str = "";
                switch (ItemType)
                {
                    case 1:
                        {
                            Str = "";
                            // The DataSet indexer returns null for an unknown table name, so an
                            // item never opened in a popup is skipped.
                            if (DSStock.Tables["Item" + ItemId + "_" + ParentId + ""] != null)
                            {
                                Str = "";
                                DataTable DT = new DataTable();
                                DataRow[] DROut = DSStock.Tables["Item" + ItemId + "_" + ParentId + ""].Select("OutQty>0");
                                // CopyToDataTable throws on an empty sequence, so it is used only
                                // when rows exist; otherwise DT stays empty and nothing is sent.
                                if (DROut.Length > 0) { DT = DROut.CopyToDataTable<DataRow>(); }
                                if (DT.Rows.Count > 0)
                                {
                                    DT.Columns.Remove("ItemName");
                                    DT.Columns.Remove("BatchNo");
                                    DT.Columns.Remove("Stock");
                                    DT.Columns.Remove("Rack");
                                    DT.Columns.Remove("SerialNo");
                                    DT.Columns.Remove("UserSerialNo");
                                    // For form 88 these extra columns are also dropped when
                                    // present.
                                    if (FormId == 88)
                                    {
                                        if (DT.Columns.Contains("AddRow")) { DT.Columns.Remove("AddRow"); }
                                        if (DT.Columns.Contains("IsNew")) { DT.Columns.Remove("IsNew"); }
                                        if (DT.Columns.Contains("SequenceNo")) { DT.Columns.Remove("SequenceNo"); }
                                    }
                                    string JSON = JsonConvert.SerializeObject(DT);
                                    Str = "select Fun_Comn_StockSave(" + BranchId + "," + FormId + ",'" + SqlText(DocDate) + "'," + DocId + "," + DocDetailId + ",'" + JSON.Replace("'", "''") + "'," + CurrUser + "," + IsAuthorized + "," + TranType + ")";
                                    return ObjC.PgScript(Str, ref PgCon2, ref PgTran2);
                                }

                            }
                            break;
                        }
                    case 2:
                        goto case 1;
                    case 3:
                        {
                            Str = "";
                            string XStr = "";
                            if (DSStock.Tables["Item" + ItemId + "_" + ParentId + ""] != null)
                            {
                                DataTable DT = DSStock.Tables["Item" + ItemId + "_" + ParentId + ""].Select("oldisconsumed<>IsConsumed or OutQty>0").CopyToDataTable<DataRow>();
                                DT.Columns.Remove("ItemName");
                                DT.Columns.Remove("BatchNo");
                                DT.Columns.Remove("Stock");
                                DT.Columns.Remove("Rack");
                                DT.Columns.Remove("SerialNo");
                                DT.Columns.Remove("UserSerialNo");
                                // OutQty is dropped as well, so the serial function receives
                                // IsConsumed and oldisconsumed rather than quantities.
                                DT.Columns.Remove("OutQty");
                                XStr = JsonConvert.SerializeObject(DT);
                                Str = " select Fun_UpdateSerial ";
                                Str += " (" + BranchId + "," + FormId + ",'" + SqlText(DocDate) + "'," + DocId + "," + DocDetailId + "," + ItemQty + ",'" + XStr.Replace("'", "''") + "'," + CurrUser + "," + IsAuthorized + "," + TranType + "); ";
                                return ObjC.PgScript(Str, ref PgCon2, ref PgTran2);
                            }
                            break;
                        }
                    case 4:
                        goto case 3;
                }
                return false;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        /// <summary>
        /// Undoes a popup's work for one item. IsIn deletes its rack, batch and serial rows for the
        /// current store and parent. IsOut drops its cached Item and Batch stock tables.
        /// DataRowView.Delete marks loaded rows as deleted and removes rows added since the load
        /// outright.
        /// </summary>
        public bool RemoveItem(int pItemId, bool IsIn, bool IsOut)
        {
            try
            {
                if (IsIn)
                {
                    // Only rows of the current store or stage and parent go. The filters set here
                    // stay on the views after removal, until a later call resets them.
                    string Filter = "itemid=" + pItemId + " and fstorestageid=" + FStoreStageId + " and isfstore=" + IsFStore + " and parentid=" + ParentId;
                    if (DVSerial != null)
                    {
                        DVSerial.RowFilter = Filter;
                        foreach (DataRowView DRV in DVSerial)
                        {
                            DRV.Delete();
                        }
                    }
                    if (DVBatch != null)
                    {
                        DVBatch.RowFilter = Filter;
                        foreach (DataRowView DRV in DVBatch)
                        {
                            DRV.Delete();
                        }
                    }
                    if (DVStock != null)
                    {
                        DVStock.RowFilter = Filter;
                        foreach (DataRowView DRV in DVStock)
                        {
                            DRV.Delete();
                        }
                    }
                }
                // Out tables are found by the current ParentId, not by a parameter.
                if (IsOut && DSStock.Tables.Contains("Item" + pItemId + "_" + ParentId + ""))
                {
                    DSStock.Tables.Remove("Item" + pItemId + "_" + ParentId + "");
                }
                if (IsOut && DSStock.Tables.Contains("Batch" + pItemId + "_" + ParentId + ""))
                {
                    DSStock.Tables.Remove("Batch" + pItemId + "_" + ParentId + "");
                }
                return true;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        /// <summary>
        /// Takes transaction-level advisory locks on the stock summary rows a pending save will
        /// touch, so another session locking the same rows waits until this transaction ends. Item
        /// and rack ids come from the in-views and from changed out-rows. Every matching
        /// stocksummaryid in the source or destination store is then locked on the caller's
        /// transaction. A failure shows a message and rethrows.
        /// </summary>
        public bool AdvisoryLock(ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2)
        {
            try
            {
                // Both lists start with 0 so the IN lists are never empty; for example, items 7
                // and 9 give 0,7,9.
                string IStr = "0", RStr = "0";
                string[] ColumnNames = { "itemid", "FromRack" };
                DataTable DTIndex = new DataTable();
                DTIndex.Columns.Add("itemid", typeof(int));
                DTIndex.Columns.Add("FromRack", typeof(int));
                // Incoming rack rows are locked only for an authorized document, from the whole
                // tables, whatever item the views are filtered to now. Outgoing changes in DSStock
                // are always locked.
                if (IsAuthorized)
                {
                    if (DVStock != null) DTIndex.Merge(new DataView(DVStock.Table).ToTable(true, ColumnNames));
                    if (DVSerial != null) DTIndex.Merge(new DataView(DVSerial.Table).ToTable(true, ColumnNames));
                }
                if (DSStock != null)
                {
                    foreach (DataTable DT in DSStock.Tables)
                    {
                        try
                        {
                            // Each cached table adds the item and rack of rows whose consumed
                            // state changed or that are out. For transfers, the rows are read
                            // again with ToRack renamed to FromRack so destination racks join the
                            // list, then the names are restored. A table lacking these columns or
                            // having no matching rows throws, and the empty catch skips it.
                            DTIndex.Merge(DT.Select("oldisconsumed<>IsConsumed or OutQty>0").CopyToDataTable<DataRow>().DefaultView.ToTable(true, ColumnNames));
                            if (TStoreStageId != 0)
                            {
                                DT.Columns["FromRack"].ColumnName = "FromRack_";
                                DT.Columns["ToRack"].ColumnName = "FromRack";
                                DTIndex.Merge(DT.Select("oldisconsumed<>IsConsumed or OutQty>0").CopyToDataTable<DataRow>().DefaultView.ToTable(true, ColumnNames));
                                DT.Columns["FromRack"].ColumnName = "ToRack";
                                DT.Columns["FromRack_"].ColumnName = "FromRack";
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // Distinct item ids and rack ids are collected separately, so the lock covers
                // every pairing of a listed item with a listed rack, not only pairs that occurred
                // together.
                foreach (DataRow DR in DTIndex.DefaultView.ToTable(true, ColumnNames[0]).Rows)
                {
                    IStr += "," + DR["itemid"];
                }
                foreach (DataRow DR in DTIndex.DefaultView.ToTable(true, ColumnNames[1]).Rows)
                {
                    RStr += "," + DR["FromRack"];
                }
                string Str = " select pg_advisory_xact_lock(stocksummaryid) ";
                Str += "\n from comn_stocksummary ";
                Str += "\n where branchid=" + BranchId + "";
                // Rows of both the source and destination store are locked. Without a destination,
                // the second condition uses store id 0 and IsTStore.
                Str += "\n and ((storestageid=" + FStoreStageId + " and isstore=" + IsFStore + ") ";
                Str += "\n or (storestageid=" + TStoreStageId + " and isstore=" + IsTStore + ")) ";
                Str += "\n and itemid in(" + IStr + ") ";
                Str += "\n and rackid in(" + RStr + ");";
                // The lock statement runs on the caller's connection and transaction, so the locks
                // last until that transaction ends.
                ObjC.PgExecute(Str, ref PgCon2, ref PgTran2, 30);
                return true;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                MessageBox.Show("Someone is modifying same data!\n please try again later!");
                throw Ex;
            }
        }

        /// <summary>
        /// Clears the document and item context and every cached view and table, so the next
        /// document starts fresh. DocDate goes back to CurrDate, and DVRack is dropped so racks are
        /// queried again. BranchId, FormId, the earlier document ids, BatchCount, IsScan and the
        /// default racks are not changed here.
        /// </summary>
        public void ResetAll()
        {
            try
            {
                DocId = 0; TranType = 0;
                DocDate = C_Main.CurrDate;
                FStoreStageId = 0; TStoreStageId = 0;
                IsFStore = false; IsTStore = false;
                ItemFlag = false;
                ItemType = 0;
                ItemQty = 0;
                ItemId = 0;
                ParentId = 0;
                IsBatch = false; IsSerial = false;
                IsAuthorized = false;
                IsOnlyBatch = false;
                IsExistingBatch = false;
                // A new empty DataSet drops all cached stock-out tables at once.
                DSStock = new DataSet();
                DVBatch = null;
                DVRack = null;
                DTItem = null;
                DVSerial = null;
                DVStock = null;
                DVRackDet = null;
                DTSerialId = null;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }
        /// <summary>
        /// Runs Fun_RackStockAuthorize for the current branch, document, user and form on the
        /// caller's transaction. Errors are logged and rethrown.
        /// </summary>
        public bool AuthorizeTran(ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2)
        {
            try
            {
                string Str = " select * from Fun_RackStockAuthorize(" + BranchId + "," + DocId + "," + CurrUser + "," + FormId + ");";
                return ObjC.PgScript(Str, ref PgCon2, ref PgTran2);
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }
        /// <summary>
        /// Same call shape as AuthorizeTran. Here a failure is logged and returned as false instead
        /// of thrown.
        /// </summary>
        public bool CancelTran(ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2)
        {
            try
            {
                string Str = " select * from Fun_RackStockCancel(" + BranchId + "," + DocId + "," + CurrUser + "," + FormId + ");";
                return ObjC.PgScript(Str, ref PgCon2, ref PgTran2);
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                return false;
            }
        }

        /// <summary>
        /// Runs validation first. Only when that script succeeds is the saved batch and serial
        /// editor offered, and its result becomes the return value.
        /// </summary>
        public bool RackStockValidate(ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2)
        {
            try
            {
                string Str = " select * from Fun_RackStockValidate(" + BranchId + "," + FormId + "," + DocId + ");";
                if (ObjC.PgScript(Str, ref PgCon2, ref PgTran2))
                {
                    return SavedBatchSerialPopUp(ref PgCon2, ref PgTran2);
                }
                return false;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        /// <summary>
        /// Lets the user edit batches and serials already saved for the document, then writes the
        /// modified rows in one script. Cancelling either dialog returns false and writes nothing.
        /// With no modified rows it returns true without running a script.
        /// </summary>
        public bool SavedBatchSerialPopUp(ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2)
        {
            try
            {
                this.IsUpdateMode = true;
                string Str = "";
                if (IsShowSavedBatch)
                {
                    // Reads on the caller's connection PgCon2. IsModified starts false for every
                    // row, and only rows where it is true after the dialog are written.
                    DVSavedBatch = ObjC.GetDetDV("SELECT branchid,formid,docid,docdetailid,itemid,batchid," +
                    "BatchNo as \"BatchNo\",UserlotNo as \"UserlotNo\",BatchDate as \"BatchDate\",MfgDate as \"MfgDate\",ExpiryDate as \"ExpiryDate\"," +
                    "CostPrice  as \"CostPrice\" ,field1,field2,field3,field4,field5,field6,field7,field8,field9,field10  ,FALSE \"IsModified\"  FROM " +
                    "comn_batchmaster " +
                    "WHERE branchid=" + BranchId + " AND formid=" + FormId + " AND docid=" + DocId + " " +
                    "ORDER BY batchid;", ref PgCon2);
                    if (DVSavedBatch.Count > 0)
                    {
                        BatchMaster BM = new BatchMaster(this);
                        if (BM.ShowDialog() == DialogResult.Cancel) { return false; }
                        // The filter leaves only rows marked modified, and the loop turns each
                        // into one UPDATE.
                        DVSavedBatch.RowFilter = "IsModified=true";
                        foreach (DataRowView DRV in DVSavedBatch)
                        {
                            // Each UPDATE is keyed by branch, form, document and batchid, and is
                            // appended to Str so both dialogs' changes run together.
                            Str += "\n UPDATE comn_batchmaster SET userlotno=" + ObjC.SingleQuote(DRV["UserLotNo"], 0) + ",batchdate=" + ObjC.SingleQuote(DRV["BatchDate"], 1) + "" +
                            ",mfgdate=" + ObjC.SingleQuote(DRV["MfgDate"], 1) + ",expirydate=" + ObjC.SingleQuote(DRV["ExpiryDate"], 1) + ",costprice=" + DRV["CostPrice"] +
                            " ,field1=" + ObjC.SingleQuote(DRV["field1"], 0) + ",field2=" + ObjC.SingleQuote(DRV["field2"], 0) + ",field3=" + ObjC.SingleQuote(DRV["field3"], 0) + ",field4=" + ObjC.SingleQuote(DRV["field4"], 0) + ",field5=" + ObjC.SingleQuote(DRV["field5"], 0) +
                            ",field6=" + ObjC.SingleQuote(DRV["field6"], 0) + ",field7=" + ObjC.SingleQuote(DRV["field7"], 0) + ",field8=" + ObjC.SingleQuote(DRV["field8"], 0) + ",field9=" + ObjC.SingleQuote(DRV["field9"], 0) + ",field10=" + ObjC.SingleQuote(DRV["field10"], 0) +
                            " WHERE branchid=" + BranchId + " AND formid=" + FormId + " AND docid=" + DocId + " AND batchid=" + DRV["batchid"] + ";";


                        }
                    }
                }

                if (IsShowSavedSerial)
                {
                    // Serials are joined to their batch of the same branch, form and document only
                    // to show BatchNo and UserLotNo; those two columns are not written back.
                    DVSavedSerial = ObjC.GetDetDV("SELECT sm.branchid,sm.formid,sm.docid,sm.docdetailid,sm.itemid,sm.batchid," +
                    "sm.serialid," +
                    "bm.BatchNo as \"BatchNo\",bm.UserLotNo as \"UserLotNo\"," +
                    "sm.SerialNo as \"SerialNo\",sm.UserSerialNo as \"UserSerialNo\"," +
                    "sm.SerialDate as \"SerialDate\",sm.MfgDate as \"MfgDate\",sm.ExpiryDate as \"ExpiryDate\"," +
                    "sm.CostPrice as \"CostPrice\",sm.MRP \"MRP\" ,sm.field1,sm.field2,sm.field3,sm.field4,sm.field5,sm.field6,sm.field7,sm.field8," +
                    "sm.field9,sm.field10  ,FALSE \"IsModified\"  FROM " +
                    "comn_serialmaster sm LEFT JOIN comn_BatchMaster bm on bm.batchid=sm.batchid and bm.branchid=sm.branchid and bm.formid=sm.formid and bm.docid=sm.docid " +
                    "WHERE sm.branchid=" + BranchId + " AND sm.formid=" + FormId + " AND sm.docid=" + DocId + " " +
                    "ORDER BY sm.serialid;", ref PgCon2);
                    if (DVSavedSerial.Count > 0)
                    {
                        SerialMaster SM = new SerialMaster(this);
                        if (SM.ShowDialog() == DialogResult.Cancel) { return false; }
                        DVSavedSerial.RowFilter = "IsModified=true";
                        foreach (DataRowView DRV in DVSavedSerial)
                        {
                            Str += " UPDATE comn_serialmaster SET " +
                                "UserSerialNo=" + ObjC.SingleQuote(DRV["UserSerialNo"], 0) + ",serialdate=" + ObjC.SingleQuote(DRV["SerialDate"], 1) + "" +
                                ",mfgdate=" + ObjC.SingleQuote(DRV["MfgDate"], 1) + ",expirydate=" + ObjC.SingleQuote(DRV["ExpiryDate"], 1) + ",costprice=" + DRV["CostPrice"] + ",MRP=" + DRV["MRP"] +
                                " ,field1=" + ObjC.SingleQuote(DRV["field1"], 0) + ",field2=" + ObjC.SingleQuote(DRV["field2"], 0) + ",field3=" + ObjC.SingleQuote(DRV["field3"], 0) + ",field4=" + ObjC.SingleQuote(DRV["field4"], 0) + ",field5=" + ObjC.SingleQuote(DRV["field5"], 0) +
                                ",field6=" + ObjC.SingleQuote(DRV["field6"], 0) + ",field7=" + ObjC.SingleQuote(DRV["field7"], 0) + ",field8=" + ObjC.SingleQuote(DRV["field8"], 0) + ",field9=" + ObjC.SingleQuote(DRV["field9"], 0) + ",field10=" + ObjC.SingleQuote(DRV["field10"], 0) +
                            " WHERE branchid=" + BranchId + " AND formid=" + FormId + " AND docid=" + DocId + " AND serialid=" + DRV["serialid"] + ";";
                        }
                    }
                }
                // All collected UPDATE statements run in one PgScript call on the caller's
                // transaction.
                if (Str.Length > 0) { return ObjC.PgScript(Str, ref PgCon2, ref PgTran2); }
                return true;
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
            finally
            {
                this.IsUpdateMode = false;
                DVSavedBatch = null;
                DVSavedSerial = null;
            }
        }

        /// <summary>
        /// Passes the document, its detail line and the inward ids given to Fun_UpdateSerial_MRN on
        /// the caller's transaction. Errors are logged and rethrown.
        /// </summary>
        public bool UpdateSerialMRN(ref PgSqlConnection PgCon2, ref PgSqlTransaction PgTran2, int DocDetailId,int InwardId,int InwarddetailId)
        {
            try
            {
                string Str = " select * from Fun_UpdateSerial_MRN(" + BranchId + "," + FormId + "," + DocId + "," + DocDetailId + ","+InwardId+","+InwarddetailId+");";
                return ObjC.PgScript(Str, ref PgCon2, ref PgTran2);
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        /// <summary>
        /// Loads the saved rack detail and serial detail of the document, relates them, and opens
        /// the ViewRackDetail dialog.
        /// </summary>
        public void ViewRackDetail()
        {
            try
            {
                DataTable DT = new DataTable();
                // The tables are reloaded whenever DVRackDet is null or empty. Each reload
                // replaces DSRackDet with a new DataSet.
                if (DVRackDet == null || DVRackDet.Count <= 0)
                {
                    DT = ObjC.GetDetDT("select * from Fun_RackDocDetail(" + DocId + "," + BranchId + "," + FormId + ");");
                    DSRackDet = new DataSet();
                    DSRackDet.Tables.Add(DT);
                    DSRackDet.Tables[0].TableName = "RackDetail";
                    DT = ObjC.GetDetDT(@"SELECT serialno as ""SerialNo"",UserSerialNo as ""UserSerialNo""
                                        ,sd.docdetailid,sd.itemid,sd.batchid,sd.serialdetailid,sd.serialid,logtgop,logcreatedon
                                        FROM comn_serialdetail sd
                                        WHERE sd.isactive=TRUE AND sd.branchid=" + BranchId + " AND sd.docid=" + DocId + " AND sd.formid=" + FormId + ";");
                    // Without serial rows only the RackDetail table exists, and no relation is
                    // created.
                    if (DT.Rows.Count > 0)
                    {
                        DSRackDet.Tables.Add(DT);
                        DSRackDet.Tables[1].TableName = "SerialDetail";
                        // The relation links serials to rack rows on docdetailid, itemid and
                        // batchid, so both tables must contain those columns. A line can hold
                        // several rack rows of one batch, so the key is not made unique.
                        DataColumn[] DCParent = new DataColumn[3];
                        DCParent[0] = DSRackDet.Tables[0].Columns["docdetailid"];
                        DCParent[1] = DSRackDet.Tables[0].Columns["itemid"];
                        DCParent[2] = DSRackDet.Tables[0].Columns["batchid"];
                        DataColumn[] DCChild = new DataColumn[3];
                        DCChild[0] = DSRackDet.Tables[1].Columns["docdetailid"];
                        DCChild[1] = DSRackDet.Tables[1].Columns["itemid"];
                        DCChild[2] = DSRackDet.Tables[1].Columns["batchid"];
                        DSRackDet.Relations.Add(new DataRelation("SerialDetail", DCParent, DCChild, false));
                    }
                }
                ViewRackDetail VWR = new ViewRackDetail(this);
                VWR.ShowDialog();
            }
            catch (Exception Ex)
            {
                ObjC.WriteLog(Ex, "");
                throw Ex;
            }
        }

        #endregion

    }
}
