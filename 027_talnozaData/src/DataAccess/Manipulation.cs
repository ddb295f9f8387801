/*
 * Declares the data operations a driver exposes on entities and child collections: loading by
 * sys_pk, guid_or_expr string or reader at a chosen loadLevel, saving with optional recursion or
 * lock id, delete and remove by table and key, transactions, and entity locks whose int id from
 * lockEntity is taken by freeEntity, checkLock and the LockId overloads of save.
 */
using talnoza.Data.DataModel;

namespace talnoza.Data.DataAccess
{
    public interface Manipulation
    {
        bool load(Entity entidad);
        bool load(Childs col);
        bool load(Entity entidad, int sys_pk);
        bool load(Entity entidad, object reader);
        bool load(Childs col, loadLevel LoadLevel);
        bool load(Entity entidad, string guid_or_expr);
        bool load(Entity entidad, int sys_pk, loadLevel LoadLevel);
        bool load(Entity entidad, string guid_or_expr, loadLevel LoadLevel);
        bool save(Entity entidad);
        bool save(Entity entidad, bool Recursive);
        bool save(Entity entidad, int LockId);
        bool save(Entity entidad, int LockId, bool Recursive);
        bool save(Childs col);
        bool save(Childs col, bool Recursive);
        bool delete(string tablename, int sys_pk);
        bool remove(string tablename, int sys_pk);
        bool TransactionInProgress();
        bool begin();
        bool commit();
        bool rollback();
        int lockEntity(string tablename, int sys_pk);
        bool freeEntity(int lockid);
        bool checkLock(int lockid, string table);
    }
}
