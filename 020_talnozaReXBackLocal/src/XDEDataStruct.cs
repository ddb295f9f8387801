using System.Collections.Generic;
using talnoza.Data.DataModel;
namespace talnoza.ReXBack.Local
{
    /// <summary>
    /// Holds the parsed entity definitions and forwards table and database creation to the
    /// definition service. Definition must be set before any method that uses it, or those calls
    /// throw.
    /// </summary>
    public class XDEDataStruct:IStructInfo
    {
        public Dictionary<string, EntityInfo> EntitiesInfo = new Dictionary<string, EntityInfo>();
        public Data.DataAccess.Definition Definition = null;
        IDataAccessDriver Drv = null;
        public XDEDataStruct(XDEDataDriver drv)
        {
            Drv = drv;
        }

        public Dictionary<string, EntityInfo> getEntitiesInfo()
        {
            return EntitiesInfo;
        }

        public bool CreateDatabase(string name)
        {
            return Definition.createDatabase(name);
        }

        /// <summary>
        /// Stops at the first table that fails, so tables created before it stay in place. An empty
        /// dictionary returns true.
        /// </summary>
        public bool CreateAllTables()
        {
            foreach (var e in EntitiesInfo)
            {
                if (!CreateTable(e.Value.name)) return false;
            }
            return true;
        }

        public bool CreateTable(Entity E)
        {
            var fields = new List<object>();


            // Collection fields (lists of child entities) are left out, so they get no column of
            // their own; a reference to another entity is a column.
            foreach (object o in E)
            {
                if (((IField)o).type != fieldTypes.Collection) fields.Add(o);
            }

            if (!Definition.createTable(E.table)) return false;
            // If adding fields fails, the new table is dropped so no table is left without its
            // fields.
            if (!Definition.addFields(E.table, fields))
            {
                Definition.dropTable(E.table);
                return false;
            }
            var indiceAgregado = false;

            // Indexes come from the matching dictionary entry, keyed by table name or by entity
            // name when the table is blank. Every index of the matching entry is added, and then
            // the outer loop breaks.
            foreach (var ei in EntitiesInfo)
            {
                var out_edi = string.IsNullOrWhiteSpace(E.table) ? E.name : E.table;
                foreach (var edi in ei.Value.indexes)
                    if (ei.Value.name == out_edi)
                    {
                        indiceAgregado = Definition.addIndex(out_edi, edi.name, edi.fields, edi.unique);
                        // A failed index drops the table, leaving no partial structure.
                        if (!indiceAgregado)
                        {
                            Definition.dropTable(E.table);
                            return false;
                        }
                    }
                if (indiceAgregado)
                {
                    break;
                }
            }


                return true;
        }

        internal object GetEntityObject(string EntityName)
        {
            var o = Drv.GetEntityObject(EntityName);
            ((Entity)o).NewObjectbyType = Drv.GetEntityObject;
            return o;
        }

        public bool UpdateTable(Entity E)
        {

            var fields = new List<object>();


            foreach (object o in E)
            {
                if (((IField)o).type != fieldTypes.Collection) fields.Add(o);
            }

            // Fields are added only after update_table succeeds. Nothing is dropped if adding them
            // fails.
            if (!Definition.update_table(E.table)) return false;

            return Definition.addFields(E.table, fields);
                
         }

        /// <summary>
        /// The enumeration table of E's type, with all its members, through the definition service.
        /// </summary>
        public bool CreateEnum(System.Enum E)
        {
            return Definition.createEnumTable(E);
        }

        public bool CreateTable(string EntityName)
        {
            return CreateTable((Entity)GetEntityObject(EntityName));
        }

        public bool UpdateTable(string EntityName)
        {
            return UpdateTable((Entity)GetEntityObject(EntityName));
        }

        public bool logCommands
        {
            get
            {
                return Definition.logCommands;
            }
            set
            {
                Definition.logCommands = value;
            }
        }

        public List<string> Commands()
        {
            return Definition.Commands;
        }

    }
} 
