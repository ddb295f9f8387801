using System.Collections.Generic;

namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Declares an attribute without a value: the constructors list their attributes in the order
    /// they are written, and XML() leaves out the ones still empty.
    /// </summary>
    public static class DictionaryTools
    {
        public static void Add(this Dictionary<string, string> attributes, string key)
        {
            attributes.Add(key, null);
        }
    }
}
