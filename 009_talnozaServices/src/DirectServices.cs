/*
 * Runs data-access operations in-process through an IDataAccessDriver: logging in, checking
 * permissions with one-shot temporary grants, loading, saving and deleting entities, running named
 * queries and moving files through local folders. Nearly every public operation follows one
 * pattern: it raises Before with a new RequestEventInfo, throws if a handler set Cancel (using the
 * handler's message or a default), calls the driver, then raises After with a fresh
 * RequestEventInfo. The driver comes only from the constructor that takes one, and pSession comes
 * from a Connect overload, so a driver must be supplied and Connect called before the data,
 * security and file members. Driver failures are reported by GetErrors, which reads the driver's
 * Access.LastException. The string overloads convert JSON or swap text and then delegate to the
 * Entity and Parameters overloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using talnoza.Data.DataModel;
using talnoza.Data.DataAccess;
using swp = talnoza.Data.Serialization.Swap;
using HttpUtility = System.Web.HttpUtility;
using talnoza.Connections;
using talnoza.Data.Serialization;

namespace talnoza.Services
{
   public class DirectServices : IServices
   {
      /// <summary>
      /// Backing field for ConnectionsManager; while it is null the getter returns Manager.Storage
      /// instead.
      /// </summary>
      private IConnectionSet _ConnectionsManager;
      public IConnectionSet  ConnectionsManager
      {
         get
         {
            if (_ConnectionsManager == null)
               return Manager.Storage;
            else
               return _ConnectionsManager;
         }
         set 
         {
            _ConnectionsManager = value;
         }
      }

      public event EventHandler<CompletedAsyncCommand> OnCompletedAsyncCommand;
      public string IdSession { get; set; }
      public string Uri { get; set; }
      public string Account { get; set; }
      public Result Answer { get; set; }
      public Dictionary<string, string> DataSession { get; set; }
      public bool Async { get; set; }
      /// <summary>
      /// Forwards to the driver's Factory; the getter returns null and the setter does nothing
      /// while no driver is set.
      /// </summary>
      public EntityFactory EntityFactory 
      {
         get
         {
            if (pDriver != null)
               return pDriver.Factory;
            else
               return null; 
         }
         set 
         {
            if (pDriver != null)
               pDriver.Factory = value;
        }
      }
      /// <summary>
      /// Before handlers can veto an operation by setting Cancel and may supply the message for the
      /// exception that follows.
      /// </summary>
      protected virtual void OnBefore(RequestEventInfo e)
      {
         if (Before != null)
            Before(this, e);
      }
      /// <summary>
      /// Request is the only event raised by Put(ActionId, Parameters); its handlers produce the
      /// ActionResult.
      /// </summary>
      protected virtual void OnRequest(RequestEventInfo e)
      {
         if (Request != null)
            Request(this, e);
      }
      protected virtual void OnAfter(RequestEventInfo e)
      {
         if (After != null)
            After(this, e);
      }
      
      /// <summary>
      /// Resets session fields to empty values and synchronous mode; only the parameterless
      /// constructor calls it.
      /// </summary>
      private void InitData()
      {
         IdSession = "";
         Uri = "";
         Account = "";
         Answer = new Result();
         DataSession = new Dictionary<string, string>();
         Async = false;
      }
      
      public DirectServices()
      {
         InitData();
      }
      /// <summary>
      /// Passes the set to Manager and leaves _ConnectionsManager untouched, so an explicitly
      /// assigned ConnectionsManager still takes precedence.
      /// </summary>
      public void setConnectionSet(IConnectionSet Cnn)
      {
         Manager.setConnectionSet(Cnn);
      }
      /*******************************************************************/
      private Dictionary<string, string> Dic = new Dictionary<string, string>();

      /********************* Capa de datos ******************************/

      public DirectServices(IDataAccessDriver IDriver)
      {
         // Does not call InitData, so IdSession, Uri, Account, Answer and DataSession stay null
         // until a user-and-password Connect assigns IdSession, DataSession and Uri.
         pDriver = IDriver;
      }
      private IDataAccessDriver pDriver;
      public IDataAccessDriver Driver
      {
         get { return pDriver; }
      }
      private SessionInfo pSession;
      public event RequestEvent Before;
      public event RequestEvent After;
      public event RequestEvent Request;
      /// <summary>
      /// Opens the connection named QName without logging in; the session gets an empty user and
      /// token.
      /// </summary>
      public void Connect(string QName)
      {
         Access Cnn = ConnectionsManager.NewAccess(QName);
         pDriver.Initialize(Cnn);
         // UseHashMD5Unicode is copied into Access at connect time, so changing the property
         // afterwards does not reach an Access that is already initialized.
         pDriver.Access.setDB(pDriver.Access.Engine.DefaultSchema);
         pDriver.Access.UseHashMD5Unicode = UseHashMD5Unicode;
         pSession = new SessionInfo("", "", QName);
      }
      /// <summary>
      /// Resumes an existing session: logIn(IdSession) gives the user name, or null when the
      /// session can no longer be recovered, which throws.
      /// </summary>
      public void Connect(string QName, string IdSession)
      {
         Access Cnn = ConnectionsManager.NewAccess(QName);
         string user;
         pDriver.Initialize(Cnn);
         pDriver.Access.setDB(pDriver.Access.Engine.DefaultSchema);
         pDriver.Access.UseHashMD5Unicode = UseHashMD5Unicode;
         user = pDriver.Access.logIn(IdSession);
         if (user == null)
            throw new Exception("No se pudo recuperar sesi\u00f3n, las sesion ha caducado");
         // The token is read from Access.Session after logIn, so the SessionInfo reflects what the
         // access layer holds.
         pSession = new SessionInfo(user, pDriver.Access.Session.Token, QName);
      }
      /// <summary>
      /// Full login. Before is raised with the previous pSession, which is null on a first
      /// connection, while After gets the new session; afterwards OnCompletedAsyncCommand is raised
      /// with a null sender and null arguments, so its handlers must not rely on either.
      /// </summary>
      public void Connect(string QName, string user, string pwd)
      {
         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Type = RequestType.Connect;
         e.Message = String.Empty;
         e.Session = pSession;
         OnBefore(e);
         if (e.Cancel)
         {
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n de conexion cancelada");
            else
               throw new Exception(e.Message);
         }

         string host;
         try
         {
            // Takes the third address of the local host; any failure, including an address list
            // with fewer than three entries, falls back to the loopback address passed to logIn.
            IPHostEntry ih= Dns.GetHostEntry(Dns.GetHostName());
            host = ih.AddressList[2].ToString(); //Obtiene la ip del ordenador
         }
         catch (Exception)
         {
            host = "127.0.0.1";
         }

         Access Cnn = ConnectionsManager.NewAccess(QName);
         pDriver.Initialize(Cnn);
         pDriver.Access.setDB(pDriver.Access.Engine.DefaultSchema);
         pDriver.Access.UseHashMD5Unicode = UseHashMD5Unicode;
         if (!pDriver.Access.logIn(user, pwd, host))
            throw new Exception("No se pudo iniciar sesi\u00f3n, verifique el nombre de usuario y la contrase\u00f1a");
         // pSession is replaced only after a successful logIn; a failed login throws and leaves
         // the previous session in place.
         pSession = new SessionInfo(user, pDriver.Access.Session.Token, QName);

         e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Type = RequestType.Connect;
         e.Message = String.Empty;
         e.Session = pSession;

         // Asignar data de Session 
         this.IdSession = pSession.ID;
         // DataSession is rebuilt on every login. For user "u1" on QName "demo" it holds token =
         // session ID, userid = "u1", qname = "demo", and empty upload and download folders.
         this.DataSession = new Dictionary<string, string>();
         this.DataSession.Add("token", this.IdSession);
         this.DataSession.Add("userid", user);
         this.DataSession.Add("qname", QName);
         this.DataSession.Add("folderupload", "");
         this.DataSession.Add("folderdownload", "");
         // Uri is set to the connection name, not to a network address.
         this.Uri = QName;
         // Fin asignar data de Session

         OnAfter(e);

         // asignar eventos en forma asincrona
         if (OnCompletedAsyncCommand != null)
            OnCompletedAsyncCommand(null, null);
         // fin asignacion de evento asincronos

      }
      /// <summary>
      /// Logs out and then disconnects, returning false at the first step that fails without
      /// raising After; pSession and DataSession are not cleared.
      /// </summary>
      public Boolean Disconnect()
      {
         bool Ok;

         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Type = RequestType.Disconnect;
         e.Message = String.Empty;
         e.Session = pSession;
         OnBefore(e);
         if (e.Cancel)
         {
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n de desconexi\u00f3n cancelada");
            else
               throw new Exception(e.Message);
         }
         Ok = pDriver.Access.logOut();
         if (!Ok) return false;
         Ok = pDriver.Access.disconnect();
         if (!Ok) return false;

         e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Type = RequestType.Disconnect;
         e.Message = String.Empty;
         e.Session = pSession;
         OnAfter(e);
         return Ok;
      }
      public bool UseHashMD5Unicode { get; set; }

      /********************* Seguridad ******************************/

      public Boolean CheckPermission(string User, string Permission)
      {
         // The user and permission being checked travel on the event so Before and After handlers
         // can see them.
         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Type = RequestType.CheckPermission;
         e.Message = String.Empty;
         e.Session = pSession;
         e.PermissionVerified = Permission;
         e.UserVerified = User;
         OnBefore(e);
         if (e.Cancel)
         {
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n verificar permiso de usuario cancelada");
            else
               throw new Exception(e.Message);
         }

         // The same parameter set, with "permission" and "user", feeds both the direct-grant query
         // and the temporary-grant lookup.
         Parameters p = new Parameters();
         p.add("permission", Permission);
         p.add("user", User);
         Boolean Ok;

         // A null scalar is taken as 0; a direct grant is any positive result.
         int i;
         //Verifica acceso directo
         i = (int?)pDriver.Query.scalar("sys_66DCD6E8DBCA4FB0B41E4EF145DD8478", p) ?? 0;  //permisos_void_Select_PermisosUsuario

         // Only without a direct grant is a temporary grant looked up and burned. Example: the
         // direct query gives null (0), the lookup returns a guid, and burning it affects 1 row,
         // so i becomes 1 and the check passes. When no guid is found the empty string is still
         // passed to BurnTempPermission. That call raises its own Before and After events inside
         // this check, and a cancel there escapes from CheckPermission.
         if (i == 0)
         {
            //Verifica existencia de permiso temporal
            string guid = (pDriver.Query.scalar("sys_9F09943117E94215A88CAC9AB5926F5B", p) ?? "").ToString(); //temp_permission_string_Scalar_ExistePermisosT
            //Si existe quemar el temporal y facilitar acceso
            i = BurnTempPermission(guid) ? 1 : 0;
         }

         Ok = i > 0;

         e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Type = RequestType.CheckPermission;
         e.Message = String.Empty;
         e.Session = pSession;
         e.PermissionVerified = Permission;
         e.UserVerified = User;
         OnAfter(e);

         return Ok;
      }
      /// <summary>
      /// Records a temporary permission that CheckPermission can later consume and returns its
      /// guid.
      /// </summary>
      public string AddTempPermission(string User, string Permission, string AuthUser, string Message)
      {
         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Type = RequestType.AddTempPermission;
         e.Message = String.Empty;
         e.Session = pSession;
         e.PermissionVerified = Permission;
         e.UserVerified = User;
         OnBefore(e);
         if (e.Cancel)
         {
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n otorgar permiso temporal cancelada");
            else
               throw new Exception(e.Message);
         }

         // The authorizer authenticates through this session: it must be the session's user.
         if (!string.Equals(AuthUser, pSession.UserID, StringComparison.OrdinalIgnoreCase) || !this.CheckPermission(AuthUser, Permission))
         {
            // One message lists every possible cause because the check above cannot tell which one
            // applied.
            string emsg = "1.- El permiso \"" + Permission + "\" no existe." + System.Environment.NewLine;
            emsg += "2.- El usuario \"" + AuthUser + "\" no existe." + System.Environment.NewLine;
            emsg += "3.- La utenticaci\u00f3n del usuario \"" + AuthUser + "\" es incorrecta." + System.Environment.NewLine;
            emsg += "4.- El usuario \"" + AuthUser + "\" no tiene autoridad sobre el permiso \"" + Permission + "\"";
            emsg += System.Environment.NewLine + System.Environment.NewLine + "Contacte con el Administrador del Sistema.";
            throw new Exception(emsg);
         }

         string GUID = "";
         // The record starts with used = null; its sys_guid is read after save and returned, so
         // callers get whatever value the save leaves on the object.
         temp_permissions o = new temp_permissions();
         // Asignar parametros de temporal
         o.currUser = User;
         o.permission = Permission;
         o.authUser = AuthUser;
         o.message = Message;
         o.used = null;
         // On a failed save the driver's last error text is appended to the exception message.
         if (!pDriver.Manipulation.save(o))
            throw new Exception("No se otorgo el permiso temporal: " + Permission +
                                System.Environment.NewLine + GetErrors());

         // Retornar GUID de la tabla
         GUID = o.sys_guid;

         e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Type = RequestType.AddTempPermission;
         e.Message = String.Empty;
         e.Session = pSession;
         e.PermissionVerified = Permission;
         e.UserVerified = User;
         OnAfter(e);

         return GUID;
      }
      /// <summary>
      /// Runs the burn command for the guid and reports true only when at least one row is
      /// affected.
      /// </summary>
      public bool BurnTempPermission(string GUIDTempPermission)
      {
         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Type = RequestType.AddTempPermission;
         e.Message = String.Empty;
         e.Session = pSession;
         OnBefore(e);
         if (e.Cancel)
         {
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n acceso temporal cancelada");
            else
               throw new Exception(e.Message);
         }
         Parameters p = new Parameters();
         p.add("GUID", GUIDTempPermission);
         bool Ok;
         int i = pDriver.Query.execute("sys_485C60C5801E46CE8E7E7A3987F3C94A", p); //Quemar
         Ok = i > 0;
         e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Type = RequestType.AddTempPermission;
         e.Message = String.Empty;
         e.Session = pSession;
         OnAfter(e);

         return Ok;
      }

      /********************* Capa de datos ******************************/

      public void Get(Entity Entity, int sys_pk, loadLevel LoadLevel = loadLevel.Level2)
      {
         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Entity = Entity;
         e.Type = RequestType.Get;
         e.Message = String.Empty;
         e.Session = pSession;
         OnBefore(e);
         if (e.Cancel)
         {
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n al obtener entidad cancelada");
            else
               throw new Exception(e.Message);
         }

         // load fills the passed Entity in place at the requested level, Level2 by default; a
         // false result throws with the driver's last error.
         if (!pDriver.Manipulation.load(Entity, sys_pk, LoadLevel))
            throw new Exception("No se logr\u00f3 cargar la entidad " +
                                GetErrors());

         e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Entity = Entity;
         e.Type = RequestType.Get;
         e.Message = String.Empty;
         e.Session = pSession;
         OnAfter(e);

      }
      public void Get(Entity Entity, String expr, loadLevel LoadLevel = loadLevel.Level2)
      {
         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Entity = Entity;
         e.Type = RequestType.Get;
         e.Message = String.Empty;
         e.Session = pSession;
         OnBefore(e);
         if (e.Cancel)
         {
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n al obtener entidad cancelada");
            else
               throw new Exception(e.Message);
         }

         // Same as the key overload, but the record is chosen by the expression handed to the
         // driver.
         if (!pDriver.Manipulation.load(Entity, expr, LoadLevel))
            throw new Exception("No se logr\u00f3 obtener la entidad " + GetErrors());

         e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Entity = Entity;
         e.Type = RequestType.Get;
         e.Message = String.Empty;
         e.Session = pSession;
         OnAfter(e);

      }
      public object Get(String IdQuery, Parameters Parameters, ResultType Type)
      {
         RequestEventInfo e;
         object o = null;

         e = new RequestEventInfo();
         e.ActionId = IdQuery;
         e.Entity = null;
         e.Type = RequestType.Get;
         e.Message = String.Empty;
         e.Session = pSession;
         OnBefore(e);
         if (e.Cancel)
         {
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n al obtener objeto cancelada");
            else
               throw new Exception(e.Message);
         }

         // The ResultType picks the driver call. A value outside the three cases leaves o null, so
         // the call throws below.
         switch (Type)
         {
            case ResultType.DataTable:
               o = pDriver.Query.datatable(IdQuery, Parameters);
               break;
            case ResultType.Scalar:
               o = pDriver.Query.scalar(IdQuery, Parameters);
               break;
            case ResultType.Void:
               o = pDriver.Query.execute(IdQuery, Parameters);
               break;
         }
         // A scalar query that legitimately returns null also throws here, while Void always
         // yields a boxed row count, even 0.
         if (o == null)
            throw new Exception("No se pudo obtener el objeto " + GetErrors());

         e = new RequestEventInfo();
         e.ActionId = IdQuery;
         e.Entity = null;
         e.Type = RequestType.Get;
         e.Message = String.Empty;
         e.Session = pSession;
         OnAfter(e);

         return o;
      }
      /// <summary>
      /// Parses the JSON into Parameters, runs the query overload, and turns the result into text
      /// with JSConstantExpr.
      /// </summary>
      public new String Get(String IdQuery, String JSONParameters,
                            ResultType Type)
      {
         return swp.JSConstantExpr(Get(IdQuery,
                                       swp.JSON2Parameters(JSONParameters),
                                       Type));
      }
      public new String Get(SwapFormat format, String type, int sys_pk,
                             loadLevel LoadLevel = loadLevel.Level2)
      {
         // The entity object is built by the driver from the type name, loaded by key, then
         // serialized in the requested swap format.
         Entity e = (Entity)Driver.GetEntityObject(type);
         Get(e, sys_pk, LoadLevel);
         return swp.To(e, format);
      }
      public new String Get(SwapFormat format, String type,
                             string expr, loadLevel LoadLevel = loadLevel.Level2)
      {
         Entity e = (Entity)Driver.GetEntityObject(type);
         Get(e, expr, LoadLevel);
         return swp.To(e, format);
      }
      /// <summary>
      /// Serializes a newly created, unloaded entity of the type, giving its empty shape.
      /// </summary>
      public new String Get(SwapFormat format, String type)
      {
         Entity e = (Entity)Driver.GetEntityObject(type);
         return swp.To(e, format);
      }
      /// <summary>
      /// Deletes the entity by its table and sys_pk, and removes it physically as well when
      /// DelFisico is true.
      /// </summary>
      public void Delete(Entity Entity, bool DelFisico = false)
      {
         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Entity = Entity;
         e.Type = RequestType.Delete;
         e.Message = String.Empty;
         e.Session = pSession;
         OnBefore(e);
         if (e.Cancel)
         {
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n eliminar cancelada");
            else
               throw new Exception(e.Message);
         }

         // A transaction is opened only when none is already in progress. Only that owned
         // transaction is rolled back or committed here, so a caller's transaction is left for the
         // caller to finish.
         bool ownTransaction = !pDriver.Manipulation.TransactionInProgress();
         if (ownTransaction)
            pDriver.Manipulation.begin();
         if (!pDriver.Manipulation.delete(Entity.table, Entity.sys_pk))
         {
            if (ownTransaction)
               pDriver.Manipulation.rollback();
            throw new Exception("No se elimin\u00f3 el registro " + GetErrors());
         }

         // The physical remove runs after the logical delete inside the same transaction, so a
         // failed remove also rolls back the delete when the transaction is owned.
         if (DelFisico)
         {
            if (!pDriver.Manipulation.remove(Entity.table, Entity.sys_pk))
            {
               if (ownTransaction)
                  pDriver.Manipulation.rollback();
               throw new Exception("No se elimin\u00f3 el registro " + GetErrors());
            }
         }

         if (ownTransaction)
            pDriver.Manipulation.commit();

         e = new RequestEventInfo();
         e.ActionId = String.Empty;
         // After is raised with no entity, unlike Before.
         e.Entity = null;
         e.Type = RequestType.Delete;
         e.Message = String.Empty;
         e.Session = pSession;
         OnAfter(e);
      }
      public void Delete(string EntityName, int sys_pk, bool DelFisico = false)
      {
         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = String.Empty;
         // Builds an entity object from the name only for the event; the record itself is located
         // by table name and key.
         e.Entity = (Entity)pDriver.GetEntityObject(EntityName);
         e.Type = RequestType.Delete;
         e.Message = String.Empty;
         e.Session = pSession;

         // The table name is the entity name minus any directory and the last extension. For
         // example, "inventory.items" gives "inventory".
         String TableName = Path.GetFileNameWithoutExtension(EntityName);
         
         OnBefore(e);
         if (e.Cancel)
         { 
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n cancelada");
            else
               throw new Exception(e.Message);
         }
         
         bool ownTransaction = !pDriver.Manipulation.TransactionInProgress();
         if (ownTransaction)
            pDriver.Manipulation.begin();
         if (!pDriver.Manipulation.delete(TableName, sys_pk))
         {
            if (ownTransaction)
               pDriver.Manipulation.rollback();
            throw new Exception("No se Elimin\u00f3 el registro " +  GetErrors());
         }
         
         if (DelFisico)
         {
            if (!pDriver.Manipulation.remove(TableName, sys_pk))
            {
               if (ownTransaction)
                  pDriver.Manipulation.rollback();
               throw new Exception("No se Elimin\u00f3 el registro " + GetErrors());
            }
         }

         if (ownTransaction)
            pDriver.Manipulation.commit();

         e = new RequestEventInfo();
         e.ActionId = String.Empty;
         // A second, separate entity object is created for the After event.
         e.Entity = (Entity)pDriver.GetEntityObject(EntityName);
         e.Type = RequestType.Delete;
         e.Message = String.Empty;
         e.Session = pSession;
         OnAfter(e);
      }
      public void Put(Entity Entity)
      {
         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Entity = Entity;
         e.Type = RequestType.Put;
         e.Message = String.Empty;
         e.Session = pSession;
         OnBefore(e);
         if (e.Cancel)
         {
            if (String.IsNullOrEmpty(e.Message))
               throw new Exception("Operaci\u00f3n al asignar entidad cancelada");
            else
               throw new Exception(e.Message);
         }

         // save returns false on failure. If the driver recorded an exception, that same exception
         // object is rethrown; otherwise the message points to a concurrent change or removal of
         // the record.
         if (!pDriver.Manipulation.save(Entity))
         {
            if (pDriver.Access.LastException.Exception != null)
               throw (Exception)pDriver.Access.LastException.Exception;
            else
               throw new Exception("No se guardó la entidad, puede que haya sido modificada por otro usuario y ya no exista la versión que intenta actualizar.");
         }

         e = new RequestEventInfo();
         e.ActionId = String.Empty;
         e.Entity = Entity;
         e.Type = RequestType.Put;
         e.Message = String.Empty;
         e.Session = pSession;
         OnAfter(e);
      }
      public void Put(SwapFormat format, String Entity)
      {
         // swp.Driver is assigned before swp.From parses the text into an entity, which is then
         // saved through Put(Entity).
         swp.Driver = Driver;
         Put(swp.From(Entity));
      }
      /// <summary>
      /// Raises only Request, without Before, After or a Cancel check. Handlers fill e.Result, and
      /// with no handler an empty ActionResult is returned.
      /// </summary>
      public ActionResult Put(String ActionId, Parameters Parameters)
      {
         RequestEventInfo e = new RequestEventInfo();
         e.ActionId = ActionId;
         e.Entity = null;
         e.Type = RequestType.Put;
         e.Message = String.Empty;
         e.Session = pSession;
         e.Result = new ActionResult();
         e.Parameters = Parameters;
         OnRequest(e);

         return e.Result;
      }
      public new ActionResult Put(String ActionId, String JSONParameters)
      {
         // Converts the JSON text into Parameters and dispatches through the Request event like
         // the overload above.
         return Put(ActionId, swp.JSON2Parameters(JSONParameters));
      }

      /********************* API DSTP ******************************/
      public string getUploadPath()
      {
         return "";
      }

      public string pullFile(string idfile, string idgroup, string att, bool inout)
      {
         // Returns the id it was given unchanged.
         return idfile;
      } 

      public string getFileUrl(string idfile)
      {
         return "";
      }

      public Dictionary<string, string> GetFileInProgress(string idfile)
      {
         return new Dictionary<string, string>();
      }

      public string getReportUrl(string idfile)
      {
         return "";
      }
         
      /****************API FRONT END **********************************/
      public new ActionResult selectScalar(string sql, Parameters Parameters)
      {
         return new ActionResult();
      }
      public new ActionResult selectRows(string sql, Parameters Parameters)
      {
         return new ActionResult();
      }

      /// <summary>
      /// Hands the link to Process.Start, which launches it on this machine rather than downloading
      /// it to a chosen file.
      /// </summary>
      public void Download(string link) 
      { 
         System.Diagnostics.Process.Start(link); 
      }

      /// <summary>
      /// Carpeta de archivos de la aplicación conectada (Schemas/qname/files), la misma que usa
      /// el servicio remoto para inbox, storage, outbox y status.
      /// </summary>
      private string FilesFolder(string box)
      {
         // Reads pSession.AppSpace, so a Connect call must come first or this throws.
         return Path.Combine(talnoza.Machine.Paths.Schemas, pSession.AppSpace, "files", box);
      }

      /// <summary>
      /// Copia a filename el archivo idFile guardado (storage) de la aplicación conectada.
      /// </summary>
      public void Download(string idFile, string filename)
      {
         // Matches every storage file whose name starts with idFile's name without extension. For
         // example, "abc.pdf" gives the pattern "abc*", which matches "abc.pdf" and also
         // "abcd.txt". The ._attribute and .permission side files are skipped, the first other
         // match overwrites filename, and a missing match throws.
         foreach (string f in Directory.GetFiles(FilesFolder("storage"), Path.GetFileNameWithoutExtension(idFile) + "*"))
         {
            if (Path.GetExtension(f) == "._attribute" || Path.GetExtension(f) == ".permission") continue;
            File.Copy(f, filename, true);
            return;
         }
         throw new Exception("El recurso solicitado no existe");
      }

      /// <summary>
      /// Sube el archivo con una Guid como id de subida; null cuando no se logra.
      /// </summary>
      public string UploadFile(string file)
      {
         // The "N" format gives 32 hex digits without hyphens. Any failure in the copy is
         // swallowed and reported only as a null return.
         string Idsubida = Guid.NewGuid().ToString("N");
         try
         {
            UploadFile(file, Idsubida);
            return Idsubida;
         }
         catch (Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// Deja el archivo en la bandeja de entrada (inbox) de la aplicación conectada con el nombre
      /// id + extensión, de donde pull_file lo toma.
      /// </summary>
      public void UploadFile(string file, string id)
      {
         // CreateDirectory does nothing when the inbox already exists, and the copy replaces any
         // earlier upload with the same id and extension.
         string inbox = FilesFolder("inbox");
         Directory.CreateDirectory(inbox);
         File.Copy(file, Path.Combine(inbox, id + Path.GetExtension(file)), true);
      }

      public string DSTPToken { get; set; }

      /// <summary>
      /// Returns the message of the driver's last recorded exception, or an empty string. If
      /// reading it fails, for example before any Access exists, that failure's own message is
      /// returned instead.
      /// </summary>
      string GetErrors()
      {
         try
         {
            return pDriver.Access.LastException.Exception != null ? 
                   ((Exception)pDriver.Access.LastException.Exception).Message:
                   ""; 
         }
         catch (Exception ex)
         {
            return ex.Message;          
         }
      }
   }
}
