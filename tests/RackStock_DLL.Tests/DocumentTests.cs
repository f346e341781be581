/*
 * Tests the document-wide operations of C_Main: authorizing, cancelling, validating, showing rack
 * detail, advisory locking, logging failures and resetting. Each test builds its own store, racks
 * and item through Db, receives stock by answering the library's dialogs with User steps, and runs
 * the operation on the UI thread through Ui.Run. The operation gets a committed transaction from
 * Db.Save, or a hand-held connection when the test must observe the transaction before commit or
 * without it. The tests then check the rows in comn_stockdetail, comn_batchmaster,
 * comn_serialmaster and comn_stocksummary.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Devart.Data.PostgreSql;
using Xunit;

namespace RackStock_DLL.Tests
{
    /// <summary>Document-level jobs: authorize, cancel, validate, rack detail, locks, log, reset.</summary>
    public class DocumentTests
    {
        [Fact]
        public void AuthorizeMarksTheDocumentsStockBatchAndSerialRows() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            C_Main M = Db.ReceiveSerials(Db.Item(), Store, Racks, true, 2);
            Assert.True(Db.Save((c, t) => M.AuthorizeTran(ref c, ref t)));
            // One filter is shared by all four subqueries, so the sum counts the document's rows
            // in every table that are still unauthorized.
            string Where = " WHERE docid=" + M.DocId + " AND NOT isauthorized";
            Assert.Equal(0, Db.Id("SELECT (SELECT count(*) FROM comn_stockdetail" + Where + ") + (SELECT count(*) FROM comn_batchmaster" + Where +
                ") + (SELECT count(*) FROM comn_serialmaster" + Where + ") + (SELECT count(*) FROM comn_serialdetail" + Where + ")"));
            // Without this check the zero above would also pass for a document that saved no rows
            // at all.
            Assert.True(Db.Id("SELECT count(*) FROM comn_stockdetail WHERE docid=" + M.DocId) > 0);
        });

        /// <summary>
        /// Trace: 3 serials in one batch go into R1, and 1 is issued, leaving 2. Cancelling the
        /// issue brings the stock back to 3 and leaves no serial consumed. Cancelling the receipt
        /// then brings it to 0, with the batch and every serial inactive. The issue is cancelled
        /// first because it draws on the receipt's batch.
        /// </summary>
        [Fact]
        public void CancelUndoesStockBatchesAndSerials() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            C_Main In = Db.ReceiveSerials(Item, Store, Racks, true, 3);
            C_Main Out = Db.Document(30);
            using (new User(Screen.Apply))
                Assert.True(Out.ShowPopupOut(Item, 1, true, true, 1, true, Store, false, 0, 0, false));
            Assert.True(Db.Save((c, t) => Out.SaveStockOut(1, Item, 1, ref c, ref t, 0)));
            // Db.Stock filters on batchid, and its default of 0 would miss batch rows, so the
            // receipt's batch id is read here.
            int Batch = Db.Id("SELECT batchid FROM comn_batchmaster WHERE docid=" + In.DocId);
            Assert.Equal(2m, Db.Stock(Item, Racks[0], Batch));

            Assert.True(Db.Save((c, t) => Out.CancelTran(ref c, ref t)));
            Assert.Equal(3m, Db.Stock(Item, Racks[0], Batch));
            Assert.Equal(0, Db.Id("SELECT count(*) FROM comn_serialmaster WHERE isconsumed AND itemid=" + Item));

            Assert.True(Db.Save((c, t) => In.CancelTran(ref c, ref t)));
            Assert.Equal(0m, Db.Stock(Item, Racks[0], Batch));
            Assert.False((bool)Db.Scalar("SELECT isactive FROM comn_batchmaster WHERE batchid=" + Batch));
            Assert.Equal(0, Db.Id("SELECT count(*) FROM comn_serialmaster WHERE isactive AND itemid=" + Item));
        });

        /// <summary>
        /// Trace: 5 go into R1 and all 5 are issued, leaving 0. Editing the receipt down to 2 then
        /// commits -3. RackStockValidate must throw on that negative figure and show a message box
        /// naming the item and the rack code "S&lt;store&gt;R1" that Db.Store builds.
        /// </summary>
        [Fact]
        public void ValidateRefusesNegativeStock() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item("Widget");
            C_Main In = Db.Receive(Item, Store, Racks, 5);
            C_Main Out = Db.Document(30);
            using (new User(Screen.Apply))
                Assert.True(Out.ShowPopupOut(Item, 5, false, false, 1, true, Store, false, 0, 0, false));
            Assert.True(Db.Save((c, t) => Out.SaveStockOut(1, Item, 5, ref c, ref t, 0)));
            C_Main Edit = Db.Document();
            // Reusing the receipt's DocId makes the new C_Main edit the saved receipt instead of
            // starting another one.
            Edit.DocId = In.DocId;
            using (new User(Screen.Apply)) Assert.True(Edit.ShowPopupIn(Item, 2, false, false, true, Store, false));
            Assert.True(Db.Save((c, t) => Edit.SaveStockIn(1, Item, ref c, ref t)));

            // U has no steps, so it only reads and closes message boxes. It is created outside the
            // using so that its Messages can still be read after disposal.
            var U = new User();
            var Con = new PgSqlConnection(Db.ConStr);
            Con.Open();
            PgSqlTransaction Tran = Con.BeginTransaction();
            using (U) Assert.ThrowsAny<Exception>(() => Edit.RackStockValidate(ref Con, ref Tran));
            // Closing without Commit ends the validation's transaction. The -3 checked next was
            // already committed by the edit's own Db.Save.
            Con.Close();
            Assert.Equal(-3m, Db.Stock(Item, Racks[0]));
            Assert.Contains(U.Messages, m => m.Contains("Widget") && m.Contains("S" + Store + "R1"));
        });

        /// <summary>
        /// Two dialogs open in order: saved batches, then saved serials. Each step edits one row
        /// and checks that only the edited row's IsModified flag is set. The database then shows
        /// the new lot number and serial 2 changed, while serial 1 stays NULL.
        /// </summary>
        [Fact]
        public void ValidatedDocumentUpdatesOnlyTheEditedSavedBatchesAndSerials() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            C_Main M = Db.Document();
            M.DocId = Db.ReceiveSerials(Item, Store, Racks, true, 2).DocId;
            M.IsShowSavedBatch = true;
            M.IsShowSavedSerial = true;
            using (new User(f =>
            {
                Screen.Set(f, 0, "UserLotNo", "LOT-9");
                // The flag is set as soon as the cell changes, before Apply.
                Assert.True((bool)M.DVSavedBatch[0]["IsModified"]);
                Screen.Apply(f);
            }, f =>
            {
                Assert.Equal(2, Screen.Rows(f));
                Screen.Set(f, 1, "UserSerialNo", "USN-2");
                Assert.Equal(new[] { false, true }, M.DVSavedSerial.Cast<DataRowView>().Select(r => (bool)r["IsModified"]));
                Screen.Apply(f);
            }))
                Assert.True(Db.Save((c, t) => M.RackStockValidate(ref c, ref t)));
            Assert.Equal("LOT-9", Db.Scalar("SELECT userlotno FROM comn_batchmaster WHERE docid=" + M.DocId));
            Assert.Equal(new object[] { DBNull.Value, "USN-2" }, Db.Query("SELECT userserialno FROM comn_serialmaster WHERE docid=" + M.DocId + " ORDER BY serialid").Rows.Cast<DataRow>().Select(r => r[0]));
        });

        /// <summary>
        /// The receipt puts 2 serials into R1 and 1 into R2 under one batch. The detail grid shows
        /// 2 rack rows totalling InQty 3, and the 3 serials appear both in the child grid and in
        /// DSRackDet.
        /// </summary>
        [Fact]
        public void RackDetailShowsTheDocumentRowsWithTheirSerials() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            C_Main M = Db.ReceiveSerials(Db.Item(), Store, Racks, true, 2, 1);
            int Rows = 0, Serials = 0;
            string Total = null;
            // The counts are read inside the step because the grid only exists while the dialog is
            // open.
            using (new User(f =>
            {
                Rows = Screen.Rows(f);
                Serials = Screen.ChildRows(f);
                Total = Screen.Total(f, "InQty");
            }))
                M.ViewRackDetail();
            Assert.Equal(2, Rows);
            Assert.Equal("InQty: 3", Total);
            Assert.Equal(3, Serials);
            Assert.Equal(3, M.DSRackDet.Tables["SerialDetail"].Rows.Count);
        });

        /// <summary>
        /// AdvisoryLock takes transaction-scoped advisory locks keyed by stocksummaryid. Db.Scalar
        /// probes from a separate session, where pg_try_advisory_xact_lock returns false while the
        /// lock is held and true after commit. A probe that succeeds releases its own lock when its
        /// single-statement transaction ends, so probing does not block later probes.
        /// </summary>
        [Fact]
        public void AdvisoryLockHoldsTheTouchedStockRowsUntilCommit() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            int Item = Db.Item();
            Db.Receive(Item, Store, Racks, 4);
            C_Main M = Db.Document(30);
            using (new User(Screen.Apply))
                Assert.True(M.ShowPopupOut(Item, 1, false, false, 1, true, Store, false, 0, 0, false));
            string TryLock = "SELECT pg_try_advisory_xact_lock(stocksummaryid) FROM comn_stocksummary WHERE itemid=" + Item + " AND rackid=" + Racks[0];
            var Con = new PgSqlConnection(Db.ConStr);
            Con.Open();
            PgSqlTransaction Tran = Con.BeginTransaction();
            Assert.True(M.AdvisoryLock(ref Con, ref Tran));
            // At this point the issue has only been shown in the dialog, not saved, yet its R1 row
            // is already locked.
            Assert.False((bool)Db.Scalar(TryLock));
            Tran.Commit();
            Con.Close();
            Assert.True((bool)Db.Scalar(TryLock));

            // An authorized receipt locks the racks of each of its items, not only of the last one.
            int Other = Db.Item();
            Db.Receive(Other, Store, Racks, 2);
            C_Main In = Db.Document();
            In.IsAuthorized = true;
            // The first dialog adds Item and the second adds Other, so Item is the earlier of the
            // two lines.
            using (new User(Screen.Apply, Screen.Apply))
            {
                Assert.True(In.ShowPopupIn(Item, 1, false, false, true, Store, false));
                Assert.True(In.ShowPopupIn(Other, 1, false, false, true, Store, false));
            }
            Con = new PgSqlConnection(Db.ConStr);
            Con.Open();
            Tran = Con.BeginTransaction();
            Assert.True(In.AdvisoryLock(ref Con, ref Tran));
            // TryLock still targets Item, so a false result shows the lock covers the earlier line
            // as well.
            Assert.False((bool)Db.Scalar(TryLock));
            Tran.Commit();
            Con.Close();
        });

        /// <summary>
        /// A DocDate that is not a date makes ShowPopupOut throw. With both flags on, the failure
        /// text must reach a Log_&lt;CurrDate&gt;.txt file in LogDirectory and a row in
        /// log.comn_log.
        /// </summary>
        [Fact]
        public void FailuresAreLoggedToTheTextFileAndTheDatabase() => Ui.Run(() =>
        {
            // A fresh directory makes sure the text read back was written by this run.
            string Dir = Path.Combine(Path.GetTempPath(), "rackstock-log-" + Guid.NewGuid().ToString("N"));
            C_Main M = Db.Document();
            M.DocDate = "not a date";
            C_Main.LogDirectory = Dir;
            C_Main.TxtLogFlag = C_Main.DBLogFlag = true;
            try
            {
                Assert.ThrowsAny<Exception>(() => M.ShowPopupOut(Db.Item(), 1, false, false, 1, true, 1, false, 0, 0, false));
            }
            finally
            {
                // The flags are static and would leak into later tests, so they are cleared even
                // when the assertion fails.
                C_Main.TxtLogFlag = C_Main.DBLogFlag = false;
            }
            string Text = File.ReadAllText(Path.Combine(Dir, "Log_" + C_Main.CurrDate + ".txt"));
            Assert.Contains("not a date", Text);
            Assert.True(Db.Id("SELECT count(*) FROM log.comn_log WHERE log LIKE '%not a date%'") > 0);

            // A database that can't be reached can't take the log either; the failure still comes back.
            C_Main.PGConStr = Db.ConStr.Replace("Database=rackstock", "Database=missing");
            C_Main.DBLogFlag = true;
            try
            {
                // Constructing a C_Main against the missing database must still surface the
                // exception, even with DB logging on.
                Assert.ThrowsAny<Exception>(() => new C_Main());
            }
            finally
            {
                C_Main.DBLogFlag = false;
                // Restoring PGConStr keeps the bad connection string out of the tests that follow.
                C_Main.PGConStr = Db.ConStr;
            }
        });

        /// <summary>
        /// DVRack is cached: a rack inserted after the receipt stays hidden, with 2 racks shown,
        /// until ResetAll. After the reset, the next ShowPopupIn reloads the racks, giving R1, R2
        /// and Late. The User with no steps cancels that dialog, and its result is not needed.
        /// </summary>
        [Fact]
        public void ResetAllClearsTheCachedDocumentState() => Ui.Run(() =>
        {
            int[] Racks;
            int Store = Db.Store(out Racks);
            C_Main M = Db.Receive(Db.Item(), Store, Racks, 3);
            Db.Scalar("INSERT INTO stor_rackmaster (rackcode, storeid, isstore) VALUES ('Late'," + Store + ",true)");
            Assert.Equal(2, M.DVRack.Table.Select("storeid=" + Store).Length);
            M.ResetAll();
            Assert.Null(M.DVStock);
            Assert.Equal(0, M.DocId);
            using (new User()) M.ShowPopupIn(Db.Item(), 1, false, false, true, Store, false);
            Assert.Equal(3, M.DVRack.Table.Select("storeid=" + Store).Length);
        });
    }
}
