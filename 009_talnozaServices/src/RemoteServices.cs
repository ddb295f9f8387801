/*
 * Implements IServices as an HTTP client. Each remote command builds a set of form fields, sends
 * them by POST to Uri through Post, and reads the reply into the shared Answer, a success flag
 * plus a text payload. That text is then converted into an entity, table, action result,
 * dictionary or string. Connect has to come first, because it separates the account from the
 * address and stores the session token that later calls send as "idses". When Async is set, one
 * call is sent in the background instead: the method returns a placeholder, keeps a correlation
 * token in DSTPToken and clears Async, and the decoded reply arrives later through
 * OnCompletedAsyncCommand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using talnoza.Data.Serialization;
using System.Web;
using System.Collections.Specialized;
using System.Net;
using System.Data;
using System.Net.Http;

namespace talnoza.Services
{
    public class RemoteServices : IServices
    {
        /// <summary>
        /// Driver given to the second constructor. It supplies entity templates and the
        /// EntityFactory, and Disconnect sets it to null.
        /// </summary>
        IDataAccessDriver pDriver;
        public event EventHandler<CompletedAsyncCommand> OnCompletedAsyncCommand;

        /// <summary>
        /// Taken from DataSession["token"] after Connect, and sent as "idses" by the calls that
        /// follow.
        /// </summary>
        public string IdSession { get; set; }
        public string Uri { get; set; }
        public string Account { get; set; }
        /// <summary>
        /// Holds the outcome of the latest request. Post resets it to failure before sending and
        /// then replaces it with the parsed reply, so read it straight after the call that set it.
        /// </summary>
        public Result Answer { get; set; }
        public Dictionary<string, string> DataSession { get; set; }
        /// <summary>
        /// Applies to a single call: each request method that finds it set sends in the background
        /// and then sets it back to false.
        /// </summary>
        public bool Async { get; set; }

        /// <summary>
        /// Receives the correlation token of the latest background call; the same text arrives as
        /// the Token of the completion event.
        /// </summary>
        public string DSTPToken { get; set; }

        /// <summary>
        /// Post calls this so that an instance built by the driver constructor, which sets neither
        /// Answer nor DataSession, has both before a request goes out.
        /// </summary>
        void init()
        {
            if (Answer == null)
                Answer = new Result();
            if (DataSession == null)
                DataSession = new Dictionary<string, string>() ;
        }
        /// <summary>
        /// Seeds DataSession with the keys that later code reads, such as "qname" and
        /// "folderdownload", so lookups made before Connect find empty strings.
        /// </summary>
        public RemoteServices()
        {
            DataSession = new Dictionary<string, string>();
            DataSession.Add("token", "");
            DataSession.Add("userid", "");
            DataSession.Add("qname", "");
            DataSession.Add("folderupload", "");
            DataSession.Add("serverupload", "");
            DataSession.Add("serverdownload", "");
            DataSession.Add("folderdownload", "");
            IdSession = "";
            Uri = "";
            Account = "";
            Answer = new Result();
            Async = false;
        }
        /// <summary>
        /// Passes the driver to Swap through a static member, so Swap uses the driver of the
        /// instance built most recently. Initialize is called only when the driver is not null.
        /// This constructor does not set Uri, Account or DataSession.
        /// </summary>
        public RemoteServices(IDataAccessDriver IDriver)
        {
            pDriver = IDriver;
            if (pDriver != null)
                pDriver.Initialize(null);
            Swap.Driver = pDriver;
        }
        public IDataAccessDriver Driver
        {
            get { return pDriver; }
        }
        /// <summary>
        /// Forwards to the driver's factory. With no driver, the getter returns null and the setter
        /// does nothing.
        /// </summary>
        public EntityFactory EntityFactory
        {
            get { if (pDriver != null) return pDriver.Factory; else return null; }
            set { if (pDriver != null) pDriver.Factory = value; }
        }

        /// <summary>
        /// AppSpace is "account@host" or just "host"; a leading "@" gives a blank account. For
        /// example "acme@srv/api" sets Account to "acme" and Uri to "srv/api". The account is the
        /// application's QName "db@app": "sample@demo@http://127.0.0.1:8080/" sets Account to
        /// "sample@demo", which every call sends as db and app.
        /// </summary>
        public void Connect(string AppSpace, string user, string pwd)
        {
            // Cleared first, so an AppSpace without "@" does not keep the account from an earlier
            // connection.
            Account = "";
            int indice = -1;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            if (String.IsNullOrEmpty(AppSpace))
                throw new Exception("No ha definido un nombre cualificado valido");
            indice = AppSpace.LastIndexOf("@");
            if (indice == 0)
                Uri = AppSpace.Substring(indice + 1);
            else if (indice > 0)
            {
                Uri = AppSpace.Substring(indice + 1);
                Account = AppSpace.Substring(0, indice);
            }
            else
                Uri = AppSpace;
            
            // No "idses" field is sent here; the session token comes back in the reply.
            dic.Add("cmd", "connect");
            dic.Add("user", user);
            dic.Add("pwd", pwd);
            dic.Add("acc", Account);
            Post(Uri, dic, Async, "string");

            // Post never throws, so failures show up only through Answer. In background mode
            // Success is already true, so this check catches only errors raised before the send.
            if (!Answer.Success)
                throw new Exception(Answer.Data);

                if (Async)
                {
                    DSTPToken = Answer.Data;
                    Async = false;
                }
                else
                {
                    // The synchronous reply is a JSON object of session values. It replaces the
                    // seeded DataSession entirely, and its "token" entry becomes IdSession; if the
                    // reply has no such key, the indexer throws.
                    DataSession = (Dictionary<string, string>)Swap.JSONToObject(Answer.Data, DataSession.GetType());
                    IdSession = DataSession["token"];
                }
        }
        /// <summary>
        /// Works locally only; nothing is sent to the service. Afterwards DataSession is empty and
        /// the driver is gone, so EntityFactory returns null.
        /// </summary>
        public bool Disconnect()
        {
            DataSession.Clear();
            IdSession = "";
            Async = false;
            pDriver = null;
            return true;
        }
        public bool UseHashMD5Unicode { get; set; }

        /// <summary>
        /// Unlike most commands, this one does not throw on failure. A refusal and a transport
        /// error both return false, and background mode also returns false, with the token in
        /// DSTPToken.
        /// </summary>
        public bool CheckPermission(string User, string Permission)
        {
            Dic.Clear();
            Dic.Add("cmd", "check_permission");
            Dic.Add("idses", IdSession);
            Dic.Add("user", User);
            Dic.Add("permission", Permission);
            Post(Uri, Dic, Async, "bool");
            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return false;
            }
            else
                return Answer.Success;
        }
        /// <summary>
        /// Returns the reply text. A failure throws with that text, and background mode returns an
        /// empty string.
        /// </summary>
        public string AddTempPermission(string User, string Permission, string AuthUser, string Message)
        {
            Dic.Clear();
            Dic.Add("cmd", "get_temp_permission");
            Dic.Add("idses", IdSession);
            Dic.Add("user", User);
            Dic.Add("permission", Permission);
            Dic.Add("auth", AuthUser);
            Dic.Add("msg", Message);
            Post(Uri, Dic, Async, "string");
            
            if (!Answer.Success)
                throw new Exception(Answer.Data);
            
            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return "";
            }
            else
                return Answer.Data;
        }
        /// <summary>
        /// Like CheckPermission, reports failure as false instead of throwing.
        /// </summary>
        public bool BurnTempPermission(string GUIDTempPermission)
        {
            Dic.Clear();
            Dic.Add("cmd", "burn_temp_permission");
            Dic.Add("idses", IdSession);
            Dic.Add("guid", GUIDTempPermission);
            Post(Uri, Dic, Async, "bool");
            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return false;
            }
            else
                return Answer.Success;
        }

        /// <summary>
        /// Builds the filter from the key; for example, sys_pk 42 becomes the expression
        /// "sys_pk=42".
        /// </summary>
        public void Get(Entity Entity, int sys_pk, loadLevel LoadLevel = loadLevel.Level3)
        {
            Get(Entity, "sys_pk=" + sys_pk.ToString(), LoadLevel);
        }
        /// <summary>
        /// The entity's name selects the type on the server and expr filters the record. LoadLevel
        /// is sent by its enum name.
        /// </summary>
        public void Get(Entity Entity, string expr, loadLevel LoadLevel = loadLevel.Level3)
        {
            Dic.Clear();
            Dic.Add("acc", Account);
            Dic.Add("cmd", "get_entity");
            Dic.Add("exp", expr);
            Dic.Add("typ", Entity.name);
            Dic.Add("idses", IdSession);
            Dic.Add("loadLevel", LoadLevel.ToString());
            Post(Uri, Dic, Async, "entity");


            if (!Answer.Success)
                throw new Exception(Answer.Data);
            
            // In background mode the entity passed in is left untouched, and the loaded data
            // arrives only as the completion event's response.
            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
            }
            else
                Swap.From(Entity, Answer.Data);
        }
        /// <summary>
        /// Serializes the parameters and delegates to the string overload, which already throws on
        /// failure. A flgExit of 99 means the send went to the background, so null is returned.
        /// </summary>
        public object Get(string IdQuery, Parameters Parameters, ResultType Type)
        {

            string json = Swap.Parameters2JSON(Parameters);            
            Get(IdQuery, json, Type);
            if (flgExit == 99)
                return null;

            if (!Answer.Success)
                throw new Exception(Answer.Data);

            // ResultType.ActionResult has no case here, so it ends as null, the same as Void.
            switch (Type)
            {
                case ResultType.DataTable:
                    return Swap.JSONtoDataTable(Answer.Data);

                case ResultType.Scalar:
                    // A scalar comes back as the raw text of the reply.
                    return Answer.Data;

                case ResultType.Void:
                    return null;
            }
            return null;
        }
        /// <summary>
        /// Type.ToString() is sent as "restype" and is also the tag Post stores for the completion
        /// handler. For example, ResultType.DataTable sends "DataTable", which the handler turns
        /// into a DataTable.
        /// </summary>
        public string Get(string IdQuery, string JSONParameters, ResultType Type)
        {
            Dic.Clear();
            Dic.Add("acc", Account);
            Dic.Add("cmd", "get_result");
            Dic.Add("qry", IdQuery);
            Dic.Add("params", JSONParameters);
            
            // returns values in format DataTable/Scalar
            Dic.Add("restype", Type.ToString());
            Dic.Add("idses", IdSession);
            Post(Uri, Dic, Async, Type.ToString());

            if (!Answer.Success)
                throw new Exception(Answer.Data);
            
            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return null;
            }
            else
                return Answer.Data;
        }

        /// <summary>
        /// Sends only the entity's name and key; no other fields of the entity go to the service.
        /// </summary>
        public void Delete(Entity Entity, bool DelFisico = false)
        {
            Delete(Entity.name, Entity.sys_pk, DelFisico);
        }
        public void Delete(string EntityName, int sys_pk, bool DelFisico = false)
        {
            Dic.Clear();
            Dic.Add("cmd", "del_entity");
            Dic.Add("idses", IdSession);
            Dic.Add("typ", EntityName);
            Dic.Add("pk", sys_pk.ToString());
            // bool.ToString gives "True" or "False" here, whereas pullFile lowercases its flag to
            // "true" or "false".
            Dic.Add("delfis", DelFisico.ToString());
            Dic.Add("acc", Account);
            Post(Uri, Dic, Async, "bool");

            if (!Answer.Success)
                throw new Exception(Answer.Data);

            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
            }
        }
        /// <summary>
        /// The entity is sent serialized as JSON under "entity", and the server's reply is loaded
        /// back into the same object, so the caller sees whatever the service returned for it.
        /// </summary>
        public void Put(Entity Entity)
        {
            Dic.Clear();
            Dic.Add("cmd", "put_entity");
            Dic.Add("idses", IdSession);
            Dic.Add("entity", Swap.To(Entity, SwapFormat.JSON));
            Dic.Add("typ", Entity.name);
            Dic.Add("acc", Account);
            Post(Uri, Dic, Async, "entity");

            if (!Answer.Success)
                throw new Exception(Answer.Data);

            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
            }
            else
                Swap.From(Entity, Answer.Data);
        }
        /// <summary>
        /// Serializes the parameters and passes them to the JSON overload.
        /// </summary>
        public ActionResult Put(string ActionId, Parameters Parameters)
        {
            return Put(ActionId, Swap.Parameters2JSON(Parameters));
        }
        public ActionResult Put(string ActionId, string JSONParameters)
        {
            Dic.Clear();
            Dic.Add("cmd", "put_action");
            Dic.Add("idses", IdSession);
            Dic.Add("params", JSONParameters);
            Dic.Add("act", ActionId);
            Dic.Add("acc", Account);
            Post(Uri, Dic, Async, "actionresult");

            // A failed action can still reply with a serialized ActionResult. If the text parses,
            // its Message is thrown; otherwise the raw reply text is thrown.
            if (!Answer.Success)
            {
                ActionResult ar;
                try
                {
                    ar = Swap.JSONtoActionResult(Answer.Data);
                }
                catch (Exception)
                {
                    throw new Exception(Answer.Data);
                }
                
                throw new Exception(ar.Message);
            }

            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return new ActionResult();
            }
            else
                return Swap.JSONtoActionResult(Answer.Data);
        }

        /// <summary>
        /// Returns the base address that UploadFile appends its query string to.
        /// </summary>
        public string getUploadPath()
        {
            Dic.Clear();
            Dic.Add("cmd", "get_upload_path");
            Dic.Add("idses", IdSession);
            Dic.Add("acc", Account);

            Post(Uri, Dic, Async, "string");

            if (!Answer.Success)
                throw new Exception(Answer.Data);
            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return "";
            }
            else
                return Answer.Data;
        }
        /// <summary>
        /// Sends the download folder from DataSession as "storage", and sends the inout flag in
        /// lower case.
        /// </summary>
        public string pullFile(string idfile, string idgroup, string att, bool inout)
        {
            Dic.Clear();
            Dic.Add("cmd", "pull_file");
            Dic.Add("idses", IdSession);
            Dic.Add("acc", Account);
            Dic.Add("id_file", idfile);
            Dic.Add("id_group", idgroup);
            Dic.Add("inout", inout.ToString().ToLower());
            Dic.Add("attributes", att);
            Dic.Add("storage", this.DataSession["folderdownload"]);

            Post(Uri, Dic, Async, "string");

            if (!Answer.Success)
                throw new Exception(Answer.Data);
            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return "";
            }
            else
                return Answer.Data;
        }

        public string getFileUrl(string idfile)
        {
            Dic.Clear();
            Dic.Add("cmd", "get_file_url");
            Dic.Add("idses", IdSession);
            Dic.Add("acc", Account);
            Dic.Add("id_file", idfile);
            Dic.Add("storage", this.DataSession["folderdownload"]);
            Post(Uri, Dic, Async, "string");

            if (!Answer.Success)
                throw new Exception(Answer.Data);
            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return "";
            }
            else
                return Answer.Data;
        }

        /// <summary>
        /// The reply is a JSON object of string pairs. Background mode returns an empty dictionary,
        /// and the completion handler builds the real one.
        /// </summary>
        public Dictionary<string, string> GetFileInProgress(string idfile)
        {
            Dic.Clear();
            Dic.Add("cmd", "get_file_in_progress");
            Dic.Add("idses", IdSession);
            Dic.Add("acc", Account);
            Dic.Add("id_file", idfile);
            Dic.Add("storage", this.DataSession["folderdownload"]);
            
            Post(Uri, Dic, Async, "dictionary");

            if (!Answer.Success)
                throw new Exception(Answer.Data);

            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return new Dictionary<string, string>();
            }

            Dictionary<string,string> dic=new Dictionary<string, string>();
            dic = (Dictionary<string, string>)Swap.JSONToObject(Answer.Data, dic.GetType());
            return dic;
        }

        public string getReportUrl(string idfile)
        {
            Dic.Clear();
            Dic.Add("cmd", "get_report_url");
            Dic.Add("idses", IdSession);
            Dic.Add("acc", Account);
            Dic.Add("id_file", idfile);
            Dic.Add("storage", this.DataSession["folderdownload"]);
            Post(Uri, Dic, Async, "string");

            if (!Answer.Success)
                throw new Exception(Answer.Data);
            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return "";
            }
            else
                return Answer.Data;
        }

        /// <summary>
        /// The SQL text is URL-encoded here, on top of the form encoding WebClient applies to every
        /// value, so it travels encoded twice. The reply is parsed as an ActionResult.
        /// </summary>
        public ActionResult selectScalar(string sql, Parameters Parameters)
        {
            Dic.Clear();
            Dic.Add("cmd", "select_scalar");
            Dic.Add("idses", IdSession);
            Dic.Add("acc", Account);
            Dic.Add("sql", HttpUtility.UrlEncode(sql));
            Dic.Add("params", Swap.Parameters2JSON(Parameters));
            Post(Uri, Dic, Async, "actionresult");

            if (!Answer.Success)
                throw new Exception(Answer.Data);

            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return new ActionResult();
            }
            else
                return Swap.JSONtoActionResult(Answer.Data);
        }

        /// <summary>
        /// Same request shape as selectScalar, differing only in the command name.
        /// </summary>
        public ActionResult selectRows(string sql, Parameters Parameters)
        {
            Dic.Clear();
            Dic.Add("cmd", "select_rows");
            Dic.Add("idses", IdSession);
            Dic.Add("acc", Account);
            Dic.Add("sql", HttpUtility.UrlEncode(sql));
            Dic.Add("params", Swap.Parameters2JSON(Parameters));
            Post(Uri, Dic, Async, "actionresult");

            if (!Answer.Success)
                throw new Exception(Answer.Data);

            if (Async)
            {
                DSTPToken = Answer.Data;
                Async = false;
                return new ActionResult();
            }
            else
                return Swap.JSONtoActionResult(Answer.Data);
        }




        /// <summary>
        /// A single request dictionary shared by every command method. Each method clears it before
        /// adding its fields, and Post copies it into a new collection before sending.
        /// </summary>
        private Dictionary<string, string> Dic = new Dictionary<string, string>();
        /// <summary>
        /// Set by Post: 99 after a background send and 1 before a synchronous one. The overloads
        /// that wrap another call check it so they do not decode a reply that has not arrived yet.
        /// </summary>
        int flgExit = 0;

        public string Get(SwapFormat format, string type, int sys_pk, loadLevel LoadLevel = loadLevel.Level3)
        {
            return Get(format, type, "sys_pk=" + sys_pk.ToString(), LoadLevel);
        }
        /// <summary>
        /// Needs a driver. The template entity comes from pDriver, is filled by the entity overload
        /// of Get, and is then serialized into the requested format. Background mode returns an
        /// empty string.
        /// </summary>
        public string Get(SwapFormat format, string type, string expr, loadLevel LoadLevel = loadLevel.Level3)
        {
            Entity Entity = (Entity)pDriver.GetEntityObject(type);
            Get(Entity, expr, LoadLevel);
            if (flgExit == 99)
                return "";

            if (!Answer.Success)
                throw new Exception(Answer.Data);

            return Swap.To(Entity, format);
        }
        /// <summary>
        /// Returns an empty entity of the given type, serialized in the requested format. It
        /// prefers the driver's template and falls back to asking the server ("new_entity") when
        /// there is no driver or the driver has no such type. Unlike the other calls, it does not
        /// throw: errors are written into Answer and null is returned.
        /// </summary>
        public string Get(SwapFormat format, string type)
        {
            try
            {
                Entity Entity;
                if (pDriver != null)
                {
                    Entity = (Entity)pDriver.GetEntityObject(type);
                    if (Entity == null)
                        Entity = getNewEntity(type);
                }
                else
                    Entity = getNewEntity(type);

                Answer.Success = true;
                return Swap.To(Entity, format);
            }
            catch (Exception ex)
            {
                Answer.Success = false;
                Answer.Data = ex.Message;
                return null;
            }
        }
        /// <summary>
        /// Parses the text into an entity and saves it through Put(Entity); errors are thrown as in
        /// that overload.
        /// </summary>
        public void Put(SwapFormat format, string Entity)
        {
            var entity = Swap.From(Entity);
            Put(entity);
            if (flgExit == 99)
                return;
            if (!Answer.Success)
                throw new Exception(Answer.Data);
            Entity = Swap.To(entity, format);

        }


        /// <summary>
        /// Hands the link to the operating system through Process.Start, so what opens it depends
        /// on the system's handler for that link.
        /// </summary>
        public void Download(string link)
        {
            System.Diagnostics.Process.Start(link);
        }
        /// <summary>
        /// Gets the file's address from getFileUrl, then saves the file to filename with a blocking
        /// download.
        /// </summary>
        public void Download(string idFile, string filename)
        {
            WebClient webClient = new WebClient();
            webClient.DownloadFile(getFileUrl(idFile), filename);
        }
        /// <summary>
        /// Passes false to Post, so this request is always synchronous whatever Async says, and the
        /// reply is available before the method returns. The reply is loaded into a new Entity.
        /// </summary>
        Entity getNewEntity(string Name)
        {
            Dic.Clear();
            Dic.Add("acc", Account);
            Dic.Add("cmd", "new_entity");
            Dic.Add("typ", Name);
            Dic.Add("idses", IdSession);
            Post(Uri, Dic, false, "entity");
            if (!Answer.Success)
                throw new Exception(Answer.Data);
            Entity entity = new Entity();
            return Swap.From(entity, Answer.Data);
        }

        /// <summary>
        /// Never throws. Any failure becomes Answer.Success false, with the exception message in
        /// Answer.Data, so callers must check Answer after each call.
        /// </summary>
        private void Post(string url, Dictionary<string, string> parameters, bool async = false, string ResulType = "")
        {
            WebClient wcli = new WebClient();
            var coleccion = new NameValueCollection();
            init();
            Answer.Data = "";
            Answer.Success = false;
            try
            {
                foreach (var p in parameters)
                    coleccion.Add(p.Key, p.Value);
                // The service names the application by db and app, the two halves of the account.
                if (coleccion["app"] == null && (Account ?? "").IndexOf('@') > 0)
                {
                    // For example, Account "a@b@c" splits at the last "@" into db "a@b" and app
                    // "c". No fields are added when Account is empty, has no "@" or starts with
                    // one, or when "app" is already present.
                    coleccion.Add("db", Account.Substring(0, Account.LastIndexOf('@')));
                    coleccion.Add("app", Account.Substring(Account.LastIndexOf('@') + 1));
                }

                byte[] response = null;
                // Background send. The token is a GUID written as 32 uppercase hex digits. Answer
                // reports success with the token as its data, and flgExit 99 tells the wrapping
                // overloads not to decode a reply.
                if (async)
                {
                    // token puede usarse para referenciar
                    // el evento asincrono finalizado (UploadValuesCompletedEventArgs)
                    Answer.Data = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
                    // The user state "cmd|token|type" carries the command, the correlation token
                    // and the result tag to wcli_UploadValuesCompleted, which splits it on "|".
                    wcli.UploadValuesAsync(new Uri(url), "POST", coleccion, coleccion["cmd"] + "|" + Answer.Data + "|" + ResulType);
                    wcli.UploadValuesCompleted += wcli_UploadValuesCompleted;
                    Answer.Success = true;
                    flgExit = 99;
                    return;
                }
                flgExit = 1;
                // Synchronous path. The reply bytes are decoded with Encoding.Default, and an
                // empty body becomes an error message that names the url.
                response = wcli.UploadValues(url, "POST", coleccion);
                string res = System.Text.Encoding.Default.GetString(response);
                if (String.IsNullOrEmpty(res))
                    throw new Exception("No se logro conectar con '" + url + "', error desconocido.");
                // Result.FromToJSON replaces Answer with a new object, so an Answer reference
                // taken earlier does not see this outcome.
                Answer = Result.FromToJSON(res);
            }
            catch ( Exception ex)
            {
                Answer.Data = ex.Message;
                Answer.Success = false;
            }
        }
        
        /// <summary>
        /// Runs when a background send ends. With no subscriber it returns at once, leaving Answer
        /// and DataSession unchanged. A user state that does not split into at least three parts
        /// also makes it return without raising the event.
        /// </summary>
        void wcli_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            if (OnCompletedAsyncCommand == null)
                return;

            string res="";
            CompletedAsyncCommand cpc = new CompletedAsyncCommand();
            string[] ss = e.UserState.ToString().Split('|');

            try
            {
                cpc.Success = false;
                cpc.Command = ss[0];
                cpc.Token = ss[1];
                cpc.ResultType = ss[2];
            }
            catch (Exception)
            {
                return;
            }


            // Cancellation and transport errors leave Success false. For a transport error, the
            // inner exception's message is used when there is one.
            if (e.Cancelled)
                cpc.Response = "Proceso cancelado por el usuario";
            else if (e.Error != null)
                cpc.Response = e.Error.InnerException != null ? e.Error.InnerException.Message : e.Error.Message;
            else
            {
                res = System.Text.Encoding.Default.GetString(e.Result);
                if (String.IsNullOrEmpty(res))
                {
                    cpc.Response = "No se logro conectar con '" + Uri + "', error desconocido.";
                    OnCompletedAsyncCommand(null, cpc);
                    return;
                }

                // The reply replaces the shared Answer and is then decoded according to the
                // command echoed in the user state. Commands without a case leave Response null.
                Answer = Result.FromToJSON(res);
                cpc.Success = Answer.Success;

                switch (cpc.Command)
                {
                    // Mirrors the synchronous Connect: the session dictionary replaces
                    // DataSession, and its token becomes both IdSession and the response.
                    case CmdRemote.Connect:
                        DataSession = (Dictionary<string, string>)Swap.JSONToObject(Answer.Data, DataSession.GetType());
                        IdSession = DataSession["token"];
                        cpc.Response = IdSession;
                        break;
                    case CmdRemote.CheckPermission:
                    case CmdRemote.AddPermission:
                    case CmdRemote.BurnPermission:
                    case CmdRemote.del_entity:
                    case CmdRemote.get_upload_path:
                    case CmdRemote.pull_file:
                    case CmdRemote.get_file_url:
                    case CmdRemote.get_report_url:
                        cpc.Response = Answer.Data;
                        break;
                    case CmdRemote.select_scalar:
                    case CmdRemote.select_rows:
                        cpc.Response = Swap.JSONtoActionResult(Answer.Data);
                        break;

                    case CmdRemote.get_file_in_progress:
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic = (Dictionary<string, string>)Swap.JSONToObject(Answer.Data, dic.GetType());
                        cpc.Response = dic;
                        break;

                    case CmdRemote.get_entity:
                    case CmdRemote.put_entity:
                        Entity Entity = null;
                        cpc.Response = Swap.From(Entity, Answer.Data);
                        break;

                    // The result tag is a ResultType name. "ActionResult" has no case here, so
                    // Response stays null for it.
                    case CmdRemote.get_result:
                        switch (cpc.ResultType)
                        {
                            case "DataTable":
                                cpc.Response = Swap.JSONtoDataTable(Answer.Data);
                                break;

                            case "Scalar":
                                cpc.Response = Answer.Data;
                                break;

                            case "Void":
                                cpc.Response = null;
                                break;
                        }
                        break;

                    case CmdRemote.put_action:
                        cpc.Response = Swap.JSONtoActionResult(Answer.Data);
                        break;
                }
            }

            // Raised with a null sender; the receiver matches the call by cpc.Token against the
            // DSTPToken it kept.
            OnCompletedAsyncCommand(null, cpc);
        }

        /// <summary>
        /// A partir de la url de subida, sube el fichero adjunto usando 
        /// una Guid como IdSubida
        /// </summary>
        /// <param name="file">Ruta del fichero en el pc local.</param>
        public string UploadFile(string file)
        {
            // Format "N" gives 32 hex digits without hyphens. Any failure, from reading the file
            // to a bad HTTP status, is swallowed, and the method returns null instead of the id.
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
        /// Sube un adjunto indicando el Id (Idsubida)
        /// </summary>
        /// <param name="file">Ruta del fichero en el pc local.</param>
        /// <param name="id">Id de subida</param>
        public void UploadFile(string file, string id)
        {
            // getUploadPath fetches the base address from the service. The qname is encrypted,
            // Base64-encoded and URL-encoded twice for "upload", while "id", "qname" and "session"
            // are added as they are.
            string url = getUploadPath() + "?upload=" + HttpUtility.UrlEncode(HttpUtility.UrlEncode(EncryptBase64(DataSession["qname"]))) +
                "&id=" + id + "&qname=" + DataSession["qname"] + "&session=" + IdSession;

            // The whole file is read into memory and sent as one multipart part named "file", with
            // its bare file name also in an X-File-Name header. .Result blocks until the reply
            // comes, and a non-success status throws its reason phrase.
            HttpContent fileOfBytes = new ByteArrayContent(File.ReadAllBytes(file));
            using (var client = new HttpClient())
            {
                using (var formData = new MultipartFormDataContent())
                {
                    formData.Headers.Add("X-File-Name", Path.GetFileName(file));
                    formData.Add(fileOfBytes, "file", Path.GetFileName(file));
                    var response = client.PostAsync(url, formData).Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception(response.ReasonPhrase);
                    }
                }
            }
        }
        /// <summary>
        /// Takes a 32-byte AES key and then a 16-byte IV from the same Rfc2898DeriveBytes stream,
        /// built from a fixed password and salt, so equal input always gives equal output. The text
        /// is encoded as UTF-16 before encryption, and the result is returned as Base64.
        /// </summary>
        private string EncryptBase64(string txtData)
        {
            string s_pwd = "ENCRYPTION_KEY_PLACEHOLDER";
            byte[] txtBytes = System.Text.Encoding.Unicode.GetBytes(txtData);
            using (System.Security.Cryptography.Aes encryptor = System.Security.Cryptography.Aes.Create())
            {
                byte[] salt = System.Text.Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
                System.Security.Cryptography.Rfc2898DeriveBytes pdb = new System.Security.Cryptography.Rfc2898DeriveBytes(s_pwd, salt);
                encryptor.Key = pdb.GetBytes(32);
                encryptor.IV = pdb.GetBytes(16);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, encryptor.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        cs.Write(txtBytes, 0, txtBytes.Length);
                        // Closing the CryptoStream writes the final padded block into ms; calling
                        // ToArray before this would leave that block out.
                        cs.Close();
                    }
                    txtData = Convert.ToBase64String(ms.ToArray());
                }
            }
            return txtData;
        }
    }
}
