/*
 * Describes one cce11:Mercancia line: an identifier, tariff data, customs quantity and unit value,
 * the dollar value, and an optional DescripcionesEspecificas child found by tag name. The decimal
 * setters reject values below their minimum. CantidadAduana stores the decimal's own text, while
 * the two money values are rounded to two places.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.cce11
{   //Mercancia
    public class Mercancia : Element
    {
        public static string tagName => "cce11:Mercancia";
        public string NoIdentificacion
        {
            get { return GetAttribute("NoIdentificacion", null); }
            set
            {
                // Any '|', or a length outside 1 to 100, throws.
                if (Regex.IsMatch(value, "[|]{1,100}") || value.Length < 1 || value.Length > 100)
                    throw new Exception("El valor de No. Identificación no es válido, debe contener una longitud mínima de 1 carácter, máxima de 100 y no debe contener |");

                SetAttribute("NoIdentificacion", value);
            }
        }
        /// <summary>
        /// FraccionArancelaria and UnidadAduana are stored with no checks.
        /// </summary>
        public string FraccionArancelaria { get { return GetAttribute("FraccionArancelaria", null); } set { SetAttribute("FraccionArancelaria", value); } }

        public decimal? CantidadAduana
        {
            get { return GetAttribute<decimal?>("CantidadAduana", null); }
            set
            {
                // The lower bound is 0.001, so 0 and 0.0005 throw, while null skips the check. The
                // value is not rounded: its ToString text is stored, so 3.0000M keeps all four
                // decimal places.
                if (value.HasValue && (!Regex.IsMatch(value.ToString(), @"[0-9]{1,14}(.[0-9]{1,3})?") || value < 0.001M))
                    throw new Exception("El valor de Cantidad Aduana no es válido, el valor mínimo aceptado es: 0.001, máximo 14 digitos antes del punto decimal y 3 como máximo despues del punto.");

                SetAttribute("CantidadAduana", value.HasValue ? value.ToString() : null);
            }
        }
        public string UnidadAduana { get { return GetAttribute("UnidadAduana", null); } set { SetAttribute("UnidadAduana", value); } }
        public decimal? ValorUnitarioAduana
        {
            get { return GetAttribute<decimal?>("ValorUnitarioAduana", null); }
            set
            {
                // A negative unit value throws, and null skips the check and passes null on.
                if (value.HasValue && (!Regex.IsMatch(value.ToString(), @"[0-9]{1,16}(.[0-9]{1,2})?") || value < 0))
                    throw new Exception("El valor de Valor Unitario Aduana no es válido, el valor mínimo aceptado es: 0.00, máximo 16 digitos antes del punto decimal y 2 como máximo despues del punto.");

                // Rounded with the default banker's rule, so 2.125 becomes "2.12"; "0" keeps a
                // leading zero, giving "0.50" for 0.5.
                SetAttribute("ValorUnitarioAduana", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null);
            }
        }
        /// <summary>
        /// The property is not nullable, so the getter returns 0 when the attribute is missing and
        /// the setter always writes a string.
        /// </summary>
        public decimal ValorDolares
        {
            get { return GetAttribute("ValorDolares", 0M); }
            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,16}(.[0-9]{1,2})?") || value < 0)
                    throw new Exception("El valor de Valor Dolares no es válido, el valor mínimo aceptado es: 0.00, máximo 16 digitos antes del punto decimal y 2 como máximo despues del punto.");

                // Same rounding and format as the unit value, so 0 is written as "0.00".
                SetAttribute("ValorDolares", Math.Round(value, 2).ToString("0.00"));
            }
        }
        private DescripcionesEspecificas _DescripcionesEspecificas;
        public DescripcionesEspecificas DescripcionesEspecificas => GetChildByType(DescripcionesEspecificas.tagName, ref _DescripcionesEspecificas);
        public Mercancia() { Init(); } public Mercancia(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }

    }
}
