/*
 * Holds one reservoir name and its Pozos child. The name follows the 1-to-50-character, no-pipe
 * rule used for wells and contracts, and the child is reached through GetChildByType.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class Yacimientos : Element
    {
        public Yacimientos() { Init(); }
        public static string tagName { get { return "gceh:Yacimientos"; } }

        public Yacimientos(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String Yacimiento
        {
            get { return this.GetAttribute("Yacimiento"); }
            set
            {
                // One "|" anywhere rejects the value, and a 51-character name throws even without
                // a pipe.
                if (Regex.IsMatch(value, @"[|]{1,50}") || value.Length < 1 || value.Length > 50)
                {
                    throw new Exception("El valor de Yacimiento no es válido, debe contener 1 carácter como mínimo, máxmo 50 y no debe contener |");
                }

                this.SetAttribute("Yacimiento", value);
            }
        }

        Pozos _Pozos;
        public Pozos Pozos { get { return this.GetChildByType(Pozos.tagName, ref _Pozos); } }
    }
}
