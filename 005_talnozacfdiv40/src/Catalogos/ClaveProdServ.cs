/*
 * Catalogue entry that exposes typed properties over Base's dictionary: each dictionary-backed
 * getter reads the text under a fixed key and converts it, and each setter stores the value's
 * ToString under that same key.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class ClaveProdServ : Base<ClaveProdServ>
    {
        public ClaveProdServ() : base() { }

        public ClaveProdServ(string clave, string descrip) : base(clave, descrip) { }

        public SiNoOpcional IVATrasladado { get { return this.GetAttAsSiNoOpcional("ivatrasladado"); } set { this.Dictionary["ivatrasladado"] = value.ToString(); } }
        public SiNoOpcional IEPSTrasladado { get { return this.GetAttAsSiNoOpcional("iepstrasladado"); } set { this.Dictionary["iepstrasladado"] = value.ToString(); } }
        public SiNoOpcional Complemento { get { return this.GetAttAsSiNoOpcional("complemento"); } set { this.Dictionary["complemento"] = value.ToString(); } }
        /// <summary>
        /// Plain auto-property, so unlike its neighbours it is not kept in the dictionary.
        /// </summary>
        public string NombreComplemento { get; set; }
        /// <summary>
        /// int.Parse throws when the stored text is missing or is not an integer; the setter writes
        /// the number's decimal digits.
        /// </summary>
        public int EstimuloFranjaFronteriza { get { return int.Parse(this.GetAtt("estimulofrontera")); } set { this.Dictionary["estimulofrontera"] = value.ToString(); } }
        public string Palabrassimilares { get { return this.GetAtt("similares"); } set { this.Dictionary["similares"] = value.ToString(); } }
    }
}
