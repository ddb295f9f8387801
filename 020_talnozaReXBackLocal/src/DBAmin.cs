/*
 * Serves the administration interface for a database named as name@application. At construction it
 * picks a connection set, CheckLogIn authenticates an application against the devkron server file,
 * and Connect stores the chosen database in CurrentDB, which almost every later call reads. Model
 * objects live as files in a repository folder named after the database's full name, beside a
 * shared folder named "@" plus the application. updateObject and deleteObject carry those files
 * into the database through DataModel, while views, procedures and functions are read from and run
 * against the database directly. Export writes the repository and the live database objects to a
 * folder or zip, and import replays them by type, retrying failed items until a pass makes no
 * progress. The other methods cover users, groups, permissions and batch jobs, each on a fresh
 * Access to the current database, plus file-based locks, notes and uploads in the repository
 * folder.
 */
using talnoza.Connections;
using talnoza.Connections.Adapters;
using talnoza.ReXBack.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using talnoza.Data.DataAccess;
using System.Security.Cryptography;
using System.Text;
using talnoza.Data.DataModel;
using talnoza.Descriptors.Kron;
using talnoza.Devkron.Config;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml;
using talnoza.ReXBack.ApiBatch;
using System.Linq.Expressions;
using static talnoza.ReXBack.Interfaces.RXBackService;

namespace talnoza.ReXBack.Local
{
    /// <summary>
    /// Keeps state between calls (authenticated application, current database, devkron file path),
    /// so call order matters: CheckLogIn before DBList, and Connect before anything that reads
    /// CurrentDB.
    /// </summary>
    public class DBAmin : talnoza.ReXBack.Interfaces.IDBAdmin
    {
        /// <summary>
        /// Set by Connect or by the caller. Its FullName, such as "ventas@erp", names both the
        /// connection and the repository folder. Methods that read it throw NullReferenceException
        /// if it was never set.
        /// </summary>
        public DBInfo CurrentDB { get; set; }
        /// <summary>
        /// The connection set every data access is drawn from: Manager.Storage in the parameterless
        /// constructor, the given set in the other.
        /// </summary>
        private talnoza.Connections.IConnectionSet myICnnSet;
        public void CommitCommon()
        {
            string dirSource = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            string dirOutput = Path.Combine(DataModel.SchemaRepository, "@" + CurrentDB.FullName.Split('@')[1]);
            ExportModel(dirOutput);
        }
        /// <summary>
        /// The same "@"+application folder that CommitCommon writes to and DBObjects reads from.
        /// </summary>
        public string CommonRepository()
        {
            return Path.Combine(DataModel.SchemaRepository, "@" + CurrentDB.FullName.Split('@')[1]);
        }
        /// <summary>
        /// Repository folder of the current database; the file-based methods below build their
        /// paths from the same combination.
        /// </summary>
        public string CurrentRepository()
        {
            return Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
        }
        /// <summary>
        /// Storage database name read from the devkron file by the parameterless constructor. It
        /// stays empty when the file is missing, when its db entry is blank, or when the other
        /// constructor was used.
        /// </summary>
        public string DevkronServerQName
        {
            get
            {
                return _devkron_svr_qnam;
            }
        }
        /// <summary>
        /// Application id accepted by CheckLogIn; DBList returns an empty list while this is empty.
        /// </summary>
        string AppName = "";
        /// <summary>
        /// Path of the devkron server file. The parameterless constructor sets it only when the
        /// file exists, and CheckLogIn sets it again. ServerList, CreateDataBase and MethodsList
        /// throw while it points to no file.
        /// </summary>
        String FileDevKron = "";
        string _devkron_svr_qnam = "";
        /// <summary>
        /// Chooses the global connection storage from the devkron server file before taking it. A
        /// non-blank db entry selects Native storage named by that entry; a blank one selects Local
        /// storage. Manager is reset only when its current type or storage name differs, so
        /// constructing again keeps a storage that already matches. With no devkron file, Manager
        /// is left as it was.
        /// </summary>
        public DBAmin()
        {
            var path_dk = ConfigDevkronServices.DevkronServerFile();
            if (File.Exists(path_dk))
            {
                FileDevKron = path_dk;
                var devkron = talnoza.Descriptors.Kron.devkron.LoadFromFile(path_dk);
                if (!string.IsNullOrWhiteSpace(devkron.db))
                {                    
                    _devkron_svr_qnam = devkron.db;
                    if (talnoza.Connections.Manager.TypeConnection != talnoza.Connections.eConnecction.Native || talnoza.Connections.Manager.QNameStorage != devkron.db)
                    {
                        talnoza.Connections.Manager.ResetStorage();
                        talnoza.Connections.Manager.SqlDicPath = ConfigDevkronServices.sqlDicConnections();
                        talnoza.Connections.Manager.QNameStorage = devkron.db;
                        talnoza.Connections.Manager.TypeConnection = talnoza.Connections.eConnecction.Native;
                    }                    
                }
                else
                {
                    if (talnoza.Connections.Manager.TypeConnection != talnoza.Connections.eConnecction.Local)
                    {
                        talnoza.Connections.Manager.ResetStorage();
                        talnoza.Connections.Manager.TypeConnection = talnoza.Connections.eConnecction.Local;
                    }
                }
            }
            // Storage is taken after any reset above, so the instance works on the storage just
            // configured.
            myICnnSet = (IConnectionSet)talnoza.Connections.Manager.Storage;
        }

