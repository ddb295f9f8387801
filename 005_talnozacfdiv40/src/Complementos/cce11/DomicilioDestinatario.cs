/*
 * Wraps the address under a Destinatario, storing each field as an attribute of an element tagged
 * "cce11:Domicilio". Street, both numbers, Colonia, Localidad, Referencia, Municipio and Estado
 * each pass a length window and a no-pipe test. CodigoPostal is checked for length only, and Pais
 * is written as given. A failing setter throws a plain Exception before SetAttribute, so the prior
 * value stays. DomicilioEmisor shares this tag name but checks fewer fields, so these limits hold
 * only when the element is handled through this class.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.cce11
{
    public class DomicilioDestinatario : Element
    {
        public static string tagName => "cce11:Domicilio";
        public string Calle
        {
            get { return GetAttribute("Calle", null); }
            set
            {
                // The pipe test and the length test share one condition: "Av. Reforma 10" passes,
                // "" fails on length and "Calle|2" fails on the pipe, and each failure gives the
                // same message.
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
                // Up to 55 characters are allowed, and NumeroInterior below uses the identical
                // rule.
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
        public string Colonia
        {
            get { return GetAttribute("Colonia", null); }
            set
            {
                // Colonia, Localidad and Municipio all allow 1 to 120 characters with no '|'.
                if (Regex.IsMatch(value, "[|]{1,120}") || value.Length < 1 || value.Length > 120)
                    throw new Exception("El valor de Colonia no es válido, debe contener una longitud mínima de 1 carácter, máxima de 120 y no debe contener |");

                SetAttribute("Colonia", value);
            }
        }
        public string Localidad
        {
            get { return GetAttribute("Localidad", null); }
            set
            {
                if (Regex.IsMatch(value, "[|]{1,120}") || value.Length < 1 || value.Length > 120)
                    throw new Exception("El valor de Localidad no es válido, debe contener una longitud mínima de 1 carácter, máxima de 120 y no debe contener |");

                SetAttribute("Localidad", value);
            }
        }
        public string Referencia
        {
            get { return GetAttribute("Referencia", null); }
            set
            {
                // This is the widest window in the class, 1 to 250 characters.
                if (Regex.IsMatch(value, "[|]{1,250}") || value.Length < 1 || value.Length > 250)
                    throw new Exception("El valor de Referencia no es válido, debe contener una longitud mínima de 1 carácter, máxima de 250 y no debe contener |");

                SetAttribute("Referencia", value);
            }
        }
        public string Municipio
        {
            get { return GetAttribute("Municipio", null); }
            set
            {
                if (Regex.IsMatch(value, "[|]{1,120}") || value.Length < 1 || value.Length > 120)
                    throw new Exception("El valor de Municipio no es válido, debe contener una longitud mínima de 1 carácter, máxima de 120 y no debe contener |");

                SetAttribute("Municipio", value);
            }
        }
        public string Estado
        {
            get { return GetAttribute("Estado", null); }
            set
            {
                // Estado has the tightest cap here, 30 characters, so a 31-character state name
                // throws.
                if (Regex.IsMatch(value, "[|]{1,30}") || value.Length < 1 || value.Length > 30)
                    throw new Exception("El valor de Estado no es válido, debe contener una longitud mínima de 1 carácter, máxima de 30 y no debe contener |");

                SetAttribute("Estado", value);
            }
        }
        /// <summary>
        /// Written straight through, with no length or pipe check.
        /// </summary>
        public string Pais { get { return GetAttribute("Pais", null); } set { SetAttribute("Pais", value); } }
        public string CodigoPostal
        {
            get { return GetAttribute("CodigoPostal", null); }
            set
            {
                // Only the length is checked, 1 to 12 characters, and no character test is made. A
                // null value fails on Length.
                if (value.Length < 1 || value.Length > 12)
                    throw new Exception("El valor de Código Postal no es válido, debe contener una longitud mínima de 1 carácter y máxima de 12");

                SetAttribute("CodigoPostal", value);
            }
        }
        /// <summary>
        /// Init sets only the tag name and writes no default attributes.
        /// </summary>
        public DomicilioDestinatario() { Init(); } public DomicilioDestinatario(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }
    }
}
