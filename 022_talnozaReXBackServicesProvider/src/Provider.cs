/*
 * Handles one request, carried by an HttpRequestData whose "cmd" parameter picks a handler, and
 * writes the outcome into a shared Result. Process first runs initApp, which reads the "app" and
 * "db" names, loads the devkron configuration and builds the XDE data driver and DirectServices.
 * It then switches on the command. Most handlers call GetConnect to open the session and load the
 * operative SQL dictionary, then ValidatePermission, which reads .xde, .xsp or .service files from
 * the schema repository and sets sIdQry, sCmdQry, queryCardinality and rPt for GetResult and
 * PutAction to use. File commands move, locate and describe files under the files/inbox, outbox,
 * storage and status folders. Exceptions from handlers reach Process, are optionally logged to a
 * file, and become a failed Result.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml;

using talnoza.Descriptors.Kron;
using talnoza.Descriptors.XDE;
using talnoza.Descriptors.XSP;
using talnoza.Machine;
using talnoza.Services;

using talnoza.Data.DataModel;
using talnoza.Data.DataAccess;
using talnoza.Data.Serialization;
using System.Diagnostics;
using talnoza.Devkron;
using talnoza.Connections;
using System.Data;
using talnoza.Devkron.Config;
using System.Text;
using talnoza.ReXBack.Local;
using System.Web;

namespace talnoza.ReXBack.ServicesProvider
{
    /// <summary>
    /// Holds the state of one request in instance fields. Process does not reset them, so on a
    /// reused instance a field keeps its earlier value until a handler overwrites it.
    /// </summary>
    public class Provider
    {
        /// <summary>
        /// Driver built by CreateDataDriver during initApp; DirectServices wraps it.
        /// </summary>
        private IDataAccessDriver dvr;
        /// <summary>
        /// Replaced by the request's parameters at the start of Process. The empty collection from
        /// the constructor only matters before that.
        /// </summary>
        private NameValueCollection getParamData;
        /// <summary>
        /// Outcome exposed through Result. Handlers set Success and Data on it, and Process's catch
        /// overwrites both on failure.
        /// </summary>
        private Result Answer;
        private DirectServices Servicio;
        /// <summary>
        /// Configuration loaded in initApp. GetAlternativeId and ExeNetService look up the
        /// application entry in it, and queryUnlock reads its queryUnlock list.
        /// </summary>
        private devkron FileDevKron = null;
        /// <summary>
        /// Parameter names only, used for Contains checks. A key that is present with an empty
        /// value still passes those checks.
        /// </summary>
        private string[] keyParam;
        /// <summary>
        /// Set by ValidatePermission from a queryDef (or void_exec for a report). PutAction
        /// switches on it to choose datatable, scalar or execute.
        /// </summary>
        private t_cardinality queryCardinality;
        /// <summary>
        /// Taken from the "uhu" parameter in GetAppName; only Connect copies it onto Servicio.
        /// </summary>
        private bool useHashMD5Unicode = false;
        /// <summary>
        /// Kept so that getInfoRequest can describe the request when an exception is logged.
        /// </summary>
        private HttpRequestData _currentContext = null;
        
        public Result Result
        {
            get { return this.Answer; }
        }

        /// <summary>
        /// Format is "&lt;db&gt;@&lt;app&gt;"; GetAppName replaces this default before any handler
        /// runs. Split('@')[1] is used throughout to get the application part.
        /// </summary>
        private string QnameApps = "Account@AppName";
        /// <summary>
        /// Either an entity file name ("typ" + ".xde") or a service name ("qry" or "act").
        /// ValidatePermission resolves it to files in the repository.
        /// </summary>
        private string sIdEntityQry = "";
        /// <summary>
        /// Application-specific repository folder, Schemas/&lt;QnameApps&gt;, set in
        /// CreateDataDriver.
        /// </summary>
        private string sRepo = "";
        /// <summary>
        /// Filled only by GetConnect(true), from column 0 of the session lookup row; it stays empty
        /// when a handler connects without authentication.
        /// </summary>
        private string sUsrId = "";
        /// <summary>
        /// Filled by GetConnect(true) from column 1 of the same row.
        /// </summary>
        private int usrPK = 0;
        /// <summary>
        /// Fresh GUID used as the key under which sCmdQry is registered in the engine's SQL
        /// dictionary.
        /// </summary>
        private string sIdQry = "";
        /// <summary>
        /// SQL text run under sIdQry. ValidatePermission also sets it to the marker "netservice" to
        /// send PutAction to ExeNetService.
        /// </summary>
        private string sCmdQry = "";
        /// <summary>
        /// Engine name recorded by GetConnect; ValidatePermission uses it to pick the SQL variant
        /// in a queryDef.
        /// </summary>
        private string sIdEngine = "";
        private string sUri = "";
        /// <summary>
        /// Taken from the service definition's authentication flag. When false, GetConnect skips
        /// the session and ValidatePermission skips the permission check.
        /// </summary>
        private bool reqAutentication = true;
        /// <summary>
        /// Report definition. ValidatePermission resets it to null and sets it only when the
        /// service file is a report; PutAction takes the report path when it is non-null.
        /// </summary>
        private report rPt = null;
        /// <summary>
        /// Shared folder "@&lt;app&gt;" under Schemas, or null when that folder does not exist.
        /// </summary>
        private string CommonRepoPath = null;
        /// <summary>
        /// Set when the marker file "this.use" exists in the application repository; it then keeps
        /// resolution in sRepo even when a shared folder exists.
        /// </summary>
        private bool ForceSpecific = false;

        /// <summary>
        /// Static, so the setting applies to every instance. When true, Process returns the plain
        /// message instead of writing a log file; PutAction's own catch logs whatever this value
        /// is.
        /// </summary>
        public static bool NoWriteLog { get; set; }

        /// <summary>
        /// Starts with an empty parameter set and a fresh Result, so Result is never null even when
        /// Process returns early.
        /// </summary>
        public Provider()
        {
            getParamData = new NameValueCollection();
            Answer = new Result();
        }

        /// <summary>
        /// Entry point: takes the parameters, records the request URI, loads the application and
        /// runs the handler named by "cmd". Every exception is turned into Answer.Success = false
        /// with a message in Answer.Data.
        /// </summary>
        public void Process(HttpRequestData context)
        {
            try
            {
                // Set before anything else, so getInfoRequest and the handlers see this request's
                // parameters even if reading the URI fails.
                this.getParamData = context.Parameters;

                // Failures while reading the URI are swallowed; sUri then keeps its earlier value,
                // empty on a new instance, which ExeNetService passes on as uriServer.
                try
                {
                    _currentContext = context;
                    // Replace removes the query text from the absolute URI, leaving the address up
                    // to the path; with no query the whole URI is kept.
                    if (!String.IsNullOrEmpty(context.UrlQuery))
                        sUri = context.AbsoluteURI.Replace(context.UrlQuery, "");
                    else
                        sUri = context.AbsoluteURI;
                }
                catch (Exception) { }

                // With no parameters, or no "cmd" below, the method returns without touching
                // Answer, leaving its default values.
                if (getParamData.Count == 0) return;

                string sAccion = getParamData.Get("cmd");
                if (String.IsNullOrWhiteSpace(sAccion)) return;

                keyParam = getParamData.AllKeys;
                // Runs for every command, including unknown ones. A missing "app" or "db", or a
                // missing or malformed configuration file, fails here before the switch.
                initApp();
                switch (sAccion)
                {
                    #region Servicios de Accion
                    case "get_entity":
                        GetEntity();
                        break;

                    case "del_entity":
                        DelEntity();
                        break;

                    case "get_result":
                        GetResult();
                        break;

                    case "put_action":
                        PutAction();
                        break;
                    
                    case "put_entity":
                        PutEntity();
                        break;

                    case "connect":
                        Connect();
                        break;

                    case "new_entity":
                        GetNewEntity();
                        break;

                    case "get_temp_permission":
                        getPermission();
                        break;

                    case "burn_temp_permission":
                        burnPermission();
                        break;

                    case "check_permission":
                        checkPermission();
                        break;

                    #endregion

                    #region Servicios rapidos de consulta (Nuevo SQLStudio)
                    case "select_scalar":
                        SelectScalar();
                        break;

                    case "select_rows":
                        SelectRows();
                        break;
                    #endregion

                    #region Transferencia de Archivos

                    case "get_upload_path":
                        GetUploadPath();
                        break;

                    case "pull_file":
                        PullFile();
                        break;

                    case "get_file_url":
                        GetFileUrl();
                        break;

                    case "get_file_in_progress":
                        GetFileInProgress();
                        break;

                    case "get_report_url":
                        GetReportUrl();
                        break;

                    #endregion

                    case "get_alternative_id":
                        GetAlternativeId();
                        break;

                    case "disconnect":
                        Disconnect();
                        break;

                    case "get_session":
                        getSession();
                        break;

                    default:
                        // Ends in the catch below like any other failure, so the caller gets
                        // Success = false with this text.
                        throw (new Exception("El comando enviado es desconocido: \"" + sAccion + "\""));

                }
            }
            catch (Exception ex)
            {
                String message = "";
                // DKException messages already carry their numeric code and are returned as they
                // are, without logging. Any other exception is wrapped with the request
                // description and, unless NoWriteLog is set, written to a log file whose name is
                // appended to the generic message.
                if (ex is DKException)
                {
                    DKException dkex = ex as DKException;
                    message = dkex.Message;
                }
                else
                {
                    DKException dKException = new DKException(ex);
                    dKException.Info = getInfoRequest();
                    message = dKException.Message;
                    if (!NoWriteLog)
                        message = DKException.DefaultMessageWithLogCode + " " + WriteLogException(dKException);
                }

                // Set after the message is built, so a failed handler's partial Answer is
                // replaced.
                Answer.Success = false;
                Answer.Data = message;
            }
        }

        #region Sessiones

        /// <summary>
        /// Returns the session details for an existing session "idses" in the same shape as
        /// Connect. The dictionary is filled with placeholders first, so the keys are fixed before
        /// the session is checked.
        /// </summary>
        private void getSession()
        {
            IDictionary<string, string> getResult = new Dictionary<string, string>();
            getResult.Add("token", "");
            getResult.Add("userid", "");
            getResult.Add("qname", QnameApps);
            // When QNameAsFolder returns the literal "qname", the application's own QnameApps is
            // used as the folder name; otherwise the configured value is used. Either way it is
            // Base64-encoded with Tools.EncryptBase64.
            getResult.Add("folderupload", Tools.EncryptBase64(ConfigDevkronServices.QNameAsFolder() == "qname" ? QnameApps : ConfigDevkronServices.QNameAsFolder()));
            getResult.Add("folderdownload", Tools.EncryptBase64(ConfigDevkronServices.QNameAsFolder() == "qname" ? QnameApps : ConfigDevkronServices.QNameAsFolder()));
            getResult.Add("serverupload", ConfigDevkronServices.URLUpload());
            getResult.Add("serverdownload", ConfigDevkronServices.URLDownload());
            getResult.Add("userpk", "0");
            // Checked after the dictionary is built but before connecting, so a missing key fails
            // without touching the database.
            if (!keyParam.Contains("idses")) throw new DKException(99001, "[99001] No ha indicado el identificador de sesión");
            // Validates the session and fills sUsrId and usrPK, which are copied into the result
            // just below.
            GetConnect(true);
            getResult["token"] = getParamData.Get("idses");
            getResult["userid"] = sUsrId;
            getResult["userpk"] = usrPK.ToString();
            Answer.Data = Swap.ObjToJSON(getResult);
            Answer.Success = true;
        }

        #endregion

        #region Sistema de archivos
        /// <summary>
        /// Format "N" gives 32 hex digits without hyphens, upper-cased here. Used for query keys,
        /// report request ids and new session tokens.
        /// </summary>
        private string GetGUID()
        {
            return Guid.NewGuid().ToString("N").ToUpper();
        }

        /// <summary>
        /// Creates the schemas folder on every access if it is missing, so callers can combine
        /// paths under it without checking first.
        /// </summary>
        private string SchemaRepository
        {
            get
            {
                string sPath = talnoza.Machine.Paths.Schemas;
                if (!Directory.Exists(sPath)) Directory.CreateDirectory(sPath);
                return sPath;
            }
        }

        /// <summary>
        /// Picks where one file is read from. By default a file in the shared "@&lt;app&gt;" folder
        /// wins over the application folder. For example, if "orders.service" exists in both, the
        /// shared copy is used, unless ForceSpecific is set, in which case the application folder
        /// is always used. When the file exists in neither, the application-folder path is
        /// returned, so callers' File.Exists checks fail there.
        /// </summary>
        private string ResolveFileName(string filename)
        {
            string fileFound = Path.Combine(this.sRepo, filename);

            if (!ForceSpecific)
            {
                if (!String.IsNullOrWhiteSpace(CommonRepoPath))
                    if (File.Exists(Path.Combine(this.CommonRepoPath, filename))) fileFound = Path.Combine(this.CommonRepoPath, filename);
            }

            return fileFound;
        }

        /// <summary>
        /// Looks for Schemas/@&lt;app&gt;, using the part after '@' in QnameApps. Any exception,
        /// such as a QnameApps without '@', is swallowed and the method returns null.
        /// </summary>
        private string getCommonRepo()
        {
            try
            {
                string sApp = this.QnameApps.Split('@')[1];
                if (Directory.Exists(Path.Combine(this.SchemaRepository, "@" + sApp)))
                    return Path.Combine(this.SchemaRepository, "@" + sApp);
            }
            catch (Exception)
            {

            }
            
            return null;
        }

        /// <summary>
        /// Directory-level counterpart of ResolveFileName: the whole shared folder becomes the
        /// driver's XDE path when it exists and ForceSpecific is off.
        /// </summary>
        private string ResolveRepoPath()
        {
            if (ForceSpecific)
                return this.sRepo;
            else if (string.IsNullOrWhiteSpace(CommonRepoPath))
                return this.sRepo;
            else
                return CommonRepoPath;
        }

        #endregion

        #region ...
        /// <summary>
        /// Opens access for QnameApps, sets up the repository folders and returns an XDE driver.
        /// CommonRepoPath and ForceSpecific must be set before ResolveRepoPath is called at the
        /// end, which is why the repository steps come first.
        /// </summary>
        private IDataAccessDriver CreateDataDriver()
        {
            Access access;

            access = Manager.Storage.NewAccess(this.QnameApps);            
            
            try
            {
                // Errors while selecting the engine's default schema are ignored; access keeps
                // whatever database it started with.
                access.setDB(access.Engine.DefaultSchema);
            }
            catch (Exception)
            { }

            //-----------------------------------------------------------------
            //Establecer el repositorio
            //-----------------------------------------------------------------
            CommonRepoPath = getCommonRepo();

            // Always the application-specific folder, even when a shared folder exists; file
            // transfers and reports work under it.
            this.sRepo = Path.Combine(SchemaRepository, this.QnameApps);
                        
            // Ensures the four transfer folders exist. PullFile reads inbox and outbox and writes
            // storage, GetFileUrl reads storage, and the report and status commands use outbox and
            // status.
            if (!Directory.Exists(Path.Combine(this.sRepo, "files", "inbox"))) Directory.CreateDirectory(Path.Combine(this.sRepo, "files", "inbox"));
            if (!Directory.Exists(Path.Combine(this.sRepo, "files", "outbox"))) Directory.CreateDirectory(Path.Combine(this.sRepo, "files", "outbox"));
            if (!Directory.Exists(Path.Combine(this.sRepo, "files", "storage"))) Directory.CreateDirectory(Path.Combine(this.sRepo, "files", "storage"));
            if (!Directory.Exists(Path.Combine(this.sRepo, "files", "status"))) Directory.CreateDirectory(Path.Combine(this.sRepo, "files", "status"));

            // Only ever set to true here; on a reused instance the flag stays true once any
            // request has found the marker.
            if (File.Exists(Path.Combine(this.sRepo, "this.use"))) ForceSpecific = true;
            
            XDEDataDriver dataDriver;

            dataDriver = new XDEDataDriver();
            dataDriver.QFullName = this.QnameApps;
            dataDriver.XDEPath = this.ResolveRepoPath();
            dataDriver.Initialize(access);
            return dataDriver;
        }

        /// <summary>
        /// Order matters: GetAppName sets QnameApps before CreateDataDriver uses it, and the
        /// storage is reset and switched to the sqldic connection set before the driver opens
        /// access.
        /// </summary>
        private void initApp()
        {
            GetAppName();
            this.FileDevKron = GetFileDevKron();

            Manager.ResetStorage();
            // An empty "db" entry in the devkron file leaves the storage with its default
            // connection type.
            if (!String.IsNullOrEmpty(this.FileDevKron.db))
            {
                Manager.SqlDicPath = ConfigDevkronServices.sqlDicConnections();
                Manager.QNameStorage = this.FileDevKron.db;
                Manager.TypeConnection = eConnecction.sqldic;
            }


            this.dvr = CreateDataDriver();
            // Services are rebuilt for every request, so the handlers always act through this
            // request's driver.
            Servicio = new DirectServices(this.dvr);

            // Only in sqldic mode is the storage's connection set passed to the services.
            if (Manager.TypeConnection == eConnecction.sqldic) Servicio.setConnectionSet(Manager.Storage);
        }

        /// <summary>
        /// Requires both "app" and "db" and reads the optional "uhu" flag. bool.Parse accepts
        /// "true" or "false" in any letter case; anything else, or a missing key, gives false.
        /// </summary>
        private void GetAppName()
        {
            if (!keyParam.Contains("app")) throw new DKException(99018, "[99018] Se desconoce el nombre de la aplicación.");
            if (!keyParam.Contains("db")) throw new DKException(99019, "[99019] Se desconoce el nombre de la conexión.");
            try
            {
                if (!keyParam.Contains("uhu")) useHashMD5Unicode = false;
                else useHashMD5Unicode = bool.Parse(getParamData.Get("uhu"));
            }
            catch (Exception)
            {
                useHashMD5Unicode = false;
            }
            // For example db "main" and app "crm" give "main@crm".
            QnameApps = getParamData.Get("db") + "@" + getParamData.Get("app");
        }

        /// <summary>
        /// Formats an exception as component, method and message lines and marks Answer failed.
        /// TargetSite may be null, which the null-conditional turns into an empty part.
        /// </summary>
        private void SetMsgErr(Exception Err)
        {
            Answer.Success = false;
            Answer.Data = "Componente: " + Err.Source + "\r\nMétodo: " + Err.TargetSite?.ToString() + "\r\nError: " + Err.Message;
        }

        #endregion

        #region Acciones
        #region Sesiones
        /// <summary>
        /// Ends the session named by "idses" by running a fixed command from the operative
        /// dictionary; it does not call GetConnect. The key must be present and its value
        /// non-empty, both giving error 99020.
        /// </summary>
        private void Disconnect()
        {
            if (!keyParam.Contains("idses")) throw new DKException(99020, "[99020] No ha indicado la sesión correspondiente");

            String ids = getParamData.Get("idses");
            if (String.IsNullOrEmpty(ids)) throw new DKException(99020, "[99020] No ha indicado la sesión correspondiente");

            // Loads the operative dictionary so the fixed command key below is known to the
            // engine.
            LoadCmds();
            Parameters par = new Parameters();
            par.add("ids", ids);
            string sGUIDAction = "sys_FE031C048283498BBFC6F7A468982373";

            // Success means at least one row was affected; zero rows means the session was not
            // found.
            Answer.Success = Servicio.Driver.Query.execute(sGUIDAction, par) > 0;
            if (Answer.Success)
                Answer.Data = "Sesión cerrada con éxito";
            else
                Answer.Data = (Servicio.Driver.Access.LastException.Exception) == null ?
                    "No se logró la desconexión: El identificador de sesión proporcionado no existe" :
                    ((Exception)Servicio.Driver.Access.LastException.Exception).Message;
        }

        #endregion
        /// <summary>
        /// Logs in with "user" and "pwd" and returns the new token with upload/download folders and
        /// servers, plus the user's primary key. Any login failure is rethrown as 99002.
        /// </summary>
        private void Connect()
        {
            Answer.Data = "";
            Answer.Success = false;

            IDictionary<string, string> getResult = new Dictionary<string, string>();

            // The hashing option from "uhu" takes effect only for this login.
            Servicio.UseHashMD5Unicode = useHashMD5Unicode;

            try
            {
                Servicio.Connect(QnameApps, getParamData.Get("user"), getParamData.Get("pwd"));
            }
            catch (Exception Err)
            {
                throw new DKException(99002, "[99002] " + Err.Message, Err);
            }
            // Assigned right after a successful login, before the Swap calls below run.
            Swap.Driver = Servicio.Driver;

            getResult.Add("token", Servicio.Driver.Access.Session.Token);
            getResult.Add("userid", getParamData.Get("user"));
            getResult.Add("qname", QnameApps);
            getResult.Add("folderupload", Tools.EncryptBase64(ConfigDevkronServices.QNameAsFolder() == "qname" ? QnameApps : ConfigDevkronServices.QNameAsFolder()));
            getResult.Add("folderdownload", Tools.EncryptBase64(ConfigDevkronServices.QNameAsFolder() == "qname" ? QnameApps : ConfigDevkronServices.QNameAsFolder()));
            getResult.Add("serverupload", ConfigDevkronServices.URLUpload());
            getResult.Add("serverdownload", ConfigDevkronServices.URLDownload());

            // The session lookup command comes from the operative dictionary, so it has to be
            // loaded before the query.
            LoadCmds();

            Parameters par = new Parameters();
            par.add("sesion", Servicio.Driver.Access.Session.Token);
            // Column 1 of the lookup row is the user's primary key. If the query returns no row,
            // Rows[0] throws and Process reports the failure.
            DataTable dt = ((DataTable)Servicio.Driver.Query.datatable("sys_394176E60A944244F06D26D25C61425C", par));
            getResult.Add("userpk", dt.Rows[0][1].ToString());
            Answer.Data = Swap.ObjToJSON(getResult);
            Answer.Success = true;
        }

        /// <summary>
        /// Opens the data connection for the application, either for the session in "idses" or,
        /// when Autentication is false, without one. Answer.Data holds the session id only
        /// temporarily; handlers overwrite it. The dictionary is loaded after connecting because
        /// its path depends on the engine name.
        /// </summary>
        private void GetConnect(bool Autentication = true)
        {
            Answer.Data = getParamData.Get("idses");
            Answer.Success = false;

            try
            {
                // Connection failures become DKException 99002, which Process returns without
                // logging.
                if (Autentication)
                    Servicio.Connect(QnameApps, Answer.Data);
                else
                    Servicio.Connect(QnameApps);
            }
            catch (Exception Err)
            {
                throw new DKException(99002, "[99002] " + Err.Message, Err);
            }
            Swap.Driver = Servicio.Driver;
            sIdEngine = Servicio.Driver.Access.Engine.Name;

            LoadCmds();

            // Without authentication the user lookup is skipped, so sUsrId and usrPK keep their
            // earlier values (empty and 0 on a new instance).
            if (!Autentication)
                return;

            talnoza.Data.DataAccess.Parameters par = new talnoza.Data.DataAccess.Parameters();
            par.add("sesion", Answer.Data);

            DataTable dt = ((DataTable)Servicio.Driver.Query.datatable("sys_394176E60A944244F06D26D25C61425C", par));

            // Column 0 is the user id used in permission checks, queryUnlock and file metadata.
            sUsrId = dt.Rows[0][0].ToString();

            // int.Parse throws when the key column is not numeric, which Process reports as a
            // failure.
            usrPK = int.Parse(dt.Rows[0][1].ToString());


        }

        #region Suplantación de identidad
        /// <summary>
        /// Lets a session from another connection, "qnz", act in this application. The other
        /// session "idz" is looked up there, the same user is authenticated here with that user's
        /// stored name and password values, and an existing token is reused or a new one created.
        /// The application entry in the devkron file must name qnz as its source and have the
        /// feature enabled.
        /// </summary>
        private void GetAlternativeId()
        {
            IDictionary<string, string> getResult = new Dictionary<string, string>();
            getResult.Add("token", "");
            getResult.Add("userid", "");
            getResult.Add("qname", QnameApps);
            getResult.Add("folderupload", Tools.EncryptBase64(ConfigDevkronServices.QNameAsFolder() == "qname" ? QnameApps : ConfigDevkronServices.QNameAsFolder()));
            getResult.Add("folderdownload", Tools.EncryptBase64(ConfigDevkronServices.QNameAsFolder() == "qname" ? QnameApps : ConfigDevkronServices.QNameAsFolder()));
            getResult.Add("serverupload", ConfigDevkronServices.URLUpload());
            getResult.Add("serverdownload", ConfigDevkronServices.URLDownload());
            getResult.Add("userpk", "0");
            if (!keyParam.Contains("qnz")) throw new DKException(99003, "[99003] No ha indicado el QName para la suplantación de identidad");
            if (!keyParam.Contains("idz")) throw new DKException(99004, "[99004] No ha indicado ID de sesión para la suplantación de identidad");

            String qnz = getParamData.Get("qnz");
            String idz = getParamData.Get("idz");

            String appl = QnameApps.Split('@')[1];
            // Find returns null when no application entry has this id, which the next line reports
            // as 99005.
            t_app appf = FileDevKron.app.Find(a => a.id == appl);
            if (appf == null) throw new DKException(99005, "[99005] La aplicación indicada no existe en el archivo de configuración de devkron");
            // The source check runs before the enabled flag, so a mismatched qnz reports 99006
            // even when the feature is also disabled.
            if (appf.AlternativeIdSource != qnz) throw new DKException(99006, "[99006] El qname de suplantación de identidad no corresponde con la configuración en devkron");
            if (!appf.EnableSupplantId) throw new DKException(99007, "[99007] La suplantación de identidad no esta habilitada para la aplicación indicada.");

            // Separate driver for the source connection, set up only through Initialize on a fresh
            // access to qnz.
            IDataAccessDriver dvrtmp = new XDEDataDriver();
            Access accesstmp = Manager.Storage.NewAccess(qnz);

            try
            {
                accesstmp.setDB(accesstmp.Engine.DefaultSchema);
            }
            catch (Exception)
            { }

            dvrtmp.Initialize(accesstmp);
            // The dictionary path is still chosen from Servicio's engine name, but the commands
            // are added to the temporary driver's dictionary.
            LoadCmds(dvrtmp);

            // This handler never calls GetConnect, so the main dictionary is loaded here; sUsrId
            // is not set for this request.
            LoadCmds();
            //---------------------------------------SERVICIO----------------
            talnoza.Data.DataAccess.Parameters par1 = new talnoza.Data.DataAccess.Parameters();
            par1.add("qdz", idz);
            DataTable dt1 = (DataTable)dvrtmp.Query.datatable("sys_D5269BC9DF534387A703779FB639C229", par1);

            // Both a null table and an empty one mean the source session is unknown or expired.
            if (dt1 == null) throw new DKException(99008, "[99008] El ID de sesión proporcionado ha caducado o no existe");
            if (!(dt1.Rows.Count > 0)) throw new DKException(99008, "[99008] El ID de sesión proporcionado ha caducado o no existe");

            // The parameter set is reused; clear removes the lookup parameter before the
            // credentials are added.
            par1.clear();
            par1.add("idu", dt1.Rows[0]["NameUser"].ToString());
            par1.add("pwd", dt1.Rows[0]["pwd"].ToString());
            par1.add("pwdmd5", dt1.Rows[0]["pwdmd5"].ToString());

            // Matches the user in this application by name and both stored password forms from the
            // source row.
            DataTable dt2 = (DataTable)Servicio.Driver.Query.datatable("sys_9F4905D6968F4E4B98F3BE2A8CB6FEB3", par1);
            if (dt2 == null) throw new DKException(99009, "[99009] No se logró la autenticación de suplantación de identidad, usuario no existe,pwd incorrecto");
            if (!(dt2.Rows.Count > 0)) throw new DKException(99009, "[99009] No se logró la autenticación de suplantación de identidad, usuario no existe,pwd incorrecto");

            par1.clear();
            // Holds the local user's primary key; it is read back below for "userpk".
            par1.add("idu", int.Parse(dt2.Rows[0]["sys_pk"].ToString()));

            // A null scalar becomes "", which sends the flow to the branch that creates a new
            // token.
            Answer.Data = (Servicio.Driver.Query.scalar("sys_AAB006EE399F430AB1B910095E6FB3D4", par1) ?? "").ToString();

            getResult["userid"] = dt1.Rows[0]["NameUser"].ToString();
            getResult["userpk"] = par1["idu"].ToString();
            if (!String.IsNullOrEmpty(Answer.Data))
            {
                getResult["token"] = Answer.Data;
                Answer.Data = Swap.ObjToJSON(getResult);
                Answer.Success = true;
            }
            else
            {
                // New token: a fresh GUID stored with the current local time in "yyyy-MM-dd
                // HH:mm:ss" form and the user name as info. idu is still in par1, so the insert
                // receives all four values.
                Answer.Data = GetGUID();
                getResult["token"] = Answer.Data;
                par1.add("fecha", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                par1.add("guid", Answer.Data);
                par1.add("info", dt1.Rows[0]["NameUser"].ToString());

                if (Servicio.Driver.Query.execute("sys_E8AFDCB5769E4E4BA1C0B44A1EC0A27E", par1) > 0)
                {
                    Answer.Data = Swap.ObjToJSON(getResult);
                    Answer.Success = true;
                }
                else
                {
                    // An insert that affects no rows ends as 99010, carrying the last recorded
                    // data-access exception or a generic one.
                    throw new DKException(99010, "[99010] No se logró la autenticación, error desconocido o de acceso a datos",
                        (dvrtmp.Access.LastException.Exception == null ? new Exception("Error Desconocido!!!") : (Exception)dvrtmp.Access.LastException.Exception));
                }

            }

        }

        #endregion
        /// <summary>
        /// Loads one entity by type "typ" and filter expression "exp" at the requested load level
        /// and returns it as JSON. Any failure inside the try, including ValidatePermission's, is
        /// rethrown as 99022.
        /// </summary>
        private void GetEntity()
        {
            Answer.Data = "";
            Answer.Success = false;


            GetConnect(true);

            try
            {
                // The ".xde" suffix means the name is never empty; a missing "typ" yields ".xde",
                // which ValidatePermission then reports as a missing entity.
                sIdEntityQry = getParamData.Get("typ") + ".xde";

                if (!String.IsNullOrEmpty(sIdEntityQry))
                {
                    //Seguridad
                    ValidatePermission(serviceType.entityRequest.ToString());

                    // Enum.Parse throws on a missing or unknown level name, ending as 99022.
                    loadLevel lL = (loadLevel)Enum.Parse(typeof(loadLevel), getParamData.Get("loadLevel"));
                    talnoza.Data.DataModel.Entity en = (talnoza.Data.DataModel.Entity)Servicio.Driver.GetEntityObject(sIdEntityQry);
                    Servicio.Get(en, getParamData.Get("exp"), lL);

                    //----------------------------------------------
                    Answer.Data = Swap.To(en, SwapFormat.JSON);
                    Answer.Success = true;
                    return;
                }
            }
            catch (Exception Err)
            {
                throw new DKException(99022, "[99022] " + Err.Message, Err);
            }

            throw new DKException(99024, "[99024] No se cuenta con suficientes parámetros para obtener una entidad");
        }

        /// <summary>
        /// Deletes the record "pk" of entity "typ", physically when "delfis" is true. Unlike
        /// GetEntity, the permission check and the parsing run outside the try, so their exceptions
        /// reach Process unwrapped and are logged.
        /// </summary>
        private void DelEntity()
        {
            String Pk = "";

            Answer.Data = "";
            Answer.Success = false;

            GetConnect(true);

            sIdEntityQry = getParamData.Get("typ") + ".xde";

            if (!String.IsNullOrEmpty(sIdEntityQry))
            {
                //Seguridad
                ValidatePermission(serviceType.deleteRequest.ToString());

                Pk = getParamData.Get("pk");
                // An empty pk becomes 0; a non-numeric one makes Convert.ToInt32 throw.
                int iPk = String.IsNullOrEmpty(Pk) ? 0 : Convert.ToInt32(Pk);

                String delfis = getParamData.Get("delfis");
                // Only a non-empty value is parsed, so a missing "delfis" means a logical delete;
                // Convert.ToBoolean throws on text other than true/false.
                bool bfis = !String.IsNullOrEmpty(delfis) && Convert.ToBoolean(delfis);

                // The variable now holds the entity file name, which both the delete call and the
                // success message use.
                Pk = sIdEntityQry;

                try
                {
                    Servicio.Delete(Pk, iPk, bfis);
                }
                catch (Exception Err)
                {
                    throw new DKException(99023, "[99023] " + Err.Message, Err);
                }
                Answer.Success = true;
                Answer.Data = "La eliminación del registro " + iPk.ToString() + " de la entidad " +  Pk + " se realizó correctamente";

                return;
            }
            throw new DKException(99024, "[99024] No se cuenta con suficientes parametros eliminar la entidad.");
        }

        /// <summary>
        /// Runs a query service "qry" and returns its result in the form named by "restype". Only
        /// service files containing "queryDef" are accepted; their authentication flag decides
        /// whether GetConnect uses the session.
        /// </summary>
        private void GetResult()
        {
            
            Answer.Data = "";
            Answer.Success = false;
            sIdEntityQry = getParamData.Get("qry");
            reqAutentication = true;

            // GetFileNameWithoutExtension drops folders and the last extension, so "orders.list"
            // looks for "orders.service". ResolveFileName then prefers the shared folder.
            string fileToCheck = ResolveFileName(Path.GetFileNameWithoutExtension(sIdEntityQry) + ".service");
            if (!File.Exists(fileToCheck)) throw new DKException(99025, "[99025] El servicio solicitado '" + this.sIdEntityQry + "' no existe");

            fileToCheck = File.ReadAllText(fileToCheck, Encoding.UTF8);

            // A plain text search: any file containing "queryDef" anywhere is deserialized as one.
            if (fileToCheck.IndexOf("queryDef") >= 0)
            {
                queryDef tsvr = queryDef.Deserialize(fileToCheck);
                reqAutentication = tsvr.authentication;
            }
            else 
            {
                // Other service kinds are refused with Success = false and no exception, so
                // nothing is logged.
                Answer.Data = "No se cuenta con suficientes parametros para determinar la solicitud";
                Answer.Success = false;
                return;
            }

            GetConnect(reqAutentication);
            
            if (!String.IsNullOrEmpty(sIdEntityQry))
            {
                // The ResultType name is also the permission type. ValidatePermission only loads a
                // query for "DataTable", "Scalar", "Void" and "ActionResult"; a value outside
                // these leaves sIdQry and sCmdQry as they were.
                ResultType rt = (ResultType)Enum.Parse(typeof(ResultType), getParamData.Get("restype"));
                
                //Seguridad
                ValidatePermission(rt.ToString());

                // Registers the SQL text chosen by ValidatePermission under its fresh GUID, the
                // same key then passed to Servicio.Get.
                Servicio.Driver.Access.Engine.SQLdictionary.add(sIdQry, sCmdQry);
                try

                {

                    // The raw "params" JSON is passed as it is; Servicio.Get receives the text,
                    // not a Parameters object.
                    Answer.Data = Servicio.Get(sIdQry, getParamData.Get("params"), rt);
                }
                catch (Exception Err)
                {
                    throw new DKException(99026, "[99026] " + Err.Message, Err);
                }
                Answer.Success = true;
                return;


            }
            throw new DKException(99024, "[99024] No se cuenta con suficientes parametros para determinar la solicitud");
        }

        /// <summary>
        /// Runs the action service "act", which may be a query, a report or a .NET service method,
        /// and always answers with an ActionResult serialized to JSON. Failures inside the try are
        /// caught here rather than in Process, so the caller receives a JSON result with
        /// ResponseCode and Message.
        /// </summary>
        private void PutAction()
        {
            String accion;
            talnoza.Data.DataAccess.Parameters par;

            // Nuevo retorno con formato JSON
            ActionResult ares = new ActionResult();

            Answer.Success = true;// No afecta succes, puesto que cancelar un objeto es un comportamiento de negocio -> Al reactivarse en el siguiente servicio se debe actualizar
            Answer.Data = "";
            ares.Success = true;
            ares.Message = "";
            ares.ResponseCode = 0;

            try
            {
                
                accion = sCmdQry.Trim().Split(' ')[0].ToLower().Trim();
                // The JSON parameters become a Parameters set for scalar, execute, report and .NET
                // service calls; the datatable path uses the raw text instead.
                par = Swap.JSON2Parameters(getParamData.Get("params")); ;

                sIdEntityQry = getParamData.Get("act");
                reqAutentication = true;

                // Same lookup as GetResult: "act" minus folders and extension, plus ".service".
                String fileToCheck = ResolveFileName(Path.GetFileNameWithoutExtension(sIdEntityQry) + ".service");
                if (!File.Exists(fileToCheck)) throw new DKException(99025, "[99025] El servicio solicitado '" + this.sIdEntityQry + "' no existe");

                fileToCheck = File.ReadAllText(fileToCheck, Encoding.UTF8);

                // The kind is found by text search in the order queryDef, report, netservice; a
                // file matching none keeps authentication required.
                if (fileToCheck.IndexOf("queryDef") >= 0)
                {
                    queryDef tsvr = queryDef.Deserialize(fileToCheck);
                    reqAutentication = tsvr.authentication;
                }
                else if (fileToCheck.IndexOf("report") >= 0)
                {
                    report tsvr = report.Deserialize(fileToCheck);
                    reqAutentication = tsvr.authentication;
                }
                else if (fileToCheck.IndexOf("netservice") >= 0)
                {
                    netService tsvr = netService.Deserialize(fileToCheck);
                    reqAutentication = tsvr.authentication;
                }
                  

                // Must come after reading the flag, since GetConnect sets sIdEngine, which
                // ValidatePermission needs to pick the SQL variant.
                GetConnect(reqAutentication);

                if (!String.IsNullOrEmpty(sIdEntityQry))
                {
                    //Seguridad
                    ValidatePermission(ResultType.ActionResult.ToString());

                    // ----- si la consulta es un procedimiento de red ------------
                    if (sCmdQry == "netservice")
                    {
                        // The method's text result is placed in Data; Success stays true unless
                        // something throws.
                        ares.Data = ExeNetService(par);
                        Answer.Data = Swap.ActionResultToJSON(ares);
                        Answer.Success = ares.Success;
                        return;

                    }
                    // ------------------------------------------------------------
                    // ----- si es un reporte -------------------------------------
                    if (rPt != null)
                    {
                        // ExeReport starts the report in the background and returns the output
                        // file name, which the client later passes to get_file_in_progress and
                        // get_report_url.
                        ares.Data = ExeReport(par);
                        Answer.Data = Swap.ActionResultToJSON(ares);
                        Answer.Success = ares.Success;
                        return;

                    }
                    // ------------------------------------------------------------
                    
                    this.Servicio.Driver.Access.Engine.SQLdictionary.add(this.sIdQry, this.sCmdQry);
                    
                    // A cardinality outside these three leaves Data unset, and the result is still
                    // reported as a success.
                    switch (queryCardinality)
                    {
                        case t_cardinality.datatable:
                            ares.Data = Servicio.Get(this.sIdQry, getParamData.Get("params"), ResultType.DataTable);
                            break;
                        case t_cardinality.scalar:
                            ares.Data = (Servicio.Driver.Query.scalar(this.sIdQry, par) ?? "").ToString();
                            break;
                        case t_cardinality.void_exec:
                            // Execute returns the affected row count, sent as text.
                            ares.Data = (Servicio.Driver.Query.execute(this.sIdQry, par)).ToString() ?? "";
                            break;
                    }


                    Answer.Data = Swap.ActionResultToJSON(ares);
                    Answer.Success = ares.Success;
                    return;

                }
            }
            catch (Exception ex)
            {
                // DKException codes are passed to the caller in ResponseCode. Other exceptions are
                // always written to a log file, ignoring NoWriteLog, and reported with
                // ResponseCode 0 and the log name.
                if (ex is DKException)
                {
                    DKException dkex = ex as DKException;
                    ares.Success = false;
                    ares.ResponseCode = dkex.errorCode;
                    ares.Message = dkex.Message;
                }
                else
                {
                    DKException dKException = new DKException(ex);
                    dKException.Info = getInfoRequest();
                    ares.Success = false;
                    ares.ResponseCode = 0;
                    ares.Message = DKException.DefaultMessageWithLogCode + ": " + WriteLogException(dKException);
                    ares.Data = "";
                }

                // Answer.Success is false, but Data still holds the JSON ActionResult so the
                // caller can read the code and message.
                Answer.Success = false;
                Answer.Data = Swap.ActionResultToJSON(ares);
                return;
            }
            throw new DKException(99024, "[99024] No se cuenta con suficientes parametros para ejecutar la solicitud");
        }

        /// <summary>
        /// Describes the request for a log entry: path parts joined with "|", then "|||", then each
        /// parameter as "Key: name-&gt;" followed by each value and "||". For example
        /// cmd=get_entity and pwd=x give "Key: cmd-&gt;get_entity||Key: pwd-&gt;***||". Only "pwd"
        /// and "idses" values are masked, by exact key match.
        /// </summary>
        private string getInfoRequest()
        {
            if (_currentContext == null) return "";


            string infoRequest = "";
            if (!string.IsNullOrWhiteSpace(_currentContext.Path)) infoRequest += "Path:" + _currentContext.Path;
            if (!string.IsNullOrWhiteSpace(_currentContext.PathInfo)) infoRequest += "|PathInfo:" + _currentContext.PathInfo;
            if (!string.IsNullOrWhiteSpace(_currentContext.PhysicalPath)) infoRequest += "|PhysicalPath:" + _currentContext.PhysicalPath;
            string infoParameters = "";
            NameValueCollection data = _currentContext.Parameters;
            for (int i = 0; i <= data.Count - 1; i++)
            {
                string key = data.GetKey(i);
                infoParameters += "Key: " + key + "->";
                string[] values = data.GetValues(i);
                if (values != null)
                {
                    bool hidden = key == "pwd" || key == "idses";
                    for (int j = 0; j <= values.Length - 1; j++)
                    {
                        infoParameters += (hidden ? "***" : values[j]) + "||";
                    }
                }
            }
            infoRequest += "|||" + infoParameters;
            return infoRequest;
        }

        /// <summary>
        /// Writes the exception text to &lt;Log&gt;/&lt;guid&gt;.log and returns the GUID without
        /// the extension, so the code shown to the user identifies the file. Any failure creating
        /// the folder or writing returns "_ACCESS_VIOLATION_" instead.
        /// </summary>
        private string WriteLogException(DKException ex)
        {
            string fileName = Guid.NewGuid().ToString("N");
            string name = fileName + ".log";
            string path = talnoza.Machine.Paths.Log;
            try
            {
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                path = Path.Combine(path, name);
                File.WriteAllText(path, ex.ToString());
            }
            catch (Exception)
            {
                return "_ACCESS_VIOLATION_";
            }
            return fileName;
        }


        /// <summary>
        /// Saves entity "typ" from the JSON in "entity" and returns the saved entity as JSON. A
        /// positive sys_pk after loading the JSON selects the update permission, anything else the
        /// insert permission; every failure inside the try becomes 99021.
        /// </summary>
        private void PutEntity()
        {
            Answer.Data = "";
            Answer.Success = false;




            GetConnect(true);

            try
            {
                sIdEntityQry = getParamData.Get("typ") + ".xde";

                if (!String.IsNullOrEmpty(sIdEntityQry))
                {
                    talnoza.Data.DataModel.Entity en = (talnoza.Data.DataModel.Entity)Servicio.Driver.GetEntityObject(sIdEntityQry);
                    Swap.From(en, getParamData.Get("entity"));
                    //--- seguridad --------
                    if (en.sys_pk > 0)
                        ValidatePermission(serviceType.updateRequest.ToString());
                    else
                        ValidatePermission(serviceType.insertRequest.ToString());
                    // ----------------------
                    Servicio.Put(en);

                    // Serialized after Put, so values set while saving are included in the answer.
                    Answer.Data = Swap.To(en, SwapFormat.JSON);
                    Answer.Success = true;
                    return;
                }
            }
            catch (Exception Err)
            {
                throw new DKException(99021, "[99021] " + Err.Message, Err);
            }

            throw new DKException(99024, "[99024] No se cuenta con suficientes parametros para guardar la entidad");
        }

        /// <summary>
        /// Returns an empty instance of entity "typ" as JSON, with no permission check. Answer.Data
        /// briefly holds the type name and is then replaced by the JSON.
        /// </summary>
        private void GetNewEntity()
        {
            Answer.Data = "";
            Answer.Success = false;

            
            GetConnect(true);

            Answer.Data = getParamData.Get("typ");
            talnoza.Data.DataModel.Entity en = null;
            if (!String.IsNullOrEmpty(Answer.Data))
            {
                try
                {
                    en = (talnoza.Data.DataModel.Entity)Servicio.Driver.GetEntityObject(Answer.Data + ".xde");
                }
                catch (Exception Err)
                {
                    throw new DKException(99027, "[99027] " + Err.Message, Err);
                }
                Answer.Data = Swap.To(en, SwapFormat.JSON);
                Answer.Success = true;
                return;
            }
            throw new DKException(99024, "[99024] No se cuenta con suficientes parametros para obtener una nueva instancia de entidad");
        }

        /// <summary>
        /// Adds the operative SQL dictionary for the current engine, which holds the fixed "sys_"
        /// commands used by the session, impersonation and disconnect handlers. A key
        /// "&lt;engine&gt;_operative.sqldic" in Paths.KeyValues wins; otherwise
        /// "&lt;Engine&gt;.xml" in the configured folder is used. A missing file is skipped
        /// silently, and later lookups of those commands then fail.
        /// </summary>
        private void LoadCmds()
        {
            string orgp;
            //----- estableciendo la ruta -----
            if (!Paths.KeyValues.ContainsKey(Servicio.Driver.Access.Engine.Name.ToLower() + "_operative.sqldic"))
                orgp = Path.Combine(
                    ConfigDevkronServices.sqlDicOperative(),
                    Servicio.Driver.Access.Engine.Name + ".xml");
            else
                orgp = Paths.ResolveKeyValue(Servicio.Driver.Access.Engine.Name.ToLower() + "_operative.sqldic");
            // --------------------------------

            XmlDocument xDoc;
            xDoc = new XmlDocument();

            //se ignora si no se encuentra
            if (!File.Exists(orgp)) return;

            Servicio.Driver.Access.Engine.SQLdictionary.sqlAddDictionary(orgp);
        }

        /// <summary>
        /// Same path choice, always based on Servicio's engine name, but the dictionary is added to
        /// the given driver.
        /// </summary>
        private void LoadCmds(IDataAccessDriver xDriver)
        {
            string orgp;
            //----- estableciendo la ruta -----
            if (!Paths.KeyValues.ContainsKey(Servicio.Driver.Access.Engine.Name.ToLower() + "_operative.sqldic"))
                orgp = Path.Combine(
                    ConfigDevkronServices.sqlDicOperative(),
                    Servicio.Driver.Access.Engine.Name + ".xml");
            else
                orgp = Paths.ResolveKeyValue(Servicio.Driver.Access.Engine.Name.ToLower() + "_operative.sqldic");
            // --------------------------------

            XmlDocument xDoc;
            xDoc = new XmlDocument();
            //se ignora si no se encuentra
            if (!File.Exists(orgp)) return;

            xDriver.Access.Engine.SQLdictionary.sqlAddDictionary(orgp);
        }

        /// <summary>
        /// Checks the requested operation against the permission in the matching definition file
        /// and, for services, prepares what GetResult or PutAction will run. Nothing happens when
        /// sIdEntityQry is blank. Definition problems are thrown as plain Exception, so callers
        /// that do not wrap them leave them to be logged by Process.
        /// </summary>
        private void ValidatePermission(string sType)
        {
            t_service serv = null;
            servicePack spk = null;
            netService nsvr = null;
            queryDef qdf = null;
            // Cleared on every call so a report loaded by an earlier call cannot steer PutAction.
            rPt = null;

            string permiso = "";
            if (!String.IsNullOrWhiteSpace(sIdEntityQry))
            {
                switch (sType)
                {
                    case "insertRequest":
                    case "updateRequest":
                    case "entityRequest":
                    case "deleteRequest":
                        // Entity operations need both the entity file "<name>.xde" and its service
                        // pack "<name>.xsp".
                        permiso = ResolveFileName(sIdEntityQry);

                        if (!File.Exists(permiso)) throw new Exception("La entidad solicitada '" + this.sIdEntityQry + "' no existe");
                        permiso = ResolveFileName(Path.GetFileNameWithoutExtension(sIdEntityQry) + ".xsp");

                        if (!File.Exists(permiso)) throw new Exception("La entidad solicitada '" + this.sIdEntityQry + "' no cuenta con permisos para procesar la solicitud.");
                        spk = servicePack.LoadFromFile(permiso);

                        try
                        {
                            // The permission comes from the service pack entry whose type name
                            // equals the requested operation; lookup errors are ignored.
                            serv = spk.service.Find(x => x.type.ToString() == sType);
                            permiso = serv.permission;
                        }
                        catch (Exception)
                        {
                        }


                        break;

                    case "DataTable":
                    case "Scalar":
                    case "Void":
                    case "ActionResult":
                        // Query-type operations read "<name>.service" and tell its kind by text
                        // search, in the same order as PutAction.
                        permiso = ResolveFileName(Path.GetFileNameWithoutExtension(sIdEntityQry) + ".service");
                        if (!System.IO.File.Exists(permiso)) throw new Exception("El servicio solicitado '" + this.sIdEntityQry + "' no existe");

                        permiso = System.IO.File.ReadAllText(permiso, Encoding.UTF8);
                        
                        if (permiso.IndexOf("queryDef") >= 0)
                        {
                            qdf = queryDef.Deserialize(permiso);

                            permiso = qdf.permission;
                            queryCardinality = qdf.cardinality;
                            try
                            {
                                // Each call registers the SQL under a new GUID key rather than the
                                // service name.
                                this.sIdQry = GetGUID();
                                // The SQL lines for the current engine are joined with newlines,
                                // then every "\n" becomes a space, so multi-line SQL arrives as
                                // one line; with a CRLF newline a carriage return stays before
                                // each space. No entry for the engine throws inside the try and is
                                // reported with the message below.
                                this.sCmdQry = String.Join(Environment.NewLine, 
                                    qdf.sql.Find(x => x.engine == this.sIdEngine).Text).Replace("\n", " ");
                                // A command made only of spaces is treated like a missing one.
                                if (this.sCmdQry.Replace(" ", "") == "")
                                    throw new Exception("Error");
                            }
                            catch (Exception)
                            {
                                throw new Exception("La accion solicitada no dispone del comando solicitado en el modelo de datos. Consulte con el Administrador de servicios");
                            }
                        }
                        else if (permiso.IndexOf("report") >= 0)
                        {
                            rPt = report.Deserialize(permiso);
                            permiso = rPt.permission;
                            // Reports run detached, so they count as commands without a result
                            // set.
                            queryCardinality = t_cardinality.void_exec;
                        }
                        else if (permiso.IndexOf("netservice") >= 0)
                        {
                            nsvr = netService.Deserialize(permiso);
                            // Marker value that PutAction compares against to call ExeNetService.
                            this.sCmdQry = "netservice";
                            permiso = nsvr.permission;
                        }
                       

                        break;

                }

                // The user check runs only when a permission name was found and the service
                // requires authentication; an empty permission allows everyone.
                if (!String.IsNullOrEmpty(permiso))
                    if (reqAutentication)
                        if (!Servicio.CheckPermission(this.sUsrId, permiso))
                            throw (new Exception("No dispone de permisos para ejecutar la acción solicitada. Consulte con el Administrador de servicios"));
            }
        }

        #endregion

        /// <summary>
        /// Starts the external report program without waiting and returns the name of the file it
        /// will produce. Inputs are written under &lt;Temp&gt;/&lt;requestId&gt;: the r2x command,
        /// an optional XSLT and a separate parameters JSON file. Status and output go to the
        /// application's status and outbox folders.
        /// </summary>
        private string ExeReport(talnoza.Data.DataAccess.Parameters cParameters)
        {

            string temporalPath = System.IO.Path.GetTempPath();
            string iidRequest = GetGUID();
            bool renderRequest = false;
            bool outputRequest = false;
            // Kept outside the request folder, in the temp root, with its own GUID name.
            string FilePathParams = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");

            temporalPath = System.IO.Path.Combine(temporalPath, iidRequest);

            System.IO.Directory.CreateDirectory(temporalPath);

            // --------------- guarda los parametros en tu temporal -----------

            string sParams = "";
            try
            {
                // A serialization failure leaves the text empty, so no parameters file is written
                // and no -x argument is passed.
                sParams = talnoza.Data.Serialization.Swap.Parameters2JSON(cParameters);
            }
            catch (Exception)
            {
            }

            if (!String.IsNullOrWhiteSpace(sParams)) System.IO.File.WriteAllText(FilePathParams, sParams, System.Text.Encoding.UTF8);
            // ----------------------------------------------------------------

            // premisamente valida convertir la orden del query r2x
            if (rPt.option.Count > 0)
            {
                if (rPt.option[0].render != null)
                {
                    // A render option without XSLT text is refused before anything is started.
                    if (String.IsNullOrEmpty(rPt.option[0].xslt)) throw new Exception("Se ha indicado preprocesar con XSLT, pero no existe definición de dicho recurso.");

                    System.IO.File.WriteAllText(System.IO.Path.Combine(temporalPath, iidRequest + ".xsfo"), this.rPt.option[0].xslt, System.Text.Encoding.UTF8);

                    renderRequest = true;
                }
                if (rPt.option[0].output != null)
                    outputRequest = true;
            }
            
            if (String.IsNullOrEmpty(rPt.command))
                throw new Exception("El recurso solicitado no describe un comando o se encuentra vacío");
            
            System.IO.File.WriteAllText(System.IO.Path.Combine(temporalPath, iidRequest + ".r2x"), this.rPt.command, System.Text.Encoding.UTF8);

            // The output extension follows the options: neither gives ".xml", render only gives
            // ".fo", and output, with or without render, gives ".pdf". For example, "A1B2….pdf" is
            // the name later looked up in outbox.
            if (!renderRequest && !outputRequest)
                iidRequest += ".xml";
            else
            if (renderRequest && !outputRequest)
                iidRequest += ".fo";
            else
            if (outputRequest)
                iidRequest += ".pdf";
            else
                iidRequest += ".xml";

            // Always under the application's own repository, not the shared folder, matching where
            // GetReportUrl and GetFileInProgress look.
            string statusPath = System.IO.Path.Combine(talnoza.Machine.Paths.Schemas, this.QnameApps, "files");
            statusPath = System.IO.Path.Combine(statusPath, "status");
            string outboxPath = System.IO.Path.Combine(talnoza.Machine.Paths.Schemas, this.QnameApps, "files");
            outboxPath = System.IO.Path.Combine(outboxPath, "outbox");

            // Each argument is a flag letter followed by its value; paths are quoted, the other
            // values are not.
            HashSet<string> arguments = new HashSet<string>();
            arguments.Add("-q" + this.QnameApps);
            arguments.Add("-c\"" + temporalPath + "\"");
            arguments.Add("-s\"" + statusPath + "\"");
            arguments.Add("-i" + iidRequest);
            arguments.Add("-r" + renderRequest.ToString().ToLower());
            arguments.Add("-p" + outputRequest.ToString().ToLower());
            arguments.Add("-o\"" + outboxPath + "\"");
            if (System.IO.File.Exists(FilePathParams)) arguments.Add("-x\"" + FilePathParams + "\"");

            // ----- va a la configuracion y busca el ejecutable del servicio externo
            string rutaExeReporte = ConfigDevkronServices.EXEReport();
            // --------------------------------------

            //Instantiates the process info object
            ProcessStartInfo pStart = new ProcessStartInfo();

            // Arguments are joined with single spaces into one command line.
            pStart.Arguments = String.Join(" ", arguments);

            pStart.WindowStyle = ProcessWindowStyle.Hidden;
            pStart.CreateNoWindow = true;
            pStart.FileName = rutaExeReporte;

            //Starts the process
            System.Diagnostics.Process.Start(pStart);
            return iidRequest;
        }

        /// <summary>
        /// Creates a temporary permission for "user" with "permission", "auth" and "msg" and
        /// returns the identifier produced by the services.
        /// </summary>
        private void getPermission()
        {
            Answer.Data = "";
            Answer.Success = false;

            GetConnect(true);

            Answer.Data = this.Servicio.AddTempPermission(
                    getParamData.Get("user"),
                    getParamData.Get("permission"),
                    getParamData.Get("auth"),
                    getParamData.Get("msg"));

            Answer.Success = true;
        }

        /// <summary>
        /// Checks the "user" parameter, not the session's user, against "permission"; the answer is
        /// "True" or "False".
        /// </summary>
        private void checkPermission()
        {
            Answer.Data = "";
            Answer.Success = false;

            GetConnect(true);

            Answer.Success = this.Servicio.CheckPermission(
                    getParamData.Get("user"),
                    getParamData.Get("permission"));

            Answer.Data = Answer.Success.ToString();
        }

        /// <summary>
        /// Consumes the temporary permission named by "guid"; the answer mirrors the result as
        /// "True" or "False".
        /// </summary>
        private void burnPermission()
        {
            Answer.Data = "";
            Answer.Success = false;

            GetConnect(true);

            Answer.Success = this.Servicio.BurnTempPermission(
                    getParamData.Get("guid"));

            Answer.Data = Answer.Success.ToString();
        }

        #region Consultas rápidas
        /// <summary>
        /// Runs SQL sent by the client in "sql", URL-decoded, and returns one value in an
        /// ActionResult. It is allowed only when queryUnlock passes for this connection and user;
        /// the command is registered under a fresh GUID like service queries.
        /// </summary>
        private void SelectScalar()
        {
            ActionResult result = new ActionResult();
            
            GetConnect(true);

            if (!this.queryUnlock()) throw new DKException(99012, "[99012] El usuario '" + this.sUsrId + "' no cuenta con permisos suficientes para ejecutar el comando solicitado");

            Answer.Data = "";
            result.Success = true;
            Answer.Success = true;
            result.Message = "";
            result.ResponseCode = 0;
            this.sIdQry = this.GetGUID();
            this.sCmdQry = talnoza.Devkron.Tools.UrlDecode(getParamData.Get("sql"));
            var par = talnoza.Data.Serialization.Swap.JSON2Parameters(getParamData.Get("params"));
            this.Servicio.Driver.Access.Engine.SQLdictionary.add(this.sIdQry, this.sCmdQry);
            // A null scalar is returned as an empty string.
            result.Data = (this.Servicio.Driver.Query.scalar(this.sIdQry, par) ?? "").ToString();

            Answer.Data = talnoza.Data.Serialization.Swap.ActionResultToJSON(result);            
        }

        /// <summary>
        /// Same as SelectScalar but returns a table; "params" goes to Servicio.Get as raw JSON.
        /// </summary>
        private void SelectRows()
        {
            ActionResult result = new ActionResult();

            GetConnect(true);

            if (!this.queryUnlock()) throw new DKException(99012, "[99012] El usuario '" + this.sUsrId + "' no cuenta con permisos suficientes para ejecutar el comando solicitado");

            Answer.Data = "";
            result.Success = true;
            Answer.Success = true;
            result.Message = "";
            result.ResponseCode = 0;
            this.sIdQry = this.GetGUID();
            this.sCmdQry = talnoza.Devkron.Tools.UrlDecode(getParamData.Get("sql"));
            var par = talnoza.Data.Serialization.Swap.JSON2Parameters(getParamData.Get("params"));
            this.Servicio.Driver.Access.Engine.SQLdictionary.add(this.sIdQry, this.sCmdQry);
            result.Data = this.Servicio.Get(this.sIdQry, getParamData.Get("params"), ResultType.DataTable);

            Answer.Data = talnoza.Data.Serialization.Swap.ActionResultToJSON(result);         
        }

        /// <summary>
        /// Decides whether ad hoc SQL is allowed from the devkron queryUnlock entries for
        /// QnameApps; the loop does not stop, so the last matching entry wins. No entry or unlock =
        /// false refuses. With neither users nor permission every user passes. With users only,
        /// sUsrId must be in the comma list; with permission only, the permission must be granted;
        /// with both, both must hold.
        /// </summary>
        private bool queryUnlock()
        {
            t_query tq = null;

            foreach(var p in FileDevKron.queryUnlock)
                if (p.qname == QnameApps)
                    tq = p;

            if (tq == null)
                return false;

            if (!tq.unlock)
                return false;

            if (string.IsNullOrWhiteSpace(tq.permission) && string.IsNullOrWhiteSpace(tq.users))
                return true;

            // Entries are compared exactly, so in "u1, u2" the second entry is " u2" and does not
            // match "u2".
            if (string.IsNullOrWhiteSpace(tq.permission) && !string.IsNullOrWhiteSpace(tq.users))
                return tq.users.Split(',').Contains(sUsrId);

            if (!string.IsNullOrWhiteSpace(tq.permission) && string.IsNullOrWhiteSpace(tq.users))
                return Servicio.CheckPermission(sUsrId, tq.permission);

            if (!string.IsNullOrWhiteSpace(tq.permission) && !string.IsNullOrWhiteSpace(tq.users))
            {
                if (tq.users.Split(',').Contains(sUsrId))
                    return Servicio.CheckPermission(sUsrId, tq.permission);
                else
                    return false;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Loads the devkron server file named by the configuration. A missing file or a load error
        /// becomes a plain exception, which Process logs.
        /// </summary>
        private devkron GetFileDevKron()
        {
            string filepath = ConfigDevkronServices.DevkronServerFile();
            if (!File.Exists(filepath)) throw new Exception("El archivo de configuracion devkron no existe");

            devkron devk;
            try
            {
                devk = devkron.LoadFromFile(filepath);
            }
            catch (Exception)
            {
                throw new Exception("el archivo devkron no tiene el formato adecuado.");
            }

            return devk;
        }

        /// <summary>
        /// Calls a method in a .NET assembly named by a netservice definition and returns its
        /// result as text. The assembly comes from the application entry in the devkron file;
        /// request parameters are converted in the order and types the definition lists. The
        /// instance is a Devkron.ServicePack that receives the application, connection, session and
        /// server URI before the call.
        /// </summary>
        private string ExeNetService(talnoza.Data.DataAccess.Parameters cPar)
        {
            string svrdef = System.IO.File.ReadAllText(this.ResolveFileName(Path.GetFileNameWithoutExtension(sIdEntityQry) + ".service"), System.Text.Encoding.UTF8);

            netService tsvr = netService.Deserialize(svrdef);

            t_app appf;

            try
            {
                // When no application matches, Find gives null and the assembly lookup below fails
                // into the 99018 library error; a QnameApps without '@' fails here.
                appf = this.FileDevKron.app.Find(a => a.id == this.QnameApps.Split('@')[1]);
            }
            catch (Exception)
            {
                throw new DKException(99018, "[99018] No existe identificador de aplicación.");
            }

            try
            {
                // The variable now holds the assembly file path instead of the definition text.
                svrdef = appf.assembly.Find(a => a.id == tsvr.assembly).file;
            }
            catch (Exception)
            {
                throw new DKException(99018, "[99018] La biblioteca a la que se intenta acceder no existe." + svrdef + "::");
            }



            if (!System.IO.File.Exists(svrdef))
            {
                // A configured path that does not exist is retried by file name in the program's
                // assembly folder.
                String fileAlt = System.IO.Path.Combine(talnoza.Machine.Paths.AssemblyDirectory, System.IO.Path.GetFileName(svrdef));
                if (System.IO.File.Exists(fileAlt))
                    svrdef = fileAlt;
            }

            if (!System.IO.File.Exists(svrdef)) throw new DKException(99018, "[99018] La biblioteca a la que se intenta acceder no existe." + svrdef);

            // The definition lists parameters as "name:Type" separated by commas, for example
            // "id:Int,active:Bool". The request must supply exactly that many parameters.
            string[] prms = String.IsNullOrEmpty(tsvr.parameters) ? new string[0] : tsvr.parameters.Split(',');

            if (prms.Length != cPar.count) throw new DKException(99024, "[99024] La cantidad de parametros es diferente a lo esperado.");

            List<object> lpar = new List<object>();
            try
            {
                foreach (string p in prms)
                {
                    var ppt = p.Split(':');
                    // An entry without ":" has no type part, so ppt[1] throws and ends as "Error
                    // al procesar parámetros". For example id "5" with type Int becomes 5, and
                    // active "true" with type Bool becomes true; an unknown type passes the value
                    // unchanged.
                    switch (ppt[1])
                    {
                        case "Bool":
                            lpar.Add(Convert.ToBoolean(cPar[ppt[0]]));
                            continue;
                        case "Short":
                            lpar.Add(Convert.ToInt16(cPar[ppt[0]]));
                            continue;
                        case "Int":
                            lpar.Add(Convert.ToInt32(cPar[ppt[0]]));
                            continue;
                        case "Long":
                            lpar.Add(Convert.ToInt64(cPar[ppt[0]]));
                            continue;
                        case "Decimal":
                            lpar.Add(Convert.ToDecimal(cPar[ppt[0]]));
                            continue;
                        case "DateTime":
                            lpar.Add(Convert.ToDateTime(cPar[ppt[0]]));
                            continue;
                        default:
                            lpar.Add(cPar[ppt[0]]);
                            continue;
                    }
                }
            }
            catch(Exception err)
            {
                throw new DKException("Error al procesar parámetros", err);
            }

            // Assembly.LoadFile needs an absolute path, hence GetFullPath.
            var AssemblyTsvr = System.Reflection.Assembly.LoadFile(System.IO.Path.GetFullPath(svrdef));
            // A wrong namespace or class name makes GetType return null, which fails when used
            // below.
            Type classTsvr = AssemblyTsvr.GetType(tsvr.@namespace + "." + tsvr.@class);
            // The method is found by name alone; an overloaded name makes GetMethod throw.
            var mTsvr = classTsvr.GetMethod(tsvr.method);

            // Needs a public parameterless constructor, and the type must derive from
            // Devkron.ServicePack or the cast throws.
            Devkron.ServicePack tsvrx = (Devkron.ServicePack)Activator.CreateInstance(classTsvr);
            tsvrx.Application   = this.getParamData.Get("app");
            tsvrx.Connection    = this.getParamData.Get("db");
            tsvrx.Session       = this.getParamData.Get("idses");
            tsvrx.uriServer     = this.sUri;
            tsvrx.uriClient     = "";

            if (tsvrx == null)
                throw new DKException("No se puede iniciar la instancia de la interfaz esperada");
            if (mTsvr == null)
                throw new DKException("No se pudo recuperar el método por su firma");

            object svrResult = null;

            try
            {
                // Reflection wraps exceptions thrown by the method in TargetInvocationException;
                // the catch rethrows the inner one so the caller sees the method's own error.
                svrResult = mTsvr.Invoke(tsvrx,lpar.ToArray());
            }
            catch (Exception ex)
            {
                if (ex is DKException)
                    throw ex;
                else
                    throw (ex.InnerException != null) ? ex.InnerException : ex;
                
            }

            string strResult;
            // "Entity" and "DataTable" results are serialized to JSON; any other value uses
            // ToString, and null becomes "".
            if (tsvr.@return == "Entity")
                strResult = Swap.To((Data.DataModel.Entity)svrResult, SwapFormat.JSON);
            else if (tsvr.@return == "DataTable")
                strResult = Swap.DataTableToJSON((System.Data.DataTable)svrResult);
            else
                strResult = (svrResult ?? "").ToString();

            return strResult;
        }

        /// <summary>
        /// Returns the configured upload URL; a valid session is still required.
        /// </summary>
        private void GetUploadPath()
        {
            GetConnect(true);
            Answer.Data = ConfigDevkronServices.URLUpload();
            Answer.Success = true;
        }

        /// <summary>
        /// Moves every file that starts with the "id_file" stem from inbox (or from outbox when
        /// "inout" is true) into storage. The attribute file keeps its name and the others are
        /// renamed with the group as extension. The attribute file is then rewritten with the
        /// stored file's details.
        /// </summary>
        private void PullFile()
        {
            GetConnect(true);

            string sIdf = getParamData.Get("id_file") ?? "";
            string sGrp = getParamData.Get("id_group") ?? "";
            // bool.Parse throws on a value other than true/false.
            bool bInOut = bool.Parse(getParamData.Get("inout") ?? "false");
            string sAttr = getParamData.Get("attributes") ?? "{}";
            string sStrg = getParamData.Get("storage") ?? "";

            if (String.IsNullOrEmpty(sIdf)) throw new DKException(99014, "[99014] Es nececario proporcione un identificador de archivo válido");
            // The group must be a bare name, since it becomes a file extension; "a/b" gives "b"
            // from GetFileName and is refused.
            if (String.IsNullOrEmpty(sGrp) || sGrp != System.IO.Path.GetFileName(sGrp)) throw new DKException(99015, "[99015] Es necesario proporcione un identificador de grupo");

            // "storage" is Base64 text. A value without '@' is taken as a URL-encoded folder that
            // must lie under BaseFolder. A qname-like value is replaced by this application's
            // repository. An empty storage goes the folder branch with the relative path "files".
            if (!String.IsNullOrEmpty(sStrg)) sStrg = Tools.DecryptBase64(sStrg);

            string rutatemp;
            if (sStrg.IndexOf("@") < 0)
            {
                sStrg = Tools.UrlDecode(sStrg);
                rutatemp = System.IO.Path.Combine(sStrg, "files");
                if (!IsInsideFolder(ConfigDevkronServices.BaseFolder(), rutatemp)) throw new DKException(99016, "[99016] El directorio origen del recuros solicitado no existe");
            }
            else
            {
                sStrg = this.QnameApps;
                rutatemp = System.IO.Path.Combine(SchemaRepository, sStrg, "files");
            }

            string pathIn;
            pathIn = bInOut ? System.IO.Path.Combine(rutatemp, "outbox") : System.IO.Path.Combine(rutatemp, "inbox"); // Para este lado el in y el out se establece de forma contraria

            if (!System.IO.Directory.Exists(pathIn)) throw new DKException(99016, "[99016] El directorio origen del recuros solicitado no existe");

            string pathOut = System.IO.Path.Combine(rutatemp, "storage");

            if (!System.IO.Directory.Exists(pathOut)) System.IO.Directory.CreateDirectory(pathOut);

            // Prefix match: id "abc.pdf" searches "abc*", which finds "abc.pdf" and
            // "abc._attribute" but also "abcd.txt".
            string[] files = System.IO.Directory.GetFiles(pathIn, System.IO.Path.GetFileNameWithoutExtension(sIdf) + "*", System.IO.SearchOption.TopDirectoryOnly);

            if (files.Length == 0) throw new DKException(99017, "[99017] El recurso solicitado no existe");

            string fullAttribute = "";
            string fllnamtodel = "";
            foreach (var file in files)
            {
                // GetExtension returns the text from the last dot, so "abc._attribute" gives
                // "._attribute".
                if (System.IO.Path.GetExtension(file) == "._attribute")
                {
                    // An existing file of the same name in storage is deleted first, since
                    // File.Move does not overwrite.
                    fllnamtodel = System.IO.Path.Combine(pathOut, System.IO.Path.GetFileName(file));
                    if (System.IO.File.Exists(fllnamtodel))
                        System.IO.File.Delete(fllnamtodel);

                    System.IO.File.Move(file, fllnamtodel);
                    fullAttribute = fllnamtodel;
                }
                else
                {
                    // For example "abc.pdf" with group "docs" is stored as "abc.docs".
                    fllnamtodel = System.IO.Path.Combine(pathOut, System.IO.Path.GetFileNameWithoutExtension(file) + "." + sGrp);
                    if (System.IO.File.Exists(fllnamtodel))
                        System.IO.File.Delete(fllnamtodel);

                    System.IO.File.Move(file, fllnamtodel);
                }
            }
            // When no attribute file was moved, fullAttribute is empty and EditFileInfo fails
            // silently, leaving no metadata.
            this.EditFileInfo(fullAttribute, sAttr, sGrp);

             

            Answer.Success = true;
            Answer.Data = sIdf;
        }

        /// <summary>
        /// Reads the attribute file as a list of InfoFile entries, fills the ones it knows from the
        /// data file "&lt;stem&gt;.&lt;ext&gt;" in the same folder, and writes the list back. Every
        /// error is swallowed; if the data file is missing, reading its length throws and nothing
        /// is written.
        /// </summary>
        private void EditFileInfo(string fileatt, string other, String ext)
        {
            try
            {
                List<Devkron.InfoFile> fileAtt = new List<Devkron.InfoFile>();

                string fileArg = System.IO.File.ReadAllText(fileatt, System.Text.Encoding.UTF8);
                fileAtt = (List<Devkron.InfoFile>)talnoza.Devkron.Tools.DeserializeObject(fileAtt.GetType(), fileArg);
                
                string tmppath = System.IO.Path.GetDirectoryName(fileatt);
                string lupath = System.IO.Path.Combine(tmppath, System.IO.Path.GetFileNameWithoutExtension(fileatt) + "." + ext);
                FileInfo file = new FileInfo(lupath);
                for (int i = 0; i < fileAtt.Count; i++)
                {
                    var et = fileAtt.ElementAt(i);
                    // Entries with unknown attribute names keep their values.
                    switch (et.Attribute)
                    {
                        case "Attributes":
                            et.Value = file.Attributes.ToString();
                            break;
                        case "Length":
                            et.Value = file.Length.ToString();
                            break;
                        case "DirectoryName":
                            et.Value = file.DirectoryName;
                            break;
                        case "FullName":
                            et.Value = file.FullName;
                            break;
                        case "IsReadOnly":
                            et.Value = file.IsReadOnly.ToString().ToLower();
                            break;
                        case "LastAccessTime":
                            // Local time in "yyyy-MM-ddTHH:mm:ss" form; the T is copied as a
                            // literal.
                            et.Value = file.LastAccessTime.ToString("yyyy-MM-ddTHH:mm:ss");
                            break;
                        case "LastWriteTime":
                            et.Value = file.LastWriteTime.ToString("yyyy-MM-ddTHH:mm:ss");
                            break;
                        case "LastWriteUser":
                            // The session user set by GetConnect(true).
                            et.Value = sUsrId;
                            break;
                        case "other":
                            et.Value = other;
                            break;
                        default:
                            break;
                    }
                }
                System.IO.File.WriteAllText(fileatt, Tools.SerializeObject(fileAtt));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a download URL for a stored file. The first file with the "id_file" stem that is
        /// not an attribute or permission file is chosen, and a "&lt;group&gt;.permission" file
        /// beside it, if present, restricts access. The URL carries the file name, qname, session,
        /// Base64 storage and inout=false.
        /// </summary>
        private void GetFileUrl()
        {
            
            GetConnect(true);

            

            string sIdf = getParamData.Get("id_file") ?? "";
            string sStrg = getParamData.Get("storage") ?? "";

            if (String.IsNullOrEmpty(sIdf)) throw new DKException(99014, "[99014] Es nececario proporcione un identificador de archivo válido");
            if (!String.IsNullOrEmpty(sStrg)) sStrg = Tools.DecryptBase64(sStrg);

            string rutatemp;
            if (sStrg.IndexOf("@") < 0)
            {
                sStrg = Tools.UrlDecode(sStrg);
                rutatemp = System.IO.Path.Combine(sStrg, "files");
                if (!IsInsideFolder(ConfigDevkronServices.BaseFolder(), rutatemp)) throw new DKException(99016, "[99016] El directorio origen del recuros solicitado no existe");
            }
            else
            {
                sStrg = this.QnameApps;
                rutatemp = System.IO.Path.Combine(talnoza.Machine.Paths.Schemas, sStrg, "files");
            }

             
            string pathIn = System.IO.Path.Combine(rutatemp, "storage");

            if (!System.IO.Directory.Exists(pathIn)) throw new DKException(99016, "[99016] El directorio origen del recuros solicitado no existe");

            string[] files = System.IO.Directory.GetFiles(pathIn, System.IO.Path.GetFileNameWithoutExtension(sIdf) + "*", System.IO.SearchOption.TopDirectoryOnly);

            if (files.Length == 0) throw new DKException(99017, "[99017] El recurso solicitado no existe");

            string file_Extension = "";
            string fileToSend = "";
            // When several data files share the stem, whichever GetFiles lists first is used.
            foreach (var file in files)
            {
                file_Extension = System.IO.Path.GetExtension(file);
                // los archivos deben ser descargados
                if (file_Extension == "._attribute")
                {
                    continue;
                }
                if (file_Extension == ".permission")
                {
                    continue;
                }

                fileToSend = file;
                break;
            }

            // If only attribute or permission files matched, fileToSend is still empty and the
            // request ends as 99017.
            if (!System.IO.File.Exists(fileToSend)) throw new DKException(99017, "[99017] El recurso solicitado no existe");

            // ------- recupera el objeto (archivo) permission de la extension y comprueba restricciones
            string grpFile = System.IO.Path.GetExtension(fileToSend).Replace(".", "") + ".permission";
            grpFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileToSend), grpFile);

            if (System.IO.File.Exists(grpFile))
            {
                GroupFile grpf = GroupFile.LoadFromFile(grpFile);

                // Without a user list every user is selected; a user left out of the list is refused.
                String selecteduser = sUsrId;

                if (!String.IsNullOrEmpty(grpf.users))
                    selecteduser = grpf.users.Split(',').Contains(sUsrId) ? sUsrId : "";
                
                // Refused when the user is outside a non-empty user list, or when a permission is
                // named and not granted.
                if (String.IsNullOrEmpty(selecteduser) || (!String.IsNullOrEmpty(grpf.permission) && !Servicio.CheckPermission(sUsrId,grpf.permission)))
                    throw new DKException(99013, "[99013] No dispone de permisos para el recurso solicitado. Consulte con el Administrador de servicios");
            }
            // ---------------------------------------
            var urld = ConfigDevkronServices.URLDownload();

            // ParseQueryString on an empty string gives a collection whose ToString URL-encodes
            // the pairs, such as "id=...&qname=...".
            var ara = System.Web.HttpUtility.ParseQueryString(String.Empty);
            ara.Add("id", System.IO.Path.GetFileName(fileToSend));
            ara.Add("qname", this.QnameApps);
            ara.Add("session", getParamData.Get("idses"));
            ara.Add("storage", Tools.EncryptBase64(sStrg));
            ara.Add("inout", "false");

            // Every '?' in the configured URL is removed before the query string is appended.
            Answer.Data = urld.Replace("?", "") + "?" + ara.ToString();
            Answer.Success = true;
        }

        /// <summary>
        /// Returns the JSON status file named exactly "id_file" in the status folder. Before
        /// returning, it sets "dt_current" to the current local time and rewrites the file. The
        /// answer is the text read before that update, so it does not contain the new dt_current.
        /// </summary>
        private void GetFileInProgress()
        {
            GetConnect(true);
            
            string sIdf = getParamData.Get("id_file") ?? "";
            string sStrg = getParamData.Get("storage") ?? "";

            if (String.IsNullOrEmpty(sIdf)) throw new Exception("No ha definido un identificador de arhivo");
            if (!String.IsNullOrEmpty(sStrg)) sStrg = talnoza.Devkron.Tools.DecryptBase64(sStrg);


            string rutatemp;
            if (sStrg.IndexOf("@") < 0)
            {
                sStrg = talnoza.Devkron.Tools.UrlDecode(sStrg);
                rutatemp = System.IO.Path.Combine(sStrg, "files");
                if (!IsInsideFolder(ConfigDevkronServices.BaseFolder(), rutatemp)) throw new DKException(99016, "[99016] El directorio origen del recuros solicitado no existe");
            }
            else
            {
                sStrg = this.QnameApps;
                rutatemp = System.IO.Path.Combine(talnoza.Machine.Paths.Schemas, sStrg, "files");
            }

            string statusDir = System.IO.Path.Combine(rutatemp, "status");
            string hfileStatus = System.IO.Path.Combine(statusDir, sIdf);

            // The containment check refuses ids that climb out of the status folder, such as one
            // starting with "..".
            if (!IsInsideFolder(statusDir, hfileStatus) || !System.IO.File.Exists(hfileStatus)) throw new Exception("No existe información de estado del identificador solicitado");
            string fstatus = System.IO.File.ReadAllText(hfileStatus);

            // ------- prepara el tiempo formateado para el servicio ------------
            
            Dictionary<string, string> optStatus = new Dictionary<string, string>();
            optStatus = (Dictionary<string, string>) Swap.JSONToObject(fstatus, optStatus.GetType());
            optStatus["dt_current"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // ------------------------------------------------------------------

            // ------------ toca la fecha de modificacion de archivo ------------
            if (System.IO.File.Exists(hfileStatus)) System.IO.File.WriteAllText(hfileStatus, Swap.ObjToJSON(optStatus) ,System.Text.Encoding.UTF8);
            // ------------------------------------------------------------------
            Answer.Success = true;
            Answer.Data = fstatus;
        }

        /// <summary>
        /// Builds a download URL for a finished report in outbox, where "id_file" is the exact name
        /// ExeReport returned. Same query fields as GetFileUrl but with inout=true.
        /// </summary>
        private void GetReportUrl()
        {
            GetConnect(true);

            string sIdf = getParamData.Get("id_file") ?? "";
            string sStrg = getParamData.Get("storage") ?? "";

            if (String.IsNullOrEmpty(sIdf)) throw new Exception("Es nececario proporcione un identificador de archivo valido");
            if (!String.IsNullOrEmpty(sStrg)) sStrg = Tools.DecryptBase64(sStrg);

            string rutatemp;
            if (sStrg.IndexOf("@") < 0)
            {
                sStrg = Tools.UrlDecode(sStrg);
                rutatemp = System.IO.Path.Combine(sStrg, "files");
                if (!IsInsideFolder(ConfigDevkronServices.BaseFolder(), rutatemp)) throw new DKException(99016, "[99016] El directorio origen del recuros solicitado no existe");
            }
            else
            {
                sStrg = this.QnameApps;
                rutatemp = System.IO.Path.Combine(talnoza.Machine.Paths.Schemas, sStrg, "files");
            }

            string outboxDir = System.IO.Path.Combine(rutatemp, "outbox");
            string fileToSend = System.IO.Path.Combine(outboxDir, sIdf); 

            if (!IsInsideFolder(outboxDir, fileToSend) || !System.IO.File.Exists(fileToSend)) throw new Exception("El recurso solicitado no existe");
            
            var urld = ConfigDevkronServices.URLDownload();

            var ara = System.Web.HttpUtility.ParseQueryString(String.Empty);
            ara.Add("id", System.IO.Path.GetFileName(fileToSend));
            ara.Add("qname", this.QnameApps);
            ara.Add("session", getParamData.Get("idses"));
            ara.Add("storage", Tools.EncryptBase64(sStrg));
            ara.Add("inout", "true");

            Answer.Data = urld.Replace("?", "") + "?" + ara.ToString();
            Answer.Success = true;
            
        }

        /// <summary>
        /// True when path, once normalized, lies inside baseDir, ignoring letter case. The trailing
        /// separator keeps "base2/x" from counting as inside "base"; relative inputs are resolved
        /// against the current directory.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            string root = System.IO.Path.GetFullPath(baseDir).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

      
    }
}