        /// <summary>
        /// Uses the given connection set as is and leaves Manager, FileDevKron and the server name
        /// untouched.
        /// </summary>
        public DBAmin(IConnectionSet iconset)
        {
            myICnnSet = (IConnectionSet)iconset;
        }
        /// <summary>
        /// Exposes the same connection set that all data methods below use.
        /// </summary>
        public object ConnectionSet
        {
            get
            {
                return myICnnSet;
            }
        }
        /// <summary>
        /// Returns the MD5 of the ASCII bytes of str as lowercase hex: 16 hash bytes become 32
        /// characters, two per byte through {0:x2}. CheckLogIn compares this text with stored
        /// password hashes, and the lock methods use it as a file name.
        /// </summary>
        private string GetMD5(string str)
        {
            MD5 md5 = MD5.Create();
            ASCIIEncoding asciiEnc = new ASCIIEncoding();

            byte[] bEncriptedTarget = null;
            StringBuilder sEncriptedTarget = new StringBuilder();
            bEncriptedTarget = md5.ComputeHash(asciiEnc.GetBytes(str));

            for (int i = 0; i < bEncriptedTarget.Length; i++)
                sEncriptedTarget.AppendFormat("{0:x2}", bEncriptedTarget[i]);
            return sEncriptedTarget.ToString();
        }
        /// <summary>
        /// Turns text into an integer literal for concatenated SQL. "42" gives "42", and " 7 "
        /// gives "7" because the default integer style allows surrounding white space. "abc" or
        /// null gives NULL, so a clause such as item=NULL matches no row and the delete removes
        /// nothing.
        /// </summary>
        private static string ToSqlInt(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number.ToString(CultureInfo.InvariantCulture) : "NULL";
        }
        public AuthKey AccessInfo { get; set; }
        /// <summary>
        /// Rereads the devkron file on every call and picks the first app whose id equals key.Id.
        /// The MD5 of the given password is accepted if it equals either that app's hash or the
        /// file-wide kron.pwd. AppName changes only after both checks pass, so a failed login
        /// leaves an earlier successful one in force.
        /// </summary>
        public void CheckLogIn(AuthKey key)
        {
            FileDevKron = ConfigDevkronServices.DevkronServerFile();
            if (!File.Exists(FileDevKron))
                throw new Exception("No se localizó el archivo de configuración general del servidor");
            devkron kron = devkron.LoadFromFile(FileDevKron);
            t_app app = null;
            foreach (t_app value in kron.app)
                if (value.id == key.Id)
                {
                    app = value; break;
                }
            var pwdfix = GetMD5(key.Pwd);
            if (app == null)
                throw new Exception("La aplicacion que intenta usar no existe.");
            if (pwdfix != app.pwd && pwdfix != kron.pwd)
                throw new Exception("Autenticación invalida, asegurese que el id de aplicacion y password sean los correctos.");
            AppName = key.Id;
        }
        /// <summary>
        /// Describes a database by qname without selecting it. Name is the part before '@'
        /// ("ventas" for "ventas@erp"), and schema and engine name come from a new Engine. Any
        /// failure, including an unknown qname, returns null instead of throwing.
        /// </summary>
        public DBInfo InfoDB(String qname)
        {
            try
            {
                DBInfo info = new DBInfo();
                Engine engine = myICnnSet.NewEngine(qname);
                info.Name = qname.Split('@')[0];
                info.FullName = qname;
                info.Schema = engine.DefaultSchema;
                info.Engine = engine.Name;
                return info;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds the same description as InfoDB but lets failures propagate, then stores it in
        /// CurrentDB. All repository and data methods then work on this database.
        /// </summary>
        public void Connect(string qname)
        {
            Engine engine = myICnnSet.NewEngine(qname);
            DBInfo info = new DBInfo();
            info.Name = qname.Split('@')[0];
            info.FullName = qname;
            info.Schema = engine.DefaultSchema;
            info.Engine = engine.Name;
            CurrentDB = info;
        }
        /// <summary>
        /// Lists the databases of the logged-in application. Each connection name n becomes
        /// FullName n@AppName, with schema and engine from its Engine. The list is empty until
        /// CheckLogIn succeeds.
        /// </summary>
        public List<DBInfo> DBList()
        {
            List<DBInfo> lst = new List<DBInfo>();
            if (string.IsNullOrEmpty(AppName)) return lst;
            foreach (String item in myICnnSet.Connections(AppName))
            {
                DBInfo info = new DBInfo();
                Engine engine = myICnnSet.NewEngine(item + "@" + AppName);
                info.Name = item;
                info.FullName = item + "@" + AppName;
                info.Schema = engine.DefaultSchema;
                info.Engine = engine.Name;
                lst.Add(info);
            }
            return lst;
        }
        public List<String> DBObjects()
        {
            var dbdir = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            if (!Directory.Exists(dbdir))
                Directory.CreateDirectory(dbdir);
            var files = Directory.GetFiles(dbdir);
            HashSet<string> lst = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            string commondir = "";
            // Only a full name containing '@' has a common folder. A folder created here is empty,
            // so it is read only when it already existed; a failed creation is ignored.
            if (CurrentDB.FullName.IndexOf('@') >= 0)
            {
                commondir = Path.Combine(DataModel.SchemaRepository, "@" + CurrentDB.FullName.Split('@')[1]);
                if (!Directory.Exists(commondir))
                {                    
                    try
                    {
                        Directory.CreateDirectory(commondir);
                    }
                    catch (Exception) { }
                }
                else
                {
                    var cfiles = Directory.GetFiles(commondir);
                    if (cfiles != null)
                    {
                        foreach (var cf in cfiles)
                            lst.Add(Path.GetFileName(cf));
                    }
                }
            }
            if (files != null)
            {
                foreach (var f in files)
                    if (!lst.Contains(f))
                        lst.Add(Path.GetFileName(f));
            }
            var all = new List<string>(lst.ToArray());            
            // A table already described by a model file is not listed twice. With "cliente.xde" or
            // "cliente.enum" present, table cliente is skipped (case-insensitive), while a table
            // with no file, say bitacora, appears as "bitacora._dbtable". Each getDB call uses its
            // own new Access.
            files = DataModel.getDBTables(myICnnSet.NewAccess(CurrentDB.FullName))?.ToArray();
            if (files != null)
            {
                foreach (var f in files)
                    if (string.IsNullOrEmpty(all.Find(x => x.ToLower() == (f + ".xde").ToLower())))
                        if (string.IsNullOrEmpty(all.Find(x => x.ToLower() == (f + ".enum").ToLower())))
                            all.Add(f + "._dbtable");
            }
            // Views, procedures and functions are appended without checking the repository files,
            // one entry per name returned.
            files = DataModel.getDBViews(myICnnSet.NewAccess(CurrentDB.FullName))?.ToArray();            
            if (files != null)
            {
                foreach (var f in files)
                    all.Add(f + "._dbview");
            }
            files = DataModel.getDBProcs(myICnnSet.NewAccess(CurrentDB.FullName))?.ToArray();
            if (files != null)
            {
                foreach (var f in files)
                    all.Add(f + "._dbproc");
            }
            files = DataModel.getDBFuncs(myICnnSet.NewAccess(CurrentDB.FullName))?.ToArray();
            if (files != null)
            {
                foreach (var f in files)
                    all.Add(f + "._dbfunc");
            }
            return all;
        }
        public bool ExistObject(string name)
        {            
            var dir = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName, name);
            return File.Exists(dir);            
        }
        /// <summary>
        /// Returns the statement run before re-creating a procedure or function during import:
        /// "calc._dbfunc" gives DROP FUNCTION IF EXISTS calc. Views and any other extension give an
        /// empty string, which callers skip, so a view script must itself cope with an existing
        /// view.
        /// </summary>
        public string DBDROPIFExist(string ObjName)
        {
            string ext = Path.GetExtension(ObjName);
            switch (ext.ToLower().Trim())
            {
                case "._dbview":
                    return "";
                case "._dbproc":
                    return "DROP PROCEDURE IF EXISTS " + Path.GetFileNameWithoutExtension(ObjName);
                case "._dbfunc":
                    return "DROP FUNCTION IF EXISTS " + Path.GetFileNameWithoutExtension(ObjName);
                default:
                    return "";
            }
        }
        /// <summary>
        /// Path.GetExtension of "v_ventas._dbview" is "._dbview", so such names read the live
        /// definition from the database by their bare name. Any other extension reads the
        /// repository file and throws if it is missing. ExportModel relies on this to turn live
        /// objects into files.
        /// </summary>
        public string DBObjectDef(string ObjName)
        {
            var dir = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName, ObjName);
            string ext = Path.GetExtension(ObjName);
            switch(ext.ToLower().Trim())
            {
                case "._dbview":
                    return DataModel.getDBViewDef(myICnnSet.NewAccess(CurrentDB.FullName), Path.GetFileNameWithoutExtension(ObjName));
                case "._dbproc":
                    return DataModel.getDBProcDef(myICnnSet.NewAccess(CurrentDB.FullName), Path.GetFileNameWithoutExtension(ObjName));
                case "._dbfunc":
                    return DataModel.getDBFuncDef(myICnnSet.NewAccess(CurrentDB.FullName), Path.GetFileNameWithoutExtension(ObjName));
                default:
                    return File.ReadAllText(dir);
            }            
        }
        /// <summary>
        /// Stores an object definition and, for types backed by database structure, applies it.
        /// Entity (.xde), trigger (.xtg) and enum (.enum) text is written to the inbox and handed,
        /// with both snapshot and inbox paths, to the DataModel routine for that type. .xsp and
        /// .service text goes straight to the snapshot. An .xfl whose text is "default" builds the
        /// system model and writes no file; any other .xfl text falls through and becomes the
        /// snapshot.
        /// </summary>
        public void updateObject(String objectName, String XmlDef)
        {
            var repo = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            var repoInbox = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName, "inbox");
            var snapPath = Path.Combine(repo, objectName);
            var inboxPath = Path.Combine(repoInbox, objectName);
            // Folder creation errors are swallowed; a folder that still does not exist then shows
            // up as an exception from the write below.
            try
            {
                if (!Directory.Exists(repo))
                    Directory.CreateDirectory(repo);
                if (!Directory.Exists(repoInbox))
                    Directory.CreateDirectory(repoInbox);
            }
            catch (Exception) { }
            // ToLower makes the match case-insensitive, so "Cliente.XDE" is handled as an entity.
            switch (Path.GetExtension(objectName).ToLower())
            {
                case ".xde":
                    File.WriteAllText(inboxPath, XmlDef, Encoding.UTF8);
                    talnoza.ReXBack.Local.DataModel.updateEntity(CurrentDB.FullName, myICnnSet.NewAccess(CurrentDB.FullName), snapPath, inboxPath);                    
                    return;
                case ".xsp":
                    File.WriteAllText(snapPath, XmlDef, Encoding.UTF8);
                    return;                
                case ".xtg":                    
                    File.WriteAllText(inboxPath, XmlDef, Encoding.UTF8);
                    talnoza.ReXBack.Local.DataModel.updateTriggers(CurrentDB.FullName, myICnnSet.NewAccess(CurrentDB.FullName), snapPath, inboxPath);
                    return;
                case ".xfl":                    
                    if (XmlDef == "default")
                    {
                        CreateDefaultFileSys(CurrentDB.FullName);
                        return;
                    }
                    break;
                case ".enum":
                    File.WriteAllText(inboxPath, XmlDef, Encoding.UTF8);
                    talnoza.ReXBack.Local.DataModel.updateEnums(CurrentDB.FullName, myICnnSet.NewAccess(CurrentDB.FullName), snapPath, inboxPath);
                    return;
                case ".service":
                    File.WriteAllText(snapPath, XmlDef, Encoding.UTF8);
                    return;
            }
            // Reached by a non-default .xfl and by every extension not listed in the switch.
            File.WriteAllText(snapPath, XmlDef, Encoding.UTF8);
        }
        /// <summary>
        /// The system model of a new database: the tables and enumerations of the login model
        /// (security, sessions, locks, batches) and the system views.
        /// </summary>
        public void CreateDefaultFileSys(string qname)
        {
            Access access = myICnnSet.NewAccess(qname);
            try
            {
                // Works on the connection named by qname, which need not be CurrentDB, and selects
                // its default schema first so the system tables are created there.
                access.setDB(access.Engine.DefaultSchema);
                var driver = new talnoza.Login.Model.Driver(access);
                // Because || stops at the first true operand, the system functions, procedures and
                // views are attempted only after every table was created. Either failure throws
                // with the driver's error, and the finally block disconnects in every case.
                if (!driver.Struct.CreateAllTables() || !((Definition)access.getDataDefinition()).create_func_proc_view_system())
                    throw new Exception("No se pudo crear el sistema predeterminado: " + DataModel.GetError(driver));
            }
            finally { access.disconnect(); }
        }
        /// <summary>
        /// Entities and enums are first removed from the database through DataModel, then the
        /// snapshot file is deleted for every extension. File.Delete does not throw when the file
        /// is already gone.
        /// </summary>
        public void deleteObject(String objName)
        {       
            var snapPath = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName, objName);
            switch (Path.GetExtension(objName).ToLower())
            {                
                case ".xde":                    
                    talnoza.ReXBack.Local.DataModel.deleteEntity(CurrentDB.FullName, myICnnSet.NewAccess(CurrentDB.FullName), snapPath);                    
                    break;
                case ".enum":
                    talnoza.ReXBack.Local.DataModel.deleteEnum(CurrentDB.FullName, myICnnSet.NewAccess(CurrentDB.FullName), snapPath);
                    break;
            }
            File.Delete(snapPath);
        }
        /// <summary>
        /// Runs arbitrary SQL on the current database. The text is registered in the engine's SQL
        /// dictionary under a fixed key, and the query calls refer to that key instead of the text.
        /// The query calls do not throw here; after the switch, any exception recorded in
        /// access.LastException is rethrown.
        /// </summary>
        public object doCommand(String SQL, Parameters P, CommandTypes T)
        {
            String qid = "Q0588460e43c94d159a75649e731bc0ff";
            object result = null;
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            Query query = (Query)access.getDataQuery();
            access.Engine.SQLdictionary.add(qid, SQL);
            // A failure to switch to the default schema is ignored, and the command still runs.
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception)
            {}
            switch(T)
            {
                // Rowset results are unwrapped: one table gives a DataTable, three tables give a
                // DataTable[] of length 3 in set order, and a set with no tables gives null.
                case CommandTypes.Rowset:
                    result = query.dataset(qid, P);
                    if (result != null)
                    {
                        DataSet ds = result as DataSet;
                        if (ds.Tables != null)
                        {
                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables.Count == 1)
                                    result = ds.Tables[0];
                                else
                                {
                                    List<DataTable> tbs = new List<DataTable>();
                                    foreach (DataTable d in ds.Tables)
                                        tbs.Add(d);
                                    result = tbs.ToArray();
                                }
                            }
                            else
                                result = null;
                        }
                    }
                    break;
                case CommandTypes.Scalar:
                    result = query.scalar(qid, P);
                    break;
                case CommandTypes.Void:
                    // Whatever execute returns is dropped, so Void commands always return null.
                    result = query.execute(qid, P);
                    result = null;
                    break;
            }
            if (access.LastException.Exception != null)
                throw (Exception)access.LastException.Exception;
            return result;
        }
        /// <summary>
        /// Returns the engine name captured by Connect, not one re-read from the connection.
        /// </summary>
        public string DBEngine()
        {
            return CurrentDB.Engine;
        }
        /// <summary>
        /// Saves a permission item through the data driver for the current database. A false return
        /// becomes an exception carrying the driver's error text.
        /// </summary>
        public void updateItem(talnoza.Login.Model.sitem P)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            var d = DataModel.CreateDataDriver(CurrentDB.FullName, access);
            try
            {
                if (!d.Manipulation.save(P))
                    throw new Exception("No fue posible actualizar el permiso: " + DataModel.GetError(d));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Removes a permission item and every profile row that grants it in one transaction,
        /// deleting profile rows first so none is left referring to a removed item. A non-numeric
        /// id turns into NULL, and both deletes match nothing. Any failure rolls back and is
        /// rethrown with the original message appended.
        /// </summary>
        public void deleteItem(String id)
        {            
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            Query qry = (Query)access.getDataQuery();
            Manipulation mnp = (Manipulation)access.getDataManipulation();
            var qid1 = DataModel.GetGUID();
            var qid2 = DataModel.GetGUID();
            var SQL1 = "delete from profile where item=" + ToSqlInt(id);
            var SQL2 = $"delete from sitem where sys_pk={ToSqlInt(id)}";
            access.Engine.SQLdictionary.add(qid1, SQL1);
            access.Engine.SQLdictionary.add(qid2, SQL2);
            try
            {
                mnp.begin();
                qry.execute(qid1, null);
                qry.execute(qid2, null);                
                mnp.commit();
            }
            catch (Exception ex)
            {
                mnp.rollback();
                throw new Exception("No es posible eliminar el permiso: " + ex.Message);
            }
        }
        /// <summary>
        /// Loads by the itemid code rather than by key. Quotes are doubled, so a'b gives
        /// itemid='a''b', and a null id gives itemid=''. A load that fails is reported as an
        /// exception.
        /// </summary>
        public talnoza.Login.Model.sitem getItem(String id)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
            talnoza.Login.Model.sitem iteme = new talnoza.Login.Model.sitem();
            try
            {
                if (!driver.Manipulation.load(iteme, "itemid='" + id?.Replace("'", "''") + "'", talnoza.Data.DataModel.loadLevel.Minimum))
                    throw new Exception("No fue posible obtener el permiso: " + DataModel.GetError(driver));
                return iteme;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces a group's permission set in one transaction: all profile rows of the group are
        /// deleted, then one row per item id is saved. Group "3" with items "5" and "8" ends with
        /// exactly the rows (3,5) and (3,8); an empty list leaves the group with none. A
        /// non-numeric group or item id makes int.Parse throw inside the transaction, which rolls
        /// back the delete too.
        /// </summary>
        public void updateGroupPermission(string sGroup, List<string> ltsPermission)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            Query qry = (Query)access.getDataQuery();
            Manipulation mnp = (Manipulation)access.getDataManipulation();
            var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
            var qid = DataModel.GetGUID();
            var SQL = "delete from profile where usergroup=" + ToSqlInt(sGroup);
            access.Engine.SQLdictionary.add(qid, SQL);
            try
            {
                mnp.begin();
                qry.execute(qid, null);
                foreach (var item in ltsPermission)
                {
                    talnoza.Login.Model.profile profile = new talnoza.Login.Model.profile();
                    profile.usergroup = int.Parse(sGroup);
                    profile.item = int.Parse(item);
                    if (!driver.Manipulation.save(profile))
                        throw new Exception(DataModel.GetError(driver));
                }
                mnp.commit();
            }
            catch (Exception ex)
            {
                mnp.rollback();
                throw new Exception("No es posible Actualizar los Permisos del Grupo: " + ex.Message);
            }
        }
        /// <summary>
        /// Loads one profile row by its own numeric key, not by group; a non-numeric id throws from
        /// int.Parse before any query.
        /// </summary>
        public talnoza.Login.Model.profile GetGroupPermission(String id)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
            talnoza.Login.Model.profile perm = new talnoza.Login.Model.profile();
            try
            {
                if (!driver.Manipulation.load(perm, int.Parse(id), talnoza.Data.DataModel.loadLevel.Minimum))
                    throw new Exception("No fue posible obtener el Permiso del Grupo: " + DataModel.GetError(driver));
                return perm;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Deletes one profile row by key in its own transaction; a non-numeric id becomes NULL and
        /// deletes nothing.
        /// </summary>
        public void deleteGroupermission(String id)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            Query qry = (Query)access.getDataQuery();
            Manipulation mnp = (Manipulation)access.getDataManipulation();
            var qid = DataModel.GetGUID();
            var SQL = "delete from profile where sys_pk=" + ToSqlInt(id);
            access.Engine.SQLdictionary.add(qid, SQL);
            try
            {
                mnp.begin();
                qry.execute(qid, null);
                mnp.commit();
            }
            catch (Exception ex)
            {
                mnp.rollback();
                throw new Exception("No es posible eliminar el Permiso del Grupo: " + ex.Message);
            }
        }
        /// <summary>
        /// Saves a tuser record the same way updateItem saves a permission item.
        /// </summary>
        public void updateUser(talnoza.Login.Model.tuser U)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
            try
            {
                if (!driver.Manipulation.save(U))
                    throw new Exception("No fue posible actualizar el Usuario: " + DataModel.GetError(driver));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads a user by numeric key at the minimum load level; int.Parse rejects a non-numeric
        /// id before any query.
        /// </summary>
        public talnoza.Login.Model.tuser getUser(String id)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
            talnoza.Login.Model.tuser user = new talnoza.Login.Model.tuser();
            try
            {
                if (!driver.Manipulation.load(user, int.Parse(id), talnoza.Data.DataModel.loadLevel.Minimum))
                    throw new Exception("No fue posible obtener el Usuario: " + DataModel.GetError(driver));
                return user;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Removes the user's group memberships, then the user, in one transaction. User 1 is
        /// refused before anything runs. Both that refusal and a non-numeric id surface as the
        /// wrapped exception from the catch.
        /// </summary>
        public void deleteUser(String id)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            Query qry = (Query)access.getDataQuery();
            Manipulation mnp = (Manipulation)access.getDataManipulation();
            var qid0 = DataModel.GetGUID();
            var qid1 = DataModel.GetGUID();
            var qid2 = DataModel.GetGUID();
            var SQL1 = "delete from user_usergroup_ where users=" + id;
            var SQL2 = "delete from tuser where sys_pk=" + id;
            access.Engine.SQLdictionary.add(qid1, SQL1);
            access.Engine.SQLdictionary.add(qid2, SQL2);
            try
            {
                if (int.Parse(id) == 1) throw new Exception("Usuario Predeterminado del Sistema");
                mnp.begin();
                qry.execute(qid1, null);
                qry.execute(qid2, null);
                mnp.commit();
            }
            catch (Exception ex)
            {
                mnp.rollback();
                throw new Exception("No es posible eliminar el Usuario: " + ex.Message);
            }
        }

        /// <summary>
        /// Saves a usergroup record the same way updateUser saves a user.
        /// </summary>
        public void updateGroup(talnoza.Login.Model.usergroup G)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
            try
            {
                if (!driver.Manipulation.save(G))
                    throw new Exception("No fue posible actualizar el Grupo: " + DataModel.GetError(driver));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads a group by numeric key, failing on a non-numeric id or a load that finds nothing.
        /// </summary>
        public talnoza.Login.Model.usergroup getGroup(String id)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
            talnoza.Login.Model.usergroup group = new talnoza.Login.Model.usergroup();
            try
            {
                if (!driver.Manipulation.load(group, int.Parse(id), talnoza.Data.DataModel.loadLevel.Minimum))
                    throw new Exception("No fue posible obtener el Grupo: " + DataModel.GetError(driver));
                return group;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes in dependency order in one transaction: the group's permission rows, then its
        /// memberships, then the group itself. Group 1 is refused as user 1 is in deleteUser.
        /// </summary>
        public void deleteGroup(String id)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            Query qry = (Query)access.getDataQuery();
            Manipulation mnp = (Manipulation)access.getDataManipulation();
            var qid1 = DataModel.GetGUID();
            var qid2 = DataModel.GetGUID();
            var qid3 = DataModel.GetGUID();
            var SQL1 = "delete from profile where usergroup=" + id;
            var SQL2 = "delete from user_usergroup_ where groups=" + id;
            var SQL3 = "delete from usergroup where sys_pk=" + id;
            access.Engine.SQLdictionary.add(qid1, SQL1);
            access.Engine.SQLdictionary.add(qid2, SQL2);
            access.Engine.SQLdictionary.add(qid3, SQL3);
            try
            {
                if (int.Parse(id) == 1) throw new Exception("Usuario Predeterminado del Sistema");
                mnp.begin();
                qry.execute(qid1, null);
                qry.execute(qid2, null);
                qry.execute(qid3, null);
                mnp.commit();
            }
            catch (Exception ex)
            {
                mnp.rollback();
                throw new Exception("No es posible eliminar el Usuario: " + ex.Message);
            }
        }
        /// <summary>
        /// Replaces a user's group memberships the way updateGroupPermission replaces permissions.
        /// All rows for the user are deleted, then one user_usergroup_ row is saved per group id,
        /// and the transaction commits only if every save succeeds.
        /// </summary>
        public void updateGroupUser(string sUser, List<string> ltsGroups)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            Query qry = (Query)access.getDataQuery();
            Manipulation mnp = (Manipulation)access.getDataManipulation();
            var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
            var qid = DataModel.GetGUID();
            var SQL = "delete from user_usergroup_ where users=" + ToSqlInt(sUser);
            access.Engine.SQLdictionary.add(qid, SQL);
            try
            {
                mnp.begin();
                qry.execute(qid, null);
                foreach (var item in ltsGroups)
                {
                    talnoza.Login.Model.user_usergroup_ grpUser = new talnoza.Login.Model.user_usergroup_();
                    grpUser.users = int.Parse(sUser);
                    grpUser.groups = int.Parse(item);
                    if (!driver.Manipulation.save(grpUser))
                        throw new Exception(DataModel.GetError(driver));
                }
                mnp.commit();
            }
            catch (Exception ex)
            {
                mnp.rollback();
                throw new Exception("No es posible Actualizar el Usuario y Grupo: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads one membership row by its own key, not by user or group.
        /// </summary>
        public talnoza.Login.Model.user_usergroup_ getGroupUser(String id)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
            talnoza.Login.Model.user_usergroup_ ug = new talnoza.Login.Model.user_usergroup_();
            try
            {
                if (!driver.Manipulation.load(ug, int.Parse(id), talnoza.Data.DataModel.loadLevel.Minimum))
                    throw new Exception("No fue posible obtener el Usuario y Grupo: " + DataModel.GetError(driver));
                return ug;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes one membership row by key; a non-numeric id becomes NULL and deletes nothing.
        /// </summary>
        public void deleteGroupUser(String id)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            Query qry = (Query)access.getDataQuery();
            Manipulation mnp = (Manipulation)access.getDataManipulation();
            var qid = DataModel.GetGUID();
            var SQL = "delete from user_usergroup_ where sys_pk=" + ToSqlInt(id);
            access.Engine.SQLdictionary.add(qid, SQL);
            try
            {
                mnp.begin();
                qry.execute(qid, null);
                mnp.commit();
            }
            catch (Exception ex)
            {
                mnp.rollback();
                throw new Exception("No es posible eliminar el Usuario y Grupo: " + ex.Message);
            }
        }
        /// <summary>
        /// Maps each server entry of the devkron file to a ServerAvailable with its id, engine and
        /// apps; a file with no servers gives an empty list.
        /// </summary>
        public List<ServerAvailable> ServerList()
        {
            if (!File.Exists(FileDevKron))
                throw new Exception("El archivo de configuración devkron no existe");
            List<ServerAvailable> lst = new List<ServerAvailable>();
            devkron devk = devkron.LoadFromFile(FileDevKron);
            if (devk.server.Count > 0)
            {
                foreach (t_server srv in devk.server)
                {
                    ServerAvailable svr = new ServerAvailable();
                    svr.Id = srv.id;
                    svr.Engine = srv.engine;
                    svr.Apps = srv.apps;
                    lst.Add(svr);
                }
            }
            return lst;
        }
        /// <summary>
        /// Creates a database on a configured server and registers its connection under IdApp. The
        /// server is found by id, its properties become the engine settings, and DefaultSchema is
        /// set to the new name. A connection is added only when none with that name exists. If
        /// creation then fails, only a connection added by this call is removed, leaving a
        /// pre-existing one in place.
        /// </summary>
        public void CreateDataBase(string sNameDataBase, string IdSvr, string IdApp)
        {
            if (!File.Exists(FileDevKron))
                throw new Exception("El archivo de configuración devkron no existe");
            devkron devk = devkron.LoadFromFile(FileDevKron);
            if (devk.server.Count == 0)
                throw new Exception("No existen servidores configurados.");
            t_server srv;
            try
            {
                srv = devk.server.Find(x => x.id == IdSvr);
            }
            catch (Exception)
            {
                throw new Exception("El servidor solicitado no se encontró en el listado");
            }
            if (srv == null)
                throw new Exception("El servidor solicitado no se encontró en el listado");
            if (srv.property.Count == 0)
                throw new Exception("No se encontraron propiedades de conexion para el servidor solicitado.");
            Dictionary<string, string> properties = new Dictionary<string, string>();
            // Dictionary.Add throws ArgumentException if a property id appears twice.
            foreach (t_property prop in srv.property)
                properties.Add(prop.id, prop.value);
            // An unknown application id is registered before any connection is added under it.
            if ((from b in myICnnSet.Applications() select b).ToList().Exists(x => x == IdApp) == false)
                myICnnSet.AddApplication(IdApp, null);
            Engine ilcnn_engine = (Engine)AdaptersManager.ImplementationOf(srv.engine, "talnoza.Data.DataAccess.Engine", "");
            ilcnn_engine.FromDictionary(properties);
            ilcnn_engine.DefaultSchema = sNameDataBase;
            var QyName = sNameDataBase + "@" + IdApp;
            // The engine's properties pass through AdaptersManager.EncryptBase64 before being
            // stored with a new connection.
            var iProperties = AdaptersManager.EncryptBase64(ilcnn_engine.GetProperties());
            bool nueva = (from n in myICnnSet.Connections(IdApp) select n).ToList().Exists(x => x == sNameDataBase) == false;
            if (nueva)
                myICnnSet.AddConnection(IdApp, sNameDataBase, false, srv.engine, iProperties, "");
            talnoza.Data.DataAccess.Access Acss = myICnnSet.NewAccess(QyName);
            if (Acss.connect(ilcnn_engine) == false)
                throw new Exception("Error de Conexión");
            talnoza.Data.DataAccess.Definition Dfn = (talnoza.Data.DataAccess.Definition)Acss.getDataDefinition();
            if (!Dfn.createDatabase(sNameDataBase))
            {
                if (nueva)
                    myICnnSet.DelConnection(QyName);
                throw new Exception("No se creo la base de datos: " + ((Acss.LastException.Exception as Exception)?.Message ?? ""));
            }
        }
        /// <summary>
        /// Collects the callable service methods of the current database's application. For each
        /// assembly listed for that app, a cached list in &lt;name&gt;_tmp.xml next to the assembly
        /// is used when present. Otherwise the assembly is reflected and the cache written, so a
        /// changed assembly is not rescanned while its cache file exists.
        /// </summary>
        public List<methodInfo> MethodsList()
        {
            List<methodInfo> ltsMethodInfo = new List<methodInfo>();
            if (!File.Exists(FileDevKron))
                throw new Exception("El archivo de configuración devkron no existe");
            devkron kron = devkron.LoadFromFile(FileDevKron);
            if (kron.app.Count < 0) return ltsMethodInfo;
            t_app? app;
            try
            {
                // For FullName ventas@erp the app with id erp is used; a name without '@' makes
                // Split throw, and an empty list is returned.
                app = kron.app.Find(a => a.id == CurrentDB.FullName.Split('@')[1]);
            }
            catch (Exception)
            {
                return ltsMethodInfo;
            }
            if (app == null) return ltsMethodInfo;
            string exclude = "";
            string Tipo = "";
            string m = "";
            string RutaTmp = "";
            XmlNodeList nodesList = null;
            List<methodInfo> lstmtd;
            foreach (t_assembly ass in app.assembly)
            {
                if (!File.Exists(ass.file)) continue;
                // For assembly file svc/Ventas.dll the cache is svc/Ventas_tmp.xml, and the
                // documentation file read below is svc/Ventas.xml.
                RutaTmp = Path.Combine(Path.GetDirectoryName(ass.file), Path.GetFileNameWithoutExtension(ass.file)) + "_tmp.xml";                
                lstmtd = new List<methodInfo>();
                if (File.Exists(RutaTmp))
                {
                    // A cache file is used as it stands; its methods still pass through the merge
                    // further down.
                    lstmtd = (List<methodInfo>)DeserializeObject(lstmtd.GetType(), File.ReadAllText(RutaTmp, Encoding.UTF8));
                }
                else
                {
                    if (File.Exists(RutaTmp.Replace("_tmp.xml", ".xml")))
                    {
                        try
                        {
                            // The XML documentation beside the assembly supplies descriptions; if
                            // it cannot be loaded, nodesList is set to null and descriptions stay
                            // empty.
                            var xml = new XmlDocument();
                            xml.Load(RutaTmp.Replace("_tmp.xml", ".xml"));
                            nodesList = xml.GetElementsByTagName("member");                            
                        }
                        catch (Exception)
                        {
                            nodesList = null;
                        }
                    }
                    Assembly asb;
                    Type[] t;
                    try
                    {
                        // A load or type-scan failure ends the whole call and returns only the
                        // methods merged from earlier assemblies.
                        asb = Assembly.LoadFile(Path.GetFullPath(ass.file));
                        t = asb.GetTypes();
                    }
                    catch (Exception ex)
                    {
                        m = ex.Message;
                        return ltsMethodInfo;
                    }
                    foreach (Type tClass in t)
                    {
                        if (!tClass.IsClass) continue;
                        if (!tClass.IsPublic) continue;
                        if (!tClass.IsVisible) continue;
                        try
                        {
                            // A class qualifies only if Activator can create it and the instance
                            // is a ServicePack; a missing parameterless constructor or a
                            // constructor that throws skips the class.
                            object? obj = Activator.CreateInstance(tClass);
                            if (!(obj is talnoza.Devkron.ServicePack)) continue;
                            obj = null;
                        }
                        catch (Exception)
                        {
                            continue;
                        }                        
                        MethodInfo[] mttds = tClass.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                        foreach (var Method in mttds)
                        {
                            // FamANDAssem | Family equals Public (6), so the test requires exactly
                            // Public | HideBySig (0x86). Virtual, abstract, final and special-name
                            // methods, such as property accessors, carry extra bits and are
                            // skipped.
                            if (Method.Attributes != (MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig)) continue;
                            Tipo = GetTypeName(Method.ReturnType);
                            if (string.IsNullOrEmpty(Tipo))
                                continue;
                            ParameterInfo[] mLstPrm = Method.GetParameters();
                            m = "";
                            foreach (var param in mLstPrm)
                            {
                                String pTipo = GetTypeName(param.ParameterType);
                                if (string.IsNullOrEmpty(pTipo))
                                {
                                    m = "13579";
                                    break;
                                }
                                // Parameters accumulate as ",name:Type". For (int a, string b), m
                                // becomes ",a:Int,b:String", and Substring(1) below drops the
                                // leading comma.
                                m += "," + param.Name + ":" + pTipo;
                            }
                            if (m == "13579")
                                continue;
                            methodInfo mtd = new methodInfo();
                            mtd.Class = tClass.Name;
                            mtd.Method = Method.Name;
                            mtd.NameSpace = tClass.Namespace;
                            mtd.ReturnType = Tipo;
                            mtd.Parameters = string.IsNullOrEmpty(m) ? "" : m.Substring(1);
                            mtd.Id = ass.id;
                            mtd.Description = "";
                            if (nodesList != null)
                            {
                                try
                                {
                                    for (int i = 0; i < nodesList.Count; i++)
                                    {
                                        // The first documentation member whose name attribute
                                        // contains Namespace.Class.Method supplies the
                                        // description, with CRLF removed, so overloads share one
                                        // description.
                                        if (nodesList[i].Attributes[0].Value.IndexOf(tClass.Namespace + "." + tClass.Name + "." + Method.Name) >= 0)
                                        {
                                            mtd.Description = nodesList[i].InnerText.Replace("\r\n", "").Trim();
                                            break;
                                        }
                                    }
                                }
                                catch (Exception) { }
                            }
                            
                            lstmtd.Add(mtd);
                        }
                    }
                    // The freshly scanned list becomes the cache that later calls read instead of
                    // reflecting.
                    File.WriteAllText(RutaTmp, SerializeObject(lstmtd), Encoding.UTF8);
                }
                // The list of the assembly (read or cached) is merged here, so that a method also
                // found in another assembly is left out the same way on every call.
                foreach (var mtd in lstmtd)
                {
                    if (exclude.IndexOf(mtd.Method) >= 0) continue;
                    if (ltsMethodInfo.Exists(e => e.Id != mtd.Id && e.Method == mtd.Method))
                    {
                        exclude += mtd.Method + ",";
                        ltsMethodInfo.RemoveAll(e => e.Method == mtd.Method);
                        continue;
                    }
                    ltsMethodInfo.Add(mtd);
                }
            }
            // Sorted by the concatenated text of namespace, class and method, compared as strings.
            ltsMethodInfo = (from o in ltsMethodInfo
                             orderby o.NameSpace + o.Class + o.Method ascending
                             select o).ToList();
            return ltsMethodInfo;
        }
        /// <summary>
        /// Maps a CLR type name to a service type label. Int32 gives Int, UInt64 gives Long, Double
        /// gives Decimal, Char gives String and DataTable gives DataTable. Any name not listed,
        /// such as Guid or Nullable`1, falls back to String.
        /// </summary>
        string GetTypeName(Type type)
        {
            if (type.IsArray && (type.Name.ToLower() == "sbyte" || type.Name.ToLower() == "byte"))
                return "Binary";
            switch (type.Name.ToLower())
            {
                case "boo":
                case "boolean":
                    return "Bool";
                case "byte":
                case "sbyte":
                case "int16":
                case "uint16":
                    return "Short";
                case "int32":
                case "uint32":
                    return "Int";
                case "int64":
                case "uint64":
                    return "Long";
                case "single":
                case "double":
                case "decimal":
                    return "Decimal";
                case "string":
                case "char":
                    return "String";
                case "datetime":
                case "date":
                case "time":
                    return "DateTime";
                case "entity":
                    return "Entity";
                case "datatable":
                    return "DataTable";
            }
            return "String";
        }
        /// <summary>
        /// Serializes with the runtime type of Data, so a cache written here can be read back with
        /// that same type; null in gives null out.
        /// </summary>
        string SerializeObject(object? Data)
        {
            if (Data == null) return null;
            XmlSerializer xmlser = new XmlSerializer(Data.GetType());
            StringWriter strWrt = new StringWriter();
            xmlser.Serialize(strWrt, Data);
            return strWrt.ToString();
        }
        /// <summary>
        /// Null or empty text yields null; otherwise the document must match the serializer for
        /// TypeObject, or Deserialize throws InvalidOperationException.
        /// </summary>
        object? DeserializeObject(Type TypeObject, string? Data)
        {
            if (string.IsNullOrEmpty(Data)) return null;
            XmlSerializer xmlser = new XmlSerializer(TypeObject);
            StringReader strRdr = new StringReader(Data);
            return xmlser.Deserialize(strRdr);
        }
        /// <summary>
        /// Runs the XDE2CS converter from the repository root on the current database's folder and
        /// returns six strings. They are [0] "true" or "false", [1] the converter log or an error
        /// message, [2] and [3] the name and text of &lt;NameModel&gt;.cs, and [4] and [5] those of
        /// &lt;NameModel&gt;.AccessDriver.cs. The output goes to inbox/net and is deleted after
        /// reading.
        /// </summary>
        public List<string> GenerateModel(string NameSpace, string NameModel)
        {            
            var dirSource = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            var dirOutput = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName, "inbox");
            var exeXde2cs = Path.Combine(DataModel.SchemaRepository, "talnoza.XDE2CS.exe");            
            var NameCh = Guid.NewGuid().ToString().Replace("-", "");
            // With NameModel Ventas and NameSpace Emp.Modelo, the arguments are -nmVentas
            // -nsEmp.Modelo -pi<repo> -po<repo>/inbox/net -nl<32 hex chars>. That random name plus
            // .log, in the repository root, is where the result is read.
            var argumentos = $"-nm{NameModel} -ns{NameSpace} -pi{dirSource} -po{Path.Combine(dirOutput, "net")} -nl{NameCh}";
            NameCh = Path.Combine(DataModel.SchemaRepository, NameCh + ".log");
            Process compiler = new Process();
            compiler.StartInfo.FileName = exeXde2cs;
            compiler.StartInfo.Arguments = argumentos;
            compiler.StartInfo.ErrorDialog = false;
            compiler.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            compiler.Start();
            // Polls HasExited until the converter ends, with no timeout.
            while (!compiler.HasExited) { }
            List<string> lstRert = new List<string>();
            lstRert.Add("false");
            lstRert.Add("Error Desconocido");
            lstRert.Add("");
            lstRert.Add("");
            lstRert.Add("");
            lstRert.Add("");
            if (File.Exists(NameCh))
            {
                try
                {                                                                                
                    var logTmp = File.ReadAllText(NameCh).Split(Environment.NewLine.ToCharArray()).ToList();
                    // The log's first line must parse as a boolean; an unparsable line lands in
                    // the catch, which returns "false" with the exception message.
                    if (Boolean.Parse(logTmp[0]))
                    {
                        lstRert[0] = "true";
                        logTmp.RemoveAt(0);
                        lstRert[1] = String.Join(Environment.NewLine, logTmp);
                        String[] cFiles = Directory.GetFiles(Path.Combine(dirOutput, "net"), "*.cs", SearchOption.AllDirectories);
                        String CsName = "";
                        for (int i = 0; i < cFiles.Length; i++)
                        {
                            CsName = Path.GetFileName(cFiles[i]);
                            // Names compare case-insensitively, and every generated .cs file is
                            // deleted whether or not it matched.
                            if (CsName.ToLower() == NameModel.ToLower() + ".cs")
                            {
                                lstRert[2] = CsName;
                                lstRert[3] = File.ReadAllText(cFiles[i]);
                            }
                            else
                            {
                                if (CsName.ToLower() == NameModel.ToLower() + ".accessdriver.cs")
                                {
                                    lstRert[4] = CsName;
                                    lstRert[5] = File.ReadAllText(cFiles[i]);
                                }
                            }
                            try
                            {
                                File.Delete(cFiles[i]);
                            } 
                            catch (Exception) { }
                        }          
                        try
                        {
                            // A non-recursive delete, which fails silently if subfolders or
                            // undeletable files remain.
                            Directory.Delete(Path.Combine(dirOutput, "net"));
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        logTmp.RemoveAt(0);
                        lstRert[1] = String.Join(Environment.NewLine, logTmp);
                    }                    
                }
                catch (Exception ex)
                {
                    lstRert[0] = "false";
                    lstRert[1] = ex.Message;
                }
                try
                {
                    File.Delete(NameCh);
                }
                catch (Exception) { }
            }          
            return lstRert;
        }
        /// <summary>
        /// Writes a self-contained model into outputDir. Each top-level repository file is copied
        /// over any existing one, then each database view, procedure and function is written as
        /// &lt;name&gt;._dbview, ._dbproc or ._dbfunc, with its definition taken from DBObjectDef.
        /// </summary>
        public void ExportModel(String outputDir)
        {
            var dirSource = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            var dirOutput = outputDir;
            if (!Directory.Exists(dirOutput))
                Directory.CreateDirectory(dirOutput);
            // Only top-level files are taken, so the inbox subfolder is not exported.
            var objetos = Directory.GetFiles(dirSource, "*.*", SearchOption.TopDirectoryOnly).ToList();
            foreach (var p in objetos)
                File.Copy(p, Path.Combine(dirOutput, Path.GetFileName(p)), true);
            objetos = DataModel.getDBViews(myICnnSet.NewAccess(CurrentDB.FullName)).ToList();
            foreach (var p in objetos)
                File.WriteAllText(Path.Combine(dirOutput, p + "._dbview"), DBObjectDef(p + "._dbview"));
            objetos = DataModel.getDBProcs(myICnnSet.NewAccess(CurrentDB.FullName)).ToList();
            foreach (var p in objetos)
                File.WriteAllText(Path.Combine(dirOutput, p + "._dbproc"), DBObjectDef(p + "._dbproc"));
            objetos = DataModel.getDBFuncs(myICnnSet.NewAccess(CurrentDB.FullName)).ToList();
            foreach (var p in objetos)
                File.WriteAllText(Path.Combine(dirOutput, p + "._dbfunc"), DBObjectDef(p + "._dbfunc"));
        }
        /// <summary>
        /// Exports into a fresh temp folder, zips it into &lt;FullName&gt;.zip inside that folder,
        /// returns the zip bytes and then deletes the folder, ignoring cleanup failures. A failed
        /// compression throws with ZipTools' error text.
        /// </summary>
        public byte[] ExportModel()
        {
            String newDir = Guid.NewGuid().ToString().Replace("-", "");
            newDir = Path.Combine(Path.GetTempPath(), newDir);
            ExportModel(newDir);
            ZipTools ZipWP = new ZipTools();
            string pth = Path.Combine(newDir, CurrentDB.FullName + ".zip");
            if (!ZipWP.Comprimir(newDir,pth))
                throw new Exception(ZipWP.errDes);
            byte[] imps = File.ReadAllBytes(pth);            
            try
            {
                Directory.GetFiles(newDir, "*.*", SearchOption.AllDirectories).ToList().ForEach(File.Delete);
                Directory.Delete(newDir, true);
            }
            catch (Exception) { }
            return imps;
        }        
        /// <summary>
        /// Unpacks the bytes into a fresh temp folder and imports from there with deleteInput true,
        /// so the folder is removed at the end, or before a failure is thrown.
        /// </summary>
        public void ImportModel(byte[] Data)
        {
            String newDir = Guid.NewGuid().ToString().Replace("-", "");
            newDir = Path.Combine(Path.GetTempPath(), newDir);
            if (!Directory.Exists(newDir))
                Directory.CreateDirectory(newDir);
            var zipPath = Path.Combine(newDir, CurrentDB.FullName + ".zip");
            File.WriteAllBytes(zipPath, Data);
            var ZipWP = new ZipTools();
            ZipWP.Descomprimir(zipPath, newDir);            
            ImportModel(newDir, true);
        }
        /// <summary>
        /// Applies each non-system file through updateObject. On failure the path is recorded for
        /// ImportModel's retry loop, the file is copied into the repository without overwrite (an
        /// existing copy makes the copy throw, which is swallowed), and deleteObject removes what
        /// was applied.
        /// </summary>
        private void SyncObjects(string repoDB, string[] dfiles, List<string> errors)
        {
            foreach (var pfile in dfiles)
            {
                if (IsObjectSystem(Path.GetFileName(pfile)))
                {
                    continue;
                }
                try
                {
                    updateObject(Path.GetFileName(pfile), File.ReadAllText(pfile));
                }
                catch (Exception)
                {
                    errors.Add(pfile);
                    try
                    {
                        File.Copy(pfile, Path.Combine(repoDB, Path.GetFileName(pfile)));
                        deleteObject(Path.GetFileName(pfile));
                    }
                    catch (Exception) { }
                }
            }
        }
        /// <summary>
        /// For each non-system script, the drop statement for a procedure or function is tried
        /// first with failures ignored; then the whole file runs as one command through doCommand,
        /// and a failed run is recorded for retry.
        /// </summary>
        private void SyncDBObjects(string[] dfiles, List<string> errors)
        {
            foreach (var pfile in dfiles)
            {
                if (IsObjectSystem(Path.GetFileName(pfile)))
                {
                    continue;
                }
                try
                {
                    var qryDD = DBDROPIFExist(Path.GetFileName(pfile));
                    if (!string.IsNullOrWhiteSpace(qryDD))
                        doCommand(qryDD, null, CommandTypes.Void);
                }
                catch (Exception) { }
                try
                {
                    doCommand(File.ReadAllText(pfile), null, CommandTypes.Void);
                }
                catch (Exception)
                {
                    errors.Add(pfile);
                }
            }
        }
        /// <summary>
        /// Leading dots are stripped, so both ".xde" and "._dbview" match. Listed extensions are
        /// applied by type during import; all others are copied as plain files.
        /// </summary>
        public bool IsKnowObject(string ext)
        {
            switch (ext.ToLower().TrimStart('.'))
            {
                case "enum":
                case "xsp":
                case "service":
                case "xfl":
                case "xde":
                case "_dbview":
                case "_dbproc":
                case "_dbfunc":
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Brings a folder of exported files into the current database in stages. Unknown
        /// extensions are copied straight into the repository. Then .enum, .xsp, .service, .xfl and
        /// .xde files are applied in that order, and finally views, procedures and functions are
        /// executed. Failed items are retried in passes until none remain or a pass fails for all
        /// of them.
        /// </summary>
        public void ImportModel(string inputDir, bool deleteInput=false)
        {
            var repoDB = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            if (!Directory.Exists(repoDB))
                Directory.CreateDirectory(repoDB);
            // Plain files are copied with overwrite before any object is applied.
            foreach (var f in Directory.GetFiles(inputDir, "*.*", SearchOption.TopDirectoryOnly))
            {
                if (!IsKnowObject(Path.GetExtension(f)))
                    File.Copy(f, Path.Combine(repoDB, Path.GetFileName(f)), true);
            }
            var pendientes = new List<string>();
            SyncObjects(repoDB, Directory.GetFiles(inputDir, "*.enum", SearchOption.TopDirectoryOnly), pendientes);
            SyncObjects(repoDB, Directory.GetFiles(inputDir, "*.xsp", SearchOption.TopDirectoryOnly), pendientes);
            SyncObjects(repoDB, Directory.GetFiles(inputDir, "*.service", SearchOption.TopDirectoryOnly), pendientes);
            SyncObjects(repoDB, Directory.GetFiles(inputDir, "*.xfl", SearchOption.TopDirectoryOnly), pendientes);
            SyncObjects(repoDB, Directory.GetFiles(inputDir, "*.xde", SearchOption.TopDirectoryOnly), pendientes);
            // Each pass walks the pending list backwards, so RemoveAt(c) does not shift items
            // still to be visited. The loop ends when the list empties or when every item in a
            // pass fails, since no further progress is possible. With 3 pending and 2 succeeding,
            // ErrCnt is 1 of 3 and another pass runs; if the last item fails again, 1 of 1 throws
            // with the collected names and messages.
            while (pendientes.Count > 0)
            {
                int ErrCnt = 0;
                int lstCnt = pendientes.Count;
                string msgerr = "";
                for (int c = pendientes.Count - 1; c >= 0; c--)
                {
                    try
                    {
                        updateObject(Path.GetFileName(pendientes[c]), File.ReadAllText(pendientes[c]));
                        pendientes.RemoveAt(c);
                    }
                    catch (Exception ex)
                    {
                        ErrCnt = ErrCnt + 1;
                        try
                        {
                            // The failed object is reset as in SyncObjects before the next pass,
                            // keeping any repository copy already present.
                            if (!File.Exists(Path.Combine(repoDB, Path.GetFileName(pendientes[c]))))
                                File.Copy(pendientes[c], Path.Combine(repoDB, Path.GetFileName(pendientes[c])), true);
                            deleteObject(Path.GetFileName(pendientes[c]));
                            msgerr += Environment.NewLine + Path.GetFileName(pendientes[c]);
                            msgerr += Environment.NewLine + ex.Message;
                        }
                        catch (Exception exx)
                        {
                            msgerr += Environment.NewLine + exx.Message;
                        }
                    }
                }
                // Input is deleted before throwing when requested, so the temp folder from
                // ImportModel(byte[]) does not remain.
                if (ErrCnt == lstCnt)
                {
                    if (deleteInput)
                    {
                        try
                        {
                            Directory.GetFiles(inputDir, "*.*", SearchOption.AllDirectories).ToList().ForEach(File.Delete);
                            Directory.Delete(inputDir, true);
                        }
                        catch (Exception) { }
                    }
                    throw new Exception("No se logro completar el proceso, los siguientes objetos tienen algún tipo de conflicto:" + Environment.NewLine + msgerr);
                }
            }
            // pendientes is empty again here, so it now collects only script failures.
            SyncDBObjects(Directory.GetFiles(inputDir, "*._dbview", SearchOption.TopDirectoryOnly), pendientes);
            SyncDBObjects(Directory.GetFiles(inputDir, "*._dbproc", SearchOption.TopDirectoryOnly), pendientes);
            SyncDBObjects(Directory.GetFiles(inputDir, "*._dbfunc", SearchOption.TopDirectoryOnly), pendientes);
            // Same progress rule as the loop above, with the drop tried again before each run.
            while (pendientes.Count > 0)
            {
                int ErrCnt = 0;
                int lstCnt = pendientes.Count;
                string msgerr = "";
                for (int c = pendientes.Count - 1; c >= 0; c--)
                {
                    try
                    {
                        try
                        {
                            var qryDD = DBDROPIFExist(Path.GetFileName(pendientes[c]));
                            if (!string.IsNullOrWhiteSpace(qryDD))
                                doCommand(qryDD, null, CommandTypes.Void);
                        }
                        catch (Exception) { }
                        doCommand(File.ReadAllText(pendientes[c]), null, CommandTypes.Void);
                        pendientes.RemoveAt(c);
                    }
                    catch (Exception ex)
                    {
                        ErrCnt = ErrCnt + 1;
                        msgerr += Environment.NewLine + ex.Message;
                        msgerr += Environment.NewLine + Path.GetFileName(pendientes[c]);
                    }
                }
                if (ErrCnt == lstCnt)
                {
                    try
                    {
                        if (deleteInput)
                        {
                            Directory.GetFiles(inputDir, "*.*", SearchOption.AllDirectories).ToList().ForEach(File.Delete);
                            Directory.Delete(inputDir, true);
                        }
                    }
                    catch (Exception) { }
                    throw new Exception("No se logro completar el proceso, los siguientes objetos tienen algún tipo de conflicto:" + Environment.NewLine + msgerr);
                }
            }
            // Cleanup after a complete import; a failed deletion is ignored.
            try
            {
                if (deleteInput)
                {
                    Directory.GetFiles(inputDir, "*.*", SearchOption.AllDirectories).ToList().ForEach(File.Delete);
                    Directory.Delete(inputDir, true);
                }
            }
            catch (Exception) { }            
        }
        /// <summary>
        /// Marks the login model's own objects, which SyncObjects and SyncDBObjects skip. The name
        /// without extension is compared in lower case, so "Profile.xde" and "sys_batch.xde" match,
        /// as does any name starting with sys_, while "mysys_x" does not.
        /// </summary>
        bool IsObjectSystem(string name)
        {            
            name = Path.GetFileNameWithoutExtension(name);
            name = name.ToLower();
            if (name == "profile") return true;
            if (name == "sitem") return true;
            if (name == "sys_catalog") return true;
            if (name == "sys_lockinfo") return true;
            if (name == "sys_session") return true;
            if (name == "sys_temp_permissions") return true;
            if (name == "tuser") return true;
            if (name == "user_usergroup_") return true;
            if (name == "usergroup") return true;
            if (name == "qrygroupprofile") return true;
            if (name == "qryuserprofile") return true;
            if (name == "qryusersbygroup") return true;
            if (name.IndexOf("sys_") == 0) return true; 
            return false;
        }
        /// <summary>
        /// The batch methods share one shape. Each takes a fresh Access on the current database,
        /// switched to its default schema when possible, and a Controller over the data driver does
        /// the work; whatever the controller throws reaches the caller.
        /// </summary>
        public void UpdateBatch(talnoza.Login.Model.sys_batch eData)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.UpdateBatch(eData);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Removes batch PkBatch through the Controller.
        /// </summary>
        public void RemoveBatch(int PkBatch)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.RemoveBatch(PkBatch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Saves a batch task record through the Controller.
        /// </summary>
        public void UpdateTask(talnoza.Login.Model.sys_batch_task eData)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.UpdateTask(eData);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Removes the batch task with key pkBatchTask through the Controller.
        /// </summary>
        public void RemoveTask(int pkBatchTask)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.RemoveTask(pkBatchTask);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Saves a batch log entry through the Controller.
        /// </summary>
        public void UpdateBatchLog(talnoza.Login.Model.sys_batch_log eData)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.UpdateBatchLog(eData);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Saves a task log entry through the Controller.
        /// </summary>
        public void UpdateTaskLog(talnoza.Login.Model.sys_batch_task_log eData)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.UpdateTaskLog(eData);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the Controller's table of batches unchanged.
        /// </summary>
        public DataTable GetListBatch()
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                return Ctrl.GetListBatch();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads a batch directly through the data driver rather than the Controller; a failed load
        /// throws with the driver's error text.
        /// </summary>
        public talnoza.Login.Model.sys_batch getBatch(int pk)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
                talnoza.Login.Model.sys_batch eBatch = new talnoza.Login.Model.sys_batch();
                if (!driver.Manipulation.load(eBatch, pk, talnoza.Data.DataModel.loadLevel.Minimum))
                    throw new Exception(DataModel.GetError(driver));
                return eBatch;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads a batch task by key in the same way getBatch loads a batch.
        /// </summary>
        public talnoza.Login.Model.sys_batch_task getBatchTask(int pk)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                var driver = DataModel.CreateDataDriver(CurrentDB.FullName, access);
                talnoza.Login.Model.sys_batch_task eBatckTask = new talnoza.Login.Model.sys_batch_task();
                if (!driver.Manipulation.load(eBatckTask, pk, talnoza.Data.DataModel.loadLevel.Minimum))
                    throw new Exception(DataModel.GetError(driver));
                return eBatckTask;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the Controller's table of tasks for the given batch.
        /// </summary>
        public DataTable GetListTask(int Batch)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                return Ctrl.GetListTask(Batch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// PkTasks is passed unchanged to the Controller, which applies the ordering it describes.
        /// </summary>
        public void SetOrderBatchTask(string PkTasks)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.SetOrderBatchTask(PkTasks);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the Controller's table of instances for the given batch.
        /// </summary>
        public DataTable GetInstances(int Batch)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                return Ctrl.GetInstances(Batch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs the given batch through the Controller on this call's own Access.
        /// </summary>
        public void Run(int Batch)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.Run(Batch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Delegates resuming the batch to the Controller.
        /// </summary>
        public void PlayBatch(int Batch)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.PlayBatch(Batch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Delegates pausing the batch to the Controller.
        /// </summary>
        public void PauseBatch(int Batch)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.PauseBatch(Batch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Delegates cancelling the batch to the Controller.
        /// </summary>
        public void CancelBatch(int Batch)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.CancelBatch(Batch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the Controller's log table for the given batch.
        /// </summary>
        public DataTable GetLog(int Batch)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                return Ctrl.GetLog(Batch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Has the Controller create the task instances for the given batch.
        /// </summary>
        public void CreateBatchTaskInstance(int Batch)
        {
            Access access = myICnnSet.NewAccess(CurrentDB.FullName);
            try
            {
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception) { };
            try
            {
                Controller Ctrl = new Controller(DataModel.CreateDataDriver(CurrentDB.FullName, access));
                Ctrl.CreateBatchTaskInstance(Batch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Data has the form "owner|password". When no .lock file exists in the repository folder,
        /// a file named by the MD5 of the password is created holding the owner text. Any existing
        /// lock file blocks a new lock, and its content appears in the exception. Data without '|'
        /// throws IndexOutOfRangeException before anything is written.
        /// </summary>
        public void LockTree(string Data)
        {
            var dirrep = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            var files = Directory.GetFiles(dirrep, "*.lock", SearchOption.TopDirectoryOnly);
            string dataLock = "";
            if (files.Length != 0)
            {                
                dataLock = File.ReadAllText(files[0]);                
                throw new Exception("No es posible establecer el bloqueo porque '" + dataLock + "' lo tiene bloqueado");
            }
            files = Data.Split('|');
            dataLock = Path.Combine(dirrep, GetMD5(files[1]) + ".lock");
            File.WriteAllText(dataLock, files[0]);
        }
        /// <summary>
        /// Only the password that created the lock hashes to the existing file name, so a wrong
        /// password finds no file and throws.
        /// </summary>
        public void UnLockTree(string Pwd)
        {
            Pwd = GetMD5(Pwd);
            var pass = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName, Pwd + ".lock");
            if (!File.Exists(pass))
                throw new Exception("La contraseña no es correcta, intentelo de nuevo");
            File.Delete(pass);
        }
        /// <summary>
        /// Returns the owner text of the first lock file found, and throws when the folder holds
        /// none.
        /// </summary>
        public string InfoLockTree()
        {
            var dirrep = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            var files = Directory.GetFiles(dirrep, "*.lock", SearchOption.TopDirectoryOnly);
            if (files.Length != 0)
            {
                return File.ReadAllText(files[0]);                
            }
            else
                throw new Exception("No se logró encontrar información de bloqueo");
        }
        /// <summary>
        /// Notes are stored per object as &lt;name without dots&gt;.rem, so "cliente.xde" maps to
        /// clientexde.rem, overwriting any earlier note.
        /// </summary>
        public void SetComentario(string Name, string Data)
        {
            Name = Name.Replace(".", "");
            var dirrep = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            Name = Path.Combine(dirrep, Name + ".rem");
            File.WriteAllText(Name, Data);
        }
        /// <summary>
        /// Reads the note written by SetComentario under the same name mapping; a missing note
        /// gives an empty string.
        /// </summary>
        public string GetComentario(string Name)
        {
            Name = Name.Replace(".", "");
            var dirrep = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            Name = Path.Combine(dirrep, Name + ".rem");
            if (File.Exists(Name))
                return File.ReadAllText(Name);
            return "";
        }
        /// <summary>
        /// Stores an uploaded file as &lt;name&gt;._rec_&lt;ext&gt;, so "datos.csv" becomes
        /// "datos._rec_csv". A new name is written at once and "" returned. If it already exists,
        /// the bytes go to a random &lt;32 hex&gt;.idtmp file, and "&lt;tmp&gt;|datos._rec_csv" is
        /// returned as the Id UploadDataFileConfirm needs to choose between the two.
        /// </summary>
        public string UploadDataFile(string NameFile, byte[] dataFile)
        {
            var dirrepo = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            NameFile = Path.GetFileNameWithoutExtension(NameFile) + "._rec_" + Path.GetExtension(NameFile).Replace(".", "");
            var dirwork = Path.Combine(dirrepo, NameFile);
            if (File.Exists(dirwork))
            {                
                var autNme = Guid.NewGuid().ToString().Replace("-", "")+".idtmp";
                dirwork = Path.Combine(dirrepo, autNme);
                File.WriteAllBytes(dirwork, dataFile);
                return autNme + "|" + NameFile;
            }
            else
            {
                File.WriteAllBytes(dirwork, dataFile);
                return "";
            }
        }
        /// <summary>
        /// Both names are resolved through EnRepositorio, which throws for either one outside the
        /// repository folder; an Id without '|' throws IndexOutOfRangeException. With SaveFile
        /// false the temporary file is dropped and the old file kept. Otherwise the old file is
        /// deleted and the temporary one moved onto its name, and the final Delete then finds
        /// nothing to remove.
        /// </summary>
        public void UploadDataFileConfirm(string Id, bool SaveFile)
        {
            if (string.IsNullOrEmpty(Id)) return;
            var fileNames = Id.Split('|');
            var dirrepo = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            fileNames[0] = EnRepositorio(dirrepo, fileNames[0]);
            fileNames[1] = EnRepositorio(dirrepo, fileNames[1]);
            if (!SaveFile)
            {
                File.Delete(fileNames[0]);
                return;
            }            
            File.Delete(fileNames[1]);
            File.Move(fileNames[0], fileNames[1]);
            File.Delete(fileNames[0]);
        }
        /// <summary>
        /// The name is resolved inside the repository folder, and a name leading outside gets the
        /// same not-found message as a missing file.
        /// </summary>
        public byte[] DownloadDataFile(string NameFile)
        {            
            var dirrepo = Path.Combine(DataModel.SchemaRepository, CurrentDB.FullName);
            var dirwork = EnRepositorio(dirrepo, NameFile);
            if (!File.Exists(dirwork))
                throw new Exception("El archivo solicitado no existe");
            var filetosnd = File.ReadAllBytes(dirwork);
            return filetosnd;
        }
        /// <summary>
        /// The path of name inside the repository folder; a name that leads out of it is refused.
        /// </summary>
        private static string EnRepositorio(string dirrepo, string name)
        {
            // The trailing separator makes the prefix test match whole folders. With root
            // /r/db@app/, the name ../db@app2/x resolves to /r/db@app2/x and is refused, even
            // though its text starts with /r/db@app.
            string root = Path.GetFullPath(dirrepo).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(dirrepo, name));
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new Exception("El archivo solicitado no existe");
            return full;
        }
    }
}
