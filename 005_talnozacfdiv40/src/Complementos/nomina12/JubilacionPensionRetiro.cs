/*
 * Models the retirement or pension block of a payroll perception as a
 * nomina12:JubilacionPensionRetiro element. Three amounts are nullable and two are required. Every
 * setter runs the same amount pattern check, then rounds to two decimals and writes a
 * "0.00"-formatted string through the Element base. Init runs after either constructor and stamps
 * the tag name, including when the attributes come from an existing dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Devkron.Serialize;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    public class JubilacionPensionRetiro : Element
    {
        public static string tagName { get { return "nomina12:JubilacionPensionRetiro"; } }

        public JubilacionPensionRetiro()
        {
            Init();
        }

        public JubilacionPensionRetiro(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        // number
        public decimal? TotalUnaExhibicion
        {
            get
            {
                return GetAttribute<decimal?>("TotalUnaExhibicion");
            }
            // The pattern check is skipped entirely for null, so assigning null always succeeds
            // and clears the amount rather than throwing.
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Una Exhibición no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // A null value writes a null attribute. Otherwise the value is rounded
                // half-to-even to two places and padded by "0.00", so 7m becomes "7.00" and 7.125m
                // becomes "7.12".
                SetAttribute("TotalUnaExhibicion", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null);
            }
        }

        // number
        public decimal? TotalParcialidad
        {
            get
            {
                return GetAttribute<decimal?>("TotalParcialidad");
            }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Parcialidad no contiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                SetAttribute("TotalParcialidad", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null);
            }
        }

        // number
        public decimal? MontoDiario
        {
            get
            {
                return GetAttribute<decimal?>("MontoDiario");
            }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Monto Diario no contiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                SetAttribute("MontoDiario", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null);
            }
        }

        // number
        public decimal IngresoAcumulable
        {
            get
            {
                // This amount is not nullable. new decimal() is zero and is passed as the fallback
                // value for the lookup.
                return GetAttribute("IngresoAcumulable", new decimal());
            }
            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Ingreso Acumulable no contiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // The "0.00" format always yields exactly two decimals, so 1500m is written as
                // "1500.00".
                SetAttribute("IngresoAcumulable", Math.Round(value, 2).ToString("0.00"));
            }
        }

        // number
        public decimal IngresoNoAcumulable
        {
            get
            {
                return GetAttribute("IngresoNoAcumulable", new decimal());
            }
            set
            {
                // The rejection message here omits the expected pattern, unlike the other amount
                // setters in this class.
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Ingreso No. Acumulable no contiene el formato correcto");

                SetAttribute("IngresoNoAcumulable", Math.Round(value, 2).ToString("0.00"));
            }
        }
    }
}
