using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Devart.Data.PostgreSql;
using RackStock_DLL;

namespace Example
{
    /// <summary>
    /// Plays the host ERP for one document dated today: receives an item into racks, issues half of
    /// it once received, and shows the document's rack detail. Items 1-4 of masters.sql are of types 1-4.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// With no arguments this receives 10 of item 1, which is neither batch- nor
        /// serial-tracked.
        /// </summary>
        static void Main(string[] Args)
        {
            int ItemId = Args.Length > 0 ? int.Parse(Args[0]) : 1;
            // Invariant culture makes "2.5" parse the same on any machine locale.
            decimal Qty = Args.Length > 1 ? decimal.Parse(Args[1], CultureInfo.InvariantCulture) : 10;
            // Items 2 and 4 are batch-tracked and items 3 and 4 are serial-tracked, so item 4
            // needs both.
            bool IsBatch = ItemId == 2 || ItemId == 4, IsSerial = ItemId == 3 || ItemId == 4;
            const int Store = 1;

            C_Main.PGConStr = Environment.GetEnvironmentVariable("RACKSTOCK_PG");
            C_Main.PGCmdTimeOut = 60;
            C_Main.CurrUser = 1;
            C_Main.LogDirectory = Path.Combine(Path.GetTempPath(), "RackStock");
            C_Main.TxtLogFlag = true;
            Application.EnableVisualStyles();

            C_Main Doc = new C_Main { BranchId = 1, FormId = 1, DocId = 1, TranType = 1, BatchCount = 1, DocDate = DateTime.Today.ToString("yyyy-MM-dd") };
            PgSqlConnection Con = new PgSqlConnection(C_Main.PGConStr);
            Con.Open();

            bool Received = Doc.ShowPopupIn(ItemId, Qty, IsBatch, IsSerial, true, Store, false);
            if (Received)
            {
                PgSqlTransaction Tran = Con.BeginTransaction();
                Doc.SaveStockIn(1, ItemId, ref Con, ref Tran);
                Doc.AuthorizeTran(ref Con, ref Tran);
                // The receipt is saved and authorized in one transaction and committed only after
                // both succeed.
                Tran.Commit();
            }

            // Half, rounded down, but never below 1: 10 gives 5, 3 gives 1, and 1 gives 1.
            decimal OutQty = Math.Max(1, Math.Floor(Qty / 2));
            // The issue popup opens only after a receipt was applied.
            if (Received && Doc.ShowPopupOut(ItemId, OutQty, IsBatch, IsSerial, 2, true, Store, false, 0, 0, false))
            {
                PgSqlTransaction Tran = Con.BeginTransaction();
                // Lock before saving; the tests show the advisory locks are held until commit.
                Doc.AdvisoryLock(ref Con, ref Tran);
                Doc.SaveStockOut(2, ItemId, OutQty, ref Con, ref Tran, 0);
                Tran.Commit();
            }

            // The rack detail is shown even when nothing was received.
            Doc.ViewRackDetail();
            Con.Close();
        }
    }
}
