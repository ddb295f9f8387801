/*
 * Wraps the cfdi:InformacionGlobal element and guards its three attributes. Each setter throws
 * before anything is stored when the value is outside a fixed set or range, and each getter reads
 * the stored attribute back through the Element base. Both constructors run Init, so TagName is
 * set whether the element is new or built from a dictionary.
 */
using System;
using System.Collections.Generic;
using talnoza;

namespace talnoza.cfdi.v40
{
    public class InformacionGlobal : Element
    {
        public static string tagName
        {
            get { return "cfdi:InformacionGlobal"; }
        }

        public InformacionGlobal()
        {
                Init();
        }
        public InformacionGlobal(IDictionary<string, object> element)
            : base(element)
        {
                Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }
        public string Periodicidad
        {
            get { return GetAttribute("Periodicidad"); }
            set {
                // Comparison is exact and ordinal, so only these five two-digit strings pass; "1"
                // or " 01" throws.
                if (value != "01" && value != "02" && value != "03" && value != "04" && value != "05") {
                    throw new Exception("El valor de Periodicidad no es válido, debe ser alguno de los siguientes:01, 02, ...05");
                }
                SetAttribute("Periodicidad", value); }
        }
        public string Meses
        {
            get { return GetAttribute("Meses"); }
            set {
                // Accepts the two-digit strings "01" through "18". Anything else throws before the
                // attribute changes, including single digits such as "7".
                if (value != "01" && value !="02" && value != "03" && value != "04" && value !="05"
                    && value != "06" && value != "07" && value != "08" && value != "09" && value != "10"
                    && value != "11" && value != "12" && value != "13" && value != "14" && value != "15"
                    && value !="16" && value != "17" && value != "18")
                {
                    throw new Exception("El valor de Meses no es válido, debe ser alguno de los siguientes:01, 02, ...12");
                }
                SetAttribute("Meses", value); }
        }
        public short Año
        {
            // Reads back as 0 when the attribute is absent.
            get { return GetAttribute("Año", (short) 0); }
            set
            {
                // Stored as text, so 2022 becomes "2022"; 2020 or any earlier year throws.
                if (value < 2021)
                {
                    throw new Exception("El valor de Año no es válido, debe ser mayor o igual a 2021");
                }
                SetAttribute("Año", value.ToString());
            }
        }
    }
}
