using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using talnoza.Data.DataModel;
using DA = talnoza.Data.DataAccess;

namespace talnoza.Connections.Adapters.MY_SQL
{
    /// <summary>
    /// DDL for MariaDB/MySQL on the database selected by Access.setDB. Every table carries the
    /// control columns; the columns of a field come from its definition class (a string of up to
    /// 2048 characters is a VARCHAR, a longer one TEXT; an Entity field is an INT holding the
    /// linked sys_pk; a Childs field has none). Errors go to LastException and give false.
    /// </summary>
    public partial class Definition : DA.Definition
    {
        private readonly Access acc;
        private readonly List<string> commands = new List<string>();

        internal Definition(Access access)
        {
            acc = access;
        }

        public bool logCommands { get; set; }
        public List<string> Commands { get { return commands; } }

        private static string Q(string n) { return Manipulation.Q(n); }

        /// <summary>
        /// Runs the DDL statements in order, recording them when logCommands is set.
        /// </summary>
        private bool Run(params string[] sql)
        {
            acc.ClearError();
            try
            {
                foreach (string s in sql)
                {
                    if (logCommands) commands.Add(s);
                    acc.Exec(s);
                }
                return true;
            }
            catch (Exception e) { acc.SetError(e); return false; }
        }

        private bool Ask(string sql, params object[] nv)
        {
            acc.ClearError();
            try { return acc.Scalar(sql, nv) != null; }
            catch (Exception e) { acc.SetError(e); return false; }
        }

        /// <summary>
        /// "schema.table" is looked up in schema, a bare name in the selected database.
        /// </summary>
        private static string Schema(ref string table)
        {
            int i = table.IndexOf('.');
            if (i < 0) return null;
            string s = table.Substring(0, i);
            table = table.Substring(i + 1);
            return s;
        }

        internal static string ColumnType(object field)
        {
            if (field is boolFieldDef) return "TINYINT(1)";
            if (field is shortFieldDef) return "SMALLINT";
            if (field is intFieldDef) return "INT";
            if (field is longFieldDef) return "BIGINT";
            if (field is decimalFieldDef) return "DECIMAL(" + ((decimalFieldDef)field).precision + "," + ((decimalFieldDef)field).scale + ")";
            if (field is stringFieldDef)
            {
                int n = ((stringFieldDef)field).size;
                return n <= 2048 ? "VARCHAR(" + Math.Max(n, 1) + ")" : n <= 16383 ? "TEXT" : "LONGTEXT";
            }
            if (field is binaryFieldDef) return ((binaryFieldDef)field).size <= 65535 ? "BLOB" : "LONGBLOB";
            if (field is datetimeFieldDef) return "DATETIME";
            if (field is dateFieldDef) return "DATE";
            if (field is timeFieldDef) return "TIME";
            if (field is entityFieldDef) return "INT";
            return null;
        }

        private static string ColumnDef(FieldDef f)
        {
            return Q(f.field) + " " + ColumnType(f) + (f.required ? " NOT NULL" : " NULL");
        }

        public bool createDatabase(string name)
        {
            return Run("CREATE DATABASE " + Q(name) + " CHARACTER SET utf8mb4");
        }

        public bool dropDatabase(string name)
        {
            return Run("DROP DATABASE " + Q(name));
        }

        private const string ControlColumns = "sys_pk INT NOT NULL AUTO_INCREMENT, sys_guid VARCHAR(32) NULL, sys_timestamp DATETIME NULL, " +
            "sys_dtcreated DATETIME NULL, sys_deleted TINYINT(1) NOT NULL DEFAULT 0, sys_lock INT NOT NULL DEFAULT 0, sys_recver INT NOT NULL DEFAULT 0";

        /// <summary>
        /// A table with the control columns only (sys_pk the key, sys_guid unique); fails when it
        /// exists.
        /// </summary>
        public bool createTable(string name)
        {
            return Run("CREATE TABLE " + Q(name) + " (" + ControlColumns + ", PRIMARY KEY (sys_pk), UNIQUE KEY uq_sys_guid (sys_guid)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4");
        }

        public bool dropTable(string table)
        {
            return Run("DROP TABLE " + Q(table));
        }

