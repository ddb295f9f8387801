/*
 * Runs one logged batch run from stored control tables. After Initialize supplies a control driver
 * and a task driver, DoBatch loads the run log and its batch definition and checks the allowed
 * hour window and an optional earlier run it depends on. It then runs each of the log's task rows
 * in key order through DoTask. DoTask runs a task's SQL on the task driver inside a transaction,
 * either once or once per row of a cursor query read through the control driver, and writes state,
 * message and progress back through the control driver. A one-minute timer, a fatal task or an
 * outside state change can stop the loop between tasks. The loaded entities and run flags are
 * static fields shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Timers;

using talnoza.Data.DataModel;
using talnoza.Data.DataAccess;
using talnoza.Login.Model;

using System.Data;
using System.Diagnostics;

using Timer = System.Timers.Timer;

namespace talnoza.ReXBack.ApiBatch
{
    public class Instance
    {
        // 6/Octubre/18
        // Objetos necesarios.
        private IDataAccessDriver DriverControl;
        /// <summary>
        /// Entity loads, saves and the cursor query go through DriverControl, while begin, commit,
        /// rollback and the task statements go through DriverTask.
        /// </summary>
        private IDataAccessDriver DriverTask;
        private String sEngine;
        /// <summary>
        /// These fields are static, so every Instance in the process shares the same loaded
        /// entities, flags and times.
        /// </summary>
        private static sys_batch_log sbl;
        private static sys_batch sb;
        private static sys_batch_task_log sbtl;
        private static sys_batch_task sbt;
        /// <summary>
        /// Set by the timer and by a fatal task failure. DoBatch checks it only before starting the
        /// next task, so a task that is already running is not interrupted.
        /// </summary>
        private static bool IsExitProcess;
        /// <summary>
        /// Start of the run, used by the timer's timeout check and saved as batch_start_at.
        /// </summary>
        private static DateTime dtInitProcess;
        /// <summary>
        /// The state the run will end in. It starts as success and is changed by the timer, by a
        /// fatal task failure or by a state written from outside.
        /// </summary>
        private static sys_batch_state edoCurrent;
        /// <summary>
        /// Key of the earlier run found by CheckProcessPreviousValid. It is assigned only when a
        /// match is found and is 0 until then.
        /// </summary>
        private static Int32 lbp;

        // 14/Mayo/19
        public Instance()
        {
            // Each new Instance replaces the shared entities with fresh, empty objects.
            sbl = new sys_batch_log();
            sb = new sys_batch();
            sbtl = new sys_batch_task_log();
            sbt = new sys_batch_task();
        }

        //6/Octubre/18
        //Se asignan los drivers necesarios para hacer la operacion.
        public void Initialize(IDataAccessDriver dvrTask, IDataAccessDriver DvrControl)
        {
            // Must be called before DoBatch or DoTask, which throw when either driver is null.
            DriverControl = DvrControl;
            DriverTask = dvrTask;
            sEngine = DriverControl.Access.Engine.Name;
        }

        //  Ejecuta un batch con los identificadores dados 14/Mayo/19
        public void DoBatch(Int32 Batch = 0)
        {
            // Cleared at the start so that an exit flag left by a previous run does not end this
            // one at once.
            IsExitProcess = false;

            if (DriverControl == null)
                throw new Exception("El Driver que intenta usar es nulo");

            if (DriverTask == null)
                throw new Exception("El Driver que intenta usar es nulo");

            // A non-positive id returns without doing anything, as do the window, earlier-run and
            // empty-task checks below. None of these returns change the stored log.
            if (Batch <= 0)
                return;

            // Batch is the key of a sys_batch_log row. Its sys_batch field then gives the key of
            // the batch definition that is loaded into sb.
            if (!DriverControl.Manipulation.load((Entity)sbl, Batch))
                throw new Exception("No se logro cargar la entidad sys_batch_log con el identificador:" + Batch.ToString());

            if (!DriverControl.Manipulation.load((Entity)sb, (Int32)sbl.sys_batch))
                throw new Exception("No se logro cargar la entidad sys_batch con el identificador:" + ((Int32)sbl.sys_batch).ToString());

            if (!this.CheckWindowsProcessRange())
                return;

            // A matching earlier run must exist only when batch_previous is set. The check also
            // stores that run's key in lbp, which later becomes batch_log_previous.
            if (!string.IsNullOrEmpty(sb.batch_previous))
                if (!this.CheckProcessPreviousValid())
                    return;

            // Gets the keys of this run's task logs that are in state 0, ordered by key. A query
            // failure yields null, and then the run is skipped.
            DataTable dt = GetTaskBatchLog(((Entity)sbl).sys_pk);
            if (dt == null)
                return;

            if (dt.Rows.Count <= 0)
                return;

            // Every 60000 ms (one minute) this checks the hour window and the timeout. The timer
            // is stopped and disposed when the run finishes.
            Timer t = new Timer();
            t.Interval = 60000;
            t.Elapsed += new System.Timers.ElapsedEventHandler(OnTimerBatchLog);
            t.Start();

            // Set before the loop, so the timeout and batch_start_at both count from here.
            dtInitProcess = DateTime.Now;
            edoCurrent = sys_batch_state.TerminadoConExito;
            sbl.batch_state = sys_batch_state.EnProceso;
            // Saved before any task runs, so the stored log shows the run as in progress while it
            // works.
            DriverControl.Manipulation.save((Entity)sbl);

            foreach (DataRow dr in dt.Rows)
            {
                if (IsExitProcess)
                {
                    break;
                }

                // Hacer los task.
                DoTask(Int32.Parse(dr[0].ToString()));

                // Ejecuta algun evento para continuar..
                this.DoEvents();

                // Por las dudas vuelve a cargar el proceso.
                DriverControl.Manipulation.load((Entity)sbl, Batch);

                // The reload picks up a state written from outside. If it is now paused or
                // cancelled, that state becomes the outcome and the loop ends.
                if (sbl.batch_state == sys_batch_state.Pausado || sbl.batch_state == sys_batch_state.Cancelado)
                {
                    // Termino desde fuera
                    IsExitProcess = true;
                    edoCurrent = (sys_batch_state)sbl.batch_state;
                    break;
                }
                // Otherwise the reloaded state is replaced in memory by the run's current outcome.
                // It reaches the database only with the final save.
                sbl.batch_state = edoCurrent;
            }

            // 14/Mayo/19
            // Actualizar el estado a realizado o error o cancelado dependiendo.
            if (sb.batch_scheduled == sys_batch_schedule.PorUnicaOcasión)
                sb.batch_enabled = false;

            // Records this log's key as the batch's last execution. It is saved together with the
            // one-time disable above.
            sb.batch_last_execution = ((Entity)sbl).sys_pk;

            sbl.batch_log_previous = lbp;
            sbl.batch_start_at = dtInitProcess;
            sbl.batch_finish_at = DateTime.Now;

            // The log is saved before the batch definition. It carries the final state, the start
            // and finish times and the link to the earlier run.
            DriverControl.Manipulation.save((Entity)sbl);
            DriverControl.Manipulation.save((Entity)sb);

            // The timer is stopped only after both saves.
            t.Stop();
            t.Dispose();

        }

        // 14/Mayo/19
        // Terminale el Batch cancelado, error o terminado.
        internal bool EdoTerminateBatch(sys_batch_state edo)
        {
            // True only for success, error and cancelled, so paused and in-process give false.
            return (edo == sys_batch_state.TerminadoConExito || edo == sys_batch_state.TerminadoPorError || edo == sys_batch_state.Cancelado) ? true : false;
        }

        // 14/Mayo/19
        // Refresca en el objeto sbl lo que pasa en el proceso para cancelar y saber lo que pasa.
        internal void OnTimerBatchLog(object sender, ElapsedEventArgs args)
        {

            // Each tick first checks the hour window and then the timeout. If both fail, the
            // timeout's Cancelado wins because it is assigned last.
            try
            {
                Int32 itimeout = sb.batch_timeout.GetValueOrDefault();
                Int32 iend = sb.batch_worktimeend.GetValueOrDefault();

                // Verifica que se siga ejecutando en el horario correcto.
                if (!this.CheckWindowsProcessRange())
                {
                    //detiene el proceso.
                    edoCurrent = sys_batch_state.EnProceso;
                    // Leaving the hour window stops the loop with edoCurrent set back to
                    // EnProceso, and that is the state saved for the run.
                    IsExitProcess = true;
                }

                // A timeout of 0 or null turns the limit off. Example: with a timeout of 30 and a
                // start at 10:00, any tick at 10:30 or later cancels the run.
                if (itimeout > 0)
                {
                    // Verifica que no exceda el tiempo de espera.
                    if ((DateTime.Now - dtInitProcess).TotalMinutes >= itimeout)
                    {
                        IsExitProcess = true;
                        edoCurrent = sys_batch_state.Cancelado;
                    }

                }
            }
            catch (Exception)
            {
                IsExitProcess = false;
            }

        }

        // 14/Mayo/19
        // Hace el task con el identificador dado.Task
        public void DoTask(Int32 Task = 0)
        {
            // Task is the key of a sys_batch_task_log row, not of a task definition.
            if (DriverControl == null)
                throw new Exception("El Driver que intenta usar es nulo");

            if (DriverTask == null)
                throw new Exception("El Driver que intenta usar es nulo");

            if (Task <= 0)
                return;

            // edoTask stays at success unless a cursor row fails. It is applied to the log only
            // after the commit succeeds.
            sys_task_state edoTask=sys_task_state.TerminadoConExito;

            try
            {
                Int32 iN = 0;

                // The task log's task_sys_batch_task field gives the definition that is loaded
                // into sbt. If either load fails, the method returns before any SQL runs.
                if (!DriverControl.Manipulation.load((Entity)sbtl, Task))
                    return;

                if (!DriverControl.Manipulation.load((Entity)sbt, (Int32)sbtl.task_sys_batch_task))
                    return;

                sbtl.task_start_at = DateTime.Now;
                sbtl.task_sentence = sbt.batch_task_syntax;
                sbtl.task_state = sys_task_state.EnEjecucion;

                // Saved as running, with the statement copied in, before execution, so the log
                // shows what is being run.
                DriverControl.Manipulation.save((Entity)sbtl);

                // Vuelve a cargar el Task por las dudas que haya alguna entrada intermedia.
                DriverControl.Manipulation.load((Entity)sbtl, Task);

                // El Task debe de tener alguna sentencia.
                if (string.IsNullOrEmpty(sbt.batch_task_syntax))
                {
                    // A task without a statement ends as a success with nothing processed, and no
                    // transaction is opened.
                    sbtl.task_progress = sbtl.task_percent_progress;
                    sbtl.task_state = sys_task_state.TerminadoConExito;
                    sbtl.task_message = "Nada que procesar";
                    sbtl.task_finish_at = DateTime.Now;
                    sbtl.task_progress = sbtl.task_percent_progress;
                    DriverControl.Manipulation.save((Entity)sbtl);
                    return;
                }

                // The statement is registered under this fixed key in the engine's SQL dictionary
                // and then run by that key. Every task reuses the same key.
                String GUID = "29420B826B624DD1BBE65E00A597E037";
                Parameters sbpDRV = new Parameters();

                // Comenzar la transaccion..
                DriverTask.Manipulation.begin();

                // Sin cursor se manda de una vez la sentencia al driver.
                if (string.IsNullOrEmpty(sbt.batch_task_cursor_source))
                {

                    DriverTask.Access.Engine.SQLdictionary.add(GUID, sbt.batch_task_syntax);

                    // When batch_task_result is set, the returned rows are stored as XML in
                    // task_message. Otherwise the affected-row count is stored, and a negative
                    // count means failure. A failure throws the driver's error to the catch below.
                    if (sbt.batch_task_result.GetValueOrDefault())
                    {
                        DataTable dtAffect = (DataTable)DriverTask.Query.datatable(GUID, null);
                        if (dtAffect == null) throw (Exception)DriverTask.Access.LastException.Exception;
                        dtAffect.TableName = "Resultado";
                        sbtl.task_message = Utils.SerializeObject(dtAffect);
                    }
                    else
                    {
                        iN = DriverTask.Query.execute(GUID, null);
                        if (iN < 0) throw (Exception)DriverTask.Access.LastException.Exception;
                        sbtl.task_message = iN.ToString();
                    }

                    // Just porque si
                    sbtl.task_progress = sbtl.task_percent_progress;

                }
                else
                {

                    // Preparando la sentencia del cursor.
                    DriverControl.Access.Engine.SQLdictionary.add(GUID, sbt.batch_task_cursor_source);

                    // Obtener los paramatros para la sentencia.
                    DataTable dtCursor = (DataTable)DriverControl.Query.datatable(GUID, null);
                    // The cursor query runs through the control driver, outside the task
                    // transaction. A null result or no rows ends the task as a success with
                    // nothing processed, after rolling back the transaction that was not used.
                    if (dtCursor == null)
                    {
                        DriverTask.Manipulation.rollback();
                        sbtl.task_progress = sbtl.task_percent_progress;
                        sbtl.task_state = sys_task_state.TerminadoConExito;
                        sbtl.task_message = "Nada que procesar";
                        sbtl.task_finish_at = DateTime.Now;
                        DriverControl.Manipulation.save((Entity)sbtl);
                        return;
                    }

                    if (dtCursor.Rows.Count <= 0)
                    {
                        DriverTask.Manipulation.rollback();
                        sbtl.task_progress = sbtl.task_percent_progress;
                        sbtl.task_state = sys_task_state.TerminadoConExito;
                        sbtl.task_message = "Nada que procesar";
                        sbtl.task_finish_at = DateTime.Now;
                        DriverControl.Manipulation.save((Entity)sbtl);
                        return;
                    }

                    // Preparar la sentencia.
                    DriverTask.Access.Engine.SQLdictionary.add(GUID, sbt.batch_task_syntax);

                    decimal decPorc;
                    decimal decTotalRows;
                    decimal decTotalPorc;

                    decPorc = 0;
                    // Progress grows with each row toward task_percent_progress. Example: with 4
                    // rows and a share of 50, the third row gives 3 / 4 * 50 = 37.5.
                    decTotalRows = (decimal)dtCursor.Rows.Count;
                    decTotalPorc = sbtl.task_percent_progress.GetValueOrDefault();

                    // Todo bien.
                    foreach (DataRow dr in dtCursor.Rows)
                    {
                        // Each row's columns become parameters named by the lower-cased column
                        // name. For example, a column CustId becomes the parameter custid.
                        sbpDRV.clear();
                        foreach (DataColumn dc in dtCursor.Columns)
                            sbpDRV.add(dc.ColumnName.ToLower(), dr[dc.ColumnName]);

                        if (sbt.batch_task_result.GetValueOrDefault())
                        {
                            DataTable dtAffect = (DataTable)DriverTask.Query.datatable(GUID, sbpDRV);
                            // A row's message replaces the previous one, so only the last row's
                            // result is kept. An error on one row does not stop the remaining
                            // rows, unless the task is fatal.
                            if (dtAffect != null)
                            {
                                dtAffect.TableName = "Resultado";
                                sbtl.task_message = Utils.SerializeObject(dtAffect);
                            }
                            else
                            {
                                sbtl.task_message = GetErrorTask();
                                edoTask = sys_task_state.TerminadoPorError;
                            }
                        }
                        else
                        {
                            iN = DriverTask.Query.execute(GUID, sbpDRV);
                            if (iN < 0)
                            {
                                sbtl.task_message = GetErrorTask();
                                edoTask = sys_task_state.TerminadoPorError;
                            }
                            else
                                sbtl.task_message = iN.ToString();
                        }
                        // A fatal task throws at its first failing row, so the catch rolls back
                        // every row already run in this transaction.
                        if (edoTask == sys_task_state.TerminadoPorError && sbt.batch_task_fatal == true)
                            throw (Exception)DriverTask.Access.LastException.Exception;

                        decPorc++;
                        sbtl.task_progress = Math.Round(decPorc / decTotalRows * decTotalPorc, 2);
                        // Progress is saved after every row, so the stored log tracks the cursor
                        // while it runs.
                        DriverControl.Manipulation.save((Entity)sbtl);

                        // Vuelve a cargar el task.
                        DriverControl.Manipulation.load((Entity)sbtl, Task);

                        DoEvents();
                    }

                }

                // Terminar todo.
                DriverTask.Manipulation.commit();

                // End time and final state are set only after a successful commit. The finally
                // block saves them.
                sbtl.task_finish_at = DateTime.Now;
                sbtl.task_state = edoTask;

            }
            catch (Exception e)
            {

                DriverTask.Manipulation.rollback();
                // The rollback may also undo the progress saved by the rows: the task is loaded again.
                DriverControl.Manipulation.load((Entity)sbtl, Task);

                // A fatal failure also ends the batch. DoBatch sees the flag before its next task
                // and records the run as failed.
                if (sbt.batch_task_fatal == true)
                {
                    IsExitProcess = true;
                    edoCurrent = sys_batch_state.TerminadoPorError;
                }

                sbtl.task_message = e.Message;
                sbtl.task_state = sys_task_state.TerminadoPorError;
                sbtl.task_finish_at = DateTime.Now;
            }
            finally
            {
                // Just porque si
                sbtl.task_progress = sbtl.task_percent_progress;
                // The finally block runs on every exit, including the early returns above, and
                // saves the log with progress set to the task's full share.
                DriverControl.Manipulation.save((Entity)sbtl);
            }


        }

        // 14/Mayo/19
        internal string GetErrorTask()
        {
            // Message of the task driver's last exception, or "Error Desconocido" when none is
            // stored.
            return DriverTask.Access.LastException == null ? "Error Desconocido" : ((Exception)DriverTask.Access.LastException.Exception).Message;
        }

        // 14/Mayo/19
        internal string GetErrorControl()
        {
            // Same as GetErrorTask, but it reads the control driver.
            return DriverControl.Access.LastException == null ? "Error Desconocido" : ((Exception)DriverControl.Access.LastException.Exception).Message;
        }

        // 14/Mayo/19
        internal bool CheckWindowsProcessRange()
        {
            // Only the current hour is compared, and both ends are inclusive. Example: with begin
            // 8 and end 18, 18:59 passes and 19:00 fails.
            Int32 itimebegin = sb.batch_worktimebegin.GetValueOrDefault();
            Int32 itimeend = sb.batch_worktimeend.GetValueOrDefault();
            Int32 inow = DateTime.Now.Hour;

            // A begin and end of 0 both mean there is no window.
            if (itimebegin == 0 && itimeend == 0)
                return true;
            if (inow >= itimebegin && inow <= itimeend)
                return true;

            // An end of -1 lets any hour pass.
            if (itimeend == -1)
                return true;

            return false;
        }

        // 14/Mayo/19
        internal bool CheckProcessPreviousValid()
        {
            // Finds the newest run log of the batch whose sys_guid equals batch_previous and whose
            // state equals batch_previous_state.
            try
            {
                String guID = "EFF7A4FDEC9041F09EF795FDC0F4DD3F";
                String sql = "";
                switch (DriverControl.Access.Engine.Name)
                {
                    case "MY_SQL":
                        sql = "select sbl.sys_pk from sys_batch as sb inner join sys_batch_log as sbl on sb.sys_pk=sbl.sys_batch where sb.sys_guid=@guid and sbl.batch_state=@edo order by sbl.sys_pk desc limit 1";
                        break;
                    case "POSTGRE_SQL":
                        sql = "select sbl.sys_pk from public.sys_batch as sb inner join public.sys_batch_log as sbl on sb.sys_pk=sbl.sys_batch where sb.sys_guid=@guid and sbl.batch_state=@edo order by sbl.sys_pk desc limit 1";
                        break;
                    case "SQL_SERVER":
                        sql = "select top 1 sbl.sys_pk from sys_batch as sb inner join sys_batch_log as sbl on sb.sys_pk=sbl.sys_batch where sb.sys_guid=@guid and sbl.batch_state=@edo order by sbl.sys_pk desc";
                        break;
                }

                Parameters sbPar = new Parameters();
                DriverControl.Access.Engine.SQLdictionary.add(guID, sql);
                sbPar.add("guid", sb.batch_previous);
                sbPar.add("edo", (Int32)sb.batch_previous_state);

                // A null scalar becomes 0, so no matching run gives false. Any exception also
                // gives false, and DoBatch then skips the run.
                Int32 iLBP = Int32.Parse((DriverControl.Query.scalar(guID, sbPar) ?? (object)0).ToString());
                if (iLBP > 0)
                {
                    lbp = iLBP;
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // 14/Mayo/19
        internal void DoEvents()
        {
        }

        // 14/Mayo/19
        internal String GetGuid()
        {
            // A new GUID as 32 uppercase hex characters without hyphens.
            return System.Guid.NewGuid().ToString().Replace("-", "").ToUpper();
        }

        // 14/Mayo/19
        // Obtiene un proceso del sistema operativo del nombre dado.
        internal bool ExisteProceso(String sId)
        {
            // An empty or null name matches nothing.
            if (String.IsNullOrEmpty(sId))
                return false;

            Process[] objProcess = System.Diagnostics.Process.GetProcesses();

            foreach (Process objProc in objProcess)
            {
                // A case-sensitive substring match against each running process name. The first
                // match returns true.
                if (objProc.ProcessName.IndexOf(sId) >= 0)
                {
                    return true;
                }
            }

            return false;
        }

        // 14/Mayo/19
        // Obtiene las tareas de un batch log dado.
        internal DataTable GetTaskBatchLog(Int32 LBatch)
        {
            try
            {
                String guID = "D379FC23090549EE95F8D58965A39962";
                String sql = "";
                // The query is written once per engine and differs only in the PostgreSQL schema
                // prefix.
                switch (DriverControl.Access.Engine.Name)
                {
                    case "MY_SQL":
                        sql = "select sys_pk from sys_batch_task_log where batch_log=@LBatch and task_state=0 order by sys_pk";
                        break;
                    case "POSTGRE_SQL":
                        sql = "select sys_pk from public.sys_batch_task_log where batch_log=@LBatch and task_state=0 order by sys_pk";
                        break;
                    case "SQL_SERVER":
                        sql = "select sys_pk from sys_batch_task_log where batch_log=@LBatch and task_state=0 order by sys_pk";
                        break;
                }

                Parameters sbPar = new Parameters();
                DriverControl.Access.Engine.SQLdictionary.add(guID, sql);
                sbPar.add("LBatch", LBatch);

                return (DataTable)DriverControl.Query.datatable(guID, sbPar);
            }
            catch (Exception)
            {
                return null;
            }
        }

    }

}
