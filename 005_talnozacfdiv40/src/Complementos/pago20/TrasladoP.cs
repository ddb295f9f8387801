/*
 * Models one transferred tax at the payment level of the payment complement, mirroring TrasladoDR.
 * Amounts are rounded to six decimals with banker's rounding and written with the "0.000000"
 * format, and codes and factor types are checked against fixed lists. Each setter stands alone:
 * unlike TrasladoDR, choosing "Exento" does not touch TasaOCuotaP.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.pago20
{
    public class TrasladoP : Element
    {
        public static string tagName
        {
            get
            {
                return "pago20:TrasladoP";
            }
        }
        public TrasladoP() { Init(); }
        public TrasladoP(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public decimal BaseP
        {
            get
            {
                return GetAttribute<decimal>("BaseP", 0);
            }
            set
            {
                // Only negatives throw, so a base of 0 is stored as "0.000000", whereas BaseDR
                // rejects it.
                if (value < 0)
                {
                    throw new Exception("El valor de Base P. no es válido, debe ser positivo");
                }
                SetAttribute("BaseP", Math.Round(value, 6).ToString("0.000000"));
            }
        }

        public string ImpuestoP
        {
            get
            {
                return GetAttribute<string>("ImpuestoP", null);
            }
            set
            {
                // This is an exact, case-sensitive match against three codes; any other text,
                // including null, throws.
                if (!(value == "001" || value == "002" || value == "003"))
                {
                    throw new Exception("El valor de Impuesto P. es inválido, se esperaba: 001, 002 ó 003");
                }
                SetAttribute("ImpuestoP", value);
            }
        }

        public string TipoFactorP
        {
            get
            {
                return GetAttribute<string>("TipoFactorP", null);
            }
            set
            {
                // The factor and the rate are independent here, so setting "Exento" leaves any
                // earlier TasaOCuotaP stored.
                if (!(value == "Tasa" || value == "Cuota" || value == "Exento"))
                {
                    throw new Exception("El valor de Tipo Factor P. es inválido, se esperaba: Tasa, Cuota ó Exento");
                }
                SetAttribute("TipoFactorP", value);
            }
        }
        public decimal? TasaOCuotaP
        {
            get
            {
                return GetAttribute<decimal?>("TasaOCuotaP", null);
            }
            set
            {
                // HasValue lets null skip the sign test, and null is forwarded to SetAttribute as
                // is; 0.16 is stored as "0.160000".
                if (value.HasValue && value.Value < 0)
                {
                    throw new Exception("El valor de Tasa O Cuota P. no es válido, debe ser positivo");
                }

                SetAttribute("TasaOCuotaP", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000") : null);
            }
        }

        public decimal? ImporteP
        {
            get
            {
                return GetAttribute<decimal?>("ImporteP", null);
            }
            set
            {
                // Same rule as the rate: negatives throw, null is passed through, and 0.1234565
                // rounds to "0.123456".
                if (value.HasValue && value.Value < 0)
                {
                    throw new Exception("El valor de Importe P. no es válido, debe ser positivo");
                }
                SetAttribute("ImporteP", value.HasValue ? (Math.Round(value.Value, 6)).ToString("0.000000") : null);
            }
        }
    }
}
