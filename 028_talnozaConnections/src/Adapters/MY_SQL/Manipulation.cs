/*
 * Moves entities between objects and rows of a MySQL table through the Access it was built with,
 * and manages row locks for that access's session. The load methods select a row by sys_pk,
 * sys_guid or a WHERE text, and Fill copies its columns into the entity's fields, recursing into
 * linked records and child collections while the load level is deep enough. The save methods run
 * Save or SaveChilds inside InTransaction, which opens a transaction when the caller has none and
 * collects undo actions that restore the entities if that transaction fails. Save inserts new
 * records, updates changed ones only when sys_recver still matches, and saves new linked records
 * before the record and child collections after it. Writes respect sys_lockinfo locks, and
 * failures are recorded on the access with SetError and reported as false or 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;
using talnoza.Data.DataModel;
using DA = talnoza.Data.DataAccess;

namespace talnoza.Connections.Adapters.MY_SQL
{
    /// <summary>
    /// Loads and saves entities in the table named by Entity.table: a column per field (named by
    /// IField.field; an Entity field holds the sys_pk of the linked record, a Childs field has no
    /// column) plus the control columns sys_pk, sys_guid, sys_timestamp, sys_dtcreated,
    /// sys_deleted, sys_lock and sys_recver. An update must find the sys_recver the entity was
    /// loaded with, else save returns false with no error (another user changed the record).
    /// Records locked in sys_lockinfo by another open session are not written.
    /// </summary>
    public class Manipulation : DA.Manipulation
    {
        /// <summary>
        /// Every statement here goes through this access: its connection, its trans field (the
        /// transaction in progress or null), its Session and its error slot.
        /// </summary>
        private readonly Access acc;

        internal Manipulation(Access access)
        {
            acc = access;
        }

        /// <summary>
        /// Quotes an identifier with backticks, doubling any embedded backtick and splitting at
        /// dots so a qualified name quotes each part: db.cli becomes `db`.`cli` and a`b becomes
        /// `a``b`.
        /// </summary>
        internal static string Q(string name)
        {
            return "`" + name.Replace("`", "``").Replace(".", "`.`") + "`";
        }

        /// <summary>
        /// Columns Save sets itself, so a field mapped to one of them is never written from the
        /// entity's value.
        /// </summary>
        private static readonly string[] control = { "sys_pk", "sys_guid", "sys_timestamp", "sys_dtcreated", "sys_deleted", "sys_lock", "sys_recver" };

        /// <summary>
        /// The comparison is case-insensitive, so a field named SYS_PK also counts as a control
        /// column.
        /// </summary>
        internal static bool IsControl(string name)
        {
            return Array.IndexOf(control, name.ToLowerInvariant()) >= 0;
        }

        /// <summary>
        /// Levels up to Level1 load the record's own columns (a linked record becomes an
        /// Uncompleted object holding only its sys_pk); higher levels also load the linked records
        /// and the child collections one level lower.
        /// </summary>
        private static bool Deep(loadLevel l)
        {
            return (int)l >= (int)loadLevel.Level2;
        }

        /// <summary>
        /// Nesting never climbs: anything above Level3 drops to Level2, Level2 or below falls to
        /// Level1 where Deep is false, so the recursion through linked records and children always
        /// ends.
        /// </summary>
        private static loadLevel Lower(loadLevel l)
        {
            if ((int)l > (int)loadLevel.Level3) return loadLevel.Level2;
            if ((int)l <= (int)loadLevel.Level2) return loadLevel.Level1;
            return (loadLevel)((int)l - 1);
        }

        /// <summary>
        /// An entity whose LoadLevel is below Minimum is loaded at Level2.
        /// </summary>
        private static loadLevel LevelOf(Entity e)
        {
            return (int)e.LoadLevel < (int)loadLevel.Minimum ? loadLevel.Level2 : e.LoadLevel;
        }

        #region load
        public bool load(Entity entidad)
        {
            // A positive sys_pk wins; otherwise the sys_guid text is used, and if it is not 32 hex
            // digits the overload treats it as a WHERE condition.
            return entidad.sys_pk > 0 ? load(entidad, entidad.sys_pk, LevelOf(entidad)) : load(entidad, entidad.sys_guid, LevelOf(entidad));
        }

        public bool load(Entity entidad, int sys_pk)
        {
            return load(entidad, sys_pk, LevelOf(entidad));
        }

        public bool load(Entity entidad, string guid_or_expr)
        {
            return load(entidad, guid_or_expr, LevelOf(entidad));
        }

        public bool load(Entity entidad, int sys_pk, loadLevel LoadLevel)
        {
            return Load(entidad, "sys_pk=@k", LoadLevel, "k", sys_pk);
        }

        /// <summary>
        /// 32 hex digits are a sys_guid; any other text is the WHERE condition of the record.
        /// </summary>
        public bool load(Entity entidad, string guid_or_expr, loadLevel LoadLevel)
        {
            // A null becomes an empty string here and fails the test; any text that is not 32 hex
            // digits goes into the statement unchanged as the WHERE condition.
            if (Regex.IsMatch(guid_or_expr ?? "", "^[0-9a-fA-F]{32}$"))
                return Load(entidad, "sys_guid=@k", LoadLevel, "k", guid_or_expr);
            return Load(entidad, guid_or_expr, LoadLevel);
        }

        /// <summary>
        /// reader is an IDataReader on the row to read, or a DataRow.
        /// </summary>
        public bool load(Entity entidad, object reader)
        {
            acc.ClearError();
            try
            {
                // A reader is copied into a one-row DataTable so Fill sees the same DataRow shape
                // either way; only the reader's current row is read and the reader is not
                // advanced.
                DataRow row = reader as DataRow;
                if (row == null)
                {
                    IDataReader r = (IDataReader)reader;
                    DataTable t = new DataTable();
                    for (int i = 0; i < r.FieldCount; i++) t.Columns.Add(r.GetName(i), r.GetFieldType(i));
                    object[] v = new object[r.FieldCount];
                    r.GetValues(v);
                    row = t.Rows.Add(v);
                }
                Fill(entidad, row, LevelOf(entidad), null);
                return true;
            }
            catch (Exception e) { acc.SetError(e); return false; }
        }

        public bool load(Childs col)
        {
            // A collection without a parent loads at Level1; otherwise one level below its parent,
            // e.g. a parent at Level3 gives its children Level2.
            return load(col, col.parent == null ? loadLevel.Level1 : Lower(LevelOf(col.parent)));
        }

        /// <summary>
        /// The children not deleted whose foreign key is the parent's sys_pk, in sys_pk order.
        /// </summary>
        public bool load(Childs col, loadLevel LoadLevel)
        {
            acc.ClearError();
            try
            {
                LoadChilds(col, LoadLevel);
                return true;
            }
            catch (Exception e) { acc.SetError(e); return false; }
        }

        /// <summary>
        /// With LIMIT 1 a condition matching several rows fills the entity from the first row
        /// returned; no row at all is recorded as an error and gives false.
        /// </summary>
        private bool Load(Entity e, string where, loadLevel level, params object[] nv)
        {
            acc.ClearError();
            try
            {
                DataTable t = acc.Table("SELECT * FROM " + Q(e.table) + " WHERE " + where + " LIMIT 1", nv);
                if (t.Rows.Count < 1) throw new Exception("No existe el registro solicitado en " + e.table);
                Fill(e, t.Rows[0], level, null);
                return true;
            }
            catch (Exception ex) { acc.SetError(ex); return false; }
        }

        /// <summary>
        /// The collection's NewItem factory is preferred; without one the parent builds an object
        /// of childsEntityType.
        /// </summary>
        private static Entity NewChild(Childs col)
        {
            if (col.NewItem != null) return (Entity)col.NewItem();
            return (Entity)col.parent.NewObjectByType(col.childsEntityType);
        }

        private void LoadChilds(Childs col, loadLevel level)
        {
            // The collection is emptied even when the parent has no sys_pk yet, so an unsaved
            // parent always gets an empty collection.
            col.clear();
            if (col.parent != null && col.parent.sys_pk > 0)
            {
                // The prototype only supplies the child table and the column behind the foreign
                // key field named childsEntityFKey.
                Entity proto = NewChild(col);
                string fk = ((IField)proto[col.childsEntityFKey]).field;
                DataTable t = acc.Table("SELECT * FROM " + Q(proto.table) + " WHERE " + Q(fk) + "=@p AND IFNULL(sys_deleted,0)=0 ORDER BY sys_pk", "p", col.parent.sys_pk);
                foreach (DataRow r in t.Rows)
                {
                    Entity c = NewChild(col);
                    // The foreign key field name is passed as parentKey so Fill leaves that field
                    // to the collection; after add both that field and the child are marked clean,
                    // so a freshly loaded child is not written back on the next save.
                    Fill(c, r, level, col.childsEntityFKey);
                    col.add(c);
                    ((IField)c[col.childsEntityFKey]).setIsdirty(false);
                    c.setIsdirty(false);
                }
            }
            col.setIsdirty(false);
        }

        private void Fill(Entity e, DataRow r, loadLevel level, string parentKey)
        {
            // Control fields come first; a missing or NULL column gives "", 0 or DateTime.MinValue
            // through Str, Int and Date, while sys_pk must be present and not NULL.
            e.setControlFields(Convert.ToInt32(r["sys_pk"]), Str(r, "sys_guid"), Date(r, "sys_dtcreated"), Date(r, "sys_timestamp"),
                Int(r, "sys_recver"), Int(r, "sys_lock"), Int(r, "sys_deleted") != 0);
            List<IField> fields = new List<IField>();
            foreach (IField f in e) fields.Add(f);
            foreach (IField f in fields)
            {
                if (f.type == fieldTypes.Collection)
                {
                    // A deep load reloads the children one level lower; a shallow one clears them
                    // so children of an earlier load do not survive.
                    if (Deep(level)) LoadChilds((Childs)f, Lower(level));
                    else ((Childs)f).clear();
                    continue;
                }
                // Fields with no column in the row, as with a reader selecting only some columns,
                // keep their current value and dirty flag.
                if (f.name == parentKey || !r.Table.Columns.Contains(f.field)) continue;
                // DBNull becomes null so the typed setters store a null value.
                object v = r[f.field] == DBNull.Value ? null : r[f.field];
                if (f is entityField)
                    LoadLinked(e, (entityField)f, v, level);
                else
                    SetValue(f, v);
                f.setIsdirty(false);
            }
            // The entity ends clean and records the level it was loaded at, which LevelOf and the
            // child loads later read.
            e.setLoadLevel(level);
            e.setIsdirty(false);
        }

        /// <summary>
        /// If the column holds 17 and the level is deep, the row with sys_pk 17 is selected and
        /// filled one level lower; when the level is shallow, the linked type has no table or the
        /// row is missing, the field gets an Uncompleted object with sys_pk 17 and an empty guid.
        /// </summary>
        private void LoadLinked(Entity e, entityField f, object v, loadLevel level)
        {
            if (v == null) { f.value = null; return; }
            int pk = Convert.ToInt32(v);
            Entity x = (Entity)e.NewObjectByType(f.entity);
            if (Deep(level) && !string.IsNullOrEmpty(x.table))
            {
                DataTable t = acc.Table("SELECT * FROM " + Q(x.table) + " WHERE sys_pk=@k", "k", pk);
                if (t.Rows.Count > 0) { Fill(x, t.Rows[0], Lower(level), null); f.value = x; return; }
            }
            // The placeholder keeps the new object's own creation and timestamp values, with
            // version, lock and deleted flag zeroed.
            x.setControlFields(pk, "", x.sys_dtcreated, x.sys_timestamp, 0, 0, false);
            x.setLoadLevel(loadLevel.Uncompleted);
            f.value = x;
        }

        /// <summary>
        /// Conversions use the invariant culture; a field of a type not listed here is left
        /// unchanged, and a binary column must already be a byte array.
        /// </summary>
        private static void SetValue(IField f, object v)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            // A TIME column arrives as a TimeSpan and is added to the fixed base date in the code,
            // so only the time of day carries meaning; ValueOf takes TimeOfDay back when saving.
            if (f is boolField) ((boolField)f).value = v == null ? (bool?)null : Convert.ToBoolean(v, ci);
            else if (f is shortField) ((shortField)f).value = v == null ? (short?)null : Convert.ToInt16(v, ci);
            else if (f is intField) ((intField)f).value = v == null ? (int?)null : Convert.ToInt32(v, ci);
            else if (f is longField) ((longField)f).value = v == null ? (long?)null : Convert.ToInt64(v, ci);
            else if (f is decimalField) ((decimalField)f).value = v == null ? (decimal?)null : Convert.ToDecimal(v, ci);
            else if (f is stringField) ((stringField)f).value = v == null ? null : Convert.ToString(v, ci);
            else if (f is binaryField) ((binaryField)f).value = (byte[])v;
            else if (f is datetimeField) ((datetimeField)f).value = v == null ? (DateTime?)null : Convert.ToDateTime(v, ci);
            else if (f is dateField) ((dateField)f).value = v == null ? (DateTime?)null : Convert.ToDateTime(v, ci).Date;
            else if (f is timeField) ((timeField)f).value = v == null ? (DateTime?)null : v is TimeSpan ? new DateTime(1753, 1, 1).Add((TimeSpan)v) : Convert.ToDateTime(v, ci);
        }

        private static string Str(DataRow r, string c) { return r.Table.Columns.Contains(c) && r[c] != DBNull.Value ? r[c].ToString() : ""; }
        private static int Int(DataRow r, string c) { return r.Table.Columns.Contains(c) && r[c] != DBNull.Value ? Convert.ToInt32(r[c]) : 0; }
        private static DateTime Date(DataRow r, string c) { return r.Table.Columns.Contains(c) && r[c] != DBNull.Value ? Convert.ToDateTime(r[c]) : DateTime.MinValue; }
        #endregion

        #region save
        /// <summary>
        /// These overloads default LockId to 0, meaning no lock given, and Recursive to true.
        /// </summary>
        public bool save(Entity entidad) { return save(entidad, 0, true); }
        public bool save(Entity entidad, bool Recursive) { return save(entidad, 0, Recursive); }
        public bool save(Entity entidad, int LockId) { return save(entidad, LockId, true); }

        /// <summary>
        /// Saves the record, and with Recursive its child collections (children removed from a
        /// collection are deleted from their table) and the new linked records it points to, all in
        /// one transaction (the caller's, when one is in progress). LockId, when above 0, must be a
        /// lock of this session on this record.
        /// </summary>
        public bool save(Entity entidad, int LockId, bool Recursive)
        {
            return InTransaction(undo => Save(entidad, LockId, Recursive, undo));
        }

        public bool save(Childs col) { return save(col, true); }

        public bool save(Childs col, bool Recursive)
        {
            return InTransaction(undo => SaveChilds(col, Recursive, undo));
        }

        /// <summary>
        /// Runs work in the caller's transaction, or in one of its own committed when work returns
        /// true; when its own fails, the undo actions work collected are run.
        /// </summary>
        private bool InTransaction(Func<List<Action>, bool> work)
        {
            acc.ClearError();
            List<Action> undo = new List<Action>();
            bool own = acc.trans == null;
            try
            {
                if (own) acc.trans = acc.cnn.BeginTransaction();
                bool ok = work(undo);
                if (own)
                {
                    if (ok) acc.trans.Commit(); else acc.trans.Rollback();
                    acc.trans = null;
                }
                // Undo runs only after this method's own transaction was rolled back, in the order
                // the actions were added; e.g. a new entity gets its sys_pk back to 0 so a retry
                // inserts again instead of updating a row that no longer exists.
                if (!ok && own) foreach (Action a in undo) a();
                return ok;
            }
            catch (Exception e)
            {
                // A failing rollback is swallowed so the exception recorded is the one that
                // stopped the work.
                if (own && acc.trans != null)
                {
                    try { acc.trans.Rollback(); } catch (Exception) { }
                    acc.trans = null;
                }
                if (own) foreach (Action a in undo) a();
                acc.SetError(e);
                return false;
            }
        }

        /// <summary>
        /// Drops the fraction of a second, e.g. 10:15:30.750 becomes 10:15:30, so the timestamp
        /// kept on the entity has whole seconds.
        /// </summary>
        private static DateTime Now()
        {
            DateTime n = DateTime.Now;
            return n.AddTicks(-(n.Ticks % TimeSpan.TicksPerSecond));
        }

        /// <summary>
        /// A linked entity is written as its sys_pk, or NULL while it has none; times keep only the
        /// time of day and dates only the date.
        /// </summary>
        private static object ValueOf(IField f)
        {
            object v = f.getValue();
            if (v == null) return null;
            if (f is entityField) return ((Entity)v).sys_pk > 0 ? (object)((Entity)v).sys_pk : null;
            if (f is timeField) return ((DateTime)v).TimeOfDay;
            if (f is dateField) return ((DateTime)v).Date;
            return v;
        }

        /// <summary>
        /// A missing required value throws, which InTransaction turns into a recorded error, a
        /// rollback of its own transaction and the undo actions.
        /// </summary>
        private bool Save(Entity e, int lockId, bool recursive, List<Action> undo)
        {
            if (!e.validateRequiredFields()) throw new Exception("Faltan valores requeridos en " + e.name);
            // New dirty linked records are saved first so ValueOf can write their new sys_pk; a
            // new linked record that is not dirty is written as NULL.
            if (recursive)
                foreach (IField f in e)
                    if (f is entityField && f.getValue() is Entity && ((Entity)f.getValue()).sys_pk < 1 && ((Entity)f.getValue()).isdirty)
                        if (!Save((Entity)f.getValue(), 0, true, undo)) return false;

            // The control fields and dirty flag are captured before any write so the undo action
            // can restore exactly this state if the transaction is rolled back.
            int pk0 = e.sys_pk, rv0 = e.sys_recver, lk0 = e.sys_lock; bool del0 = e.sys_deleted;
            DateTime dc0 = e.sys_dtcreated, ts0 = e.sys_timestamp;
            string g0 = e.sys_guid;
            bool dirty0 = e.isdirty;
            undo.Add(() => { e.setControlFields(pk0, g0, dc0, ts0, rv0, lk0, del0); if (dirty0) e.setIsdirty(true); });

            // nv alternates parameter names and values: the first written field adds "p0" and its
            // value, the second "p1", because nv.Count / 2 equals the number of fields already
            // added.
            List<string> cols = new List<string>();
            List<object> nv = new List<object>();
            foreach (IField f in e)
            {
                if (f.type == fieldTypes.Collection || IsControl(f.field)) continue;
                cols.Add(Q(f.field));
                nv.Add("p" + nv.Count / 2);
                nv.Add(ValueOf(f));
            }
            DateTime now = Now();
            // A sys_pk below 1 means the record is new and is inserted.
            if (e.sys_pk < 1)
            {
                // The creation time is the entity's own sys_dtcreated cut to whole seconds.
                DateTime created = e.sys_dtcreated.AddTicks(-(e.sys_dtcreated.Ticks % TimeSpan.TicksPerSecond));
                StringBuilder sql = new StringBuilder("INSERT INTO " + Q(e.table) + " (sys_guid,sys_dtcreated,sys_timestamp,sys_recver,sys_deleted,sys_lock");
                foreach (string c in cols) sql.Append(",").Append(c);
                sql.Append(") VALUES (@g,@dc,@ts,0,0,0");
                for (int i = 0; i < cols.Count; i++) sql.Append(",@p").Append(i);
                sql.Append(")");
                nv.AddRange(new object[] { "g", e.sys_guid, "dc", created, "ts", now });
                acc.Exec(sql.ToString(), nv.ToArray());
                // The new sys_pk comes from LastInsertId, and the version, lock and deleted flag
                // start at 0 to match the inserted row.
                e.setControlFields((int)acc.LastInsertId(), e.sys_guid, created, now, 0, 0, false);
            }
            else
            {
                // With a LockId the record must be under that active lock of this session (no open
                // session throws through Token); without one, an active lock of any other open
                // session blocks the write.
                if (lockId > 0 ? !OwnLock(lockId, e.table, e.sys_pk) : LockedByOther(e.table, e.sys_pk))
                    throw new Exception("El registro " + e.sys_pk + " de " + e.table + " está bloqueado por otra sesión");
                // A clean record skips the UPDATE, but its child collections below are still
                // saved.
                if (e.isdirty)
                {
                    StringBuilder sql = new StringBuilder("UPDATE " + Q(e.table) + " SET ");
                    for (int i = 0; i < cols.Count; i++) sql.Append(cols[i]).Append("=@p").Append(i).Append(",");
                    // The sys_recver condition makes the update optimistic: loaded at version 4
                    // but saved meanwhile by someone else to 5, the UPDATE matches no row and Save
                    // returns false with no error recorded.
                    sql.Append("sys_timestamp=@ts,sys_recver=sys_recver+1 WHERE sys_pk=@k AND sys_recver=@rv");
                    nv.AddRange(new object[] { "ts", now, "k", e.sys_pk, "rv", e.sys_recver });
                    if (acc.Exec(sql.ToString(), nv.ToArray()) < 1) return false;
                    // The entity takes the incremented version so a later save matches the row
                    // again.
                    e.setControlFields(e.sys_pk, e.sys_guid, e.sys_dtcreated, now, e.sys_recver + 1, e.sys_lock, e.sys_deleted);
                }
            }
            // Children are saved after the record so a new parent already has its sys_pk.
            if (recursive)
                foreach (IField f in e)
                    if (f.type == fieldTypes.Collection && !SaveChilds((Childs)f, true, undo)) return false;
            foreach (IField f in e)
                if (f is entityField) f.setIsdirty(false);
            e.setIsdirty(false);
            return true;
        }

        private bool SaveChilds(Childs col, bool recursive, List<Action> undo)
        {
            // Children removed from the collection are physically deleted if they were ever saved,
            // without a lock check.
            List<Entity> removed = (List<Entity>)col.getRemovedList();
            foreach (Entity r in removed)
                if (r.sys_pk > 0) acc.Exec("DELETE FROM " + Q(r.table) + " WHERE sys_pk=@k", "k", r.sys_pk);
            foreach (Entity c in col)
                if (!Save(c, 0, recursive, undo)) return false;
            // The removed list is cleared only after every child saved, so a failed save keeps it
            // for the next attempt.
            removed.Clear();
            col.setIsdirty(false);
            return true;
        }
        #endregion

        #region delete
        /// <summary>
        /// Marks the record deleted (sys_deleted=1); remove takes it out of the table.
        /// </summary>
        public bool delete(string tablename, int sys_pk)
        {
            // Soft delete: the server's NOW() stamps the row and the version is raised, without
            // comparing it to any loaded version.
            return Write(tablename, sys_pk, "UPDATE " + Q(tablename) + " SET sys_deleted=1,sys_timestamp=NOW(),sys_recver=sys_recver+1 WHERE sys_pk=@k");
        }

        public bool remove(string tablename, int sys_pk)
        {
            return Write(tablename, sys_pk, "DELETE FROM " + Q(tablename) + " WHERE sys_pk=@k");
        }

        /// <summary>
        /// Runs outside InTransaction; a record locked by another session, or an affected-row count
        /// of 0, is recorded as an error and gives false.
        /// </summary>
        private bool Write(string table, int pk, string sql)
        {
            acc.ClearError();
            try
            {
                if (LockedByOther(table, pk)) throw new Exception("El registro " + pk + " de " + table + " está bloqueado por otra sesión");
                if (acc.Exec(sql, "k", pk) < 1) throw new Exception("No existe el registro " + pk + " en " + table);
                return true;
            }
            catch (Exception e) { acc.SetError(e); return false; }
        }
        #endregion

        #region transactions
        public bool TransactionInProgress()
        {
            return acc.trans != null;
        }

        /// <summary>
        /// Only one transaction per access; a second begin fails while one is open.
        /// </summary>
        public bool begin()
        {
            acc.ClearError();
            try
            {
                if (acc.trans != null) throw new Exception("Ya hay una transacción en curso");
                acc.trans = acc.cnn.BeginTransaction();
                return true;
            }
            catch (Exception e) { acc.SetError(e); return false; }
        }

        public bool commit()
        {
            return End(true);
        }

        public bool rollback()
        {
            return End(false);
        }

        /// <summary>
        /// The finally clears trans even when the commit or rollback throws, so a failed end never
        /// leaves a transaction marked in progress.
        /// </summary>
        private bool End(bool commit)
        {
            // A rollback keeps the error of the step it undoes, unless it fails itself.
            if (commit) acc.ClearError();
            try
            {
                if (acc.trans == null) throw new Exception("No hay una transacción en curso");
                if (commit) acc.trans.Commit(); else acc.trans.Rollback();
                return true;
            }
            catch (Exception e) { acc.SetError(e); return false; }
            finally { acc.trans = null; }
        }
        #endregion

        #region locks
        /// <summary>
        /// Lock operations need an open session with a positive TokenKey; otherwise they throw,
        /// which the callers record as an error.
        /// </summary>
        private int Token()
        {
            if (acc.Session.TokenKey < 1 || acc.Session.Close) throw new Exception("Los bloqueos requieren una sesión iniciada");
            return acc.Session.TokenKey;
        }

        /// <summary>
        /// Whether an open session other than this one holds an active lock on the record; a
        /// database without the lock tables has no locks.
        /// </summary>
        private bool LockedByOther(string table, int pk)
        {
            // A lock counts only while active and while its session row is not deleted; a closed
            // session compares against token 0, so every such lock counts as another's.
            try
            {
                return acc.Scalar("SELECT l.sys_pk FROM sys_lockinfo l INNER JOIN sys_catalog c ON c.sys_pk=l.sys_table INNER JOIN sys_session s ON s.sys_pk=l.sys_token " +
                    "WHERE c.objectname=@t AND l.sys_row=@r AND l.sys_active=1 AND IFNULL(s.sys_deleted,0)=0 AND l.sys_token<>@k LIMIT 1",
                    "t", table, "r", pk, "k", acc.Session.Close ? 0 : acc.Session.TokenKey) != null;
            }
            catch (MySqlException e) when (e.ErrorCode == MySqlErrorCode.NoSuchTable) { return false; }
        }

        /// <summary>
        /// Matches the lock id, table, row, active flag and this session's token together, so a
        /// lock on another row of the same table does not qualify.
        /// </summary>
        private bool OwnLock(int lockid, string table, int pk)
        {
            return acc.Scalar("SELECT l.sys_pk FROM sys_lockinfo l INNER JOIN sys_catalog c ON c.sys_pk=l.sys_table " +
                "WHERE l.sys_pk=@id AND c.objectname=@t AND l.sys_row=@r AND l.sys_active=1 AND l.sys_token=@k",
                "id", lockid, "t", table, "r", pk, "k", Token()) != null;
        }

        /// <summary>
        /// Locks the record for this session (the table is registered in sys_catalog) and returns
        /// the sys_pk of its sys_lockinfo row, the same one when this session already holds it; 0
        /// when another open session holds it.
        /// </summary>
        public int lockEntity(string tablename, int sys_pk)
        {
            acc.ClearError();
            try
            {
                int k = Token();
                // A table is added to sys_catalog on its first lock, and its new sys_pk is used as
                // the lock's table reference.
                object t = acc.Scalar("SELECT sys_pk FROM sys_catalog WHERE objectname=@n AND objecttype='table' LIMIT 1", "n", tablename);
                if (t == null)
                {
                    acc.Exec("INSERT INTO sys_catalog (sys_guid,sys_dtcreated,sys_timestamp,sys_recver,sys_deleted,sys_lock,objectname,objecttype) " +
                        "VALUES (REPLACE(UUID(),'-',''),NOW(),NOW(),0,0,0,@n,'table')", "n", tablename);
                    t = acc.LastInsertId();
                }
                // Looks for an active lock on the row held by a session that is not deleted.
                DataTable h = acc.Table("SELECT l.sys_pk, l.sys_token FROM sys_lockinfo l INNER JOIN sys_session s ON s.sys_pk=l.sys_token " +
                    "WHERE l.sys_table=@t AND l.sys_row=@r AND l.sys_active=1 AND IFNULL(s.sys_deleted,0)=0 LIMIT 1", "t", t, "r", sys_pk);
                if (h.Rows.Count > 0)
                {
                    // Locking a record this session already holds returns the existing lock id
                    // instead of adding a second row.
                    if (Convert.ToInt32(h.Rows[0]["sys_token"]) == k) return Convert.ToInt32(h.Rows[0]["sys_pk"]);
                    throw new Exception("El registro " + sys_pk + " de " + tablename + " está bloqueado por otra sesión");
                }
                acc.Exec("INSERT INTO sys_lockinfo (sys_guid,sys_dtcreated,sys_timestamp,sys_recver,sys_deleted,sys_lock,sys_table,sys_row,sys_token,sys_active) " +
                    "VALUES (REPLACE(UUID(),'-',''),NOW(),NOW(),0,0,0,@t,@r,@k,1)", "t", t, "r", sys_pk, "k", k);
                int id = (int)acc.LastInsertId();
                // The record's own sys_lock column is set to the lock id, which freeEntity later
                // compares before clearing.
                acc.Exec("UPDATE " + Q(tablename) + " SET sys_lock=@id WHERE sys_pk=@r", "id", id, "r", sys_pk);
                return id;
            }
            catch (Exception e) { acc.SetError(e); return 0; }
        }

        /// <summary>
        /// Frees a lock of this session; false when it is not an active lock of this session.
        /// </summary>
        public bool freeEntity(int lockid)
        {
            acc.ClearError();
            try
            {
                DataTable t = acc.Table("SELECT c.objectname, l.sys_row FROM sys_lockinfo l INNER JOIN sys_catalog c ON c.sys_pk=l.sys_table " +
                    "WHERE l.sys_pk=@id AND l.sys_token=@k AND l.sys_active=1", "id", lockid, "k", Token());
                // An unknown, inactive or foreign lock gives false with no error recorded.
                if (t.Rows.Count < 1) return false;
                acc.Exec("UPDATE sys_lockinfo SET sys_active=0, sys_timestamp=NOW() WHERE sys_pk=@id", "id", lockid);
                // sys_lock is reset only while the record still holds this lock id, so a later
                // lock on the row is not wiped.
                acc.Exec("UPDATE " + Q(t.Rows[0]["objectname"].ToString()) + " SET sys_lock=0 WHERE sys_pk=@r AND sys_lock=@id", "r", t.Rows[0]["sys_row"], "id", lockid);
                return true;
            }
            catch (Exception e) { acc.SetError(e); return false; }
        }

        /// <summary>
        /// Whether lockid is an active lock of this session on a record of table.
        /// </summary>
        public bool checkLock(int lockid, string table)
        {
            acc.ClearError();
            try
            {
                // Unlike OwnLock this does not check the row, only that the lock belongs to this
                // session on some record of table.
                return acc.Scalar("SELECT l.sys_pk FROM sys_lockinfo l INNER JOIN sys_catalog c ON c.sys_pk=l.sys_table " +
                    "WHERE l.sys_pk=@id AND c.objectname=@t AND l.sys_active=1 AND l.sys_token=@k", "id", lockid, "t", table, "k", Token()) != null;
            }
            catch (Exception e) { acc.SetError(e); return false; }
        }
        #endregion
    }
}
