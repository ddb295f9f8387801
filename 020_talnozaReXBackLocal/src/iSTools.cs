/*
 * Packs the files of one folder into a zip archive and unpacks archives, and reads the names and
 * source text of tables, views, procedures and functions from SQL Server, MySQL and PostgreSQL
 * through a shared Access object. ZipTools reports failure by returning false and leaving a
 * message in errDes instead of throwing. The three engine classes share one shape: each static
 * method builds a catalog query with quotes and names escaped through SqlText, and registers it in
 * acc.Engine.SQLdictionary under a fixed key. It then tries to select acc.Engine.DefaultSchema,
 * ignoring any error, and runs the query by that key through the object returned by
 * acc.getDataQuery. List methods gather the first column of every row, definition methods return
 * one text value, and TypeOfCommand returns UNKNOW in all three classes.
 */
using talnoza.ReXBack.Interfaces;


namespace talnoza.ReXBack.Local
{
    /// <summary>
    /// Wraps System.IO.Compression for one-level folder archives; an instance keeps the message of
    /// its last failure in errDes.
    /// </summary>
    public class ZipTools
    {
        /// <summary>
        /// Returns true once every top-level file of DirSource is stored in FileTarget. Empty
        /// arguments are rejected before any disk access, and all other failures (missing folder,
        /// existing target, locked file) are caught and turned into false with a message.
        /// </summary>
        public bool Comprimir(string DirSource, string FileTarget)
        {
            try
            {
                if (string.IsNullOrEmpty(DirSource))
                {
                    errDes = "La ruta que contiene los archivos no puede ser nula o vacia.";
                    return false;
                }

                if (string.IsNullOrEmpty(FileTarget))
                {
                    errDes = "La ruta de salida del archivo no puede ser nula o vacia.";
                    return false;
                }

                // GetExtension returns an empty string when the name has no extension, so "backup"
                // becomes "backup.zip" while "backup.tar" is kept as given. The null test cannot
                // match here, because FileTarget was already checked for null.
                if (System.IO.Path.GetExtension(FileTarget) == "" || System.IO.Path.GetExtension(FileTarget) == null)
                    FileTarget += ".zip";

                // GetFiles without a search option returns only the files directly in DirSource,
                // so subfolders and their contents are not archived.
                var files = System.IO.Directory.GetFiles(DirSource);

                // Create mode makes a new archive and fails if FileTarget already exists. Each
                // entry is named by the bare file name, so the archive is flat, and an empty
                // folder yields a valid archive with no entries.
                using (var zip = System.IO.Compression.ZipFile.Open(FileTarget, System.IO.Compression.ZipArchiveMode.Create))
                    foreach (var f in files)
                        System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, f, System.IO.Path.GetFileName(f));
                // The using block has disposed the archive by this point, which writes the central
                // directory, so the file is complete before true is returned.
                return true;

            }
            catch (System.Exception ex)
            {
                // A failure partway through can leave a partly written archive at FileTarget; only
                // the message is recorded here.
                errDes = "Error al comprimir: " + ex.Message;
                return false;
            }

        }

