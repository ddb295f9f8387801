/*
 * Models a per-concept withholding line: base, tax code, factor type, rate or quota, and amount.
 * It shares the tag name "cfdi:Retencion" with Retencion, so the two are told apart only by the
 * class used, not by the XML tag. Unlike Retencion it needs no enclosing Comprobante, because
 * amounts are rounded to a fixed six places rather than to a currency's decimals.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40
{
    public class RetencionConcepto : Element
    {
        public static string tagName
        {
            get { return "cfdi:Retencion"; }
        }

        public RetencionConcepto()
        {
            Init();
        }
        public RetencionConcepto(IDictionary<string, object> element)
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
                // Rejects anything below 0.000001, so zero fails as well as negatives.
                if (value < 0.000001M)
                {
                    throw new Exception("El valor de Base no es válido, no se permiten valores negativos");
                }
                // Rounded to six places but written with decimal's default ToString, so no fixed
                // number of decimals is forced: 1.2345678 becomes "1.234568".
                SetAttribute("Base", Math.Round(value, 6).ToString());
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
                // Exact comparison against the three listed strings.
                if (value != "Tasa" && value != "Cuota" && value != "Excento")
                {
                    throw new Exception("El valor de Tipo Factor no es válido, debe ser alguno de los siguientes: Tasa, Cuota, Excento");
                }
                SetAttribute("TipoFactor", value);
            }
        }
        public decimal TasaOCuota
        {
            get { return GetAttribute<decimal>("TasaOCuota", 0.0M); }
            set
            {
                // Zero is allowed here; only negatives throw.
                if (value < 0.000000M)
                {
                    throw new Exception("El valor de Tasa O Cuota no es válido, no se permiten valores negativos");
                }
                // Fixed six decimals, e.g. 0.16 → "0.160000".
                SetAttribute("TasaOCuota", Math.Round(value, 6).ToString("0.000000"));
            }
        }
        public decimal Importe
        {
            get { return GetAttribute<decimal>("Importe", 0.0M); }
            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?") || value < 0.0M)
                {
                    throw new Exception("El valor de Importe no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 6 después del punto");
                }
                // Same rounding and default formatting as Base.
                SetAttribute("Importe", Math.Round(value, 6).ToString());
            }
        }
    }
}
