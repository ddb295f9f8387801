/*
 * Wraps a data-access controller from a process-wide connection manager in a connection object.
 * The object opens by qualified name, runs SQL, manages transactions and builds basic statements.
 * Base checks the name and sets the static Manager mode, resetting its shared storage when the
 * mode or repository changes. It then creates the Access controller. Every query registers its SQL
 * text in the engine's SQL dictionary under the MD5 hex digest of that text and passes the digest
 * as the query id. The access controller's last exception is cleared before each call and rethrown
 * after it. Database adds INSERT, UPDATE and DELETE builders and typed scalar readers. Devkron
 * logs in at construction and adds entity save, erase and lock calls. Open must succeed before any
 * query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;


using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;

using talnoza.Connections;

namespace talnoza.API.DB
{

    /// <summary>
    /// Holds one Access controller per instance. Every public operation checks the open flag first
    /// and throws through AccException when the connection was never opened.
    /// </summary>
    public class Base
    {
        /// <summary>
        /// Only Open sets this, after the controller is built and the names are stored. From then
        /// on a second Open on the same instance throws.
        /// </summary>
        private bool _isOpen = false;
        /// <summary>
        /// FullQName is the text given to Open. BaseQName is the repository part before the slash,
        /// or empty. RelativeQName is the connection part used to create the controller. For
        /// "repo@grp/conn@app" they are the whole string, "repo@grp" and "conn@app".
        /// </summary>
        public string FullQName { get { return _QName; } }
        public string BaseQName { get { return _BQName; } }
        public string RelativeQName { get { return _RQName; } }
        public bool IsOpen { get { return _isOpen; } }
        private string _RQName="";
        private string _BQName="";
        private string _QName = "";

        /// <summary>
        /// Created by Manager.Storage.NewAccess in InitConnection; stays null until then, which
        /// AccException reports as a null controller.
        /// </summary>
        private Access _Access;

        /// <summary>
        /// Leaves the object closed; Open must be called before any query or transaction method.
        /// </summary>
        public Base(){}

        public Base( string qname)
        {
            // Opens at once, so any validation or connection error from Open propagates out of the
            // constructor.
            Open(qname);
        }

        /// <summary>
        /// Only the whole name is checked for '@' here; with a slash each half is checked again by
        /// the InitConnection overloads. Split('/') takes segment 0 as repository and segment 1 as
        /// connection, so later segments are ignored.
        /// </summary>
        public void Open( string qName )
        {
            if( _isOpen) throw new Exception("La conexión ya está abierta");
            if (string.IsNullOrWhiteSpace(qName)) throw new Exception("No se ha especificado el nombre cualificado (QName) de la conexión");
            if (qName.IndexOf('@') < 0) throw new Exception("El nombre cualificado (QName) " + qName + " no es válido, debe tener la forma NombreConexión@GrupoAplicación");

            if (qName.IndexOf('/') >= 0) 
                InitConnection(qName.Split('/')[1], qName.Split('/')[0]);
            else
            {
                // Without a repository the manager is switched to AMS_Access. Storage is reset
                // only when the mode actually changes, because Manager is static and the reset
                // affects every connection sharing it.
                if (talnoza.Connections.Manager.TypeConnection != talnoza.Connections.eConnecction.AMS_Access)
                {
                    talnoza.Connections.Manager.ResetStorage();
                    talnoza.Connections.Manager.TypeConnection = talnoza.Connections.eConnecction.AMS_Access;
                }
                // This form has no repository, so any previous base name is cleared.
                _BQName = "";
                InitConnection(qName);
            }
            // Reached only if InitConnection did not throw, so a failed Open leaves the object
            // closed and its names unchanged.
            _QName = qName;
            _isOpen = true;
        }

        /// <summary>
        /// Returns rather than throws an exception carrying msg. The inner exception is the
        /// controller's recorded error when one exists, or a note that the controller is null,
        /// which is what callers get when the object was never opened.
        /// </summary>
        internal Exception AccException(string msg)
        {
            Exception r = null;
            if (_Access == null) r = new Exception(msg, new Exception("La interfaz del controlador de Acceso es nula")); 
            else if (_Access.LastException != null)
            {
                if (_Access.LastException.Exception != null) r = new Exception(msg, (Exception)_Access.LastException.Exception);
                else r = new Exception(msg);
            }
            else r = new Exception(msg);
            return r;
        }

        /// <summary>
        /// Creates the controller, surfaces any error it recorded while being created, and selects
        /// the engine's default schema if one is configured. RelativeQName is set only after all of
        /// this succeeds.
        /// </summary>
        private void InitConnection(string qname)
        {

            if (string.IsNullOrWhiteSpace(qname)) throw new Exception("No se ha especificado el nombre cualificado (QName)");
            if (qname.IndexOf('@') < 0) throw new Exception("El nombre cualificado (QName) " + qname + " no es válido, debe tener la forma NombreConexión@GrupoAplicación");

            _Access = talnoza.Connections.Manager.Storage.NewAccess(qname);
            // Runs before the null check so a recorded error wins over the generic message. With a
            // null controller raiseException does nothing and the next line throws instead.
            raiseException();
            if (_Access == null) throw new Exception("No se pudo crear la instancia del controlador de acceso para la conexión " + qname);

            // An empty or blank DefaultSchema skips selection. A false from setDB is reported with
            // the controller's last error attached as inner exception.
            if (!string.IsNullOrWhiteSpace(_Access.Engine.DefaultSchema) && !_Access.setDB(_Access.Engine.DefaultSchema))
                throw AccException("No se pudo seleccionar el esquema " + _Access.Engine.DefaultSchema + " de " + qname);

            _RQName = qname;
        }

        /// <summary>
        /// Repository mode: the manager is moved to AccessThroughAPIREST with this repository name.
        /// Storage is reset when either the mode or the stored repository name differs. BaseQName
        /// is set only after the inner InitConnection succeeds.
        /// </summary>
        private void InitConnection(string qname, string RepoQname )
        {

            if (string.IsNullOrWhiteSpace(RepoQname)) throw new Exception("No se ha especificado el nombre cualificado (QName) de la conexión del repositorio de conexiones");
            if (RepoQname.IndexOf('@') < 0) throw new Exception("El nombre cualificado (QName) " + RepoQname + " correspondiente al repositorio de conexiones no es válido, debe tener la forma NombreConexión@GrupoAplicación");

            if (talnoza.Connections.Manager.TypeConnection != talnoza.Connections.eConnecction.AccessThroughAPIREST || talnoza.Connections.Manager.QNameStorage != RepoQname)
            {
                talnoza.Connections.Manager.ResetStorage();
                talnoza.Connections.Manager.QNameStorage = RepoQname;
                talnoza.Connections.Manager.TypeConnection = talnoza.Connections.eConnecction.AccessThroughAPIREST;
            }

            InitConnection(qname);
            _BQName = RepoQname;
        }

        /// <summary>
        /// Does nothing when a transaction is already in progress, so repeated calls do not start a
        /// second one. A false from begin becomes an exception.
        /// </summary>
        public void BeginTrans()
        {
            if (!_isOpen) throw AccException("La conexión no ha sido abierta");
            if (IsTransactionInProgress) return;
            if (!((Manipulation)_Access.getDataManipulation()).begin()) throw AccException("No se pudo iniciar la transacción.");
        }

        /// <summary>
        /// Unlike BeginTrans, Commit and RollBack throw when no transaction is in progress.
        /// </summary>
        public void Commit()
        {
            if (!_isOpen) throw AccException("La conexión no ha sido abierta");
            if (!IsTransactionInProgress) throw new Exception("No se ha iniciado ninguna transacción");
            if (!((Manipulation)_Access.getDataManipulation()).commit()) throw AccException("No se pudo completar la transacción.");
        }

        public void RollBack()
        {
            if (!_isOpen) throw AccException("La conexión no ha sido abierta");
            if (!IsTransactionInProgress) throw new Exception("No se ha iniciado ninguna transacción");
            if (!((Manipulation)_Access.getDataManipulation()).rollback()) throw AccException("No se pudo deshacer la transacción.");
        }

        /// <summary>
        /// Asked fresh from the manipulation interface on each read. It throws on a closed object,
        /// which also makes BeginTrans, Commit and RollBack throw before touching the controller.
        /// </summary>
        public bool IsTransactionInProgress
        {
            get
            {
                if (!_isOpen) throw AccException("La conexión no ha sido abierta");
                return ((Manipulation)_Access.getDataManipulation()).TransactionInProgress();
            }
        }

        /// <summary>
        /// Returned as object; Devkron casts it back to Access to reach login and entity
        /// operations.
        /// </summary>
        public object GetAccess()
        {
            return _Access;
        }

        /// <summary>
        /// GetTable turns zero rows into null, so this returns null when nothing matches and
        /// otherwise converts only the first row. Errors nest their prefixes, e.g. "GetRecord
        /// Error. GetTable Error. ...".
        /// </summary>
        public Record GetRecord( string sql, Record parameters )
        {
            try
            {
                DataTable dt = GetTable(sql, parameters);
                if (dt == null) return null;
                return Utils.FirstRowToRecord(dt);
            }
            catch (Exception e) { throw new Exception("GetRecord Error. " + e.Message, e); }
        }

        /// <summary>
        /// Follows the pattern shared by all query methods: check open, clear the stored error,
        /// call the query interface with the digest id, then rethrow any error the call recorded.
        /// </summary>
        public object GetScalar(string sql, Record parameters)
        {
            try
            {
                if (!_isOpen) throw AccException("La conexión no ha sido abierta");
                Query ds = (Query)_Access.getDataQuery();
                // Clearing first ensures that raiseException afterwards reacts only to an error
                // from this call, not to one left by an earlier operation.
                clearException();
                object ro = ds.scalar(idQuery(sql, ""), Utils.RecordToParams(parameters, ""));
                raiseException();
                return ro;
            }
            catch (Exception e) { throw new Exception("GetScalar Error. " + e.Message, e); }
        }

        /// <summary>
        /// Parameters are optional; a null Record is passed through to RecordToParams as is.
        /// </summary>
        public DataTable GetTable(string sql, Record parameters = null)
        {
            try
            {
                if (!_isOpen) throw AccException("La conexión no ha sido abierta");
                Query ds = (Query)_Access.getDataQuery();
                clearException();
                DataTable ro = (DataTable)ds.datatable(idQuery(sql, ""), Utils.RecordToParams(parameters, ""));
                raiseException();
                // An empty result is returned as null, so callers must test for null rather than
                // for zero rows.
                if (ro != null && ro.Rows.Count < 1) ro = null;
                return ro;
            }
            catch (Exception e) { throw new Exception("GetTable Error. " + e.Message, e); }
        }

        /// <summary>
        /// Materialises the whole reader into a List of Records typed as object. Each Record maps
        /// column names to values, with DBNull stored as null. When the controller returns no
        /// reader the list is empty.
        /// </summary>
        public object GetList(string sql, Record parameters)
        {
            try
            {
                if (!_isOpen) throw AccException("La conexión no ha sido abierta");
                List<object> ro = new List<object>();
                Query ds = (Query)_Access.getDataQuery();
                clearException();
                System.Data.IDataReader reader = (System.Data.IDataReader)ds.rowset(idQuery(sql, ""), Utils.RecordToParams(parameters, ""));
                raiseException();
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        Record rec = new Record();
                        for (int x = 0; x < reader.FieldCount; x++)
                        {
                            if (reader.IsDBNull(x))
                                rec[reader.GetName(x)] = null;
                            else
                                rec[reader.GetName(x)] = reader.GetValue(x);
                        }
                        ro.Add(rec);
                    }
                    // The reader is closed only after every row has been read into the list.
                    reader.Close();
                }
                return ro;
            }
            catch (Exception e) { throw new Exception("GetList Error. " + e.Message, e); }
        }

        /// <summary>
        /// Produces 32 lowercase hex characters, two per hash byte through {0:x2}; a byte of 0x0A
        /// becomes "0a". The text is hashed as ASCII bytes.
        /// </summary>
        private string md5(string data)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            byte[] bytes = null;
            StringBuilder sb = new StringBuilder();

            bytes = md5.ComputeHash(encoding.GetBytes(data));
            for (int i = 0; i < bytes.Length; i++)
                sb.AppendFormat("{0:x2}", bytes[i]);
            return sb.ToString();
        }

        /// <summary>
        /// Registers the SQL text in the engine dictionary under a key and returns that key as the
        /// query id. Every caller passes an empty signature, so the key is always the MD5 digest
        /// and identical SQL text always maps to the same key.
        /// </summary>
        private string idQuery(string sql, string firma="")
        {
            if (string.IsNullOrWhiteSpace(sql)) throw new Exception("Comando SQL vacío");
            if (string.IsNullOrWhiteSpace(firma)) firma = md5(sql);
            _Access.Engine.SQLdictionary.add(firma, sql);
            return firma;
        }

        /// <summary>
        /// Returns the integer the controller's execute call reports; parameters default to none.
        /// </summary>
        public int Execute(string sql, Record parameters = null)
        {
            try
            {
                if (!_isOpen) throw AccException("La conexión no ha sido abierta");
                Query ds = (Query)_Access.getDataQuery();
                clearException();
                int ro = ds.execute(idQuery(sql, ""), Utils.RecordToParams(parameters, ""));
                raiseException();
                return ro;
            }
            catch (Exception e) { throw new Exception("Execute Error. " + e.Message, e); }
        }

        /// <summary>
        /// Throws the stored exception object itself, unwrapped, and leaves it stored; callers wrap
        /// it in their own prefixed exception.
        /// </summary>
        internal void raiseException()
        {
            if (_Access != null && _Access.LastException != null && _Access.LastException.Exception != null) throw (Exception)_Access.LastException.Exception;
        }

        /// <summary>
        /// Only the Exception inside LastException is reset; the LastException object itself stays
        /// in place.
        /// </summary>
        internal void clearException()
        {
            if (_Access != null && _Access.LastException != null && _Access.LastException.Exception != null) _Access.LastException.Exception = null;
        }

        /// <summary>
        /// Disconnects the controller but leaves the open flag and names as they are, so a later
        /// Open on this instance still throws.
        /// </summary>
        public void Close()
        {
            if (!_isOpen) throw AccException("La conexión no ha sido abierta");
            _Access.disconnect();
        }

        /// <summary>
        /// Before Open this is the empty string.
        /// </summary>
        override public string ToString() { return FullQName; }

    }


    // Expresiones SQL
    // Para el uso de una función o de otra expresión SQL debe usarse este tipo de dato en lugar de los tipos primitivos
    public class SQL
    {
        /// <summary>
        /// Values of type SQL are written into generated statements verbatim instead of becoming
        /// parameters, which is how functions or column expressions reach INSERT and UPDATE.
        /// </summary>
        public static SQL Expr(string expr) { return new SQL(expr); }

        /// <summary>
        /// These static fields are shared process-wide and read by FromValue on every call. The
        /// DateTime is formatted as given with a literal Z; no conversion to UTC takes place.
        /// </summary>
        public static string DateTimeFormat = "yyyy-MM-ddTHH:mm:ssZ";
        public static string SingleQuotEscapeValue = "''";
        public static string NULL = "NULL";
        public static string TRUE = "1";
        public static string FALSE = "0";

        public string Expression { get; set; }
        public SQL(string expr)
        {
            this.Expression = expr;
        }

        /// <summary>
        /// Converts a value to SQL literal text. Null gives NULL, bool gives 1 or 0, and a string
        /// is quoted with inner quotes doubled, so it's becomes 'it''s'. Other primitives are
        /// written unquoted through ToString. Non-primitive types are quoted without escaping: a
        /// decimal 12.5 becomes '12.5' and an enum value becomes its quoted name.
        /// </summary>
        public static SQL FromValue(object value)
        {
            if (value == null) return new SQL(NULL);
            if (value is SQL) return new SQL(((SQL)value).Expression);

            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean:
                    if (Convert.ToBoolean(value)) return new SQL(TRUE);
                    else return new SQL(FALSE);
                case TypeCode.String:
                    return new SQL("'" + value.ToString().Replace("'", SingleQuotEscapeValue) + "'");
                case TypeCode.DateTime:
                    return new SQL("'" + ((DateTime)value).ToString(DateTimeFormat) + "'");
                default:
                    if (value.GetType().IsPrimitive) return new SQL(value.ToString());
                    else return new SQL("'" + value.ToString() + "'");
            }
        }

        override public string ToString()
        {
            return Expression;
        }
    }

    // Clase de acceso a bases de datos relacionales.
    public class Database : Base
    {

        public Database() { }

        public Database(string qname) : base(qname) { }

        public void Insert(string table, Record rec)
        {
            try
            {
                if (!IsOpen) throw AccException("La conexión no ha sido abierta");
                string sql = "INSERT INTO " + table + " (";
                string values = "";

                foreach (KeyValuePair<string, object> kv in rec)
                {
                    sql = sql + kv.Key + ",";
                    if (kv.Value is SQL)
                        values = values + ((SQL)kv.Value).Expression + ",";
                    else
                        values = values + "@p_" + kv.Key + ",";
                }

                sql = sql.Trim(',') + ") VALUES (" + values.Trim(',') + ");";

                // Para la ejecución del SQL generado, se asegura que en rec:
                // 1) Se guarde la ParameterPrefix actual, para reestablecerla despues de la operación
                // 2) Se establezca ParameterPrefix en "p_"
                // Como el SQL generado sólo considera parámetros con el prefijo "p_", de no hacer ésto, la consulta puede fallar
                string oldPrefix = rec.ParameterPrefix;
                rec.ParameterPrefix = "p_";
                this.Execute(sql, rec);
                rec.ParameterPrefix = oldPrefix;

            }
            catch (Exception e) { throw new Exception("INSERT Error. " + e.Message, e); }

        }

        public void Update(string table, Record rec, string where, Record parameters)
        {
            try
            {
                if (!IsOpen) throw AccException("La conexión no ha sido abierta");
                string sql = "UPDATE " + table + " SET ";

                foreach (KeyValuePair<string, object> kv in rec)
                {
                    sql = sql + kv.Key + " = ";
                    if (kv.Value is SQL)
                        sql = sql + ((SQL)kv.Value).Expression + ",";
                    else
                        sql = sql + "@p__" + kv.Key + ",";
                }

                sql = sql.Trim(',') + " WHERE " + where + ";";
                Record params1 = new Record();
                params1.AddFrom(rec, "p__");
                params1.AddFrom(parameters);

                this.Execute(sql, params1);
            }
            catch (Exception e) { throw new Exception("UPDATE Error. " + e.Message, e); }

        }

        /// <summary>
        /// The where text is inserted as is, and parameters must match the names it uses. A blank
        /// where leaves nothing after WHERE.
        /// </summary>
        public void Delete(string table, string where, Record parameters)
        {
            try
            {
                if (!IsOpen) throw AccException("La conexión no ha sido abierta");
                string sql = "DELETE FROM " + table + " WHERE " + where + ";";
                this.Execute(sql, parameters);
            }
            catch (Exception e) { throw new Exception("DELETE Error. " + e.Message, e); }

        }

        /// <summary>
        /// A null scalar yields 0 instead of an error; only the conversion is wrapped with the
        /// GetInt prefix, and GetScalar errors keep their own.
        /// </summary>
        public int GetInt(string sql, Record parameters)
        {
            object obj = this.GetScalar(sql, parameters);
            if (obj == null) return 0;
            try
            {
                return Convert.ToInt32(obj);
            }
            catch (Exception e) { throw new Exception("GetInt Error. " + e.Message, e); }
        }

        public decimal GetDecimal(string sql, Record parameters)
        {
            object obj = this.GetScalar(sql, parameters);
            if (obj == null) return 0;
            try
            {
                return Convert.ToDecimal(obj);
            }
            catch (Exception e) { throw new Exception("GetDecimal Error. " + e.Message, e); }
        }

        /// <summary>
        /// Convert.ToBoolean accepts numbers and the strings "True" or "False". A numeric 1 gives
        /// true, while the string "1" makes the conversion throw.
        /// </summary>
        public bool GetBool(string sql, Record parameters)
        {
            object obj = this.GetScalar(sql, parameters);
            if (obj == null) return false;
            try
            {
                return Convert.ToBoolean(obj);
            }
            catch (Exception e) { throw new Exception("GetBool Error. " + e.Message, e); }
        }

        /// <summary>
        /// A null scalar yields the empty string; any other value goes through its ToString.
        /// </summary>
        public string GetStr(string sql, Record parameters = null)
        {
            object obj = this.GetScalar(sql, parameters);
            if (obj == null) return "";
            try
            {
                return obj.ToString();
            }
            catch (Exception e) { throw new Exception("GetStr Error. " + e.Message, e); }
        }

        /// <summary>
        /// The caller chooses the value returned when the scalar is null.
        /// </summary>
        public DateTime GetDateTime(string sql, Record parameters, DateTime nullDateTime)
        {
            object obj = this.GetScalar(sql, parameters);
            if (obj == null) return nullDateTime;
            try
            {
                return Convert.ToDateTime(obj);
            }
            catch (Exception e) { throw new Exception("GetInt Error. " + e.Message, e); }
        }
    }


    // Acceso al API de Devkron.
    public class Devkron : Database
    {

        /// <summary>
        /// Static and shared by all instances; only the constructor taking user and password
        /// without an IP copies it into the controller.
        /// </summary>
        public static bool UseHashMD5Unicode { get; set; }

        public string UserID { get { return uid; } }
        private string uid = "";
        /// <summary>
        /// Logs in with the literal client address "Unknow". A false from logIn throws, and UserID
        /// is set only after a successful login.
        /// </summary>
        public Devkron( string qname, string user, string pwd ) : base( qname)
        {
            talnoza.Data.DataAccess.Access acc = (talnoza.Data.DataAccess.Access)GetAccess();
            acc.UseHashMD5Unicode = UseHashMD5Unicode;
            if (!acc.logIn(user, pwd, "Unknow"))
                throw new Exception("Error de inicio de sesión, verifique Usuario y Contraseña");
            uid = user;
        }
        public Devkron(string qname, string user, string pwd, string ip) : base(qname)
        {
            if (!((talnoza.Data.DataAccess.Access)GetAccess()).logIn(user, pwd, ip))
                throw new Exception("Error de inicio de sesión, verifique Usuario y Contraseña");
            uid = user;
        }

        /// <summary>
        /// Restores an existing session. logIn returns the user id, and an empty or blank id means
        /// the session is expired or invalid.
        /// </summary>
        public Devkron(string qname, string idSession) : base(qname)
        {
            Access acc = (Access)GetAccess();
            uid = acc.logIn(idSession);
            if (string.IsNullOrWhiteSpace(uid)) throw new Exception("Error de recuperación de sesión, la sesión ha caducado o no es válida.");
        }

        /// <summary>
        /// Logs out, disconnects through Close and clears UserID; the object's open flag stays set.
        /// </summary>
        public void Logout()
        {
            ((Access)GetAccess()).logOut();
            Close();
            uid = "";
        }

        /// <summary>
        /// The stored error is raised only when delete returns false. A false result with no
        /// recorded error returns silently.
        /// </summary>
        public void Erase(string entity, int sys_pk)
        {
            try
            {
                Manipulation ds = (Manipulation)((Access)GetAccess()).getDataManipulation();
                clearException();
                bool ro = ds.delete(entity, sys_pk);
                if (!ro) raiseException();
            }
            catch (Exception e) { throw new Exception("Erase Error. " + e.Message, e); }
        }

        /// <summary>
        /// Entity names containing a space or apostrophe are rejected before being placed in the
        /// statement. The integer key is written in directly, and the result is null when no row
        /// matches.
        /// </summary>
        public Record Get( string entity, int sys_pk )
        {
            try
            {
                if ( entity.IndexOf(' ') >= 0 || entity.IndexOf('\'')>=0 ) throw new Exception("Nombre de entidad inválido '" + entity + "'"); 
                return GetRecord("SELECT * FROM " + entity + " WHERE sys_pk=" + sys_pk.ToString() + ";", null);
            }
            catch (Exception e) { throw new Exception("Get Error. " + e.Message, e); }
        }

        /// <summary>
        /// Both the entity name and the guid are checked for spaces and apostrophes, and the guid
        /// is placed inside quotes.
        /// </summary>
        public Record Get(string entity, string sys_guid)
        {
            try
            {
                if ( entity.IndexOf(' ') >= 0 || entity.IndexOf('\'')>=0 ) throw new Exception("Nombre de entidad inválido '" + entity + "'"); 
                if (sys_guid.IndexOf(' ') >= 0 || sys_guid.IndexOf('\'') >= 0) throw new Exception("sys_guid inválido '" + sys_guid + "'"); 
                // Returns null when no row matches.
                return GetRecord("SELECT * FROM " + entity + " WHERE sys_guid='" + sys_guid + "';", null);
            }
            catch (Exception e) { throw new Exception("Get Error. " + e.Message, e); }
        }

        /// <summary>
        /// The where text is used verbatim with the given parameters; only the entity name is
        /// checked.
        /// </summary>
        public Record Get( string entity, string where, Record parameters)
        {
            try
            {
                if ( entity.IndexOf(' ') >= 0 || entity.IndexOf('\'')>=0 ) throw new Exception("Nombre de entidad inválido '" + entity + "'"); 
                return GetRecord("SELECT * FROM " + entity + " WHERE " + where + ";", parameters);
            }
            catch (Exception e) { throw new Exception("Get Error. " + e.Message, e); }
        }

        /// <summary>
        /// After the save call the caller's Record is cleared and refilled from the entity, so it
        /// reflects the entity's state after saving. A false result raises the stored error, or
        /// proceeds to the refill if none was recorded.
        /// </summary>
        public void Save( string entity, Record rec)
        {
            try
            {
                Entity ent = (Entity)Utils.RecordToEntity(entity, rec);
                Manipulation ds = (Manipulation)((Access)GetAccess()).getDataManipulation();
                clearException();
                bool ro = ds.save(ent);
                if (!ro) raiseException();
                rec.Clear();
                rec.AddFrom(Utils.EntityToRecord(ent));
            }
            catch (Exception e) { throw new Exception("Save Error. " + e.Message, e); }
        }

        /// <summary>
        /// Returns the lock id. A result below 1 raises the recorded error, and if none was
        /// recorded that value is returned.
        /// </summary>
        public int Lock(string entity, int sys_pk)
        {
            try
            {
                Manipulation ds = (Manipulation)((Access)GetAccess()).getDataManipulation();
                clearException();
                int ro = ds.lockEntity(entity, sys_pk);
                if (ro < 1) raiseException();
                return ro;
            }
            catch (Exception e) { throw new Exception("Lock Error. " + e.Message, e); }
        }

        /// <summary>
        /// Any recorded error is raised whatever the boolean result was.
        /// </summary>
        public bool Unlock(int lockId)
        {
            try
            {
                Manipulation ds = (Manipulation)((Access)GetAccess()).getDataManipulation();
                clearException();
                bool ro = ds.freeEntity(lockId);
                raiseException();
                return ro;
            }
            catch (Exception e) { throw new Exception("Unlock Error. " + e.Message, e); }
        }

        /// <summary>
        /// checkLock takes the lock id first and the entity second, the reverse of this method's
        /// parameters.
        /// </summary>
        public bool IsValidLock(string entity, int lockId)
        {
            try
            {
                Manipulation ds = (Manipulation)((Access)GetAccess()).getDataManipulation();
                clearException();
                bool ro = ds.checkLock(lockId, entity);
                raiseException();
                return ro;
            }
            catch (Exception e) { throw new Exception("CheckLock Error. " + e.Message, e); }
        }
    }

    /// <summary>
    /// Lets code without the generic type compare and look up items by their integer Value.
    /// </summary>
    public interface IEnumItem
    {
        int Value { get; set; }
        string Text { get; set; }
    }

    /// <summary>
    /// Value is the integer conversion of the enum value; for an enum member defined as 2, Value is
    /// 2 and EnumValue keeps the member. T must be convertible by Convert.ToInt32 or the
    /// constructor throws.
    /// </summary>
    public class EnumItem<T> : IEnumItem 
    {
        public int Value { get; set; }
        public T EnumValue { get; set; }
        public string Text { get; set; }
        public EnumItem(T value, string text)
        {
            this.Value = Convert.ToInt32(value);
            this.Text = text;
            this.EnumValue = value;
        }

        override public string ToString() { return Text; }
    }

    /// <summary>
    /// A dictionary keyed by the enum value. Is compares an item by its integer Value and returns
    /// false for null.
    /// </summary>
    public class Enumeration<T> : Dictionary<T,EnumItem<T>>
    {
        static public bool Is(IEnumItem o, T value)
        {
            if (o == null) return false;
            return o.Value == Convert.ToInt32(value);
        }

        /// <summary>
        /// Linear scan in dictionary order; returns the first item whose Value matches, or null.
        /// </summary>
        public EnumItem<T> GetItem(int value)
        {
            foreach (KeyValuePair<T, EnumItem<T>> p in this)
            {
                if (p.Value.Value == value) return p.Value;
            }
            return null;
        }

        /// <summary>
        /// Scans any sequence, skipping elements that are not IEnumItem, and returns the first
        /// match or null.
        /// </summary>
        static public IEnumItem GetItem(System.Collections.IEnumerable enumeration, int value)
        {
            foreach (Object o in enumeration)
            {
                if(o is IEnumItem)
                {
                    IEnumItem item = (IEnumItem)o;
                    if (item.Value == value) return item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A non-generic copy of the same static lookup, for callers without a type argument.
    /// </summary>
    public class Enumeration
    {
        static public IEnumItem GetItem(System.Collections.IEnumerable enumeration, int value)
        {
            foreach (Object o in enumeration)
            {
                if (o is IEnumItem)
                {
                    IEnumItem item = (IEnumItem)o;
                    if (item.Value == value) return item;
                }
            }
            return null;
        }
    }
}
