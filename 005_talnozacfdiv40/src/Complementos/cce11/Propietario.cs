/*
 * Models cce11:Propietario with a tax id checked only for length and a ResidenciaFiscal attribute
 * written without checks.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.cce11
{
    public class Propietario : Element
    {
        public static string tagName => "cce11:Propietario";

        public string NumRegIdTrib
        {
            get { return GetAttribute("NumRegIdTrib", null); }
            set
            {
                // The value must be 6 to 40 characters: "AB1234" passes and "AB123" throws. Null
                // fails on Length.
                if (value.Length < 6 || value.Length > 40)
                    throw new Exception("El valor de Num. Reg. Id Trib. no es válido, debe contener una longitud mínima de 6 caracteres y máxima de 40");
                SetAttribute("NumRegIdTrib", value);
            }
        }
        public string ResidenciaFiscal { get { return GetAttribute("ResidenciaFiscal", null); } set { SetAttribute("ResidenciaFiscal", value); } }
        public Propietario() { Init(); } public Propietario(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }
    }
}
