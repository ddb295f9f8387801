/*
 * Holds the payment totals element of the payment complement. Every amount follows one pattern:
 * the setter validates, then rounds to two decimals with MidpointRounding.AwayFromZero, and writes
 * the text with the "0.00" format through SetAttribute. The tax totals are nullable decimals, so a
 * null skips validation and is passed to SetAttribute as null; MontoTotalPagos is a plain decimal
 * and always gets a value. Validation combines a regular expression on the decimal's text with a
 * check that rejects negatives. A throw leaves the stored attribute untouched because the write
 * comes last.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.pago20
{
    public class Totales : Element
    {
        public static string tagName
        {
            get
            {
                return "pago20:Totales";
            }
        }
        public Totales() { Init(); }
        public Totales(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public decimal? TotalRetencionesIVA
        {
            get
            {
                // Read back as decimal? with null as the fallback handed to GetAttribute, so an
                // unset total comes back as null.
                return GetAttribute<decimal?>("TotalRetencionesIVA", null);
            }
            set
            {
                // The HasValue test short-circuits, so null never reaches Regex or the sign check.
                // For a value, -0.01 throws through value.Value < 0.
                if (value.HasValue && (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value.Value < 0))
                {
                    throw new Exception("El valor de Total Retenciones IVA no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }

                // Away-from-zero rounding moves a midpoint up in magnitude: 2.345 becomes "2.35",
                // 2.344 becomes "2.34", and 10 becomes "10.00". The "0.00" format adds no group
                // separators, so 1234567.891 becomes "1234567.89".
                SetAttribute("TotalRetencionesIVA", (value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null));
            }
        }

        public decimal? TotalRetencionesISR
        {
            get
            {
                return GetAttribute<decimal?>("TotalRetencionesISR", null);
            }
            set
            {
                // Same validation as the IVA retentions total; only the attribute name and message
                // differ.
                if (value.HasValue && (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value.Value < 0))
                {
                    throw new Exception("El valor de Total Retenciones ISR no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }

                // Stored with the same two-decimal rounding, so 0.005 becomes "0.01" rather than
                // the "0.00" that banker's rounding would give.
                SetAttribute("TotalRetencionesISR", (value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null));
            }
        }

        public decimal? TotalRetencionesIEPS
        {
            get
            {
                return GetAttribute<decimal?>("TotalRetencionesIEPS", null);
            }
            set
            {
                if (value.HasValue && (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value.Value < 0))
                {
                    throw new Exception("El valor de Total Retenciones IEPS no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }

                // As with every nullable total, a null value is forwarded to SetAttribute instead
                // of a formatted string.
                SetAttribute("TotalRetencionesIEPS", (value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null));
            }
        }

        public decimal? TotalTrasladosBaseIVA16
        {
            get
            {
                // Each getter reads its own attribute name, so setting one total never changes
                // another.
                return GetAttribute<decimal?>("TotalTrasladosBaseIVA16", null);
            }
            set
            {
                // The base and tax amounts for each IVA rate are independent properties; no setter
                // compares a base with its tax or with MontoTotalPagos.
                if (value.HasValue && (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value.Value < 0))
                {
                    throw new Exception("El valor de Total Traslados Base IVA16 no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }

                SetAttribute("TotalTrasladosBaseIVA16", (value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null));
            }
        }

        public decimal? TotalTrasladosImpuestoIVA16
        {
            get
            {
                return GetAttribute<decimal?>("TotalTrasladosImpuestoIVA16", null);
            }
            set
            {
                if (value.HasValue && (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value.Value < 0))
                {
                    throw new Exception("El valor de Total Traslados Impuesto IVA16 no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }

                // A tax of 160.004 is stored as "160.00" and 160.005 as "160.01".
                SetAttribute("TotalTrasladosImpuestoIVA16", (value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null));
            }
        }

        public decimal? TotalTrasladosBaseIVA8
        {
            get
            {
                return GetAttribute<decimal?>("TotalTrasladosBaseIVA8", null);
            }
            set
            {
                if (value.HasValue && (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value.Value < 0))
                {
                    throw new Exception("El valor de Total Traslados Base IVA8 no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }

                // For instance, 80.5 is written as "80.50", since the format pads to two decimals.
                SetAttribute("TotalTrasladosBaseIVA8", (value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null));
            }
        }

        public decimal? TotalTrasladosImpuestoIVA8
        {
            get
            {
                return GetAttribute<decimal?>("TotalTrasladosImpuestoIVA8", null);
            }
            set
            {
                if (value.HasValue && (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value.Value < 0))
                {
                    throw new Exception("El valor de Total Traslados Impuesto IVA8 no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }

                // The same two-decimal rule applies to the IVA8 pair.
                SetAttribute("TotalTrasladosImpuestoIVA8", (value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null));
            }
        }

        public decimal? TotalTrasladosBaseIVA0
        {
            get
            {
                return GetAttribute<decimal?>("TotalTrasladosBaseIVA0", null);
            }
            set
            {
                if (value.HasValue && (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value.Value < 0))
                {
                    throw new Exception("El valor de Total Traslados Base IVA0 no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }

                // Zero is accepted: 0 is not negative and is stored as "0.00", which differs from
                // leaving the property null.
                SetAttribute("TotalTrasladosBaseIVA0", (value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null));
            }
        }

        public decimal? TotalTrasladosImpuestoIVA0
        {
            get
            {
                return GetAttribute<decimal?>("TotalTrasladosImpuestoIVA0", null);
            }
            set
            {
                if (value.HasValue && (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value.Value < 0))
                {
                    throw new Exception("El valor de Total Traslados Impuesto IVA0 no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }

                // A zero tax with a positive base is allowed, as the two totals are set
                // separately.
                SetAttribute("TotalTrasladosImpuestoIVA0", (value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null));
            }
        }

        public decimal? TotalTrasladosBaseIVAExento
        {
            get
            {
                return GetAttribute<decimal?>("TotalTrasladosBaseIVAExento", null);
            }
            set
            {
                // Validation is identical to the other totals; the exempt base also has to be
                // non-negative.
                if (value.HasValue && (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value.Value < 0))
                {
                    throw new Exception("El valor de Total Traslados Base IVA Exento no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }

                // The exempt base has no matching tax property in this class.
                SetAttribute("TotalTrasladosBaseIVAExento", (value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null));
            }
        }

        public decimal MontoTotalPagos
        {
            get
            {
                // Being non-nullable, this reads 0 when the attribute is missing, as passed to
                // GetAttribute.
                return GetAttribute<decimal>("MontoTotalPagos", 0);
            }
            set
            {
                // A plain decimal needs no HasValue guard, so every assignment is checked; -1
                // throws and 0 passes.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?") || value < 0)
                {
                    throw new Exception("El valor de Monto Total Pagos no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 2 después del punto");
                }
                // For example, 1500.125 becomes "1500.13" and 1500.124 becomes "1500.12".
                SetAttribute("MontoTotalPagos", Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString("0.00"));
            }
        }
    }
}
