/*
 * Models a cfdi:Retencion element with a tax code and an amount. Importe depends on the enclosing
 * Comprobante: its setter reaches the root through Raiz and uses that root's currency settings for
 * rounding and formatting. The element therefore has to be attached to a Comprobante before
 * Importe is assigned.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class Retencion : Element
    {
        public static string tagName
        {
            get { return "cfdi:Retencion"; }
        }

        public Retencion()
        {
            Init();
        }
        public Retencion(IDictionary<string, object> element)
            : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }
        public string Impuesto
        {
            get { return GetAttribute("Impuesto"); }
            set
            {
                // Only "001", "002" and "003" pass.
                if (value != "001" && value != "002" && value != "003")
                {
                    throw new Exception("El valor de Impuesto no es válido, se esperaba: 001, 002 ó 003");
                }
                SetAttribute("Impuesto", value);
            }
        }
        public decimal Importe
        {
            get { return GetAttribute<decimal>("Importe", 0.0M); }
            set
            {
                // The cast throws InvalidCastException if the root is some other element type; a
                // null root reaches the explicit check below.
                var v = (Comprobante)Raiz;
                if (v == null)
                {
                    throw new Exception("No se ha establecido el comprobante al que pertenece este objeto");
                }

                if (value < 0.0M)
                {
                    throw new Exception("El valor de Importe no es válido, no se permiten valores negativos");
                }
                // Rounds half away from zero to the currency's decimal count, then formats with
                // the currency's format string. With 2 decimals, 10.125 becomes 10.13 and 10.124
                // becomes 10.12.
                SetAttribute("Importe", Math.Round(value, v.InfoMoneda.Decimales, MidpointRounding.AwayFromZero).ToString(v.InfoMoneda.Format));
            }
        }
    }
}
