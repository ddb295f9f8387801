/*
 * Models one transferred tax on a related document inside the payment complement. Amounts are
 * rounded to six decimals with Math.Round's default banker's rounding and written with the
 * "0.000000" format. Choosing TipoFactorDR "Exento" also clears TasaOCuotaDR, so order matters:
 * setting Exento after a rate discards that rate, while setting a rate afterwards stores it again.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.pago20
{
    public class TrasladoDR : Element
    {
        public static string tagName
        {
            get
            {
                return "pago20:TrasladoDR";
            }
        }
        public TrasladoDR() { Init(); }
        public TrasladoDR(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public decimal BaseDR
        {
            get
            {
                return GetAttribute<decimal>("BaseDR", 0);
            }
            set
            {
                // The floor is 0.000001, so 0 and any value below one millionth throw; 0.000001
                // itself passes.
                if (value < 0.000001m)
                {
                    throw new Exception("El valor de Base DR. no es válido, debe ser mayor a 0.000000");
                }
                // Banker's rounding applies at the sixth place: 100.0000025 becomes "100.000002"
                // and 100.0000035 becomes "100.000004".
                SetAttribute("BaseDR", Math.Round(value, 6).ToString("0.000000"));
            }
        }

        public string ImpuestoDR
        {
            get
            {
                return GetAttribute<string>("ImpuestoDR", null);
            }
            set
            {
                // Only the three-digit codes "001", "002" and "003" pass. The comparison is exact,
                // so "01" or "1" throws.
                if (!(value == "001" || value == "002" || value == "003"))
                {
                    throw new Exception("El valor de Impuesto DR. es inválido, se esperaba: 01, 02 ó 03");
                }

                SetAttribute("ImpuestoDR", value);
            }
        }

        public string TipoFactorDR
        {
            get
            {
                return GetAttribute<string>("TipoFactorDR", null);
            }
            set
            {
                if (!(value == "Tasa" || value == "Cuota" || value == "Exento"))
                {
                    throw new Exception("El valor de TipoFactor DR. es inválido, se esperaba: Tasa, Cuota ó Exento");
                }
                // This is reached only after validation, so an invalid factor leaves the rate
                // alone. For "Exento", the rate is cleared before the factor itself is written.
                if (!(value == "Tasa" || value == "Cuota"))
                {
                    TasaOCuotaDR = null;
                }
                SetAttribute("TipoFactorDR", value);
            }
        }
        public decimal? TasaOCuotaDR
        {
            get
            {
                return GetAttribute<decimal?>("TasaOCuotaDR", null);
            }
            set
            {
                // Zero passes and null is allowed, which is how TipoFactorDR clears the rate.
                if (value.HasValue && value.Value < 0)
                {
                    throw new Exception("El valor de Tasa O Cuota DR. no es válido, debe ser positivo");
                }

                SetAttribute("TasaOCuotaDR", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000") : null);
            }
        }

        public decimal? ImporteDR
        {
            get
            {
                return GetAttribute<decimal?>("ImporteDR", null);
            }
            set
            {
                // A lifted comparison with null is false, so null passes this test and is stored
                // as null; -0.5 throws.
                if (value < 0)
                {
                    throw new Exception("El valor de Importe DR. no es válido, debe ser positivo");
                }
                SetAttribute("ImporteDR", value.HasValue ? (Math.Round(value.Value, 6)).ToString("0.000000") : null);
            }
        }
    }
}
