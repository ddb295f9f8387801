/*
 * Defines the base for database engines. Subclasses supply the designer, property serialization
 * and connection-string behavior, and call initEngine once to store the engine name, schema
 * version and a sqlDictionary of named SQL statements built from XML text or a file path. Until
 * initEngine runs, Name and SQLdictionary are null and SchemaVersion is 0.
 */
using System.Collections.Generic;

namespace talnoza.Data.DataAccess
{
    public abstract class Engine
    {
        public abstract bool ShowDesigner();
        public abstract void SetProperties(string xml);
        public abstract string GetProperties();
        public abstract string ConnectionString
        {
            get;
        }
        public abstract void FromDictionary(Dictionary<string, string> Dic);

        sqlDictionary sqldic;
        string pEngineName;
        int pSchemaVersion;

        protected void initEngine(string pname,string SQLDicData, int ver)
        {
            sqldic = new sqlDictionary(SQLDicData);
            pEngineName = pname;
            pSchemaVersion = ver;
        }
        
        public int SchemaVersion
        {
            get { return pSchemaVersion; }
        }
        
        public sqlDictionary SQLdictionary
        {
            get { return sqldic; }
        }

        public string Name
        {
            get { return pEngineName; }
        }
        public string DefaultSchema
        {
            get; set;
        }
        public string BackGroundFile
        {
            get; set;
        }
    }
}
