/*
 * Describes a data model to a data-access layer and builds its tables. Driver.Initialize takes an
 * Access and pulls manipulation, query and definition objects from it. It also fills a new
 * StructInfo with thirteen entity descriptors, and only the sys_batch descriptor carries an index.
 * StructInfo then uses that Definition to create enum tables, tables, fields and the index. Its
 * GetEntityObject switch turns a registered name into a new entity object wired back to the
 * driver. Initialize must run before Struct, GetEntityObject or any table call, because the
 * parameterless constructor leaves every field null.
 */
using talnoza.Data.DataModel;
using talnoza.Data.DataAccess;
using System;
using System.Collections.Generic;

namespace talnoza.Login.Model
{
    
    /// <summary>
    /// Implements IDataAccessDriver. All state comes from Initialize, either directly or through
    /// the one-argument constructor.
    /// </summary>
    public class Driver : talnoza.Data.DataModel.IDataAccessDriver
    {
         
        public Data.DataModel.EntityFactory Factory { get; set; }
         
        /// <summary>
        /// The four fields below are replaced together by each Initialize call and exposed
        /// read-only through the properties after Initialize.
        /// </summary>
        private talnoza.Data.DataAccess.Access objAccess = null;
        private talnoza.Data.DataAccess.Manipulation objManipulation = null;
        private talnoza.Data.DataAccess.Query objQuery = null;
        private StructInfo objStruct = null;
        
        /// <summary>
        /// Leaves objStruct null, so Struct returns null and GetEntityObject throws
        /// NullReferenceException until Initialize is called.
        /// </summary>
        public Driver()
        {
        }

        public Driver(talnoza.Data.DataAccess.Access access)
        {
            Initialize(access);
        }
        
        /// <summary>
        /// Builds a fresh StructInfo on every call, so calling it again does not hit duplicate keys
        /// in EntitiesInfo.Add. With a null access, Manipulation, Query and Definition stay null
        /// but the entity list is still registered, and every later table call then dereferences a
        /// null Definition.
        /// </summary>
        public void Initialize(talnoza.Data.DataAccess.Access access)
        {
        objStruct = new StructInfo(this);
        // These explicit casts throw InvalidCastException if the access returns an object of
        // another type.
        objManipulation = (access == null) ? null : (Manipulation)access.getDataManipulation();
        objQuery = (access == null) ? null : (Query)access.getDataQuery();
        objStruct.Definition = (access == null) ? null : (Definition)access.getDataDefinition();
        objAccess = access;
        // Each key and EntityInfo name must equal a case label in StructInfo.GetEntityObject,
        // because CreateAllTables passes pair.Value.name through that switch.
        objStruct.EntitiesInfo.Add("profile", new talnoza.Data.DataModel.EntityInfo("profile", "profile")); 
        objStruct.EntitiesInfo.Add("sitem", new talnoza.Data.DataModel.EntityInfo("sitem", "sitem")); 
        objStruct.EntitiesInfo.Add("sys_batch", new talnoza.Data.DataModel.EntityInfo("sys_batch", "sys_batch"));
            // The one index in this model, on batch_name. CreateTable(Entity) passes its name,
            // fields and unique flag to Definition.addIndex when the sys_batch table is built.
            objStruct.EntitiesInfo["sys_batch"].indexes.Add(new talnoza.Data.DataModel.IndexInfo("idx_601FDE4D08C54E38987715423AF9B344", "batch_name", true)); 
        objStruct.EntitiesInfo.Add("sys_batch_log", new talnoza.Data.DataModel.EntityInfo("sys_batch_log", "sys_batch_log")); 
        objStruct.EntitiesInfo.Add("sys_batch_task", new talnoza.Data.DataModel.EntityInfo("sys_batch_task", "sys_batch_task")); 
        objStruct.EntitiesInfo.Add("sys_batch_task_log", new talnoza.Data.DataModel.EntityInfo("sys_batch_task_log", "sys_batch_task_log")); 
        objStruct.EntitiesInfo.Add("sys_catalog", new talnoza.Data.DataModel.EntityInfo("sys_catalog", "sys_catalog")); 
        objStruct.EntitiesInfo.Add("sys_lockinfo", new talnoza.Data.DataModel.EntityInfo("sys_lockinfo", "sys_lockinfo")); 
        objStruct.EntitiesInfo.Add("sys_session", new talnoza.Data.DataModel.EntityInfo("sys_session", "sys_session")); 
        objStruct.EntitiesInfo.Add("sys_temp_permissions", new talnoza.Data.DataModel.EntityInfo("sys_temp_permissions", "sys_temp_permissions")); 
        objStruct.EntitiesInfo.Add("tuser", new talnoza.Data.DataModel.EntityInfo("tuser", "tuser")); 
        objStruct.EntitiesInfo.Add("usergroup", new talnoza.Data.DataModel.EntityInfo("usergroup", "usergroup")); 
        objStruct.EntitiesInfo.Add("user_usergroup_", new talnoza.Data.DataModel.EntityInfo("user_usergroup_", "user_usergroup_")); 
    }
     
