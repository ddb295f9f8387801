/*
 * Builds the system tables from the login model, one public method per object: entity tables from
 * their field definitions, enumeration tables from their members.
 */
using System.Collections.Generic;
using talnoza.Data.DataModel;
using talnoza.Login.Model;

namespace talnoza.Connections.Adapters.MY_SQL
{
    /// <summary>
    /// The system tables, built from the entities and enumerations of the login model (002).
    /// </summary>
    public partial class Definition
    {
        /// <summary>
        /// Copies the entity's fields into a list, the type addFields takes. If createTable fails
        /// because the table exists, &amp;&amp; skips addFields.
        /// </summary>
        private bool CreateFrom(Entity e)
        {
            List<object> fields = new List<object>();
            foreach (object f in e) fields.Add(f);
            return createTable(e.table) && addFields(e.table, fields);
        }

        public bool create_sys_session() { return CreateFrom(new sys_session()); }
        public bool create_sys_catalog() { return CreateFrom(new sys_catalog()); }
        public bool create_sys_lockinfo() { return CreateFrom(new sys_lockinfo()); }
        public bool create_sys_tuser() { return CreateFrom(new tuser()); }
        public bool create_sys_temp_permissions() { return CreateFrom(new sys_temp_permissions()); }
        /// <summary>
        /// The index is added after addFields, since batch_name must exist as a column first.
        /// </summary>
        public bool create_sys_batch() { return CreateFrom(new sys_batch()) && addIndex("sys_batch", "idx_batch_name", "batch_name", true); }
        public bool create_sys_batch_task() { return CreateFrom(new sys_batch_task()); }
        public bool create_sys_batch_log() { return CreateFrom(new sys_batch_log()); }
        public bool create_sys_batch_task_log() { return CreateFrom(new sys_batch_task_log()); }
        /// <summary>
        /// Only the member's type matters: the table is named after it and gets one row per member.
        /// </summary>
        public bool create_enum_sys_batch_state() { return createEnumTable(sys_batch_state.PorIniciar); }
        public bool create_enum_sys_task_state() { return createEnumTable(sys_task_state.EnEspera); }
        public bool create_enum_sys_batch_schedule() { return createEnumTable(sys_batch_schedule.PorUnicaOcasión); }
    }
}
