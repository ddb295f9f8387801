/*
 * Plain metadata holders for the data model: EntityInfo pairs an entity name with its storage
 * table and a list of IndexInfo entries, each naming an index, its fields text and whether it is
 * unique.
 */
using System.Collections.Generic;

namespace talnoza.Data.DataModel
{
    // General information for entities.
    public class EntityInfo
    {
        public string name = "";
        public string table = "";
        // The list of indexes.
        public List<IndexInfo> indexes = new List<IndexInfo>();

		public EntityInfo()
		{
		}

		/// <summary>
		/// With one argument the table name defaults to the entity name.
		/// </summary>
		public EntityInfo(string nm)
        {
            name = nm;
            table = nm;
        }

        public EntityInfo(string nm, string tbn)
        {
            name = nm;
            table = tbn;
        }
    }


    public class IndexInfo
    {
        public string name = "";
        public string fields = "";
        public bool unique = false;

		public IndexInfo()
		{
		}

		public IndexInfo(string nm, string flds, bool uniq)
        {
            name = nm; fields = flds; unique = uniq;
        }
    }
}
