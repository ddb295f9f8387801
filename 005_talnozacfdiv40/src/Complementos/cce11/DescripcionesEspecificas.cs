/*
 * Holds the four free-text attributes of a cce11:DescripcionesEspecificas element. Each setter
 * enforces a length window and refuses any '|' before SetAttribute writes the string. Every getter
 * falls back to null when the attribute is missing. Both constructors end in Init, which only sets
 * TagName, so an element built from a dictionary gets its tag name set after the base constructor
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.cce11
{
    public class DescripcionesEspecificas : Element
    {
        public static string tagName => "cce11:DescripcionesEspecificas";
        public string Marca
        {
            get { return GetAttribute("Marca", null); }
            set
            {
                // The pattern matches a single '|' anywhere, so it acts as a plain no-pipe test.
                // With the 1 to 35 length bounds, "ACME" passes, while "" or "A|B" throws; null
                // throws from Regex.IsMatch.
                if (Regex.IsMatch(value, "[|]{1,35}") || value.Length < 1 || value.Length > 35)
                    throw new Exception("El valor no de Marca es válido, debe contener una longitud mínima de 1 carácter, máxima de 35 y no debe contener |");

                SetAttribute("Marca", value);
            }
        }
        public string Modelo
        {
            get { return GetAttribute("Modelo", null); }
            set
            {
                if (Regex.IsMatch(value, "[|]{1,80}") || value.Length < 1 || value.Length > 80)
                    throw new Exception("El valor de Modelo no es válido, debe contener una longitud mínima de 1 carácter, máxima de 80 y no debe contener |");

                SetAttribute("Modelo", value);
            }
        }
        public string SubModelo
        {
            get { return GetAttribute("SubModelo", null); }
            set
            {
                if (Regex.IsMatch(value, "[|]{1,50}") || value.Length < 1 || value.Length > 50)
                    throw new Exception("El valor de SubModelo no es válido, debe contener una longitud mínima de 1 carácter, máxima de 50 y no debe contener |");

                SetAttribute("SubModelo", value);
            }
        }
        public string NumeroSerie
        {
            get { return GetAttribute("NumeroSerie", null); }
            set
            {
                // The rule is the same with a 40-character cap: a 41-character serial throws and
                // leaves the previous NumeroSerie in place.
                if (Regex.IsMatch(value, "[|]{1,40}") || value.Length < 1 || value.Length > 40)
                    throw new Exception("El valor de Numero Serie no es válido, debe contener una longitud mínima de 1 carácter, máxima de 40 y no debe contener |");

                SetAttribute("NumeroSerie", value);
            }
        }
        public DescripcionesEspecificas() { Init(); } public DescripcionesEspecificas(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }
    }
}
