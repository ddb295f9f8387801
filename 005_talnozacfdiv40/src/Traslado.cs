/*
 * Models a cfdi:Traslado element: a transferred tax with base, tax code, factor type, optional
 * rate or quota and optional amount. Base and Importe are rounded and formatted with the currency
 * settings of the root Comprobante reached through Raiz, so the element must be attached to one
 * before either is assigned. TasaOCuota uses a fixed six decimals instead. The nullable properties
 * read back as null when unset and pass a null assignment on to SetAttribute.
 */
using System;
using System.Collections.Generic;
using talnoza;

namespace talnoza.cfdi.v40
{
    public class Traslado : Element
    {
        public static string tagName
        {
            get { return "cfdi:Traslado"; }
        }

        public Traslado()
        {
            Init();
        }
        public Traslado(IDictionary<string, object> element)
            : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }
        public decimal Base
        {
            get { return GetAttribute<decimal>("Base", 0.0M); }
            set
            {
                // Cast of the root; a root of another type throws InvalidCastException before the
                // null check.
                var v = (Comprobante)Raiz;
                if (v == null)
                {
                    throw new Exception("No se ha establecido el comprobante al que pertenece este objeto");
                }
                if (value < 0.0M)
                {
                    throw new Exception("El valor de Base no es válido, no se permiten valores negativos");
                }
                // Half values round away from zero: with 2 currency decimals, 0.005 becomes 0.01.
                SetAttribute("Base", Math.Round(value, v.InfoMoneda.Decimales, MidpointRounding.AwayFromZero).ToString(v.InfoMoneda.Format));
            }
        }
        public string Impuesto
        {
            get { return GetAttribute("Impuesto"); }
            set
            {
                if (value != "001" && value != "002" && value != "003")
                {
                    throw new Exception("El valor de Impuesto no es válido, debe ser alguno de los siguientes: 001, 002 ó 003");
                }
                SetAttribute("Impuesto", value);
            }
        }
        public string TipoFactor
        {
            get { return GetAttribute("TipoFactor"); }
            set
            {
                // Only "Tasa", "Cuota" and "Exento" pass.
                if (value != "Tasa" && value !="Cuota" && value !="Exento")
                {
                    throw new Exception("El valor de Tipo Factor no es válido, debe ser alguno de los siguientes: Tasa, Cuota, Exento");
                }
                SetAttribute("TipoFactor", value);
            }
        }
        public decimal? TasaOCuota
        {
            get { return GetAttribute<decimal?>("TasaOCuota", null); }
            set
            {
                // A lifted comparison: null compares false, so null skips the throw; zero is
                // accepted.
                if (value < 0.000000M)
                {
                    throw new Exception("El valor de Tasa O Cuota no es válido, debe ser mayor o igual a 0.000000");
                }
                // For example, 0.16 is stored as "0.160000".
                SetAttribute("TasaOCuota", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000") : null);
            }
        }
        public decimal? Importe
        {
            get { return GetAttribute<decimal?>("Importe", null); }
            set
            {
                // The root is required even when value is null, so setting Importe to null on a
                // detached element still throws.
                var v = (Comprobante)Raiz;
                if (v == null)
                {
                    throw new Exception("No se ha establecido el comprobante al que pertenece este objeto");
                }
                if (value < 0.0M)
                {
                    throw new Exception("El valor de Importe no es válido, no se permiten valores negativos");
                }
                SetAttribute("Importe", value.HasValue ? Math.Round(value.Value, v.InfoMoneda.Decimales, MidpointRounding.AwayFromZero).ToString(v.InfoMoneda.Format) : null);
            }
        }
    }
}
