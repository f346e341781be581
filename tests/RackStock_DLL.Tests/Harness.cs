// Test harness: one UI thread as in the host program, a user who answers the library's modal
// dialogs through the stand-in grid, and the PostgreSQL database of db/ (RACKSTOCK_PG).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Devart.Data.PostgreSql;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RackStock_DLL.Tests
{
    /// <summary>Runs test bodies on one long-lived UI thread, one at a time.</summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static Ui()
        {
            // The tests type through no X input method. In stress runs with Mono's XIM on, a test
            // host died of heap corruption 4 times in 73; with it off, never in 106.
            Environment.SetEnvironmentVariable("MONO_WINFORMS_XIM_STYLE", "disabled");
            var T = new Thread(() =>
            {
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                foreach (Action A in Work.GetConsumingEnumerable()) A();
            });
            T.IsBackground = true;
            T.SetApartmentState(ApartmentState.STA);
            T.Start();
            AppDomain.CurrentDomain.DomainUnload += (s, e) => { Work.CompleteAdding(); T.Join(TimeSpan.FromSeconds(10)); };
        }

        public static void Run(Action Body)
        {
            Exception Error = null;
            var Done = new ManualResetEventSlim();
            Work.Add(() => { try { Body(); } catch (Exception Ex) { Error = Ex; } finally { Settle(); Done.Set(); } });
            if (!Done.Wait(TimeSpan.FromMinutes(3))) throw new TimeoutException("UI work did not finish");
            if (Error != null) ExceptionDispatchInfo.Capture(Error).Throw();
        }

        /// <summary>
        /// Mono finalizes what a dialog leaves behind (back buffers, fonts, graphics) on its
        /// finalizer thread, into X11 and libgdiplus; done here, no drawing runs beside it.
        /// </summary>
        static void Settle()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    /// <summary>
    /// A user at the screen: each dialog the library opens gets the next step, in order; a dialog
    /// with no step left is cancelled. Message boxes are read and closed.
    /// </summary>
    sealed class User : IDisposable
    {
        readonly Queue<Action<Form>> Steps;
        readonly System.Windows.Forms.Timer Tick = new System.Windows.Forms.Timer { Interval = 40 };
        readonly HashSet<Form> Answered = new HashSet<Form>();
        Exception Error;
        bool Busy;
        public readonly List<string> Messages = new List<string>();
        public int Dialogs;

        public User(params Action<Form>[] PSteps)
        {
            Steps = new Queue<Action<Form>>(PSteps);
            Tick.Tick += OnTick;
            Tick.Start();
        }

        void OnTick(object sender, EventArgs e)
        {
            Form F = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible);
            if (F == null) return;
            if (F.GetType().Name.Contains("MessageBox"))
            {
                var Field = F.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                Messages.Add(Field != null ? Convert.ToString(Field.GetValue(F)) : F.Text);
                Answered.Add(F);
                F.DialogResult = DialogResult.OK;
                return;
            }
            if (Busy) return;
            if (!Answered.Add(F)) { F.Close(); return; }
            Dialogs++;
            if (Steps.Count == 0 || Error != null) { F.Close(); return; }
            Busy = true;
            try { Steps.Dequeue()(F); }
            catch (Exception Ex) { Error = Error ?? Ex; if (!F.IsDisposed) F.Close(); }
            finally { Busy = false; }
        }

        public void Dispose()
        {
            Tick.Stop();
            Tick.Dispose();
            foreach (Form F in Answered) if (!F.IsDisposed) F.Dispose();
            if (Error != null) ExceptionDispatchInfo.Capture(Error).Throw();
        }
    }

    /// <summary>What the user does inside a dialog.</summary>
    static class Screen
    {
        public static GridGroupingControl Grid(Form F, int Index = 0)
        {
            return Find<GridGroupingControl>(F).ElementAt(Index);
        }

        static IEnumerable<T> Find<T>(Control Parent) where T : Control
        {
            foreach (Control C in Parent.Controls)
            {
                if (C is T) yield return (T)C;
                foreach (T Inner in Find<T>(C)) yield return Inner;
            }
        }

        /// <summary>Types a value into a cell of the shown row (in view order).</summary>
        public static void Set(Form F, int Row, string Column, object Value)
        {
            Grid(F).TableControl.Rows[Row].Cells[Column].Value = Value;
        }

        public static int Rows(Form F)
        {
            return Grid(F).Table.FilteredRecords.Count;
        }

        /// <summary>Rows of the related child table shown under the current row.</summary>
        public static int ChildRows(Form F)
        {
            return ((GridGroupingControl)Grid(F).Controls.Find("SerialDetail", false)[0]).Table.FilteredRecords.Count;
        }

        /// <summary>A new row, as the grid adds one when the user starts typing on its new-row
        /// line; returns its index in the view.</summary>
        public static int AddRow(Form F)
        {
            DataView View = (DataView)Grid(F).TableControl.DataSource;
            View.AddNew().EndEdit();
            return View.Count - 1;
        }

        /// <summary>Clicks the push button of a cell.</summary>
        public static void Push(Form F, int Row, string Column)
        {
            DataGridView G = Grid(F).TableControl;
            Invoke(G, "OnCellContentClick", new DataGridViewCellEventArgs(G.Columns[Column].Index, Row));
        }

        /// <summary>A key pressed on the form (KeyPreview handlers such as Ctrl+A).</summary>
        public static void Key(Form F, Keys Key)
        {
            Invoke(F, "OnKeyDown", new KeyEventArgs(Key));
        }

        /// <summary>A key pressed in the grid with the current cell on the given row.</summary>
        public static void Key(Form F, int Row, Keys Key)
        {
            DataGridView G = Grid(F).TableControl;
            G.CurrentCell = G.Rows[Row].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            Invoke(G, "OnKeyDown", new KeyEventArgs(Key));
        }

        static void Invoke(Control C, string Method, EventArgs Args)
        {
            C.GetType().GetMethod(Method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { Args.GetType() }, null)
                .Invoke(C, new object[] { Args });
        }

        /// <summary>The summary shown under the grid for a column, such as "InQty: 10".</summary>
        public static string Total(Form F, string Column)
        {
            return Grid(F).Controls.Find("Total" + Column, true)[0].Text;
        }

        public static void Click(Form F, string Name)
        {
            ((Button)F.Controls.Find(Name, true)[0]).PerformClick();
        }

        public static void Apply(Form F) { Click(F, "buttonAdv_Apply"); }

        public static string Message(Form F)
        {
            return F.Controls.Find("autoLabel_Message", true)[0].Text;
        }

        public static void Check(Form F, string Name, bool Value)
        {
            ((CheckBox)F.Controls.Find(Name, true)[0]).Checked = Value;
        }
    }

    /// <summary>The test database: masters of each test are made fresh, so tests stay apart.</summary>
    static class Db
    {
        public static readonly string ConStr = Environment.GetEnvironmentVariable("RACKSTOCK_PG");
        public const int Branch = 1;
        static int LastDoc = 1000;

        public static DataTable Query(string Sql)
        {
            using (var Con = new PgSqlConnection(ConStr))
            {
                Con.Open();
                var DT = new DataTable();
                new PgSqlDataAdapter(Sql, Con).Fill(DT);
                return DT;
            }
        }

        public static object Scalar(string Sql)
        {
            using (var Con = new PgSqlConnection(ConStr))
            {
                Con.Open();
                return new PgSqlCommand(Sql, Con).ExecuteScalar();
            }
        }

        public static int Id(string Sql) { return Convert.ToInt32(Scalar(Sql)); }

        public static int NewDocId() { return Interlocked.Increment(ref LastDoc); }

        public static int Item(string Name = "Item")
        {
            return Id("INSERT INTO stor_itemmaster (itemname) VALUES ('" + Name + "') RETURNING itemid");
        }

        /// <summary>A store with racks R1..Rn, R1 the default one. Returns store id and rack ids.</summary>
        public static int Store(out int[] Racks, int Count = 2)
        {
            int StoreId = Id("INSERT INTO stor_storemaster (storename) VALUES ('Store') RETURNING storeid");
            Racks = Enumerable.Range(1, Count).Select(i => Id(
                "INSERT INTO stor_rackmaster (rackcode, storeid, isstore, isdefaultrack, isactive, haschild) VALUES ('S" + StoreId + "R" + i + "'," + StoreId + ",true," + (i == 1) + ",true,false) RETURNING rackid")).ToArray();
            return StoreId;
        }

        public static decimal Stock(int ItemId, int RackId, int BatchId = 0)
        {
            return Convert.ToDecimal(Scalar("SELECT COALESCE(SUM(stock),0) FROM comn_stocksummary WHERE itemid=" + ItemId + " AND rackid=" + RackId + " AND batchid=" + BatchId));
        }

        /// <summary>The host's part of a save: its own connection and transaction, then commit.</summary>
        public static bool Save(Func<PgSqlConnection, PgSqlTransaction, bool> Call)
        {
            using (var Con = new PgSqlConnection(ConStr))
            {
                Con.Open();
                PgSqlTransaction Tran = Con.BeginTransaction();
                bool Result = Call(Con, Tran);
                Tran.Commit();
                return Result;
            }
        }

        /// <summary>The user's rows in the rack or serial dialog: Qty[i] into Racks[i], then Apply.</summary>
        static Action<Form> IntoRacks(int[] Racks, decimal[] Qty)
        {
            return f =>
            {
                for (int i = 0; i < Qty.Length; i++)
                {
                    int Row = i == 0 ? 0 : Screen.AddRow(f);
                    Screen.Set(f, Row, "InQty", Qty[i]);
                    Screen.Set(f, Row, "FromRack", Racks[i]);
                }
                Screen.Apply(f);
            };
        }

        /// <summary>Receives a plain item through the rack dialog, Qty[i] into Racks[i].</summary>
        public static C_Main Receive(int Item, int Store, int[] Racks, params decimal[] Qty)
        {
            C_Main M = Document();
            using (new User(IntoRacks(Racks, Qty)))
                Assert.True(M.ShowPopupIn(Item, Qty.Sum(), false, false, true, Store, false));
            Assert.True(Save((c, t) => M.SaveStockIn(1, Item, ref c, ref t)));
            return M;
        }

        /// <summary>Receives a batch item into one rack, one new batch per quantity.</summary>
        public static C_Main ReceiveBatches(int Item, int Store, int Rack, params decimal[] Qty)
        {
            C_Main M = Document();
            M.BatchCount = Qty.Length;
            using (new User(Screen.Apply, f =>
            {
                for (int i = 0; i < Qty.Length; i++)
                {
                    int Row = i == 0 ? 0 : Screen.AddRow(f);
                    Screen.Set(f, Row, "InQty", Qty[i]);
                    Screen.Set(f, Row, "batchid", M.DVBatch[i]["BatchId"]);
                    Screen.Set(f, Row, "FromRack", Rack);
                }
                Screen.Apply(f);
            }))
                Assert.True(M.ShowPopupIn(Item, Qty.Sum(), true, false, true, Store, false));
            Assert.True(Save((c, t) => M.SaveStockIn(1, Item, ref c, ref t)));
            return M;
        }

        /// <summary>Receives serial items (one new batch first when Batch), Qty[i] generated
        /// serials into Racks[i].</summary>
        public static C_Main ReceiveSerials(int Item, int Store, int[] Racks, bool Batch, params decimal[] Qty)
        {
            C_Main M = Document();
            Action<Form> Serials = IntoRacks(Racks, Qty);
            using (Batch ? new User(Screen.Apply, Serials) : new User(Serials))
                Assert.True(M.ShowPopupIn(Item, Qty.Sum(), Batch, true, true, Store, false));
            Assert.True(Save((c, t) => M.SaveStockIn(1, Item, ref c, ref t)));
            return M;
        }

        /// <summary>A C_Main for one document, as a host makes it.</summary>
        public static C_Main Document(int FormId = 10)
        {
            C_Main.PGConStr = ConStr;
            C_Main.CurrUser = 1;
            return new C_Main { BranchId = Branch, FormId = FormId, DocId = NewDocId(), DocDate = DateTime.Today.ToString("yyyy-MM-dd") };
        }
    }
}
