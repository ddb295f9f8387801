/*
 * Catalog entry with a "refineria" string attribute that reads as null when missing.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    using System.Collections.Generic;

    public class TAR : Base<TAR>
    {
        public TAR() : base() { }
        public TAR(string clave, string valor) : base(clave, valor) { }
        public string Refineria { get { return GetAtt("refineria"); } set { Dictionary["refineria"] = value.ToString(); } }
    }
}
