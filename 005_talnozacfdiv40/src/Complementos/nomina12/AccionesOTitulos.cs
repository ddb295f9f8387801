/*
 * Wraps the nomina12:AccionesOTitulos node. Both constructors call Init, so the tag is fixed
 * whether the node is built empty or wrapped around a parsed dictionary. The two amounts are read
 * with a zero default and written rounded to six decimals with Math.Round's default banker's
 * rounding: for example, 1.2345675 is stored as "1.234568".
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    /// <summary>
    /// Ingresos por acciones o títulos (percepción 045): valor de mercado y precio al otorgarse.
    /// </summary>
    public class AccionesOTitulos : Element
    {
        public static string tagName { get { return "nomina12:AccionesOTitulos"; } }

        public AccionesOTitulos()
        {
            Init();
        }

        public AccionesOTitulos(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        public decimal ValorMercado
        {
            get { return GetAttribute("ValorMercado", new decimal()); }
            set { SetAttribute("ValorMercado", Math.Round(value, 6).ToString("0.000000")); }
        }

        public decimal PrecioAlOtorgarse
        {
            get { return GetAttribute("PrecioAlOtorgarse", new decimal()); }
            set { SetAttribute("PrecioAlOtorgarse", Math.Round(value, 6).ToString("0.000000")); }
        }
    }
}
