/*
 * Holds the customs data of the destruction certificate: an import document number, a date and a
 * customs office. Each setter validates its value before calling SetAttribute, so a setter that
 * throws leaves the stored attribute unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace talnoza.cfdi.v40.Complementos.destruccion
{
    public class InformacionAduanera : Element
    {
        public static string tagName
        {
            get
            {
                return "destruccion:InformacionAduanera";
            }
        }
        public InformacionAduanera() { Init(); }
        public InformacionAduanera(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public string NumPedImp
        {
            get
            {
                return GetAttribute<string>("NumPedImp", null);
            }
            set
            {
                // Exactly 40 characters still passes. A null value is not equal to "", so
                // evaluation reaches value.Length and throws NullReferenceException.
                if(value == "" || value.Length > 40)
                {
                    throw new Exception("El valor de Num. Ped. Imp. es requerido,con un máximo de 40 caracteres");
                }
                SetAttribute("NumPedImp", value);
            }
        }

        public DateTime Fecha
        {
            get
            {
                // new DateTime(), equal to DateTime.MinValue, is the fallback passed to
                // GetAttribute.
                return GetAttribute<DateTime>("Fecha", new DateTime());
            }
            set
            {
                // DateTime.ToString() never yields an empty string, so this check cannot fail. The
                // stored text uses the yyyy-MM-dd format.
                if(value.ToString() == "")
                {
                    throw new Exception("El valor de Fecha es requerido");
                }
                SetAttribute("Fecha", value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }
        }

        public string Aduana
        {
            get
            {
                return GetAttribute<string>("Aduana", null);
            }
            set
            {
                // Only the empty string is rejected; null passes this test and is handed to
                // SetAttribute.
                if (value == "")
                {
                    throw new Exception("El valor de Aduana es requerido");
                }
                SetAttribute("Aduana", value);
            }
        }
    }
}
