/*
 * Holds one attribute name and its value as two unvalidated strings.
 */
using System;


namespace talnoza.Devkron
{
    public class InfoFile
    {
        public string Attribute { get; set; }
        public string Value { get; set; }
    }

}
