/*
 * Drives C_Main's serial handling through receipts and issues. Receipts use ShowPopupIn and
 * SaveStockIn, and issues and transfers use ShowPopupOut and SaveStockOut. A scripted User answers
 * the dialogs through Screen. Db.ReceiveSerials seeds stock in several tests. Serials then reads
 * back the active serial master rows of an item so each test can check racks, batches and the
 * consumed flag after saving.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RackStock_DLL.Tests
{
    /// <summary>Receiving, scanning, issuing and moving serial items.</summary>
    public class SerialTests
    {
        static DataTable Serials(int Item)
        {
            // Only active rows are returned, ordered by serialid, so callers can compare position
            // by position or use Skip.
            return Db.Query("SELECT serialid, serialno, userserialno, batchid, rackid, storestageid, isconsumed FROM comn_serialmaster WHERE isactive AND itemid=" + Item + " ORDER BY serialid");
        }

        [Fact]
        public void SerialsAreReceivedByHandAndInBulk() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            C_Main M = Db.Document();
            using (new User(f =>
            {
                // Clearing the only row leaves a total of 0 against 5, so Apply is refused.
                Screen.Set(f, 0, "InQty", DBNull.Value);
                Screen.Set(f, 0, "FromRack", DBNull.Value);
                Screen.Apply(f);
                Assert.Equal("Total 'InQty' must be equal to 'ItemQty'.", Screen.Message(f));
                Screen.Key(f, Keys.Control | Keys.A);
                Screen.Set(f, 0, "InQty", 5m);
                Screen.Set(f, 0, "FromRack", Racks[0]);
                // A row with a user serial number is forced to InQty 1, and a message is shown,
                // even though 5 was typed.
                Screen.Set(f, 0, "UserSerialNo", "SN-A");
                Assert.Equal(1m, Convert.ToDecimal(M.DVSerial[0]["InQty"]));
                Assert.Equal("If user serial number there,InQty must be 1!", Screen.Message(f));
                int Bulk = Screen.AddRow(f);
                Screen.Apply(f);
                // The new empty row trips the rack rule.
                Assert.Equal("'FromRack' must be selected only if 'InQty'>0 !", Screen.Message(f));
                Screen.Set(f, Bulk, "InQty", 3m);
                Screen.Set(f, Bulk, "FromRack", Racks[1]);
                int Last = Screen.AddRow(f);
                // The SN-B row gets no rack of its own, yet both SN- serials are expected on the
                // first rack after saving.
                Screen.Set(f, Last, "UserSerialNo", "SN-B");
                Screen.Set(f, Last, "InQty", 1m);
                // Rows of 1, 3 and 1 make the required 5, so this Apply is accepted.
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupIn(Item, 5, false, true, true, Store, false));
            Assert.True(Db.Save((c, t) => M.SaveStockIn(1, Item, ref c, ref t)));

            DataRow[] Saved = Serials(Item).Rows.Cast<DataRow>().ToArray();
            Assert.Equal(5, Saved.Length);
            Assert.Equal(new[] { Racks[0], Racks[0] }, Saved.Where(r => r["userserialno"].ToString().StartsWith("SN-")).Select(r => (int)r["rackid"]));
            Assert.Equal(3, Saved.Count(r => (int)r["rackid"] == Racks[1]));
            // Each of the 5 saved serials has its own serialno, including the 3 from the bulk row.
            Assert.Equal(5, Saved.Select(r => r["serialno"].ToString()).Distinct().Count());
            Assert.Equal(5, Db.Id("SELECT count(*) FROM comn_serialdetail WHERE docid=" + M.DocId));
            // The first rack holds the two single serials (2), and the second holds the bulk row
            // (3).
            Assert.Equal(new[] { 2m, 3m }, Racks.Select(r => Db.Stock(Item, r)));
        });

        [Fact]
        public void BatchSerialsCarryTheRealBatchId() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            // Two serials are received as batch items into one batch. Both serials and the stock
            // refer to that batch's real id.
            C_Main M = Db.ReceiveSerials(Item, Store, Racks, true, 2);
            int Batch = Db.Id("SELECT batchid FROM comn_batchmaster WHERE docid=" + M.DocId);
            Assert.Equal(new[] { Batch, Batch }, Serials(Item).Rows.Cast<DataRow>().Select(r => (int)r["batchid"]));
            Assert.Equal(2m, Db.Stock(Item, Racks[0], Batch));

            // After a new item, one whose next batch is numbered 2: its serials take its own batch.
            int Second = Db.Item();
            Db.ReceiveSerials(Second, Store, Racks, true, 1);
            C_Main Both = Db.Document();
            // Each of the two batch-and-serial popups is answered by two Apply handlers.
            using (new User(Screen.Apply, Screen.Apply, Screen.Apply, Screen.Apply))
            {
                Assert.True(Both.ShowPopupIn(Db.Item(), 1, true, true, true, Store, false));
                Assert.True(Both.ShowPopupIn(Second, 1, true, true, true, Store, false));
            }
            Assert.True(Db.Save((c, t) => Both.SaveStockIn(2, Second, ref c, ref t)));
            // Only Second's line is saved. The batch saved for the document and the batchid on its
            // serials must be the same value.
            Assert.Equal(Db.Id("SELECT batchid FROM comn_batchmaster WHERE docid=" + Both.DocId), Db.Id("SELECT batchid FROM comn_serialmaster WHERE docid=" + Both.DocId));
        });

        [Fact]
        public void ScannedSerialsOfAnInwardChallanAreSavedAndLinked() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            int Challan = Db.NewDocId(), Line = Db.NewDocId(), Mrn = Db.NewDocId();
            // Earlier is an inactive serial whose mfgdate differs from the challan's. Serials
            // never returns it, because it is inactive.
            int Earlier = Db.Id("INSERT INTO comn_serialmaster (branchid, formid, docid, docdetailid, itemid, serialno, mfgdate, storestageid, isstore, rackid, isactive) " +
                "VALUES (1,1,1,1," + Item + ",'OLD','2020-01-02'," + Store + ",true," + Racks[0] + ",false) RETURNING serialid");
            // Four scanned serials are staged for the challan line. Only SC-1 is linked to
            // Earlier.
            Db.Scalar("INSERT INTO pur_inwardchallandetail VALUES (" + Challan + "," + Line + "); INSERT INTO pur_mrndetail VALUES (" + Mrn + "," + Line + "," + Item + ");" +
                "INSERT INTO pur_inwardchallantempserialdetail (inwardchallanid, inwardchallandetailid, serialno, manufacturingdate, serialid) VALUES " +
                "(" + Challan + "," + Line + ",'SC-1','2021-05-05'," + Earlier + "),(" + Challan + "," + Line + ",'SC-2','2021-05-05',null)," +
                "(" + Challan + "," + Line + ",'SC-3','2021-05-05',null),(" + Challan + "," + Line + ",'SC-4','2021-05-05',null)");
            C_Main M = Db.Document(626);
            M.IsScan = true;
            M.PreDocId = Mrn;
            M.Challan_Type_ID = 8;
            // A User with no handlers leaves this first call returning false.
            using (new User()) Assert.False(M.ShowPopupIn(Item, 2, false, true, true, Store, false));
            string[] Selected = null;
            using (new User(f =>
            {
                Assert.Equal(4, Screen.Rows(f));
                // SC-1 shows Earlier's 2020-01-02 as its date, not the 2021-05-05 staged on the
                // challan.
                Assert.Equal(new DateTime(2020, 1, 2), Convert.ToDateTime(M.DVSerial.Table.Select("SerialNo='SC-1'")[0]["MFGDate"]));
                Screen.Set(f, 3, "isselect", true);
                // One row is ticked by hand, then Ctrl+A is pressed. For the quantity of 2,
                // exactly two rows are then expected to be selected.
                Screen.Key(f, Keys.Control | Keys.A);
                Selected = M.DVSerial.Table.Select("isselect=true").Select(r => r["SerialNo"].ToString()).OrderBy(x => x).ToArray();
                Assert.Equal(2, Selected.Length);
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupIn(Item, 2, false, true, true, Store, false));
            // Because of &&, UpdateSerialMRN runs only when SaveStockIn returns true. Both run in
            // the same Db.Save call.
            Assert.True(Db.Save((c, t) => M.SaveStockIn(1, Item, ref c, ref t) && M.UpdateSerialMRN(ref c, ref t, 1, Challan, Line)));

            Assert.Equal(Selected, Serials(Item).Rows.Cast<DataRow>().Select(r => r["serialno"].ToString()).OrderBy(x => x));
            DataTable Linked = Db.Query("SELECT t.serialno FROM pur_inwardchallantempserialdetail t " +
                "JOIN comn_serialmaster s ON s.serialid=t.serialid AND s.serialno=t.serialno AND s.docid=" + M.DocId + " WHERE t.inwardchallanid=" + Challan + " ORDER BY t.serialno");
            Assert.Equal(Selected, Linked.Rows.Cast<DataRow>().Select(r => r["serialno"].ToString()));
        });

        [Fact]
        public void IssuedSerialsAreConsumedAndGivenBackWhenUnselected() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            // Four non-batch serials are received, and all are expected on the first rack.
            Db.ReceiveSerials(Item, Store, Racks, false, 4);
            C_Main M = Db.Document(30);
            using (new User(f =>
            {
                Assert.Equal(4, Screen.Rows(f));
                // After the first Ctrl+A, no row of the item's stock table holds OutQty. A second
                // Ctrl+A precedes Apply.
                Screen.Key(f, Keys.Control | Keys.A);
                Assert.Empty(M.DSStock.Tables["Item" + Item + "_0"].Select("OutQty>0"));
                Screen.Key(f, Keys.Control | Keys.A);
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupOut(Item, 2, false, true, 1, true, Store, false, 0, 0, false));
            Assert.True(Db.Save((c, t) => M.SaveStockOut(1, Item, 2, ref c, ref t, 0)));
            // Issuing 2 marks two serials consumed and leaves 2 of 4 on the first rack.
            Assert.Equal(2, Serials(Item).Rows.Cast<DataRow>().Count(r => (bool)r["isconsumed"]));
            Assert.Equal(2m, Db.Stock(Item, Racks[0]));

            C_Main Other = Db.Document(30);
            // A different document is offered only the 2 serials still free.
            using (new User(f => Assert.Equal(2, Screen.Rows(f))))
                Other.ShowPopupOut(Item, 1, false, true, 1, true, Store, false, 0, 0, false);

            C_Main Again = Db.Document(30);
            // Reusing M's DocId brings back its own two consumed serials beside the free ones,
            // making 4 rows.
            Again.DocId = M.DocId;
            using (new User(f =>
            {
                Assert.Equal(4, Screen.Rows(f));
                // The first Apply comes while both of this document's serials are still marked.
                // One is then unmarked and applied again for the quantity of 1.
                Screen.Apply(f);
                Screen.Set(f, 1, "IsConsumed", false);
                Screen.Apply(f);
            }))
                Assert.True(Again.ShowPopupOut(Item, 1, false, true, 1, true, Store, false, 0, 0, false));
            Assert.True(Db.Save((c, t) => Again.SaveStockOut(1, Item, 1, ref c, ref t, 0)));
            Assert.Equal(1, Serials(Item).Rows.Cast<DataRow>().Count(r => (bool)r["isconsumed"]));
            // With one serial given back, one stays consumed and the rack holds 3.
            Assert.Equal(3m, Db.Stock(Item, Racks[0]));
        });

        [Fact]
        public void BatchStockLimitsTheSerialsChosenAndPresetSerialsNeedNoDialog() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            C_Main In = Db.ReceiveSerials(Item, Store, Racks, true, 3);
            int Batch = Db.Id("SELECT batchid FROM comn_batchmaster WHERE docid=" + In.DocId);
            // An extra outqty of 1 on the batch leaves 2 of its 3 serials available.
            Db.Scalar("INSERT INTO comn_stockdetail (branchid, formid, docid, docdetailid, docdate, storestageid, isstore, rackid, itemid, batchid, outqty) " +
                "VALUES (1,99," + Db.NewDocId() + ",1,current_date," + Store + ",true," + Racks[0] + "," + Item + "," + Batch + ",1)");

            C_Main M = Db.Document(30);
            using (new User(f =>
            {
                // Two serials come in already marked consumed. Marking a third is refused with a
                // message, and the count stays at 2.
                Assert.Equal(2, M.DSStock.Tables["Item" + Item + "_0"].Select("IsConsumed=true").Length);
                Screen.Set(f, 2, "IsConsumed", true);
                Assert.Equal("'Cant't Consume' more then 'Batch Stock'.", Screen.Message(f));
                Assert.Equal(2, M.DSStock.Tables["Item" + Item + "_0"].Select("IsConsumed=true").Length);
            }))
                M.ShowPopupOut(Item, 2, true, true, 1, true, Store, false, 0, 0, false);

            DataTable Preset = new DataTable();
            Preset.Columns.Add("serialid", typeof(int));
            // The preset skips the first serial and names the remaining two by serialid.
            int[] Chosen = Serials(Item).Rows.Cast<DataRow>().Skip(1).Select(r => (int)r["serialid"]).ToArray();
            foreach (int Id in Chosen) Preset.Rows.Add(Id);
            C_Main P = Db.Document(30);
            P.DTSerialId = Preset;
            var U = new User();
            // With DTSerialId set, ShowPopupOut succeeds without opening any dialog. Exactly the
            // preset serials are consumed on saving.
            using (U) Assert.True(P.ShowPopupOut(Item, 2, true, true, 1, true, Store, false, 0, 0, false));
            Assert.Equal(0, U.Dialogs);
            Assert.True(Db.Save((c, t) => P.SaveStockOut(1, Item, 2, ref c, ref t, 0)));
            Assert.Equal(Chosen, Serials(Item).Rows.Cast<DataRow>().Where(r => (bool)r["isconsumed"]).Select(r => (int)r["serialid"]));
        });

        [Fact]
        public void TransferredSerialsMoveToTheDestinationRack() => Ui.Run(() =>
        {
            int[] Racks, To;
            int Store = Db.Store(out Racks);
            int Other = Db.Store(out To);
            int Item = Db.Item();
            Db.ReceiveSerials(Item, Store, Racks, false, 2);
            C_Main M = Db.Document(40);
            using (new User(Screen.Apply))
                Assert.True(M.ShowPopupOut(Item, 2, false, true, 1, true, Store, true, Other, 0, false));
            Assert.True(Db.Save((c, t) => M.SaveStockOut(1, Item, 2, ref c, ref t, 0)));
            Assert.All(Serials(Item).Rows.Cast<DataRow>(), r => { Assert.Equal(To[0], r["rackid"]); Assert.False((bool)r["isconsumed"]); });
            // After the move, the source rack holds 0 and the destination rack holds both serials.
            // Neither serial is marked consumed.
            Assert.Equal(new[] { 0m, 2m }, new[] { Db.Stock(Item, Racks[0]), Db.Stock(Item, To[0]) });
        });
    }
}
