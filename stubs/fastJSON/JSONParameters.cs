// Stands in for the fastJSON library (JSONParameters): only the settings that the callers set.
namespace fastJSON
{
    public class JSONParameters
    {
        /// <summary>Write get-only properties of objects too (fastJSON leaves them out by default).</summary>
        public bool ShowReadOnlyProperties = false;
        /// <summary>Kept for the callers; this stand-in writes no type table, global or per object.</summary>
        public bool UsingGlobalTypes = true;
        /// <summary>Write a DataTable's name and column types, which ToObject needs to rebuild its columns.</summary>
        public bool UseExtensions = true;
        /// <summary>Name given to a DataTable that has none, when FixTablesWithoutName is set.</summary>
        public string DefaultTableName = "Table";
        public bool FixTablesWithoutName = true;
    }
}
