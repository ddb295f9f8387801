/*
 * Declares the client contract for a remote data service. It covers connection and session state,
 * permission checks, reading, saving and deleting entities, named queries and actions, raw SQL
 * selects, and file transfer. The Async flag works with OnCompletedAsyncCommand: an implementation
 * may send a single call in the background and deliver the decoded result through the event, with
 * DSTPToken identifying that call. ResultType chooses how a query reply is converted, and its
 * member name is sent to the service, so renaming a member changes the request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using talnoza.Data.Serialization;

namespace talnoza.Services
{
    public interface IServices
    {
        event EventHandler<CompletedAsyncCommand> OnCompletedAsyncCommand;
        Dictionary<string, string> DataSession { get; set; }
        string IdSession { get; set; }
        string Uri { get; set; }
        string Account { get; set; }
        Result Answer { get; set; }
        bool Async { get; set; }
        string DSTPToken { get; set; }
        bool UseHashMD5Unicode { get; set; }
        /// <summary>
        /// Can be null, because RemoteServices forwards it to a driver that may be absent.
        /// </summary>
        EntityFactory EntityFactory { get; set; }

        void Connect(string AppSpace, string user, string pwd);
        bool Disconnect();
        bool CheckPermission(string User, string Permission);
        string AddTempPermission(string User, string Permission, string AuthUser, string Message);
        bool BurnTempPermission(string GUIDTempPermission);
        /// <summary>
        /// Two forms of one query. The first takes a Parameters object and returns a converted
        /// result. The second takes the parameters already as JSON and returns the raw reply text.
        /// </summary>
        object Get(string IdQuery, Parameters Parameters, ResultType Type);
        string Get(string IdQuery, string JSONParameters, ResultType Type);
        /// <summary>
        /// Fills the given entity in place instead of returning a new one; LoadLevel defaults to
        /// Level3.
        /// </summary>
        void Get(Entity Entity, int sys_pk, loadLevel LoadLevel = loadLevel.Level3);
        void Get(Entity Entity, string expr, loadLevel LoadLevel = loadLevel.Level3);
        string Get(SwapFormat format , string type, int sys_pk, loadLevel LoadLevel = loadLevel.Level3);
        string Get(SwapFormat format, string type, string expr, loadLevel LoadLevel = loadLevel.Level3);
        string Get(SwapFormat format, string type);
        void Put(Entity Entity);
        void Put(SwapFormat format, string Entity);                
        ActionResult Put(string ActionId, Parameters Parameters);
        ActionResult Put(string ActionId, string JSONParameters);
        void Delete(Entity Entity, bool DelFisico = false);
        void Delete(string EntityName, int sys_pk, bool DelFisico = false);
        string getUploadPath();
        string pullFile(string idfile, string idgroup, string att, bool inout);
        string getFileUrl(string idfile);
        Dictionary<string,string> GetFileInProgress(string idfile);
        string getReportUrl(string idfile);
        ActionResult selectScalar(string sql, Parameters Parameters);
        ActionResult selectRows(string sql, Parameters Parameters);

        void Download(string link);
        void Download(string idFile, string filename);
        string UploadFile(string file);
        void UploadFile(string file, string id);
    }
    public enum RequestType
    {
        Get = 1,
        Put = 2,
        Delete = 3,
        Connect = 4,
        Disconnect = 5,
        CheckPermission = 6,
        AddTempPermission = 7,
        BurnTempPermission = 8,
        Other = 99
    }
    public enum ResultType
    {
        Scalar = 0,
        DataTable = 1,
        ActionResult = 2,
        /// <summary>
        /// RemoteServices matches the name "Void" as a string in its completion handler, so the
        /// member names matter as well as the numbers.
        /// </summary>
        Void = 99
    }
    public delegate void RequestEvent(object sender, RequestEventInfo e);
}
