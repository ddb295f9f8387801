/*
 * Holds a key, value and type string triple, marked serializable, with a parameterless constructor
 * as XmlSerializer requires.
 */
using System;

namespace talnoza.Data.Serialization
{
    [Serializable()]
    public class parametrosXML
    {
        public parametrosXML() { }

        public string key { get; set; }
        public string value { get; set; }
        public string type { get; set; }
    }
}