        /// <summary>
        /// The destination is checked before the zip path.
        /// </summary>
        public bool Descomprimir(string FileZip, string DirTarget)
        {
            // Returns true when the whole archive has been extracted into DirTarget.
            // ExtractToDirectory creates the folder if needed but throws when an extracted file
            // would overwrite an existing one, and that case ends in the catch below as false.
            try
            {
                if (string.IsNullOrEmpty(DirTarget))
                {
                    errDes = "La ruta para descomprimir los archivos no puede ser nula o vacia.";
                    return false;
                }

                if (string.IsNullOrEmpty(FileZip))
                {
                    errDes = "No ha especificado el archivos a descomprimir.";
                    return false;
                }

                // Entry paths inside the archive are kept, so nested entries recreate their
                // subfolders under DirTarget.
                System.IO.Compression.ZipFile.ExtractToDirectory(FileZip, DirTarget);
                return true;

            }
            catch (System.Exception ex)
            {
                // The message is prefixed with a generic "Error: " rather than the one Comprimir
                // uses, so callers cannot tell the two operations apart by prefix alone.
                errDes = "Error: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Written only on failure; a successful call leaves the previous message in place, so it
        /// is meaningful only right after a false result.
        /// </summary>
        public string errDes = "";
    }

    /// <summary>
    /// Kinds of DDL statement. The first seven members take their default values 0 to 6 in order
    /// (CREATE_TABLE is 0, DROP_PROC is 6).
    /// </summary>
    public enum TypeOfSQLCommand
    {
        CREATE_TABLE,
        CREATE_VIEW,
        CREATE_PROC,
        ALTER_TABLE,
        DROP_TABLE,
        DROP_VIEW,
        DROP_PROC,
        /// <summary>
        /// Set apart at 999 so that adding members after DROP_PROC does not change its value.
        /// </summary>
        UNKNOW = 999
    }


    /// <summary>
    /// String helpers for building SQL text by concatenation; each one returns null for null input,
    /// which string concatenation and string.Format then treat as an empty string.
    /// </summary>
    internal static class SqlText
    {
        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal, for example O'Brien becomes
        /// O''Brien.
        /// </summary>
        public static string Literal(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Doubles backslashes as well as single quotes, since MySQL treats a backslash in a string
        /// literal as an escape: a\b'c becomes a\\b''c.
        /// </summary>
        public static string MySqlLiteral(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Quotes a MySQL identifier in backticks and doubles any backtick inside it, so my`view
        /// becomes `my``view`.
        /// </summary>
        public static string MySqlName(string value)
        {
            return value == null ? null : "`" + value.Replace("`", "``") + "`";
        }
    }


    /// <summary>
    /// Catalog queries for SQL Server. The list queries read INFORMATION_SCHEMA views, and the
    /// definition queries read sys.sql_modules.
    /// </summary>
    public class SQL_SERVER
    {
        /// <summary>
        /// Names of stored procedures whose catalog matches DefaultSchema, compared without regard
        /// to case. The list is fully built before it is returned, and it is empty when the query
        /// yields no table.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Procs(talnoza.Data.DataAccess.Access acc)
        {
            // Every method in this file passes this same key first to SQLdictionary.add and then
            // to the query call, so the key ties the text just registered to the execution that
            // follows it.
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();
            acc.Engine.SQLdictionary.add(key, string.Format("select routine_name from information_schema.routines " +
               " where routine_type = 'PROCEDURE' and lower(routine_catalog)=lower('{0}')", SqlText.Literal(acc.Engine.DefaultSchema)));

            try
            {
                // Any exception from setDB is swallowed, so the query below still runs on whatever
                // database the connection is already using.
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                // Column 0 holds the routine name; ToString turns a DBNull value into an empty
                // string rather than failing.
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Same steps as get_Procs, with routine_type set to FUNCTION, so only functions are
        /// listed.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Funcs(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();
            acc.Engine.SQLdictionary.add(key, string.Format("select routine_name from information_schema.routines " +
               " where routine_type = 'FUNCTION' and lower(routine_catalog)=lower('{0}')", SqlText.Literal(acc.Engine.DefaultSchema)));

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Lists every view in the connection's current database.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Views(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            // The query has no database or schema filter, so which views appear depends on where
            // the connection points after the setDB attempt.
            acc.Engine.SQLdictionary.add(key, "SELECT table_name FROM INFORMATION_SCHEMA.VIEWS");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Lists base tables only; the TABLE_TYPE filter leaves views out of the
        /// INFORMATION_SCHEMA.TABLES rows.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Tables(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            acc.Engine.SQLdictionary.add(key, "SELECT table_name FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE='BASE TABLE'");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Returns the stored source text of a view, or an empty string when OBJECT_ID finds
        /// nothing.
        /// </summary>
        public static string get_ViewDef(talnoza.Data.DataAccess.Access acc, string viewName)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            // OBJECT_ID resolves viewName in the current database, so a name may be given with or
            // without its schema prefix, for example dbo.v1 or v1.
            acc.Engine.SQLdictionary.add(key, "SELECT definition FROM sys.sql_modules WHERE object_id = (OBJECT_ID('" + SqlText.Literal(viewName) + "'))");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            // A null scalar becomes an empty string through ??, and a DBNull result also gives an
            // empty string through ToString.
            object code = q.scalar(key, null) ?? "";
            return code.ToString();
        }

        /// <summary>
        /// Same query as get_ViewDef, because sys.sql_modules holds the text of views, procedures
        /// and functions alike.
        /// </summary>
        public static string get_ProcDef(talnoza.Data.DataAccess.Access acc, string procName)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            acc.Engine.SQLdictionary.add(key, "SELECT definition FROM sys.sql_modules WHERE object_id = (OBJECT_ID('" + SqlText.Literal(procName) + "'))");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            object code = q.scalar(key, null) ?? "";
            return code.ToString();
        }

        /// <summary>
        /// Same query again, keyed by the function name.
        /// </summary>
        public static string get_FuncDef(talnoza.Data.DataAccess.Access acc, string funcName)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            acc.Engine.SQLdictionary.add(key, "SELECT definition FROM sys.sql_modules WHERE object_id = (OBJECT_ID('" + SqlText.Literal(funcName) + "'))");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            object code = q.scalar(key, null) ?? "";
            return code.ToString();
        }
           
        /// <summary>
        /// Returns UNKNOW for every input, including null; the sql argument is not read.
        /// </summary>
        public static TypeOfSQLCommand TypeOfCommand(string sql)
        {

            return TypeOfSQLCommand.UNKNOW;
        }
    }



    /// <summary>
    /// Catalog queries for MySQL. The lists come from mysql.proc and information_schema, and the
    /// definitions come from SHOW CREATE statements.
    /// </summary>
    public class MY_SQL
    {
        /// <summary>
        /// Procedure names from mysql.proc for the database named by DefaultSchema, compared
        /// without regard to case.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Procs(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();
            

            // MySqlLiteral is used here rather than Literal, because backslashes inside MySQL
            // string literals would otherwise act as escapes.
            acc.Engine.SQLdictionary.add(key, string.Format("SELECT name FROM mysql.proc p where lower(db)=lower('{0}') and type='PROCEDURE'", SqlText.MySqlLiteral(acc.Engine.DefaultSchema)));

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Same steps as get_Procs, filtered on type FUNCTION.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Funcs(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();


            acc.Engine.SQLdictionary.add(key, string.Format("SELECT name FROM mysql.proc p where lower(db)=lower('{0}') and type='FUNCTION'", SqlText.MySqlLiteral(acc.Engine.DefaultSchema)));

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Views of the DefaultSchema database, taken from information_schema.TABLES rows whose
        /// type is VIEW.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Views(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            // Unlike the SQL Server version, this query filters on the schema itself, so the
            // result does not depend on the current database.
            acc.Engine.SQLdictionary.add(key, "SELECT TABLE_NAME FROM information_schema.TABLES WHERE lower(TABLE_SCHEMA)=lower('" +
               SqlText.MySqlLiteral(acc.Engine.DefaultSchema) + "') AND TABLE_TYPE='VIEW'");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Same query as get_Views with TABLE_TYPE set to BASE TABLE.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Tables(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            acc.Engine.SQLdictionary.add(key, "SELECT TABLE_NAME FROM information_schema.TABLES WHERE lower(TABLE_SCHEMA)=lower('" +
               SqlText.MySqlLiteral(acc.Engine.DefaultSchema) + "') AND TABLE_TYPE='BASE TABLE'");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;
        }

        /// <summary>
        /// Returns CREATE statement text for a view, or null when no row comes back, where the SQL
        /// Server and PostgreSQL versions return an empty string.
        /// </summary>
        public static string get_ViewDef(talnoza.Data.DataAccess.Access acc, string viewName)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            // Both names are backtick-quoted by MySqlName, for example `db`.`v1`.
            acc.Engine.SQLdictionary.add(key, "SHOW CREATE VIEW " + SqlText.MySqlName(acc.Engine.DefaultSchema) + "."+ SqlText.MySqlName(viewName));

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            // SHOW CREATE VIEW returns the view name in column 0 and the statement in column 1,
            // hence index 1.
            var tb = (System.Data.DataTable)q.datatable(key, null);
            string code = null;
            if (tb != null)
                if (tb.Rows.Count > 0)
                    code = tb.Rows[0][1].ToString();

            if(!string.IsNullOrEmpty(code))
            {
                // The leading part of the statement, such as the ALGORITHM, DEFINER and SQL
                // SECURITY clauses, is cut off at the first VIEW found. For example, CREATE
                // ALGORITHM=UNDEFINED DEFINER=`u`@`%` VIEW `v1` AS select 1 becomes CREATE OR
                // REPLACE VIEW v1 AS select 1.
                int index = code.ToUpper().IndexOf("VIEW");
                // An index of -1 (not found) or 0 leaves the text unchanged apart from the
                // backtick removal below.
                if (index > 0)
                    code = "CREATE OR REPLACE " + code.Substring(index);
                // Removes every backtick anywhere in the text, not only around identifiers.
                code=code.Replace("`", "");
            }

            return code;

        }

        /// <summary>
        /// Returns procedure text starting at CREATE PROCEDURE, or null when there is no row.
        /// </summary>
        public static string get_ProcDef(talnoza.Data.DataAccess.Access acc, string procName)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();
            acc.Engine.SQLdictionary.add(key, "SHOW CREATE PROCEDURE " + SqlText.MySqlName(acc.Engine.DefaultSchema) + "." + SqlText.MySqlName(procName));

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            // SHOW CREATE PROCEDURE returns the name, then sql_mode, then the statement, so the
            // statement is in column 2.
            var tb = (System.Data.DataTable)q.datatable(key, null);
            string code = null;
            if (tb != null)
                if (tb.Rows.Count > 0)
                    code = tb.Rows[0][2].ToString();


            if (!string.IsNullOrEmpty(code))
            {
                // The text from the first PROCEDURE onward is prefixed with CREATE, which drops a
                // DEFINER clause; CREATE DEFINER=`u`@`%` PROCEDURE `p`() ... becomes CREATE
                // PROCEDURE p() ....
                int index = code.ToUpper().IndexOf("PROCEDURE");
                if (index > 0)
                    code = "CREATE " + code.Substring(index);
                code = code.Replace("`", "");
            }

            return code;

        }

        /// <summary>
        /// Same as get_ProcDef, using SHOW CREATE FUNCTION, whose statement also sits in column 2,
        /// and cutting at FUNCTION.
        /// </summary>
        public static string get_FuncDef(talnoza.Data.DataAccess.Access acc, string funcName)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();
            acc.Engine.SQLdictionary.add(key, "SHOW CREATE FUNCTION " + SqlText.MySqlName(acc.Engine.DefaultSchema) + "." + SqlText.MySqlName(funcName));

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            string code = null;
            if (tb != null)
                if (tb.Rows.Count > 0)
                    code = tb.Rows[0][2].ToString();


            if (!string.IsNullOrEmpty(code))
            {
                int index = code.ToUpper().IndexOf("FUNCTION");
                if (index > 0)
                    code = "CREATE " + code.Substring(index);
                code = code.Replace("`", "");
            }
            return code;
        }