        /// <summary>
        /// Adds the fields' columns, or changes an existing column to the field's definition;
        /// control fields and fields without a column are passed over, a unique field gets a unique
        /// index (not on TEXT or BLOB columns).
        /// </summary>
        public bool addFields(string table, List<object> fields)
        {
            List<string> sql = new List<string>();
            foreach (object o in fields)
            {
                FieldDef f = o as FieldDef;
                if (f == null || ColumnType(f) == null || Manipulation.IsControl(f.field)) continue;
                bool exists = fieldExist(table, f.field);
                if (acc.LastException.Exception != null) return false;
                sql.Add("ALTER TABLE " + Q(table) + (exists ? " MODIFY COLUMN " : " ADD COLUMN ") + ColumnDef(f));
                string t = ColumnType(f);
                if (f.unique && !exists && !t.EndsWith("TEXT") && !t.EndsWith("BLOB"))
                    sql.Add("ALTER TABLE " + Q(table) + " ADD UNIQUE INDEX " + Q("uq_" + f.field) + " (" + Q(f.field) + ")");
            }
            return Run(sql.ToArray());
        }

        public bool dropField(string table, string field)
        {
            return Run("ALTER TABLE " + Q(table) + " DROP COLUMN " + Q(field));
        }

        /// <summary>
        /// fields is a comma-separated column list.
        /// </summary>
        public bool addIndex(string table, string idxname, string fields, bool unique)
        {
            List<string> cols = new List<string>();
            foreach (string c in fields.Split(',')) if (c.Trim() != "") cols.Add(Q(c.Trim()));
            return Run("CREATE " + (unique ? "UNIQUE " : "") + "INDEX " + Q(idxname) + " ON " + Q(table) + " (" + string.Join(",", cols) + ")");
        }

        /// <summary>
        /// The index of that name, or else the one that indexExist finds over exactly those
        /// comma-separated columns (020 DataModel drops a field's index by the column name).
        /// </summary>
        public bool dropIndex(string table, string idxname)
        {
            string t = table, s = Schema(ref t);
            object n = null;
            try
            {
                n = acc.Scalar("SELECT index_name FROM information_schema.statistics WHERE table_schema=IFNULL(@s,DATABASE()) AND table_name=@t " +
                    "GROUP BY index_name HAVING index_name=@i OR GROUP_CONCAT(column_name ORDER BY seq_in_index)=@c ORDER BY index_name=@i DESC LIMIT 1",
                    "s", s, "t", t, "i", idxname, "c", (idxname ?? "").Replace(" ", ""));
            }
            catch (Exception) { }
            return Run("DROP INDEX " + Q((n as string) ?? idxname) + " ON " + Q(table));
        }

        /// <summary>
        /// Adds the control columns that an existing table lacks; false when the table does not
        /// exist.
        /// </summary>
        public bool update_table(string name)
        {
            if (!tableExist(name)) return false;
            List<string> sql = new List<string>();
            foreach (string c in ControlColumns.Split(','))
            {
                string col = c.Trim();
                string n = col.Substring(0, col.IndexOf(' '));
                if (fieldExist(name, n)) continue;
                sql.Add(n == "sys_pk" ? "ALTER TABLE " + Q(name) + " ADD COLUMN " + col + " PRIMARY KEY FIRST" : "ALTER TABLE " + Q(name) + " ADD COLUMN " + col);
            }
            return Run(sql.ToArray());
        }

        /// <summary>
        /// An enumeration table: id (the value, key) and const (the name).
        /// </summary>
        public bool createEnumTable(string Name, Dictionary<string, int> DataEnum)
        {
            if (!Run("CREATE TABLE " + Q(Name) + " (id INT NOT NULL, const VARCHAR(250) NULL, PRIMARY KEY (id)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4")) return false;
            try
            {
                foreach (KeyValuePair<string, int> kv in DataEnum)
                    acc.Exec("INSERT INTO " + Q(Name) + " (id,const) VALUES (@id,@const)", "id", kv.Value, "const", kv.Key);
                return true;
            }
            catch (Exception e) { acc.SetError(e); return false; }
        }

        /// <summary>
        /// The table named like the enumeration type of eObj (as the entities' intFieldDef.enumeration
        /// and the batch queries of 019 name it, e.g. sys_batch_state), with all its members.
        /// </summary>
        public bool createEnumTable(Enum eObj)
        {
            Dictionary<string, int> d = new Dictionary<string, int>();
            foreach (object v in Enum.GetValues(eObj.GetType())) d[Enum.GetName(eObj.GetType(), v)] = Convert.ToInt32(v);
            return createEnumTable(eObj.GetType().Name, d);
        }

        public bool createConstraint(string sourceTable, string sourceField, string targetTable, string targetField)
        {
            string n = "fk_" + sourceTable + "_" + sourceField;
            if (n.Length > 64) n = n.Substring(0, 64);
            return Run("ALTER TABLE " + Q(sourceTable) + " ADD CONSTRAINT " + Q(n) + " FOREIGN KEY (" + Q(sourceField) + ") REFERENCES " + Q(targetTable) + " (" + Q(targetField) + ")");
        }

