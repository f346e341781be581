/*
 * Exercises the receiving side of C_Main against a database. Each test seeds stores, racks, items
 * or earlier batches through Db and opens a document with Db.Document. It then calls ShowPopupIn
 * while a scripted User works the dialogs through Screen, saves with SaveStockIn inside Db.Save,
 * and reads the stock and batch tables back. The handlers given to User act on the dialogs in the
 * order the popups open them. Flags such as BatchCount, IsOnlyBatch, IsExistingBatch and the Pre*
 * ids are set before ShowPopupIn. Some are set again before saving. Every test runs inside Ui.Run.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace RackStock_DLL.Tests
{
    /// <summary>Opening a document and receiving plain and batch items into racks.</summary>
    public class ReceiveTests
    {
        [Fact]
        public void NewDocumentLoadsActiveSpecificationsIntoTheBatchAndSerialGrids() => Ui.Run(() =>
        {
            // Three specifications are seeded: Grade is an active batch field with a ComboBox
            // list, Warranty is an active non-batch Date field, and Old is a batch field marked
            // inactive. Only the active rows are expected to reach DVSpec and the grid headers.
            Db.Scalar("INSERT INTO stor_bsspecification (isbatch, specificationname, specificationtype, field, description, isactive) VALUES " +
                "(true,'Grade','ComboBox','field1','A,B',true),(false,'Warranty','Date','field2',null,true),(true,'Old','text','field3',null,false)");
            // DVSpec is checked straight after the document is built, before any popup is shown.
            C_Main M = Db.Document();
            Assert.Contains(M.DVSpec.Cast<DataRowView>(), r => r["specificationname"].ToString() == "Grade");
            Assert.DoesNotContain(M.DVSpec.Cast<DataRowView>(), r => r["specificationname"].ToString() == "Old");

            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            string BatchHeader = null, SerialHeader = null;
            // The first handler records the header of field1 in the first dialog, and the second
            // records field2 in the next one.
            using (new User(f => BatchHeader = Screen.Grid(f).TableDescriptor.Columns["field1"].HeaderText,
                            f => SerialHeader = Screen.Grid(f).TableDescriptor.Columns["field2"].HeaderText))
            {
                // With the third argument true and the fourth false the popup is expected to carry
                // the Grade header. The flags are swapped for a fresh item on the next call, and
                // that popup carries Warranty.
                M.ShowPopupIn(Item, 1, true, false, true, Store, false);
                M.ShowPopupIn(Db.Item(), 1, false, true, true, Store, false);
            }
            Assert.Equal("Grade", BatchHeader);
            Assert.Equal("Warranty", SerialHeader);
        });

        [Fact]
        public void PlainItemIsSplitOverTwoRacksAndSaved() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            C_Main M = Db.Document();
            using (new User(f =>
            {
                // The rack dialog opens with one row already holding the whole quantity of 10 on
                // the first rack.
                Assert.Equal(1, Screen.Rows(f));
                Assert.Equal(10m, Convert.ToDecimal(M.DVStock[0]["InQty"]));
                Assert.Equal(Racks[0], Convert.ToInt32(M.DVStock[0]["FromRack"]));
                // Emptying the only row leaves a total of 0 against 10, so Apply is refused.
                Screen.Set(f, 0, "InQty", DBNull.Value);
                Screen.Set(f, 0, "FromRack", DBNull.Value);
                Screen.Apply(f);
                Assert.Equal("Total 'InQty' must be equal to 'ItemQty'.", Screen.Message(f));
                Screen.Set(f, 0, "FromRack", Racks[0]);
                // A single row of 6 still falls short of 10 and is refused with the same message.
                Screen.Set(f, 0, "InQty", 6m);
                Screen.Apply(f);
                Assert.Equal("Total 'InQty' must be equal to 'ItemQty'.", Screen.Message(f));
                // An added row with no quantity is refused by the rack rule rather than the total
                // rule.
                int Row = Screen.AddRow(f);
                Screen.Apply(f);
                Assert.Equal("'FromRack' must be selected only if 'InQty'>0 !", Screen.Message(f));
                // 6 on the first rack plus 4 on the second makes the required 10, so this Apply is
                // accepted.
                Screen.Set(f, Row, "InQty", 4m);
                Screen.Set(f, Row, "FromRack", Racks[1]);
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupIn(Item, 10, false, false, true, Store, false));

            Assert.True(Db.Save((c, t) => M.SaveStockIn(1, Item, ref c, ref t)));
            Assert.Equal(6m, Db.Stock(Item, Racks[0]));
            Assert.Equal(4m, Db.Stock(Item, Racks[1]));
            // Each rack share becomes its own stock detail row, so two rows with inqty above zero
            // are expected for the document.
            Assert.Equal(2, Db.Id("SELECT count(*) FROM comn_stockdetail WHERE docid=" + M.DocId + " AND inqty>0"));
        });

        [Fact]
        public void StoreWithoutRacksIsRefused() => Ui.Run(() =>
        {
            int Store = Db.Id("INSERT INTO stor_storemaster (storename) VALUES ('Empty') RETURNING storeid");
            C_Main M = Db.Document();
            var U = new User();
            // A store with no racks makes ShowPopupIn return false with one message and no dialog
            // at all.
            using (U) Assert.False(M.ShowPopupIn(Db.Item(), 5, false, false, true, Store, false));
            Assert.Equal(new[] { "Rack not found under this store/stage!" }, U.Messages);
            Assert.Equal(0, U.Dialogs);
        });

        [Fact]
        public void BatchItemGetsNumberedBatchesAndStockOnTheirRealIds() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            C_Main M = Db.Document();
            M.BatchCount = 2;
            using (new User(f =>
            {
                // With BatchCount 2, the batch grid is numbered 1 and 2 before the user touches
                // it.
                Assert.Equal(new[] { 1, 2 }, M.DVBatch.Cast<DataRowView>().Select(r => Convert.ToInt32(r["BatchNo"])));
                Screen.Apply(f);
            }, f =>
            {
                // The rack grid shows a batchid column, so each rack row can name the batch it
                // receives into.
                Assert.True(Screen.Grid(f).TableDescriptor.Columns["batchid"].Width > 0);
                Screen.Set(f, 0, "InQty", 6m);
                int Row = Screen.AddRow(f);
                Screen.Set(f, Row, "InQty", 4m);
                // Here batchid 2 is the grid's batch number. After saving, the stock is expected
                // under the real batchid of the batch whose seriesno is 2, not under the literal
                // value 2.
                Screen.Set(f, Row, "batchid", 2);
                Screen.Set(f, Row, "FromRack", Racks[1]);
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupIn(Item, 10, true, false, true, Store, false));

            Assert.True(Db.Save((c, t) => M.SaveStockIn(1, Item, ref c, ref t)));
            DataTable Batches = Db.Query("SELECT batchid, seriesno FROM comn_batchmaster WHERE docid=" + M.DocId + " ORDER BY seriesno");
            Assert.Equal(new[] { 1, 2 }, Batches.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["seriesno"])));
            // For example, with batches saved as seriesno 1 and 2, the 6 on the first rack is
            // under seriesno 1's batchid and the 4 on the second rack is under seriesno 2's
            // batchid.
            Assert.Equal(6m, Db.Stock(Item, Racks[0], Convert.ToInt32(Batches.Rows[0]["batchid"])));
            Assert.Equal(4m, Db.Stock(Item, Racks[1], Convert.ToInt32(Batches.Rows[1]["batchid"])));
        });

        [Fact]
        public void RackDialogCancelledAfterAnAppliedBatchDialogSavesNothing() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            C_Main M = Db.Document();
            // The batch dialog is applied and the rack dialog that follows is cancelled, so
            // ShowPopupIn returns false.
            using (new User(Screen.Apply, f => Screen.Click(f, "BtnCancel_Cancel")))
                Assert.False(M.ShowPopupIn(Item, 10, true, false, true, Store, false));
            // The save result is not asserted. Only the absence of batch and stock rows for the
            // item matters.
            Db.Save((c, t) => M.SaveStockIn(1, Item, ref c, ref t));
            Assert.Equal(0, Db.Id("SELECT count(*) FROM comn_batchmaster WHERE itemid=" + Item));
            Assert.Equal(0, Db.Id("SELECT count(*) FROM comn_stockdetail WHERE itemid=" + Item));
        });

        [Fact]
        public void OnlyBatchSavesBatchesThatAnExistingBatchReceiptOffersWithoutTheBatchDialog() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            C_Main A = Db.Document(20);
            A.BatchCount = 2;
            // IsOnlyBatch with BatchCount 2 opens just one dialog. Saving then creates two batches
            // and no stock rows.
            A.IsOnlyBatch = true;
            var U = new User(Screen.Apply);
            using (U) Assert.True(A.ShowPopupIn(Item, 10, true, false, true, Store, false));
            Assert.Equal(1, U.Dialogs);
            A.IsOnlyBatch = true;
            Assert.True(Db.Save((c, t) => A.SaveStockIn(1, Item, ref c, ref t)));
            Assert.Equal(2, Db.Id("SELECT count(*) FROM comn_batchmaster WHERE docid=" + A.DocId));
            Assert.Equal(0, Db.Id("SELECT count(*) FROM comn_stockdetail WHERE docid=" + A.DocId));

            C_Main B = Db.Document();
            B.IsExistingBatch = true;
            B.PreDocId = A.DocId;
            // PreFormId matches the number document A was opened with, so B is pointed at A's
            // batches.
            B.PreFormId = 20;
            int[] Offered = null;
            U = new User(f => { Offered = B.DVBatch.Cast<DataRowView>().Select(r => Convert.ToInt32(r["BatchId"])).ToArray(); Screen.Apply(f); });
            using (U) Assert.True(B.ShowPopupIn(Item, 5, true, false, true, Store, false));
            // B opens one dialog only, and the batches offered in it are exactly A's two.
            Assert.Equal(1, U.Dialogs);
            int First = Db.Id("SELECT min(batchid) FROM comn_batchmaster WHERE docid=" + A.DocId);
            // The test expects A's two batches to hold consecutive ids, starting at the smallest.
            Assert.Equal(new[] { First, First + 1 }, Offered);
            B.IsExistingBatch = true;
            Assert.True(Db.Save((c, t) => B.SaveStockIn(1, Item, ref c, ref t)));
            // Receiving into an existing batch adds no batch rows, so the item still has only A's
            // two. The 5 land under A's first batch.
            Assert.Equal(2, Db.Id("SELECT count(*) FROM comn_batchmaster WHERE itemid=" + Item));
            Assert.Equal(5m, Db.Stock(Item, Racks[0], First));

            C_Main None = Db.Document();
            None.IsExistingBatch = None.IsOnlyBatch = true;
            // A fresh document id has no batches behind it. The dialog still opens, but with no
            // rows, and ShowPopupIn returns false.
            None.PreDocId = Db.NewDocId();
            None.PreFormId = 20;
            U = new User(f => Assert.Equal(0, Screen.Rows(f)));
            using (U) Assert.False(None.ShowPopupIn(Item, 5, true, false, true, Store, false));
            Assert.Equal(1, U.Dialogs);
        });

        [Fact]
        public void InspectionBranchesFindTheirBatches() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            int Mrn = Db.NewDocId(), Other = Db.NewDocId();
            // Only Mrn gets an inspection row. Other has none.
            Db.Scalar("INSERT INTO pur_inspectionaftermrn (mrnid) VALUES (" + Mrn + ")");
            string Insert = "INSERT INTO comn_batchmaster (branchid, formid, docid, docdetailid, itemid, batchno, seriesno, refdocid, refdocdetailid) VALUES ";
            // ByRef points at Mrn through refdocid under an unrelated docid. ByDoc sits directly
            // on Other and has refdocid 0.
            int ByRef = Db.Id(Insert + "(1,34," + Db.NewDocId() + ",1," + Item + ",'7',7," + Mrn + ",3) RETURNING batchid");
            int ByDoc = Db.Id(Insert + "(1,34," + Other + ",1," + Item + ",'8',8,0,3) RETURNING batchid");

            // Mrn, which has an inspection row, is expected to find ByRef through refdocid. Other
            // is expected to find ByDoc through its own docid.
            foreach (var Case in new[] { new { Pre = Mrn, Expected = ByRef }, new { Pre = Other, Expected = ByDoc } })
            {
                C_Main M = Db.Document(34);
                M.IsExistingBatch = true;
                M.PreDocId = Case.Pre;
                M.PreDocDetailId = 3;
                M.PreFormId = 34;
                int[] Offered = null;
                using (new User(f => Offered = M.DVBatch.Cast<DataRowView>().Select(r => Convert.ToInt32(r["BatchId"])).ToArray()))
                    M.ShowPopupIn(Item, 5, true, false, true, Store, false);
                Assert.Equal(new[] { Case.Expected }, Offered);
            }

            // A second item's existing batches join the cached batch table under this line.
            int A = Db.Item(), B = Db.Item();
            // Items A and B each get one batch that refers to Mrn and detail 3.
            Db.Scalar(Insert + "(1,34," + Db.NewDocId() + ",1," + A + ",'1',1," + Mrn + ",3)");
            int BatchB = Db.Id(Insert + "(1,34," + Db.NewDocId() + ",1," + B + ",'1',1," + Mrn + ",3) RETURNING batchid");
            C_Main Two = Db.Document(34);
            Two.PreDocId = Mrn;
            Two.PreDocDetailId = 3;
            Two.PreFormId = 34;
            // The first handler works item A's rack dialog. The second applies item B's dialog as
            // it opens, so B's default row must already hold 5 on the first rack.
            using (new User(f =>
            {
                Screen.Set(f, 0, "InQty", DBNull.Value);
                Screen.Set(f, 0, "FromRack", DBNull.Value);
                Screen.Apply(f);
                Assert.Equal("Total 'InQty' must be equal to 'ItemQty'.", Screen.Message(f));
                Screen.Set(f, 0, "InQty", 5m);
                Screen.Set(f, 0, "FromRack", Racks[0]);
                Screen.Apply(f);
            }, Screen.Apply))
                foreach (int Line in new[] { A, B })
                {
                    // IsExistingBatch is set again before each popup and again before saving.
                    Two.IsExistingBatch = true;
                    Assert.True(Two.ShowPopupIn(Line, 5, true, false, true, Store, false));
                }
            Two.IsExistingBatch = true;
            Assert.True(Db.Save((c, t) => Two.SaveStockIn(2, B, ref c, ref t)));
            Assert.Equal(5m, Db.Stock(B, Racks[0], BatchB));
        });

        [Fact]
        public void BatchGridResetsNegativePricesEmptiedDatesAndMissingLotNumbers() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            C_Main M = Db.Document();
            M.BatchCount = 2;
            M.IsOnlyBatch = true;
            using (new User(f =>
            {
                // A negative cost price is replaced with 0 as soon as it is entered, and a message
                // is shown.
                Screen.Set(f, 0, "CostPrice", -5m);
                Assert.Equal(0m, Convert.ToDecimal(M.DVBatch[0]["CostPrice"]));
                Assert.Equal("Default Value Applied!", Screen.Message(f));
                // An emptied manufacturing date falls back to the document date. DocDate is
                // compared as a yyyy-MM-dd string.
                Screen.Set(f, 0, "MFGDate", DBNull.Value);
                Assert.Equal(M.DocDate, Convert.ToDateTime(M.DVBatch[0]["MFGDate"]).ToString("yyyy-MM-dd"));
                Assert.Equal("Default Date Applied!", Screen.Message(f));
                // Only the second batch gets a lot number. The first is left empty.
                Screen.Set(f, 1, "UserLotNo", "LOT-A");
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupIn(Db.Item(), 4, true, false, true, Store, false));
            // After Apply, the first batch's empty lot number is filled with its own BatchNo,
            // while the second keeps LOT-A.
            Assert.Equal(M.DVBatch[0]["BatchNo"].ToString(), M.DVBatch[0]["UserLotNo"].ToString());
            Assert.Equal("LOT-A", M.DVBatch[1]["UserLotNo"]);
        });
    }
}
