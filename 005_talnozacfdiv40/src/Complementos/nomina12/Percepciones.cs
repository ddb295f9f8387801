using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Devkron.Serialize;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    /// <summary>
    /// Represents the nomina12:Percepciones container, a ComplexElement of Percepcion. It carries
    /// aggregate totals as attributes and has JubilacionPensionRetiro and SeparacionIndemnizacion
    /// children. Three totals are nullable and can be cleared. TotalGravado and TotalExento are
    /// plain decimals with zero as their read fallback. Every setter pattern-checks the amount,
    /// then rounds half-to-even to two places and writes a "0.00" string. Child getters pass
    /// private backing fields by reference to GetChildByType with each child's tag name. Init, run
    /// by both constructors, sets the tag name.
    /// </summary>
    public class Percepciones : ComplexElement<Percepcion>
    {
        public static string tagName { get { return "nomina12:Percepciones"; } }

        public Percepciones()
        {
            Init();
        }

        public Percepciones(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        // number
        public decimal? TotalSueldos
        {
            get
            {
                return GetAttribute<decimal?>("TotalSueldos");
            }
            set
            {
                // A null value bypasses the pattern check entirely and falls through to clearing
                // the attribute.
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Sueldos no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // A null value stores a null attribute. Otherwise, for example, 8000m is written
                // as "8000.00" and 8000.125m as "8000.12".
                SetAttribute("TotalSueldos", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null);
            }
        }

        // number
        public decimal? TotalSeparacionIndemnizacion
        {
            get
            {
                return GetAttribute<decimal?>("TotalSeparacionIndemnizacion");
            }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Separación Indemnizacion no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // This follows the same nullable handling as TotalSueldos: assigning null clears
                // the attribute instead of throwing.
                SetAttribute("TotalSeparacionIndemnizacion", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null);
            }
        }

        // number
        public decimal? TotalJubilacionPensionRetiro
        {
            get
            {
                return GetAttribute<decimal?>("TotalJubilacionPensionRetiro");
            }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Jubilación Pensión Retiro no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // The value is padded to two decimals. For example, 0.5m is written as "0.50".
                SetAttribute("TotalJubilacionPensionRetiro", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null);
            }
        }

        // number
        public decimal TotalGravado
        {
            get
            {
                // This total is not nullable. When the attribute is missing, the getter passes
                // zero as the fallback instead of returning null.
                return GetAttribute("TotalGravado", new decimal());
            }
            set
            {
                if (value.ToString() == "")
                    throw new Exception("El valor de total gravado es requerido");

                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Gravado no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // The total is rounded half-to-even to two places and always written with two
                // decimals, so 10.255m becomes "10.26".
                SetAttribute("TotalGravado", Math.Round(value, 2).ToString("0.00"));
            }
        }

        // number
        public decimal TotalExento
        {
            get
            {
                return GetAttribute("TotalExento", new decimal());
            }
            set
            {
                if (value.ToString() == "")
                    throw new Exception("El valor de total exento es requerido");

                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Exento no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // This uses the same two-decimal normalisation as TotalGravado. For example, 42m
                // becomes "42.00".
                SetAttribute("TotalExento", Math.Round(value, 2).ToString("0.00"));
            }
        }

        private JubilacionPensionRetiro _JubilacionPensionRetiro;
        public JubilacionPensionRetiro JubilacionPensionRetiro
        {
            get
            {
                // The child is located by JubilacionPensionRetiro's static tag name, and the
                // backing field is passed by reference so the lookup can fill it.
                return GetChildByType(JubilacionPensionRetiro.tagName, ref _JubilacionPensionRetiro);
            }
        }

        private SeparacionIndemnizacion _SeparacionIndemnizacion;
        public SeparacionIndemnizacion SeparacionIndemnizacion
        {
            get
            {
                return GetChildByType(SeparacionIndemnizacion.tagName, ref _SeparacionIndemnizacion);
            }
        }
    }
}
