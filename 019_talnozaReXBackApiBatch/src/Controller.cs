/*
 * Manages batch definitions, their ordered tasks and their run logs through one injected
 * IDataAccessDriver. Saves and deletes go through Driver.Manipulation. Reads and updates first
 * register an engine-specific SQL sentence in the engine's SQLdictionary under a key, then run
 * that key through Driver.Query with named parameters. CreateBatchTaskInstance builds a new run:
 * it loads the batch, shares out the task percentage not yet assigned, and writes one batch log
 * plus one task log per task inside a single transaction. PlayBatch, PauseBatch and CancelBatch
 * only rewrite the state column of a batch log row.
 */
using System;
using talnoza.Data.DataModel;
using talnoza.Login.Model;
using System.Data;
using System.Collections.Generic;
using talnoza.Data;
using talnoza.Data.DataAccess;

namespace talnoza.ReXBack.ApiBatch
{
    /// <summary>
    /// Holds no state besides the driver, so every call goes straight to the database through it.
    /// </summary>
    public class Controller
    {
        /// <summary>
        /// Set only by the constructor. Every public method except CreateBatchTaskInstance checks
        /// it for null before using it.
        /// </summary>
        IDataAccessDriver Driver;
        /// <summary>
        /// Returns the message of the exception the driver recorded last, or a fixed fallback text
        /// when none is recorded. The save and remove methods throw it after a Manipulation call
        /// returns false.
        /// </summary>
        string LastErrorDriver { get { return Driver.Access.LastException == null ? "Error Desconocido" : ((Exception)Driver.Access.LastException.Exception).Message; } }
        public Controller(IDataAccessDriver dvr)
        {
            Driver = dvr;
        }
        /// <summary>
        /// Persists the entity with a single save call and no transaction. A false result becomes
        /// an exception carrying the driver's last error.
        /// </summary>
        public void UpdateBatch(Entity sys_batch)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            if (!Driver.Manipulation.save(sys_batch)) throw new Exception(LastErrorDriver);
        }
        /// <summary>
        /// Runs delete and then remove on the same key inside one transaction. If either call
        /// returns false, the transaction is rolled back before throwing, so neither step is
        /// committed on its own.
        /// </summary>
        public void RemoveBatch(int PkBatch)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            Driver.Manipulation.begin();
            if (!Driver.Manipulation.delete("sys_batch", PkBatch))
            {
                Driver.Manipulation.rollback();
                throw new Exception(LastErrorDriver);
            }
            if (!Driver.Manipulation.remove("sys_batch", PkBatch))
            {
                Driver.Manipulation.rollback();
                throw new Exception(LastErrorDriver);
            }
            Driver.Manipulation.commit();
        }
        /// <summary>
        /// Same single-save pattern as UpdateBatch, applied to a task entity.
        /// </summary>
        public void UpdateTask(Entity sys_batch_task)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            if (!Driver.Manipulation.save(sys_batch_task)) throw new Exception(LastErrorDriver);
        }
        /// <summary>
        /// Same transactional delete-then-remove sequence as RemoveBatch, on the sys_batch_task
        /// table.
        /// </summary>
        public void RemoveTask(int pkBatchTask)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            Driver.Manipulation.begin();
            if (!Driver.Manipulation.delete("sys_batch_task", pkBatchTask))
            {
                Driver.Manipulation.rollback();
                throw new Exception(LastErrorDriver);
            }
            if (!Driver.Manipulation.remove("sys_batch_task", pkBatchTask))
            {
                Driver.Manipulation.rollback();
                throw new Exception(LastErrorDriver);
            }
            Driver.Manipulation.commit();
        }
        /// <summary>
        /// Single save of a batch log entity, and a false result throws.
        /// </summary>
        public void UpdateBatchLog(Entity sys_batch_log)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            if (!Driver.Manipulation.save(sys_batch_log)) throw new Exception(LastErrorDriver);
        }
        /// <summary>
        /// Single save of a task log entity, and a false result throws.
        /// </summary>
        public void UpdateTaskLog(Entity sys_batch_task_log)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            if (!Driver.Manipulation.save(sys_batch_task_log)) throw new Exception(LastErrorDriver);
        }
        /// <summary>
        /// Returns every batch's key, guid and name as column "batch", sorted by name.
        /// </summary>
        public DataTable GetListBatch()
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            string hash = "7777219F1E3F4433A6C4569F378EF0C2";
            string sentence = "";
            // An engine name other than the three listed leaves the sentence empty, and the
            // sentence is still registered and run.
            switch (Driver.Access.Engine.Name)
            {
                case "MY_SQL": sentence = "SELECT sys_pk,sys_guid, batch_name as batch FROM sys_batch order by batch_name"; break;
                // On PostgreSQL the name is trimmed and the table is qualified with the public
                // schema. The sort uses the trimmed name too, so padding does not affect the
                // order.
                case "POSTGRE_SQL": sentence = "SELECT sys_pk,sys_guid, trim(batch_name) as batch FROM public.sys_batch order by trim(batch_name)"; break;
                case "SQL_SERVER": sentence = "SELECT sys_pk,sys_guid, batch_name as batch FROM sys_batch order by batch_name"; break;
            }
            // The sentence has no placeholders, so the query runs with null parameters.
            Driver.Access.Engine.SQLdictionary.add(hash, sentence);
            return (DataTable)Driver.Query.datatable(hash, null);
        }
        /// <summary>
        /// Returns the tasks of one batch, sorted by batch_task_order and aliased as "orden" and
        /// "task".
        /// </summary>
        public DataTable GetListTask(int Batch)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            string hash = "905785993C574D33BA4A279723DAA486";
            string sentence = "";
            switch (Driver.Access.Engine.Name)
            {
                case "MY_SQL": sentence = "select sys_pk, sys_guid,batch_task_order as orden, batch_task_description as task from sys_batch_task where sys_batch=@batch order by batch_task_order asc"; break;
                case "POSTGRE_SQL": sentence = "select sys_pk, sys_guid,batch_task_order as orden, trim(batch_task_description) as task from public.sys_batch_task where sys_batch=@batch order by batch_task_order asc"; break;
                case "SQL_SERVER": sentence = "select sys_pk, sys_guid,batch_task_order as orden, batch_task_description as task from sys_batch_task where sys_batch=@batch order by batch_task_order asc"; break;
            }
            Driver.Access.Engine.SQLdictionary.add(hash, sentence);
            Parameters pars = new Parameters();
            // The parameter name "batch" must match the @batch placeholder used in every engine's
            // sentence.
            pars.add("batch", Batch);
            DataTable dt= (DataTable)Driver.Query.datatable(hash, pars);
            return dt;
        }
        /// <summary>
        /// Lists the run logs of one batch whose batch_state id is below 3. Each row carries its
        /// state constant and a progress value read from GetTaskPercentProgressState for that log's
        /// key.
        /// </summary>
        public DataTable GetInstances(int Batch)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            string hash = "FEB435CC2777418B9A7756166C3F6F32";
            string sentence = "";
            switch (Driver.Access.Engine.Name)
            {
                case "MY_SQL": sentence = @"
                            select sbl.sys_pk, sbl.sys_guid, sbl.batch_start_at as Inicio, sbl.batch_finish_at as Terminacion, sbs.const as Estado
                            ,(select pp from GetTaskPercentProgressState where batch_log=sbl.sys_pk) as Progreso
                            from sys_batch_log as sbl
                            inner join sys_batch_state as sbs on sbl.batch_state=sbs.id
                            where sbl.sys_batch=@batch and sbl.batch_state<3;";break;
                case "POSTGRE_SQL": sentence = @"
                            select sbl.sys_pk, sbl.sys_guid, sbl.batch_start_at as Inicio, sbl.batch_finish_at as Terminacion, sbs.const as Estado
                            ,(select pp from GetTaskPercentProgressState where batch_log=sbl.sys_pk) as Progreso
                            from public.sys_batch_log as sbl
                            inner join public.sys_batch_state as sbs on sbl.batch_state=sbs.id
                            where sbl.sys_batch=@batch and sbl.batch_state<3;"; break;
                case "SQL_SERVER": sentence = @"
                            select sbl.sys_pk, sbl.sys_guid, sbl.batch_start_at as Inicio, sbl.batch_finish_at as Terminacion, sbs.const as Estado
                            ,(select pp from GetTaskPercentProgressState where batch_log=sbl.sys_pk) as Progreso
                            from sys_batch_log as sbl
                            inner join sys_batch_state as sbs on sbl.batch_state=sbs.id
                            where sbl.sys_batch=@batch and sbl.batch_state<3;";break;
            }
            Driver.Access.Engine.SQLdictionary.add(hash, sentence);
            Parameters pars = new Parameters();
            pars.add("batch", Batch);
            DataTable dt = (DataTable)Driver.Query.datatable(hash, pars);
            return dt;
        }
        /// <summary>
        /// The sentence filters on btl.batch_log, so the caller passes a batch log key (such as a
        /// sys_pk row from GetInstances), not a batch key. Rows come back in the order of the
        /// tasks' batch_task_order.
        /// </summary>
        public DataTable GetLog(int Batch)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            string hash = "";
            string sentence = "";
            switch (Driver.Access.Engine.Name)
            {
                case "MY_SQL": sentence = @"
                            select bt.batch_task_description as Tarea,btl.task_start_at as Iniciada,btl.task_finish_at as Terminada,ts.const as Estado,btl.task_progress as Progreso,btl.task_message as Resultado
                            from sys_batch_task_log as btl
                            inner join sys_batch_task as bt on btl.task_sys_batch_task=bt.sys_pk
                            inner join sys_task_state as ts on btl.task_state=ts.id
                            where btl.batch_log=@batch
                            order by bt.batch_task_order asc";break;
                case "POSTGRE_SQL": sentence = @"
                            select bt.batch_task_description as Tarea,btl.task_start_at as Iniciada,btl.task_finish_at as Terminada,ts.const as Estado,btl.task_progress as Progreso,btl.task_message as Resultado
                            from public.sys_batch_task_log as btl
                            inner join public.sys_batch_task as bt on btl.task_sys_batch_task=bt.sys_pk
                            inner join public.sys_task_state as ts on btl.task_state=ts.id
                            where btl.batch_log=@batch
                            order by bt.batch_task_order asc"; break;
                case "SQL_SERVER": sentence = @"
                            select bt.batch_task_description as Tarea,btl.task_start_at as Iniciada,btl.task_finish_at as Terminada,ts.const as Estado,btl.task_progress as Progreso,btl.task_message as Resultado
                            from sys_batch_task_log as btl
                            inner join sys_batch_task as bt on btl.task_sys_batch_task=bt.sys_pk
                            inner join sys_task_state as ts on btl.task_state=ts.id
                            where btl.batch_log=@batch
                            order by bt.batch_task_order asc";break;
            }
            Driver.Access.Engine.SQLdictionary.add(hash, sentence);
            Parameters pars = new Parameters();
            pars.add("batch", Batch);
            DataTable dt= (DataTable)Driver.Query.datatable(hash, pars);
            return dt;
        }
        /// <summary>
        /// Passes the same driver as both Initialize arguments, then hands the batch key to
        /// DoBatch.
        /// </summary>
        public void Run(int Batch)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            Instance bat = new Instance();
            bat.Initialize(Driver, Driver);
            bat.DoBatch(Batch);
        }
        /// <summary>
        /// ChangeEdoBatch matches the given number against sys_batch_log.sys_pk, so this takes a
        /// batch log key. PorIniciar is also the state CreateBatchTaskInstance gives a new log.
        /// </summary>
        public void PlayBatch(int Batch)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            ChangeEdoBatch(Batch, sys_batch_state.PorIniciar);
        }        
        /// <summary>
        /// Same path as PlayBatch, setting the log's state to Pausado.
        /// </summary>
        public void PauseBatch(int Batch)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            ChangeEdoBatch(Batch, sys_batch_state.Pausado);
        }        
        /// <summary>
        /// Same path as PlayBatch, setting the log's state to Cancelado.
        /// </summary>
        public void CancelBatch(int Batch)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            ChangeEdoBatch(Batch, sys_batch_state.Cancelado);
        }        
        /// <summary>
        /// Expects pairs "pk,order" separated by semicolons. For example, "12,1;15,2" runs two
        /// updates, setting task 12 to order 1 and task 15 to order 2.
        /// </summary>
        public void SetOrderBatchTask(string PkTasks)
        {
            if (Driver == null) throw new Exception("El Driver que intenta usar es nulo");
            string hash = "9C2715D16DFE4FF58952CDE70FB4F41A";
            string sentence = "";
            switch (Driver.Access.Engine.Name)
            {
                case "MY_SQL": sentence = "update sys_batch_task set batch_task_order=@orden where sys_pk=@pk"; break;
                case "POSTGRE_SQL": sentence = "update public.sys_batch_task set batch_task_order=@orden where sys_pk=@pk"; break;
                case "SQL_SERVER": sentence = "update sys_batch_task set batch_task_order=@orden where sys_pk=@pk"; break;
            }
            Driver.Access.Engine.SQLdictionary.add(hash, sentence);
            Parameters pars = new Parameters();
            // An empty string splits into one empty element, so int.Parse throws a
            // FormatException. A pair without a comma throws on mops[1].
            string[] sops = PkTasks.Split(';');
            // Each update runs on its own outside any transaction, so pairs before a failing one
            // stay applied.
            foreach (string evalop in sops)
            {
                // One Parameters object is reused across pairs and cleared each time, so the
                // previous pk and orden are not sent again.
                pars.clear();
                string[] mops = evalop.Split(',');
                pars.add("pk", int.Parse(mops[0]));
                pars.add("orden", int.Parse(mops[1]));
                Driver.Query.execute(hash, pars);
            }
        }
        internal void ChangeEdoBatch(int Batch,sys_batch_state BatchState)
        {
            int EdoBat = (int)BatchState;
            try
            {
                string hash = "";
                string sentence = "";
                switch (Driver.Access.Engine.Name)
                {
                    case "MY_SQL": sentence = "update sys_batch_log set batch_state=@edo where sys_pk=@batch"; break;
                    case "POSTGRE_SQL": sentence = "update public.sys_batch_log set batch_state=@edo where sys_pk=@batch"; break;
                    case "SQL_SERVER": sentence = "update sys_batch_log set batch_state=@edo where sys_pk=@batch"; break;
                }
                Parameters pars = new Parameters();
                Driver.Access.Engine.SQLdictionary.add(hash, sentence);
                pars.add("edo",  EdoBat);
                pars.add("batch",Batch);
                // A negative execute result is treated as failure, and the driver's recorded
                // exception is thrown.
                if (Driver.Query.execute(hash, pars) < 0) throw (Exception)Driver.Access.LastException.Exception;
            }
            catch (Exception X)
            {
                throw X;
            }
        }
        /// <summary>
        /// Returns each task's key and assigned percentage in batch_task_order. Any exception is
        /// swallowed and yields null, which CreateBatchTaskInstance treats as nothing to create.
        /// </summary>
        internal DataTable GetTaskBatch(int Batch)
        {
            try
            {
                string hash = "EBC3E4BC6B754313942E1916FA139E3F";
                string sentence = "";
                switch (Driver.Access.Engine.Name)
                {
                    case "MY_SQL": sentence = "select sys_pk,batch_task_percent from sys_batch_task where sys_batch=@Batch order by batch_task_order"; break;
                    case "POSTGRE_SQL": sentence = "select sys_pk,batch_task_percent from public.sys_batch_task where sys_batch=@Batch order by batch_task_order"; break;
                    case "SQL_SERVER": sentence = "select sys_pk,batch_task_percent from sys_batch_task where sys_batch=@Batch order by batch_task_order"; break;
                }
                Parameters pars = new Parameters();
                Driver.Access.Engine.SQLdictionary.add(hash, sentence);
                pars.add("Batch", Batch);
                return (DataTable)Driver.Query.datatable(hash, pars);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Produces 32 uppercase hexadecimal characters with the hyphens removed. It is used as the
        /// new log's batch_os_id.
        /// </summary>
        internal string GetGUID()
        {
            return Guid.NewGuid().ToString().Replace("-", "").ToUpper();
        }
        /// <summary>
        /// Exceptions from the load or from the saves roll the transaction back and are rethrown. A
        /// failed load, a missing or empty task list, or a save that returns false ends quietly
        /// with no exception.
        /// </summary>
        public void CreateBatchTaskInstance(int Batch)
        {
            try
            {
                sys_batch bat = new sys_batch();
                // Loads the batch at loadLevel.Level3. A false result means there is no batch to
                // instantiate, so nothing is written.
                if (!Driver.Manipulation.load(bat, Batch, loadLevel.Level3))
                    return;
                DataTable dTasks = GetTaskBatch(bat.sys_pk);
                Dictionary<int, decimal> TaskDelta = new Dictionary<int, decimal>();
                if (dTasks == null) return;
                if (dTasks.Rows.Count <= 0) return;
                // suma adds every task's percentage, and contar counts the tasks set to 0. For
                // example, tasks of 50, 0 and 0 give suma 50, contar 2 and delta 25, with rem 0.
                // If the set percentages already exceed 100, delta comes out negative.
                decimal suma = (decimal)dTasks.Compute("SUM(batch_task_percent)", "");
                decimal contar = (decimal)((int)dTasks.Compute("COUNT(batch_task_percent)", "[batch_task_percent]=0"));
                // If no task has 0, there is nothing to share and delta is not used.
                decimal delta = contar == 0 ? 0 : Math.Round((100 - suma) / contar, 2);
                // rem is the rounding leftover. With three tasks at 0: delta = round(100/3, 2) =
                // 33.33 and rem = 100 - 0 - 99.99 = 0.01.
                decimal rem = 100 - suma - delta * contar;
                foreach (DataRow r in dTasks.Rows)
                {
                    // Column 0 is the task sys_pk and column 1 its batch_task_percent. Both are
                    // read through their string form.
                    int pk = int.Parse(r[0].ToString());
                    decimal por = decimal.Parse(r[1].ToString());
                    // The last task at 0 in batch_task_order gets delta + rem, so the rounding
                    // leftover lands there. In the example it gets 33.34, for a total of 100.00.
                    if (por == 0) por = --contar == 0 ? delta + rem : delta;
                    // Stores each task's final share so the task log loop below can look it up by
                    // task key.
                    TaskDelta.Add(pk, por);
                }
                /*Crear Instancia batch_log */
                sys_batch_log slog = new sys_batch_log();
                // Links the new log to the loaded batch's key.
                slog.sys_batch = bat.sys_pk;
                slog.batch_start_at = null;
                slog.batch_finish_at = null;
                // A new run starts as PorIniciar with no start or finish time and no previous log.
                slog.batch_state = sys_batch_state.PorIniciar;
                slog.batch_log_previous = 0;
                slog.batch_os_id = GetGUID();
                // The transaction opens only after the shares are computed, so a failure above
                // leaves nothing open.
                Driver.Manipulation.begin();
                // A failed save of the batch log rolls back and returns without creating any task
                // log.
                if (!Driver.Manipulation.save(slog))
                {
                    Driver.Manipulation.rollback();
                    return;
                }
                // Walks the same rows, in the same order, as the share loop above.
                foreach (DataRow r in dTasks.Rows)
                {
                    sys_batch_task_log tlog = new sys_batch_task_log();
                    // Each task log points at slog.sys_pk, which is read after slog has been
                    // saved.
                    tlog.batch_log = slog.sys_pk;
                    tlog.task_sys_batch_task = int.Parse(r[0].ToString());
                    tlog.task_sentence = "";
                    tlog.task_start_at = null;
                    tlog.task_finish_at = null;
                    tlog.task_state = sys_task_state.EnEspera;
                    tlog.task_message = "";
                    // task_sys_batch_task is nullable, so .Value is used to look up the task's
                    // share computed earlier.
                    tlog.task_percent_progress = TaskDelta[tlog.task_sys_batch_task.Value];
                    // task_progress starts at 0, while task_percent_progress holds the share of
                    // the whole run this task stands for.
                    tlog.task_progress = 0;
                    // One failed task log save rolls back the batch log and every task log saved
                    // before it.
                    if (!Driver.Manipulation.save(tlog))
                    {
                        Driver.Manipulation.rollback();
                        return;
                    }
                }
                // The commit happens only after the batch log and every task log have been saved.
                Driver.Manipulation.commit();
            }
            catch (Exception X)
            {
                // Undoes any saves in the open transaction, then rethrows the same exception
                // object.
                Driver.Manipulation.rollback();
                throw X;
            }

        }
    }
}
