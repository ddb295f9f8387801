/*
 * Declares the database administration contract: choosing and listing databases and servers,
 * reading and editing schema objects, running raw commands, managing users, groups and
 * permissions, scheduling batch jobs with tasks and logs, locking the tree, storing comments and
 * moving files. It holds no code, so any required order of calls or shared state comes from the
 * implementing class. CurrentDB and AccessInfo can be both set and read back through the
 * interface.
 */
using System.Collections.Generic; 
using talnoza.Data.DataAccess;
using talnoza.Login.Model;
using System.Data;
using static talnoza.ReXBack.Interfaces.RXBackService;

namespace talnoza.ReXBack.Interfaces
{
    /// <summary>
    /// Passed to doCommand to say which result kind to produce; its three values are Scalar, Rowset
    /// and Void.
    /// </summary>
    public enum CommandTypes
    {
        Scalar,
        Rowset,
        Void
    }

    public interface IDBAdmin
    {

        /// <summary>
        /// Graba los objetos comunes
        /// </summary>
        void CommitCommon();

        DBInfo InfoDB(string qname);
        object ConnectionSet { get; }
        DBInfo CurrentDB { get; set; }
        AuthKey AccessInfo { get; set; }

        void CheckLogIn(AuthKey key);
        List<DBInfo> DBList();
        List<string> DBObjects();
        List<ServerAvailable> ServerList();
        void CreateDataBase(string sNameDataBase, string IdSvr, string IdApp);
        List<methodInfo> MethodsList();
        string DBObjectDef(string ObjName);
        void updateObject(string objectName, string XmlDef);
        void deleteObject(string objName);
        /// <summary>
        /// Returns object because the result kind varies with type, so callers must cast to the
        /// kind they asked for.
        /// </summary>
        object doCommand(string SQL, Parameters P, CommandTypes type);
        string DBEngine();


        // Métodos para la Administraión de Oauth base de datos
        void updateItem(sitem P);
        void deleteItem(string id);
        sitem getItem(string id);

        void updateGroupPermission(string sGroup, List<string> ltsPermission);
        profile GetGroupPermission(string id);
        void deleteGroupermission(string id);

        void updateUser(tuser U);
        tuser getUser(string id);
        void deleteUser(string id);

        void updateGroup(usergroup G);
        usergroup getGroup(string id);
        void deleteGroup(string id);

        void updateGroupUser(string sUser, List<string> ltsGroups);
        user_usergroup_ getGroupUser(string id);
        void deleteGroupUser(string id);

        bool ExistObject(string name);
        List<string> GenerateModel(string NameSpace, string NameModel);
        byte[] ExportModel();
        void ImportModel(byte[] Data);

        void UpdateBatch(sys_batch eData);
        void RemoveBatch(int PkBatch);
        void UpdateTask(sys_batch_task eData);
        void RemoveTask(int pkBatchTask);
        void UpdateBatchLog(sys_batch_log eData);
        void UpdateTaskLog(sys_batch_task_log eData);

        sys_batch getBatch(int pk);
        sys_batch_task getBatchTask(int pk);
        /// <summary>
        /// Lists come back as untyped DataTables, while getBatch and getBatchTask return typed
        /// records for one key.
        /// </summary>
        DataTable GetListBatch();
        DataTable GetListTask(int Batch);
        void SetOrderBatchTask(string PkTasks);
        DataTable GetInstances(int Batch);

        DataTable GetLog(int Batch);
        void CreateBatchTaskInstance(int Batch);
        void Run(int Batch);
        void PlayBatch(int Batch);
        void PauseBatch(int Batch);
        void CancelBatch(int Batch);

        void LockTree(string Data);
        void UnLockTree(string Pwd);
        string InfoLockTree();

        void SetComentario(string Name, string Data);
        string GetComentario(string Name);

        /// <summary>
        /// Returns a string; UploadDataFileConfirm then takes a string Id together with a SaveFile
        /// flag.
        /// </summary>
        string UploadDataFile(string NameFile, byte[] dataFile);
        void UploadDataFileConfirm(string Id, bool SaveFile);
        byte[] DownloadDataFile(string NameFile);

    }
}
