/*
 * Root of the hydrocarbon expenses complement. Init sets the tag and a fixed Version of "1.0", the
 * contract number and contractual area follow the same length and pipe rule, and the expense data
 * hangs off a single Erogacion child.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class GastosHidrocarburos : BaseComplemento
    {
        public static string tagName { get { return "gceh:GastosHidrocarburos"; } }
        public GastosHidrocarburos() { Init(); }

        public GastosHidrocarburos(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
            // Init is called from both constructors, so the version is also written after
            // base(element) runs.
            base.SetAttribute("Version", "1.0");
        }

        public String Version
        {
            get { return this.GetAttribute("Version"); }
        }
        public String NumeroContrato
        {
            get { return this.GetAttribute("NumeroContrato"); }
            set
            {
                // The pattern matches any single "|", so one pipe anywhere rejects the value, and
                // the length must be 1 to 50 inclusive. Null makes Regex.IsMatch throw
                // ArgumentNullException before the length checks.
                if (Regex.IsMatch(value, @"[|]{1,50}") || value.Length < 1 || value.Length > 50)
                {
                    throw new Exception("El valor de Numero Contrato no es válido, debe contener 1 carácter como mínimo, máxmo 50 y no debe contener |");
                }

                this.SetAttribute("NumeroContrato", value);
            }
        }
        public String AreaContractual
        {
            get { return this.GetAttribute("AreaContractual"); }
            set 
            {
                // Same rule as NumeroContrato: no "|" and 1 to 50 characters.
                if (Regex.IsMatch(value, @"[|]{1,50}") || value.Length < 1 || value.Length > 50)
                {
                    throw new Exception("El valor de Área Contractual no es válido, debe contener 1 carácter como mínimo, máxmo 50 y no debe contener |");
                }

                this.SetAttribute("AreaContractual", value);
            }
        }

        Erogacion _Erogacion;
        public Erogacion Erogacion { get { return this.GetChildByType(Erogacion.tagName, ref _Erogacion); } }
    }
}
