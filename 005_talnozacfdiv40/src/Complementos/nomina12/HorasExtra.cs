/*
 * Holds one extra-hours entry as a nomina12:HorasExtra element, with its attributes kept by the
 * Element base and read and written through typed properties. Each setter checks its value, throws
 * a plain Exception with a Spanish message on rejection, and stores a string form. Each getter
 * reads the stored attribute back with a fallback default. Both constructors run Init, so the tag
 * name is set whether the object starts empty or from a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Devkron.Serialize;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    public class HorasExtra : Element
    {
        public static string tagName { get { return "nomina12:HorasExtra"; } }

        public HorasExtra()
        {
            Init();
        }

        public HorasExtra(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        // number
        public int Dias
        {
            get
            {
                return GetAttribute("Dias", 0);
            }
            set
            {
                // Zero and negative counts are rejected, so 1 is the smallest day count that can
                // be stored.
                if (value < 1)
                    throw new Exception("El valor de Días no es válido, debe ser mayor a 0");

                SetAttribute("Dias", value.ToString());
            }
        }

        // string
        public string TipoHoras
        {
            get
            {
                return GetAttribute<string>("TipoHoras");
            }
            set
            {
                // Only these three exact codes pass. Comparison is ordinal and case-sensitive, and
                // a null value also fails and throws.
                if (!(value == "01" || value == "02" || value == "03"))
                    throw new Exception("El valor de Tipo Horas no es válido, se esperaba: 01, 02 ó 03");

                SetAttribute("TipoHoras", value);
            }
        }

        // number
        public int horasExtra
        {
            get
            {
                return GetAttribute("HorasExtra", 0);
            }
            set
            {
                // The same lower bound as Dias: 0 and negatives are rejected before anything is
                // written.
                if (value < 1)
                    throw new Exception("El valor de Horas Extra no es válido, debe ser mayor a 0");

                SetAttribute("HorasExtra", value.ToString());
            }
        }

        // number
        public decimal ImportePagado
        {
            get
            {
                return GetAttribute("ImportePagado", new decimal());
            }
            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?")) 
                    throw new Exception("El valor de Importe Pagado no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // The value is rounded to two places with the default half-to-even rule and no
                // format string. So 12m is stored as "12", and 12.345m is stored as "12.34".
                SetAttribute("ImportePagado", Math.Round(value, 2).ToString());
            }
        }
    }
}
