/*
 * Represents the airline complement root element on top of BaseComplemento. Both constructors call
 * Init, which sets the tag name and fixes Version at "1.0", so an instance built from a dictionary
 * also ends up with that version. TUA is stored as text with six decimals, and the nested
 * OtrosCargos element is obtained through GetChildByType.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.aerolineas
{
    public class Aerolineas : BaseComplemento
    {
        public static string tagName
        {
            get
            {
                return "aerolineas:Aerolineas";
            }
        }
        public Aerolineas() { Init(); }
        public Aerolineas(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
            SetAttribute("Version", "1.0");
        }

        /// <summary>
        /// Has no setter; the only value ever written is the one Init supplies.
        /// </summary>
        public string Version
        {
            get
            {
                return GetAttribute<string>("Version", null);
            }
        }

        public decimal TUA
        {
            get
            {
                return GetAttribute<decimal>("TUA", 0);
            }
            set
            {
                // The "0" format keeps the leading zero, so 0.5 is written as "0.500000" and 0 as
                // "0.000000". Negative values are not rejected.
                SetAttribute("TUA", Math.Round(value, 6).ToString("0.000000"));
            }
        }

        private OtrosCargos _OtrosCargos;
        /// <summary>
        /// The backing field is passed by reference, which lets GetChildByType assign it.
        /// </summary>
        public OtrosCargos OtrosCargos
        {
            get
            {
                return GetChildByType<OtrosCargos>(aerolineas.OtrosCargos.tagName, ref _OtrosCargos);
            }
        }
    }
}