        public bool dropConstraint(string nameTable, string nameConstraint)
        {
            return Run("ALTER TABLE " + Q(nameTable) + " DROP FOREIGN KEY " + Q(nameConstraint));
        }

        /// <summary>
        /// Renames the column currName to newField.field with newField's definition, keeping its
        /// data.
        /// </summary>
        public bool updateField(string Table, string currName, FieldDef newField)
        {
            return Run("ALTER TABLE " + Q(Table) + " CHANGE COLUMN " + Q(currName) + " " + ColumnDef(newField));
        }

        public bool tableExist(string Name)
        {
            string s = Schema(ref Name);
            return Ask("SELECT 1 FROM information_schema.tables WHERE table_schema=IFNULL(@s,DATABASE()) AND table_name=@t", "s", s, "t", Name);
        }

        public bool fieldExist(string nameTable, string nameField)
        {
            string s = Schema(ref nameTable);
            return Ask("SELECT 1 FROM information_schema.columns WHERE table_schema=IFNULL(@s,DATABASE()) AND table_name=@t AND column_name=@c",
                "s", s, "t", nameTable, "c", nameField);
        }

        /// <summary>
        /// An index of that name, or one over exactly those comma-separated columns.
        /// </summary>
        public bool indexExist(string nameTable, string nameIndex)
        {
            string s = Schema(ref nameTable);
            return Ask("SELECT index_name FROM information_schema.statistics WHERE table_schema=IFNULL(@s,DATABASE()) AND table_name=@t " +
                "GROUP BY index_name HAVING index_name=@i OR GROUP_CONCAT(column_name ORDER BY seq_in_index)=@c LIMIT 1",
                "s", s, "t", nameTable, "i", nameIndex, "c", (nameIndex ?? "").Replace(" ", ""));
        }

        public bool constraintExist(string nameTable, string nameConstraint)
        {
            string s = Schema(ref nameTable);
            return Ask("SELECT 1 FROM information_schema.table_constraints WHERE constraint_schema=IFNULL(@s,DATABASE()) AND table_name=@t AND constraint_name=@c",
                "s", s, "t", nameTable, "c", nameConstraint);
        }

        private static readonly string[] systemObjects = { "profile", "sitem", "sys_catalog", "sys_lockinfo", "sys_session", "sys_temp_permissions",
            "tuser", "user_usergroup_", "usergroup", "qrygroupprofile", "qryuserprofile", "qryusersbygroup" };

        /// <summary>
        /// Whether sName is an object of the system model (the security and sys_ tables and their
        /// views) that already stands in the database, so that the application does not build it.
        /// </summary>
        public bool EntityObjectSystem(string sName)
        {
            string n = (sName ?? "").ToLowerInvariant();
            if (Array.IndexOf(systemObjects, n) < 0 && !n.StartsWith("sys_")) return false;
            return tableExist(sName);
        }

        /// <summary>
        /// The views of the security model: users by group, permissions (sitem.itemid) by group
        /// and by user; and GetTaskPercentProgressState, the progress of each batch run.
        /// </summary>
        public bool create_func_proc_view_system()
        {
            return Run(
                "CREATE OR REPLACE VIEW qryusersbygroup AS SELECT g.sys_pk AS usergroup, g.groupid, u.sys_pk AS tuser, u.userid, u.username " +
                "FROM user_usergroup_ ug INNER JOIN usergroup g ON g.sys_pk=ug.`groups` INNER JOIN tuser u ON u.sys_pk=ug.users",
                "CREATE OR REPLACE VIEW qrygroupprofile AS SELECT g.sys_pk AS usergroup, g.groupid, i.sys_pk AS sitem, i.itemid, i.description " +
                "FROM profile p INNER JOIN usergroup g ON g.sys_pk=p.usergroup INNER JOIN sitem i ON i.sys_pk=p.item",
                "CREATE OR REPLACE VIEW qryuserprofile AS SELECT DISTINCT u.sys_pk AS tuser, u.userid, i.sys_pk AS sitem, i.itemid " +
                "FROM tuser u INNER JOIN user_usergroup_ ug ON ug.users=u.sys_pk INNER JOIN profile p ON p.usergroup=ug.`groups` INNER JOIN sitem i ON i.sys_pk=p.item",
                // progress (pp, 0..100) of a batch run: the task logs' progress, each already scaled to its share
                "CREATE OR REPLACE VIEW GetTaskPercentProgressState AS SELECT batch_log, SUM(IFNULL(task_progress,0)) AS pp " +
                "FROM sys_batch_task_log GROUP BY batch_log");
        }
    }
}