         public talnoza.Data.DataAccess.Access Access { get { return objAccess; } }
         public talnoza.Data.DataAccess.Manipulation Manipulation { get { return objManipulation; } }
         public talnoza.Data.DataAccess.Query Query { get { return objQuery; } }
         public IStructInfo Struct { get { return objStruct; } }
         
        /// <summary>
        /// Returns null for a name with no case in StructInfo.GetEntityObject. Casting that null to
        /// Entity does not throw.
        /// </summary>
        public object GetEntityObject(string EntityName)
        {
            return (Entity)objStruct.GetEntityObject(EntityName);
        }
    
    }
    
    /// <summary>
    /// Holds the entity catalogue and the Definition used to turn it into database objects.
    /// </summary>
    public class StructInfo : IStructInfo
    {
        /// <summary>
        /// Assigned by Driver.Initialize. Every create, update and logging member below
        /// dereferences it.
        /// </summary>
        public talnoza.Data.DataAccess.Definition Definition = (null);
        
         
        /// <summary>
        /// Its GetEntityObject is handed to each new entity as NewObjectbyType.
        /// </summary>
        private IDataAccessDriver Drv = (null);
        public System.Collections.Generic.Dictionary<string, talnoza.Data.DataModel.EntityInfo> EntitiesInfo = new System.Collections.Generic.Dictionary<string, EntityInfo>();
        /// <summary>
        /// Returned by getEnumerationsInfo. Nothing in this file adds entries to it.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, int> EnumerationInfo = new System.Collections.Generic.Dictionary<string, int>();
        
        public StructInfo(IDataAccessDriver drv)
        {
            Drv = drv;
        }
        
        public System.Collections.Generic.Dictionary<string, EntityInfo> getEntitiesInfo() { return EntitiesInfo; }
        public Dictionary<string, int> getEnumerationsInfo() { return EnumerationInfo; }

        public bool CreateDatabase(string name)
        {
            return Definition.createDatabase(name);
        }

        /// <summary>
        /// Creates the three enum tables first and then one table per registered entity. It returns
        /// false at the first table that fails, and tables already created stay in place.
        /// CreateEnum results are not checked, so the loop runs even if an enum table fails.
        /// </summary>
        public bool CreateAllTables()
        {
            CreateEnum(sys_batch_schedule.PorUnicaOcasión);
            CreateEnum(sys_batch_state.PorIniciar);
            CreateEnum(sys_task_state.EnEspera);
            foreach (KeyValuePair<string, EntityInfo> pair in this.EntitiesInfo)
            {
                if (!CreateTable(pair.Value.name)) return false;
            }

            return true;
        }
        
        public bool CreateEnum(Enum E)
        {
            return Definition.createEnumTable(E);
        }

