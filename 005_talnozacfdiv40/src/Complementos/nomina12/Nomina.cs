/*
 * Represents the root nomina12:Nomina payroll complement, built on BaseComplemento. It holds the
 * payroll type, dates, day count and totals as attributes, and exposes the Emisor, Receptor,
 * Percepciones, Deducciones, OtrosPagos and Incapacidades children. Setters validate and normalise
 * values to strings: dates as yyyy-MM-dd, the day count to three decimals, and totals to two.
 * Child getters pass a private backing field by reference to GetChildByType along with each
 * child's static tagName, so the base lookup can fill that field. Init runs after either
 * constructor, so the tag name and Version are applied even when the element is built from a
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Devkron.Serialize;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    public class Nomina : BaseComplemento
    {
        public static string tagName { get { return "nomina12:Nomina"; } }

        public Nomina()
        {
            Init();
        }

        public Nomina(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;

            // The version is written here and has no setter, so every instance carries "1.2" after
            // construction.
            SetAttribute("Version", "1.2");
        }

        public string Version
        {
            get
            {
                return GetAttribute<string>("Version");
            }
        }

        // string
        public string TipoNomina
        {
            get
            {
                return GetAttribute<string>("TipoNomina");
            }
            set
            {
                // Only the exact single letters O and E are accepted. Lower case or null throws.
                if (!(value == "O" || value == "E"))
                    throw new Exception("El valor de Tipo Nómina no es válido, se esperaba: O ó E");

                SetAttribute("TipoNomina", value);
            }
        }

        // date
        public DateTime FechaPago
        {
            get
            {
                return GetAttribute("FechaPago", new DateTime());
            }
            set
            {
                // Only the date part is kept. A time of day is dropped, so 2024-01-15 18:30 is
                // stored as "2024-01-15".
                SetAttribute("FechaPago", value.ToString("yyyy-MM-dd"));
            }
        }

        // date
        public DateTime FechaInicialPago
        {
            get
            {
                return GetAttribute("FechaInicialPago", new DateTime());
            }
            set
            {
                SetAttribute("FechaInicialPago", value.ToString("yyyy-MM-dd"));
            }
        }

        // date
        public DateTime FechaFinalPago
        {
            get
            {
                return GetAttribute("FechaFinalPago", new DateTime());
            }
            set
            {
                SetAttribute("FechaFinalPago", value.ToString("yyyy-MM-dd"));
            }
        }

        // number
        public decimal NumDiasPagados
        {
            get
            {
                return GetAttribute("NumDiasPagados", new decimal());
            }
            set
            {
                // The numeric bounds reject anything under 0.001 or above 36160. For example,
                // 0.0004 and 36160.5 throw, while 0.001 and 36160 pass.
                if (!Regex.IsMatch(value.ToString(), @"(([1-9][0-9]{0,4})|[0])(.[0-9]{3})?") || value > 36160 || value < 0.001m)
                    throw new Exception("El valor de Num. Días Pagados no es válido, debe ser mayor a 0 y menor a 36160 en el formato: " + @"[0-9][0-9]{0,4}.[0-9]{3}");

                // The value is rounded half-to-even to three places and always written with three
                // decimals, so 15m becomes "15.000" and 7.0005m becomes "7.000".
                SetAttribute("NumDiasPagados", Math.Round(value, 3).ToString("0.000"));
            }
        }

        // number
        public decimal? TotalPercepciones
        {
            get
            {
                return GetAttribute<decimal?>("TotalPercepciones");
            }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Percepciones no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // A null value clears the attribute. Otherwise the value is padded to two
                // decimals, so 100m is written as "100.00".
                SetAttribute("TotalPercepciones", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null);
            }
        }

        // number
        public decimal? TotalDeducciones
        {
            get
            {
                return GetAttribute<decimal?>("TotalDeducciones");
            }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Deducciones no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // Unlike TotalPercepciones, no format string is used here, so 100m is written as
                // "100" and only rounding to two places is applied.
                SetAttribute("TotalDeducciones", value.HasValue ? Math.Round(value.Value, 2).ToString() : null);
            }
        }

        // number
        public decimal? TotalOtrosPagos
        {
            get
            {
                return GetAttribute<decimal?>("TotalOtrosPagos");
            }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Otros Pagos no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // This follows the same unformatted write as TotalDeducciones, so 250.5m stays
                // "250.5".
                SetAttribute("TotalOtrosPagos", value.HasValue ? Math.Round(value.Value, 2).ToString() : null);
            }
        }

        /// <summary>
        /// This is a backing field handed by reference to GetChildByType. The same pattern is
        /// repeated for each child property below.
        /// </summary>
        private Emisor _Emisor;
        public Emisor Emisor
        {
            get
            {
                return GetChildByType(Emisor.tagName, ref _Emisor);
            }
        }

        private Percepciones _Percepciones;
        public Percepciones Percepciones
        {
            get
            {
                return GetChildByType(Percepciones.tagName, ref _Percepciones);
            }
        }

        private Deducciones _Deducciones;
        public Deducciones Deducciones
        {
            get
            {
                return GetChildByType(Deducciones.tagName, ref _Deducciones);
            }
        }

        private OtrosPagos _OtrosPagos;
        public OtrosPagos OtrosPagos
        {
            get
            {
                return GetChildByType(OtrosPagos.tagName, ref _OtrosPagos);
            }
        }

        private Incapacidades _Incapacidades;
        public Incapacidades Incapacidades
        {
            get
            {
                return GetChildByType(Incapacidades.tagName, ref _Incapacidades);
            }
        }

        private Receptor _Receptor;
        public Receptor Receptor
        {
            get
            {
                return GetChildByType(Receptor.tagName, ref _Receptor);
            }
        }
    }
}
