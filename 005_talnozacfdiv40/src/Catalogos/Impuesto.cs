/*
 * Catalogue entry exposing two bool flags, a scope read through GetAttAmbito, and an auto-property
 * EntidadAplica that lives outside Base's dictionary.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class Impuesto : Base<Impuesto>
    {
        public Impuesto() : base() { }
        public Impuesto(string clave, string valor) : base(clave, valor) { }

        public bool Retencion { get { return this.GetAttAsBool("retencion"); } set { this.Dictionary["retencion"] = value.ToString(); } }
        public bool Traslado { get { return this.GetAttAsBool("traslado"); } set { this.Dictionary["traslado"] = value.ToString(); } }
        public Ambito Ambito { get { return this.GetAttAmbito("Localofederal"); } set { this.Dictionary["Localofederal"] = value.ToString(); } }
        public string EntidadAplica { get; set; }

        /// <summary>
        /// Indexes the dictionary directly, then trims and lowercases the text: " Local " gives
        /// Ambito.Local, while federal and any unrecognised text give Ambito.Federal.
        /// </summary>
        public Ambito GetAttAmbito(string nm)
        {
            switch (this.Dictionary[nm].ToString().Trim().ToLower())
            {
                case "federal": return Ambito.Federal;
                case "local": return Ambito.Local;
                default: return Ambito.Federal;
            }
        }
    }
}
