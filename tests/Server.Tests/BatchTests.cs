/*
 * Builds batches of SQL tasks through DBAmin, creates a pending instance of each, runs it, and
 * then checks what the run left in the database. The checks cover the rows the tasks wrote, the
 * instance state read from sys_batch_log joined to sys_batch_state, and the per-task log. The
 * helpers must be called in order: NewBatch saves the batch, NewTask needs its key, and
 * NewInstance needs the tasks in place. Run then needs the instance key that NewInstance returns.
 */
using System;
using System.Data;
using talnoza.Login.Model;
using talnoza.ReXBack.Interfaces;
using talnoza.ReXBack.Local;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// Batches through DBAmin's pass-throughs to 019 ApiBatch, as the administration callers use
    /// them: a batch with its tasks, an instance (run) of it, and Run of that instance.
    /// </summary>
    [Collection("server")]
    public class BatchTests
    {
        /// <summary>
        /// Shared with every class in the "server" collection, so all these tests work against the
        /// same test database.
        /// </summary>
        private readonly ServerFixture fx;
        public BatchTests(ServerFixture fx) { this.fx = fx; }

        /// <summary>
        /// Saves an enabled one-time batch with no timeout. Begin and end default to 0, the window
        /// every batch expected to run uses here; only the pause test passes another hour, to keep
        /// a batch from running. Later helpers read b.sys_pk, so they rely on UpdateBatch having
        /// filled it in.
        /// </summary>
        private static sys_batch NewBatch(DBAmin dba, string name, int begin = 0, int end = 0)
        {
            sys_batch b = new sys_batch { batch_name = name, batch_enabled = true, batch_worktimebegin = begin, batch_worktimeend = end,
                batch_timeout = 0, batch_scheduled = sys_batch_schedule.PorUnicaOcasión };
            dba.UpdateBatch(b);
            return b;
        }

        private static sys_batch_task NewTask(DBAmin dba, sys_batch b, int order, string sql, string cursor = null, decimal percent = 0,
            bool result = false, bool fatal = false)
        {
            // The description "tarea N" is what GetListTask shows, which lets the ordering test
            // read the order back. A percent of 0 leaves the task's share to be worked out when
            // the instance is created, as the weights test shows.
            sys_batch_task t = new sys_batch_task { sys_batch = b.sys_pk, batch_task_description = "tarea " + order, batch_task_syntax = sql,
                batch_task_cursor_source = cursor, batch_task_order = order, batch_task_percent = percent, batch_task_result = result, batch_task_fatal = fatal };
            dba.UpdateTask(t);
            return t;
        }

        /// <summary>
        /// The instance just created for the batch (its sys_batch_log pk).
        /// </summary>
        private static int NewInstance(DBAmin dba, sys_batch b)
        {
            // GetInstances also lists earlier unfinished instances of the batch, as the pause test
            // shows. The new instance is therefore taken as the last row, and it must still be
            // PorIniciar before any Run.
            dba.CreateBatchTaskInstance(b.sys_pk);
            DataTable inst = dba.GetInstances(b.sys_pk);
            Assert.Equal("PorIniciar", inst.Rows[inst.Rows.Count - 1]["Estado"]);
            return Convert.ToInt32(inst.Rows[inst.Rows.Count - 1]["sys_pk"]);
        }

        private static string State(DBAmin dba, int log)
        {
            talnoza.Data.DataAccess.Parameters p = new talnoza.Data.DataAccess.Parameters();
            p.add("log", log);
            // Returns the state's const name, such as PorIniciar, Pausado or TerminadoConExito, so
            // tests compare readable names rather than state ids.
            return dba.doCommand("SELECT s.const FROM sys_batch_log l INNER JOIN sys_batch_state s ON s.id=l.batch_state WHERE l.sys_pk=@log", p, CommandTypes.Scalar).ToString();
        }

        private static string Values(DBAmin dba, string table)
        {
            // Values come back sorted, e.g. "2,3". An empty table gives an empty string, which the
            // tests use to assert that a task wrote nothing.
            return (dba.doCommand("SELECT GROUP_CONCAT(v ORDER BY v) FROM " + table, null, CommandTypes.Scalar) ?? "").ToString();
        }

        [Fact]
        public void Batch_WithTwoTasks_RunsThemInOrder_AndLogsDone()
        {
            DBAmin dba = fx.Admin();
            // n records insertion order, so the final check can tell the order in which the tasks
            // actually ran.
            dba.doCommand("CREATE TABLE bt_salida (n INT AUTO_INCREMENT PRIMARY KEY, v INT)", null, CommandTypes.Void);
            sys_batch b = NewBatch(dba, "cierre");
            sys_batch_task uno = NewTask(dba, b, 1, "INSERT INTO bt_salida (v) VALUES (1)");
            // one run of the statement per row of the cursor, its columns as parameters
            sys_batch_task dos = NewTask(dba, b, 2, "INSERT INTO bt_salida (v) VALUES (@v)",
                "SELECT 2 AS V UNION SELECT 3");
            // The argument is a list of pk,order pairs separated by semicolons. This swaps the two
            // tasks so the cursor task runs first, which the next assertion reads back.
            dba.SetOrderBatchTask(dos.sys_pk + ",1;" + uno.sys_pk + ",2");
            DataTable tasks = dba.GetListTask(b.sys_pk);
            Assert.Equal("tarea 2,tarea 1", tasks.Rows[0]["task"] + "," + tasks.Rows[1]["task"]);
            Assert.Equal("cierre", dba.GetListBatch().Rows[0]["batch"]);

            int log = NewInstance(dba, b);
            dba.Run(log);

            Assert.Equal("TerminadoConExito", State(dba, log));
            // The cursor task inserts 2 and 3 first, then the plain task inserts 1, so ordering by
            // n gives "2,3,1".
            Assert.Equal("2,3,1", (dba.doCommand("SELECT GROUP_CONCAT(v ORDER BY n) FROM bt_salida", null, CommandTypes.Scalar)).ToString());
            DataTable tlog = dba.GetLog(log);
            Assert.Equal(2, tlog.Rows.Count);
            foreach (DataRow r in tlog.Rows)
            {
                Assert.Equal("TerminadoConExito", r["Estado"]);
                // Two tasks with no preset percent split 100 evenly, 50 each.
                Assert.Equal(50m, Convert.ToDecimal(r["Progreso"]));
            }
            Assert.Equal("1", tlog.Rows[0]["Resultado"]);   // rows of the last cursor row
            Assert.Empty(dba.GetInstances(b.sys_pk).Rows);     // finished runs are not listed
            sys_batch done = dba.getBatch(b.sys_pk);
            Assert.False(done.batch_enabled);                  // a one-time batch is disabled once run
            Assert.Equal(log, done.batch_last_execution);
        }

        [Fact]
        public void Batch_Paused_DoesNotRunItsRest_UntilPlayed_AndNothingRunsOutsideTheWorkHours()
        {
            DBAmin dba = fx.Admin();
            dba.doCommand("CREATE TABLE bt_pausa (v INT)", null, CommandTypes.Void);
            sys_batch b = NewBatch(dba, "pausa");
            // the first task pauses its own run, as PauseBatch from another session does
            NewTask(dba, b, 1, "UPDATE sys_batch_log SET batch_state=2 WHERE sys_batch=" + b.sys_pk);
            NewTask(dba, b, 2, "INSERT INTO bt_pausa (v) VALUES (9)");
            int log = NewInstance(dba, b);
            dba.Run(log);
            Assert.Equal("Pausado", State(dba, log));
            // Task 2 has not run, so bt_pausa is still empty.
            Assert.Equal("", Values(dba, "bt_pausa"));
            DataTable inst = dba.GetInstances(b.sys_pk);
            Assert.Equal("Pausado", inst.Rows[0]["Estado"]);
            // Progress stops at task 1's share: 50 of 100.
            Assert.Equal(50m, Convert.ToDecimal(inst.Rows[0]["Progreso"]));

            dba.PlayBatch(log);
            // If the resumed run repeated task 1, it would pause again and never insert 9. The
            // checks below therefore also show that only the remaining task runs.
            dba.Run(log);
            Assert.Equal("TerminadoConExito", State(dba, log));
            Assert.Equal("9", Values(dba, "bt_pausa"));

            // Twelve hours from now falls outside a window set to that hour; at 15h, for example,
            // the window is 3. A result of 0 is moved to 1 because 0,0 is the window the other
            // batches run under. At 12h the hour becomes 1, which is still not the current hour.
            int hour = (DateTime.Now.Hour + 12) % 24;
            if (hour == 0) hour = 1;
            sys_batch night = NewBatch(dba, "nocturno", hour, hour);
            NewTask(dba, night, 1, "INSERT INTO bt_pausa (v) VALUES (7)");
            NewTask(dba, night, 2, "INSERT INTO bt_pausa (v) VALUES (8)");
            int nlog = NewInstance(dba, night);
            dba.Run(nlog);
            // The instance is left pending rather than failed, and neither 7 nor 8 is written.
            Assert.Equal("PorIniciar", State(dba, nlog));
            Assert.Equal("9", Values(dba, "bt_pausa"));
            // A cancelled instance is no longer listed.
            dba.CancelBatch(nlog);
            Assert.Empty(dba.GetInstances(night.sys_pk).Rows);
        }

        [Fact]
        public void Instance_Weights_AddUpTo100_WithPresetPercents()
        {
            DBAmin dba = fx.Admin();
            sys_batch b = NewBatch(dba, "pesos");
            // Task 1 presets 20, and the two tasks with 0 share the remaining 80, giving
            // 20.00,40.00,40.00. The second batch's presets already total 100 and are kept as
            // 50.00,50.00.
            NewTask(dba, b, 1, "SELECT 1", null, 20);
            NewTask(dba, b, 2, "SELECT 2");
            NewTask(dba, b, 3, "SELECT 3");
            sys_batch full = NewBatch(dba, "pesos fijos");
            NewTask(dba, full, 1, "SELECT 1", null, 50);
            NewTask(dba, full, 2, "SELECT 2", null, 50);
            string sql = "SELECT GROUP_CONCAT(task_percent_progress ORDER BY sys_pk) FROM sys_batch_task_log WHERE batch_log=";
            // The task log rows exist as soon as the instance is created, so the weights are read
            // without any Run.
            Assert.Equal("20.00,40.00,40.00", dba.doCommand(sql + NewInstance(dba, b), null, CommandTypes.Scalar));
            Assert.Equal("50.00,50.00", dba.doCommand(sql + NewInstance(dba, full), null, CommandTypes.Scalar));
        }

        [Fact]
        public void CursorTask_RunsItsStatement_AsWritten()
        {
            DBAmin dba = fx.Admin();
            dba.doCommand("CREATE TABLE Resumen_Mensual (v VARCHAR(20))", null, CommandTypes.Void);
            sys_batch b = NewBatch(dba, "resumen");
            // The cursor's column is N while the statement uses @n, and the target table name is
            // mixed case. The expected text shows the parameter was matched and the statement ran
            // as written.
            NewTask(dba, b, 1, "INSERT INTO Resumen_Mensual (v) VALUES (CONCAT('Cierre OK ', @n))", "SELECT 7 AS N");
            dba.Run(NewInstance(dba, b));
            Assert.Equal("Cierre OK 7", Values(dba, "Resumen_Mensual"));
        }

        [Fact]
        public void FatalTask_SqlError_StopsTheBatch_AsError()
        {
            DBAmin dba = fx.Admin();
            dba.doCommand("CREATE TABLE bt_fatal (v INT)", null, CommandTypes.Void);
            sys_batch b = NewBatch(dba, "fatal");
            // The fatal flag is set and the target table does not exist, so task 1 fails and the
            // batch must stop before task 2.
            NewTask(dba, b, 1, "INSERT INTO bt_no_existe (v) VALUES (1)", null, 0, false, true);
            NewTask(dba, b, 2, "INSERT INTO bt_fatal (v) VALUES (2)");
            int log = NewInstance(dba, b);
            dba.Run(log);
            Assert.Equal("TerminadoPorError", State(dba, log));
            // Task 2 never ran.
            Assert.Equal("", Values(dba, "bt_fatal"));
        }

        [Fact]
        public void ResultTask_StoresItsRows()
        {
            DBAmin dba = fx.Admin();
            sys_batch b = NewBatch(dba, "resultado");
            // With result set to true, the SELECT's rows are kept in the task log's Resultado
            // column as serialized text.
            NewTask(dba, b, 1, "SELECT 'Cierre' AS nota, 3 AS n", null, 0, true);
            int log = NewInstance(dba, b);
            dba.Run(log);
            DataRow r = dba.GetLog(log).Rows[0];
            Assert.Equal("TerminadoConExito", r["Estado"]);
            // Resultado is turned back into a DataTable with the ApiBatch utility, so the first
            // row's nota column should hold the selected text.
            DataTable back = (DataTable)talnoza.ReXBack.ApiBatch.Utils.DeserializeObject(typeof(DataTable), r["Resultado"].ToString());
            Assert.Equal("Cierre", back.Rows[0]["nota"]);
        }

        [Fact]
        public void RemoveTask_Unknown_ThrowsTheDriversError()
        {
            DBAmin dba = fx.Admin();
            // Assert.Throws accepts exactly Exception, not a subclass. The expected message names
            // both the missing key and the table.
            Assert.Equal("No existe el registro 987654 en sys_batch_task", Assert.Throws<Exception>(() => dba.RemoveTask(987654)).Message);
        }
    }
}
