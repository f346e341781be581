/*
 * Tests issuing, transferring, rejecting and removing lines through C_Main.ShowPopupOut and
 * SaveStockOut, starting from stock received through the library. The tests pass different form
 * ids: 30 for a plain issue, 40 for a transfer to another store, 88 for a rack-to-rack move and 47
 * for a line with rejected quantities. User steps drive the out dialog and inspect the per-item
 * table "Item<id>_0" in DSStock while the dialog is open. After SaveStockOut commits,
 * comn_stocksummary is checked rack by rack.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RackStock_DLL.Tests
{
    /// <summary>Issuing and transferring stock received through the library itself.</summary>
    public class IssueTests
    {
        /// <summary>
        /// Reads OutQty from the item's DSStock table by row position, which matches the grid order
        /// in these tests.
        /// </summary>
        static decimal Out(C_Main M, int Item, int Row)
        {
            return Convert.ToDecimal(M.DSStock.Tables["Item" + Item + "_0"].Rows[Row]["OutQty"]);
        }

        /// <summary>
        /// Racks hold 4 and 5, and 7 are wanted, so the dialog fills rows greedily with 4 then 3.
        /// The first Ctrl+A zeroes both rows. A quantity of 9 against a stock of 5 is refused, and
        /// the cell stays 0. Apply then fails on the total. Setting row 1 to 3 passes, and the
        /// final stock of 0 in R1 shows that row 0 held 4 at save.
        /// </summary>
        [Fact]
        public void PlainItemIsIssuedGreedilyFromTwoRacks() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            Db.Receive(Item, Store, Racks, 4, 5);
            C_Main M = Db.Document(30);
            using (new User(f =>
            {
                Assert.Equal(new[] { 4m, 3m }, new[] { Out(M, Item, 0), Out(M, Item, 1) });
                Screen.Key(f, Keys.Control | Keys.A);
                Assert.Equal(new[] { 0m, 0m }, new[] { Out(M, Item, 0), Out(M, Item, 1) });
                Screen.Key(f, Keys.Control | Keys.A);
                Screen.Set(f, 1, "OutQty", 9m);
                // The messages are compared as exact strings, spelling included.
                Assert.Equal("'OutQty' more then 'Stock'.", Screen.Message(f));
                Assert.Equal(0m, Out(M, Item, 1));
                Screen.Apply(f);
                Assert.Equal("Total 'OutQty' must be equal to 'ItemQty' and 'Stock' must be available!", Screen.Message(f));
                Screen.Set(f, 1, "OutQty", 3m);
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupOut(Item, 7, false, false, 1, true, Store, false, 0, 0, false));
            Assert.True(Db.Save((c, t) => M.SaveStockOut(1, Item, 7, ref c, ref t, 0)));
            Assert.Equal(0m, Db.Stock(Item, Racks[0]));
            Assert.Equal(2m, Db.Stock(Item, Racks[1]));
        });

        /// <summary>
        /// Two batches of 3 and 4 in R1 are listed one row per batch, in batchid order. Issuing 5
        /// empties the first batch, taking 3, and leaves 2 in the second.
        /// </summary>
        [Fact]
        public void BatchItemIsOfferedPerRackAndBatch() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            Db.ReceiveBatches(Item, Store, Racks[0], 3, 4);
            DataTable Batches = Db.Query("SELECT batchid, batchno FROM comn_batchmaster WHERE itemid=" + Item + " ORDER BY batchid");
            C_Main M = Db.Document(30);
            using (new User(f =>
            {
                Assert.True(Screen.Grid(f).TableDescriptor.Columns["BatchNo"].Width > 0);
                Assert.Equal(Batches.Rows.Cast<DataRow>().Select(r => r["batchno"].ToString()),
                    M.DSStock.Tables["Item" + Item + "_0"].Rows.Cast<DataRow>().Select(r => r["BatchNo"].ToString()));
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupOut(Item, 5, true, false, 1, true, Store, false, 0, 0, false));
            Assert.True(Db.Save((c, t) => M.SaveStockOut(1, Item, 5, ref c, ref t, 0)));
            Assert.Equal(0m, Db.Stock(Item, Racks[0], Convert.ToInt32(Batches.Rows[0]["batchid"])));
            Assert.Equal(2m, Db.Stock(Item, Racks[0], Convert.ToInt32(Batches.Rows[1]["batchid"])));
        });

        /// <summary>
        /// Racks hold 4, 5 and 6. The first issue takes 4, 0 and 3, which is 7, leaving 0, 5 and 3.
        /// Reopening the same DocId shows Stock as 4, 5 and 6, so the document's own saved
        /// quantities are offered again, with row 2's saved 3 in OutQty.
        /// </summary>
        [Fact]
        public void ReopenedLineShowsItsSavedQtyAndOffersItsOwnStockAgain() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks, 3);
            int Item = Db.Item();
            Db.Receive(Item, Store, Racks, 4, 5, 6);
            C_Main M = Db.Document(30);
            using (new User(f =>
            {
                Screen.Set(f, 1, "OutQty", 0m);
                Screen.Set(f, 2, "OutQty", 3m);
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupOut(Item, 7, false, false, 1, true, Store, false, 0, 0, false));
            Assert.True(Db.Save((c, t) => M.SaveStockOut(1, Item, 7, ref c, ref t, 0)));

            C_Main Again = Db.Document(30);
            Again.DocId = M.DocId;
            DataTable Shown = null;
            // The table is copied during the step. The step ends without Apply, so the next timer
            // tick closes the dialog and nothing is saved, which the unchanged stock confirms.
            using (new User(f => Shown = Again.DSStock.Tables["Item" + Item + "_0"].Copy()))
                Again.ShowPopupOut(Item, 7, false, false, 1, true, Store, false, 0, 0, false);
            Assert.Equal(new[] { 4m, 5m, 6m }, Shown.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Stock"])));
            Assert.Equal(3m, Convert.ToDecimal(Shown.Rows[2]["OutQty"]));
            Assert.Equal(0m, Db.Stock(Item, Racks[0]));
            Assert.Equal(3m, Db.Stock(Item, Racks[2]));
        });

        /// <summary>
        /// ToRack starts at To[0], the default rack of the target store. Greedy rows move 4 from R1
        /// to To[0], and 2 from R2 redirected to To[1]. The result is 0, 3, 4 and 2.
        /// </summary>
        [Fact]
        public void TransferMovesStockToTheDefaultRackOfTheOtherStore() => Ui.Run(() =>
        {
            int[] Racks, To;
            int Store = Db.Store(out Racks);
            int Other = Db.Store(out To);
            int Item = Db.Item();
            Db.Receive(Item, Store, Racks, 4, 5);
            C_Main M = Db.Document(40);
            using (new User(f =>
            {
                Assert.Equal(To[0], Convert.ToInt32(M.DSStock.Tables["Item" + Item + "_0"].Rows[0]["ToRack"]));
                Screen.Set(f, 1, "ToRack", To[1]);
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupOut(Item, 6, false, false, 1, true, Store, true, Other, 0, false));
            Assert.True(Db.Save((c, t) => M.SaveStockOut(1, Item, 6, ref c, ref t, 0)));
            Assert.Equal(new[] { 0m, 3m, 4m, 2m }, new[] { Db.Stock(Item, Racks[0]), Db.Stock(Item, Racks[1]), Db.Stock(Item, To[0]), Db.Stock(Item, To[1]) });
        });

        /// <summary>
        /// Rows start as 4 from R1 and 2 from R2. AddRow puts a new row from R1 under row 0. Only
        /// the added row may be deleted. The new row's ToRack may neither equal its FromRack nor
        /// repeat row 0's pair. The final moves are 3 from R1 to R3, 1 from R1 to R2, and row 1's 2
        /// from R2 to R1, which gives 2, 4 and 3.
        /// </summary>
        [Fact]
        public void RackToRackTransferAddsAndDeletesOnlyItsOwnRows() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks, 3);
            int Item = Db.Item();
            Db.Receive(Item, Store, Racks, 4, 5);
            C_Main M = Db.Document(88);
            using (new User(f =>
            {
                DataTable T = M.DSStock.Tables["Item" + Item + "_0"];
                Screen.Set(f, 0, "ToRack", Racks[2]);
                Screen.Push(f, 0, "AddRow");
                Assert.Equal(3, T.Rows.Count);
                Screen.Key(f, 0, Keys.Delete);
                Assert.Equal("Can Not Delete Prefilled Records", Screen.Message(f));
                Screen.Key(f, 2, Keys.Delete);
                Assert.Equal(2, T.Rows.Count);
                Screen.Push(f, 0, "AddRow");
                Screen.Set(f, 2, "ToRack", Racks[0]);
                Assert.Equal("'FromRack' and 'ToRack' are same.", Screen.Message(f));
                Screen.Set(f, 2, "ToRack", Racks[2]);
                Screen.Apply(f);
                Assert.Equal("'FromRack',BatchNo and 'ToRack' Repeated !", Screen.Message(f));
                Screen.Set(f, 2, "ToRack", Racks[1]);
                Screen.Set(f, 0, "OutQty", 3m);
                Screen.Set(f, 2, "OutQty", 1m);
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupOut(Item, 6, false, false, 1, true, Store, true, Store, 0, false));
            Assert.True(Db.Save((c, t) => M.SaveStockOut(1, Item, 6, ref c, ref t, 0)));
            Assert.Equal(new[] { 2m, 4m, 3m }, Racks.Select(r => Db.Stock(Item, r)));
        });

        /// <summary>
        /// Stock is 4 and 5, and 3 are wanted, so row 0 gets 3 and row 1 gets 0. An OutQty of 3
        /// plus a RejQty of 2 exceeds 4. A rejection on row 1, whose OutQty is 0, is refused. A
        /// RejQty of 1 on row 0 alone passes, and 1 is saved.
        /// </summary>
        [Fact]
        public void MaterialRejectionChecksRejectedQtyAgainstStock() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            Db.Receive(Item, Store, Racks, 4, 5);
            C_Main M = Db.Document(47);
            using (new User(f =>
            {
                Screen.Set(f, 0, "OutQty", 3m);
                Screen.Set(f, 0, "RejQty", 2m);
                Screen.Apply(f);
                Assert.Equal("Total 'OutQty' and RejQty must be equal to or less than  'Stock' Qty!", Screen.Message(f));
                Screen.Set(f, 0, "RejQty", 1m);
                Screen.Set(f, 1, "RejQty", 1m);
                Screen.Apply(f);
                Assert.Equal("Must Enter OutQty For Rejected Batch", Screen.Message(f));
                Screen.Set(f, 1, "RejQty", 0m);
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupOut(Item, 3, false, false, 1, true, Store, false, 0, 0, false));
            Assert.True(Db.Save((c, t) => M.SaveStockOut(1, Item, 3, ref c, ref t, 0)));
            Assert.Equal(1m, Convert.ToDecimal(Db.Scalar("SELECT sum(rejqty) FROM comn_stockdetail WHERE docid=" + M.DocId)));
        });

        [Fact]
        public void RemovedItemIsNotSaved() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            Db.Receive(Item, Store, Racks, 4);
            C_Main M = Db.Document(30);
            // A User with no steps cancels the dialog, so ShowPopupOut returns false and keeps no
            // table for the item.
            using (new User()) Assert.False(M.ShowPopupOut(Item, 2, false, false, 1, true, Store, false, 0, 0, false));
            Assert.False(M.DSStock.Tables.Contains("Item" + Item + "_0"));
            using (new User(Screen.Apply)) Assert.True(M.ShowPopupOut(Item, 2, false, false, 1, true, Store, false, 0, 0, false));
            Assert.True(M.RemoveItem(Item, false, true));
            // After RemoveItem there is no line to save, so SaveStockOut returns false and R1
            // keeps its 4.
            Assert.False(Db.Save((c, t) => M.SaveStockOut(1, Item, 2, ref c, ref t, 0)));
            Assert.Equal(4m, Db.Stock(Item, Racks[0]));

            // A receipt cancelled under another parent leaves the item's rows of the first parent.
            C_Main In = Db.Document();
            In.ParentId = 1;
            using (new User(Screen.Apply)) Assert.True(In.ShowPopupIn(Item, 3, false, false, true, Store, false));
            In.ParentId = 2;
            using (new User()) Assert.False(In.ShowPopupIn(Item, 5, false, false, true, Store, false));
            In.ParentId = 1;
            Assert.True(Db.Save((c, t) => In.SaveStockIn(1, Item, ref c, ref t)));
            // The 4 already in stock plus the 3 of parent 1 make 7. The 5 offered under parent 2
            // were cancelled.
            Assert.Equal(7m, Db.Stock(Item, Racks[0]));
        });
    }
}
