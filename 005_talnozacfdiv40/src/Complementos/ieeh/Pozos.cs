/*
 * Holds one well name as the Pozo attribute, accepting 1 to 50 characters with no "|". It is
 * reached as the Pozos child of Yacimientos.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class Pozos : Element
    {
        public Pozos() { Init(); }
        public static string tagName { get { return "gceh:Pozos"; } }

        public Pozos(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String Pozo
        {
            get { return this.GetAttribute("Pozo"); }
            set
            {
                // Null reaches Regex.IsMatch first and throws ArgumentNullException instead of the
                // custom message.
                if (Regex.IsMatch(value, @"[|]{1,50}") || value.Length < 1 || value.Length > 50)
                {
                    throw new Exception("El valor de Pozo no es válido, debe contener 1 carácter como mínimo, máxmo 50 y no debe contener |");
                }

                this.SetAttribute("Pozo", value);
            }
        }
    }
}
