using System.Collections.Generic;
using System;
namespace talnoza.cfdi.v40.Complementos.ecc12
{
    /// <summary>Constructs.</summary>
    public class Traslado : Element
    {
        /// <summary> Tag name complete: ecc12:Traslado. </summary>
        new public static string tagName { get { return "ecc12:Traslado"; } }
        /// <summary> Constructs a new empty element with a tagName: ecc12:Traslado. </summary>
        public Traslado() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public Traslado(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: ecc12:Traslado. </summary>
        public override void Init()
        {
            TagName = tagName;
        }
//***** Attributes **************************
        /// <summary> Atributo requerido para expresar el impuesto que se traslada. </summary>
        public string Impuesto
        {
            get
            {
                return GetAttribute(@"Impuesto");
            }
            set
            {
                // The comparison is exact and case-sensitive. "iva" throws.
                if (value!="IVA" && value!="IEPS")
                {
                    throw new System.Exception(@"El valor de Impuesto no es válido, se esperaba: IVA ó IEPS");
                }
                SetAttribute("Impuesto", value);
            }
        }

        /// <summary> Atributo requerido para expresar el Importe Valor unitario o tasa del concepto al que se
        /// le aplica el impuesto. formato #.000000. </summary>
        public decimal TasaOCuota
        {
            get
            {
                return GetAttribute<decimal>(@"TasaOCuota");
            }
            set
            {
                // "0.000000" keeps the leading zero: 0.16 becomes "0.160000". The default banker's
                // rounding applies at the 6th decimal.
                SetAttribute("TasaOCuota", Math.Round(value, 6).ToString(@"0.000000"));
            }
        }

        /// <summary> Atributo requerido para expresar el importe del impuesto que se traslada para
        /// el concepto correspondiente, puede tener hasta 14 digitos antes del punto decimal y 2 como máximo despues del punto.
        /// El valor mínimo es 0.01. </summary>
        public decimal Importe
        {
            get
            {
                return GetAttribute<decimal>(@"Importe");
            }
            set
            {
                // The minimum of 0.01 is checked before rounding. "0.00" keeps a leading zero,
                // as the other amounts of this namespace do, and rounding is banker's.
                if(!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,14}(.([0-9]{1,2}))?") || (double)value < 0.01)
                {
                    throw new System.Exception(@"El valor de Importe no es válido, el mínimo aceptado es 0.01, hasta 14 digitos antes del punto decimal y 2 como máximo despues del punto.");
                }
                SetAttribute("Importe", Math.Round(value,2).ToString(@"0.00"));
            }
        }
    }
}
