namespace talnoza.ReXBack.Interfaces
{
    /// <summary>
    /// Types that the ReXBack service hands out to its clients.
    /// </summary>
    public class RXBackService
    {
        /// <summary>
        /// One public method of a service pack, as IDBAdmin.MethodsList lists it: Id is the
        /// assembly id of the application, Parameters reads "name:Type,name:Type".
        /// </summary>
        public class methodInfo
        {
            public string Id { get; set; }
            public string NameSpace { get; set; }
            public string Class { get; set; }
            public string Method { get; set; }
            public string Parameters { get; set; }
            public string ReturnType { get; set; }
            public string Description { get; set; }
        }
    }
}
