/*
 * Wraps the address under Emisor, tagged "cce11:Domicilio" like the other two address classes.
 * Calle, NumeroExterior, NumeroInterior and Referencia are validated, each by a length window plus
 * a no-pipe test that throws before writing. Colonia, Localidad, Municipio, Estado, Pais and
 * CodigoPostal pass their value straight to SetAttribute. The limits that DomicilioReceptor and
 * DomicilioDestinatario put on those same names therefore do not apply here.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.cce11
{
    public class DomicilioEmisor : Element
    {
        public static string tagName => "cce11:Domicilio";
        public string Calle
        {
            get { return GetAttribute("Calle", null); }
            set
            {
                // A single '|' anywhere matches the pattern, so "Calle|1" throws even though it is
                // within 100 characters.
                if (Regex.IsMatch(value, "[|]{1,100}") || value.Length < 1 || value.Length > 100)
                    throw new Exception("El valor de Calle no es válido, debe contener una longitud mínima de 1 carácter, máxima de 100 y no debe contener |");

                SetAttribute("Calle", value);
            }
        }
        public string NumeroExterior
        {
            get { return GetAttribute("NumeroExterior", null); }
            set
            {
                if (Regex.IsMatch(value, "[|]{1,55}") || value.Length < 1 || value.Length > 55)
                    throw new Exception("El valor de Número Exterior no es válido, debe contener una longitud mínima de 1 carácter, máxima de 55 y no debe contener |");

                SetAttribute("NumeroExterior", value);
            }
        }
        public string NumeroInterior
        {
            get { return GetAttribute("NumeroInterior", null); }
            set
            {
                if (Regex.IsMatch(value, "[|]{1,55}") || value.Length < 1 || value.Length > 55)
                    throw new Exception("El valor de Número Interior no es válido, debe contener una longitud mínima de 1 carácter, máxima de 55 y no debe contener |");

                SetAttribute("NumeroInterior", value);
            }
        }
        /// <summary>
        /// Colonia is unchecked, unlike in the other address classes: an empty string or a
        /// 200-character value is stored as given.
        /// </summary>
        public string Colonia { get { return GetAttribute("Colonia", null); } set { SetAttribute("Colonia", value); } }
        public string Localidad { get { return GetAttribute("Localidad", null); } set { SetAttribute("Localidad", value); } }
        public string Referencia
        {
            get { return GetAttribute("Referencia", null); }
            set
            {
                // The value must be 1 to 250 characters with no '|'; null throws inside
                // Regex.IsMatch.
                if (Regex.IsMatch(value, "[|]{1,250}") || value.Length < 1 || value.Length > 250)
                    throw new Exception("El valor de Referencia no es válido, debe contener una longitud mínima de 1 carácter, máxima de 250 y no debe contener |");

                SetAttribute("Referencia", value);
            }
        }
        public string Municipio { get { return GetAttribute("Municipio", null); } set { SetAttribute("Municipio", value); } }
        public string Estado { get { return GetAttribute("Estado", null); } set { SetAttribute("Estado", value); } }
        public string Pais { get { return GetAttribute("Pais", null); } set { SetAttribute("Pais", value); } }
        /// <summary>
        /// CodigoPostal has no length check here, so values the 12-character limit in the other
        /// address classes would refuse are stored as given.
        /// </summary>
        public string CodigoPostal { get { return GetAttribute("CodigoPostal", null); } set { SetAttribute("CodigoPostal", value); } }
        public DomicilioEmisor() { Init(); } public DomicilioEmisor(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }
    }
}
