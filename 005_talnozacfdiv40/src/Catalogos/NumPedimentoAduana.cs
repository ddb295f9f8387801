/*
 * Catalogue entry adding a text Ejercicio and an integer Cantidad, both kept in Base's dictionary.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class NumPedimentoAduana : Base<NumPedimentoAduana>
    {
        public NumPedimentoAduana() : base() { }

        public NumPedimentoAduana(string clave, string descrip) : base(clave, descrip) { }
        public string Ejercicio { get { return this.GetAtt("Ejercicio"); } set { this.Dictionary["Ejercicio"] = value.ToString(); } }
        /// <summary>
        /// int.Parse throws if the stored text is missing or is not a whole number.
        /// </summary>
        public int Cantidad { get { return int.Parse(this.GetAtt("Cantidad")); } set { this.Dictionary["Cantidad"] = value.ToString(); } }
    }
}
