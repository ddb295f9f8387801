/*
 * Groups the extra charges of the airline complement: a TotalCargos amount and a single Cargo
 * child fetched through GetChildByType with its backing field passed by reference.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.aerolineas
{
    public class OtrosCargos : Element
    {
        public static string tagName
        {
            get
            {
                return "aerolineas:OtrosCargos";
            }
        }
        public OtrosCargos() { Init(); }
        public OtrosCargos(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public decimal TotalCargos
        {
            get
            {
                return GetAttribute<decimal>("TotalCargos", 0);
            }
            set
            {
                // Math.Round uses banker's rounding here, so 1.0000005 becomes "1.000000" and
                // 1.0000015 becomes "1.000002". No sign check applies.
                SetAttribute("TotalCargos", Math.Round(value, 6).ToString("0.000000"));
            }
        }

        private Cargo _Cargo;
        public Cargo Cargo
        {
            get
            {
                return GetChildByType<Cargo>(aerolineas.Cargo.tagName, ref _Cargo);
            }
        }
    }
}
