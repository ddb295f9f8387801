/*
 * Models one charge line inside the airline complement: a code limited to 1–8 characters and an
 * amount kept as six-decimal text, both stored through the Element attribute helpers.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.aerolineas
{
    public class Cargo : Element
    {
        public static string tagName
        {
            get
            {
                return "aerolineas:Cargo";
            }
        }
        public Cargo() { Init(); }
        public Cargo(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public string CodigoCargo
        {
            get
            {
                return GetAttribute<string>("CodigoCargo", null);
            }
            set
            {
                // The bounds are inclusive, so a code of one or eight characters passes while ""
                // or a nine-character code throws. A null value fails on value.Length with
                // NullReferenceException before anything is stored.
                if(value.Length < 1 || value.Length > 8)
                {
                    throw new Exception("El valor de Código Cargo no es válido, la longitud máxima permitida es de 8 caracteres y mínima de 1");
                }
                SetAttribute("CodigoCargo", value);
            }
        }

        public decimal Importe
        {
            get
            {
                return GetAttribute<decimal>("Importe", 0);
            }
            set
            {
                // Same format as TUA: 0.25 becomes "0.250000". There is no sign check.
                SetAttribute("Importe", Math.Round(value, 6).ToString("0.000000"));
            }
        }
    }
}
