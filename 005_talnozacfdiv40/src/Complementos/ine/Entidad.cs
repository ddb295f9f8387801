/*
 * Models an ine:Entidad, a ComplexElement of Contabilidad children. It carries a ClaveEntidad
 * stored without checks and an Ambito limited to "Local" or "Federal".
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.ine
{
    public class Entidad : ComplexElement<Contabilidad>
    {
        public static string tagName => "ine:Entidad";
        public string ClaveEntidad
        {
            get { return GetAttribute("ClaveEntidad", null); }
            set
            {
                SetAttribute("ClaveEntidad", value);
            }
        }
        public string Ambito
        {
            get { return GetAttribute("Ambito", null); }
            set
            {
                // The comparison is case-sensitive, so "local" throws.
                if (!(value == "Local" || value == "Federal")) throw new Exception("El valor de Ámbito no es válido, se esperaba: Local ó Federal");

                SetAttribute("Ambito", value);
            }
        }
        public Entidad() { Init(); } public Entidad(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }
        /// <summary>
        /// Null parts concatenate as empty and Trim drops the stray space. A null ClaveEntidad with
        /// Ambito "Federal" gives "Federal", and both null give "".
        /// </summary>
        public override string ToString() { return (ClaveEntidad + " " + Ambito).Trim(); }
    }
}