        /// <summary>
        /// Returns true at once for tables Definition.EntityObjectSystem reports on. Otherwise it
        /// creates the table, adds its fields, and then adds at most one index.
        /// </summary>
        public bool CreateTable(Entity E)
        {
            if (Definition.EntityObjectSystem(E.table))
                return true;

            List<object> fields = new List<object>();

            // Autoincremental fields are kept out of the list passed to addFields.
            foreach(object c in E)
                if (((IField)c).type != fieldTypes.autoincremental)
                    fields.Add(c);
            
            if (!Definition.createTable(E.table)) return false;
                
            if (!Definition.addFields(E.table, fields)) return false;

            // For sys_batch the outer loop reaches the sys_batch descriptor and calls addIndex
            // once for its batch_name index. The inner break stops after that first index, and
            // cuInd then ends the outer loop. For the other entities no index matches, so cuInd
            // stays false and the method returns true.
            bool cuInd = false;

            foreach (KeyValuePair<string, EntityInfo> pair in this.EntitiesInfo)
            {
                // Falls back to the entity name when the table name is blank.
                string entityName = string.IsNullOrWhiteSpace(E.table) ? E.name : E.table;
                foreach (IndexInfo c in pair.Value.indexes)
                    if (pair.Value.name == entityName)
                    {
                        cuInd = Definition.addIndex(entityName, c.name, c.fields, c.unique);
                        if (!cuInd) return false;
                        break;
                    }

                if (cuInd) break;
            }

            return true;

        }

        /// <summary>
        /// Each case creates the entity and sets its NewObjectbyType to the driver's
        /// GetEntityObject. An unregistered name returns null.
        /// </summary>
        internal object GetEntityObject(string EntityName)
        {
            Entity R = null;
            switch (EntityName)
            {
                
                case "profile":
                    R = new profile();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "sitem":
                    R = new sitem();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "sys_batch":
                    R = new sys_batch();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "sys_batch_log":
                    R = new sys_batch_log();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "sys_batch_task":
                    R = new sys_batch_task();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "sys_batch_task_log":
                    R = new sys_batch_task_log();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "sys_catalog":
                    R = new sys_catalog();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "sys_lockinfo":
                    R = new sys_lockinfo();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "sys_session":
                    R = new sys_session();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "sys_temp_permissions":
                    R = new sys_temp_permissions();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "tuser":
                    R = new tuser();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "usergroup":
                    R = new usergroup();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                case "user_usergroup_":
                    R = new user_usergroup_();
                    (R).NewObjectbyType = Drv.GetEntityObject;
                    return R;
                default :
                    return null;
            }
        }
        
        /// <summary>
        /// Unlike CreateTable, this skips the EntityObjectSystem check and the index step. It calls
        /// update_table and then adds the non-autoincremental fields.
        /// </summary>
        public bool UpdateTable(Entity E)
        {
            List<object> fields = new List<object>();

            foreach(object c in E)
                if (((IField)c).type != fieldTypes.autoincremental)
                    fields.Add(c);
            
            if (!Definition.update_table(E.table)) return false;
            return Definition.addFields(E.table, fields);
        }

        /// <summary>
        /// An unknown name yields null from GetEntityObject, and CreateTable(Entity) then throws
        /// NullReferenceException on E.table.
        /// </summary>
        public bool CreateTable(string EntityName)
        {
            return CreateTable((Entity)GetEntityObject(EntityName));
        }

        /// <summary>
        /// Same null behaviour as the CreateTable overload for unknown names.
        /// </summary>
        public bool UpdateTable(string EntityName)
        {
            return UpdateTable((Entity)GetEntityObject(EntityName));
        }

        /// <summary>
        /// Reads and writes the flag directly on Definition. No value is kept in this class.
        /// </summary>
        public bool logCommands { get { return Definition.logCommands; } set { Definition.logCommands = value; } }

        public List<string> Commands()
        {
            return Definition.Commands;
        }
    }
}