        /// <summary>
        /// Returns UNKNOW for every input; the sql argument is not read.
        /// </summary>
        public static TypeOfSQLCommand TypeOfCommand(string sql)
        {

            return TypeOfSQLCommand.UNKNOW;
        }
    }



    /// <summary>
    /// Catalog queries for PostgreSQL. Schemas whose names match pg_% or information_% are left out
    /// of the lists, which removes the system catalogs.
    /// </summary>
    public class POSTGRE_SQL
    {
        /// <summary>
        /// Procedures of the catalog matching DefaultSchema, compared without regard to case, with
        /// system schemas left out.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Procs(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            acc.Engine.SQLdictionary.add(key, string.Format("select routine_name from information_schema.routines" +
               " where routine_type = 'PROCEDURE' and not routine_schema like 'pg_%'" +
               " and  not routine_schema like 'information_%' and lower(routine_catalog)=lower('{0}')", SqlText.Literal(acc.Engine.DefaultSchema)));

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Same as get_Procs with routine_type FUNCTION.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Funcs(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            acc.Engine.SQLdictionary.add(key, string.Format("select routine_name from information_schema.routines" +
               " where routine_type = 'FUNCTION' and not routine_schema like 'pg_%'" +
               " and  not routine_schema like 'information_%' and lower(routine_catalog)=lower('{0}')", SqlText.Literal(acc.Engine.DefaultSchema)));

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Views from all non-system schemas of the current database. Only table_name is returned,
        /// so views with the same name in two schemas show up as two equal entries.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Views(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            acc.Engine.SQLdictionary.add(key, "SELECT table_name FROM information_schema.views" +
               " where not table_schema like 'pg_%' and not table_schema like 'information_%'");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Base tables from non-system schemas; like get_Views, the schema name is not returned.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> get_Tables(talnoza.Data.DataAccess.Access acc)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var lst = new System.Collections.Generic.List<string>();
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            acc.Engine.SQLdictionary.add(key, "SELECT table_name FROM information_schema.tables" +
               " where not table_schema like 'pg_%' and not table_schema like 'information_%'" +
               " and table_type='BASE TABLE'");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            var tb = (System.Data.DataTable)q.datatable(key, null);
            if (tb != null)
            {
                foreach (System.Data.DataRow r in tb.Rows)
                    lst.Add(r[0].ToString());
            }

            return lst;

        }

        /// <summary>
        /// Returns the view's SELECT text or an empty string; a view name that cannot be resolved
        /// makes the server raise an error here rather than return null.
        /// </summary>
        public static string get_ViewDef(talnoza.Data.DataAccess.Access acc, string viewName)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            // The quoted name is cast to a relation by the server and resolved through the search
            // path, so a schema-qualified name such as public.v1 is accepted.
            acc.Engine.SQLdictionary.add(key, "select pg_get_viewdef('" + SqlText.Literal(viewName) + "')");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            object code = q.scalar(key, null) ?? "";
            return code.ToString();
        }

        /// <summary>
        /// Reads routine_definition for the given procedure name across all non-system schemas,
        /// with no catalog filter.
        /// </summary>
        public static string get_ProcDef(talnoza.Data.DataAccess.Access acc, string procName)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            acc.Engine.SQLdictionary.add(key, "SELECT routine_definition from information_schema.routines"+
                " where routine_type = 'PROCEDURE' and not routine_schema like 'pg_%'" +
               " and  not routine_schema like 'information_%' and routine_name='"+SqlText.Literal(procName)+"'");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            object code = q.scalar(key, null) ?? "";
            return code.ToString();
        }

        /// <summary>
        /// Returns the full CREATE OR REPLACE FUNCTION text produced by pg_get_functiondef, or an
        /// empty string when no pg_proc row matches.
        /// </summary>
        public static string get_FuncDef(talnoza.Data.DataAccess.Access acc, string funcName)
        {
            string key = "Qbf670db3559f43d888b8a8f8ece12130";
            var q = (talnoza.Data.DataAccess.Query)acc.getDataQuery();

            // pg_proc is searched by name only, across all schemas, so overloaded functions or
            // functions with the same name in different schemas yield more than one row.
            acc.Engine.SQLdictionary.add(key, "select pg_get_functiondef(oid) from pg_proc where proname = '" + SqlText.Literal(funcName) + "'");

            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
            }
            catch (System.Exception)
            { }

            object code = q.scalar(key, null) ?? "";
            return code.ToString();
        }

        /// <summary>
        /// Returns UNKNOW for every input; the sql argument is not read.
        /// </summary>
        public static TypeOfSQLCommand TypeOfCommand(string sql)
        {

            return TypeOfSQLCommand.UNKNOW;
        }
    }

}
