/*
 * Defines the deductions container and the single deduction of the payroll complement, both
 * wrappers over attribute dictionaries whose Init fixes the XML tag in both constructors.
 * Deducciones is a ComplexElement of Deduccion, so its children are Deduccion items, and its two
 * nullable totals write two-decimal strings or null. Deduccion checks TipoDeduccion, Clave and
 * Concepto before storing them, and rounds Importe on assignment.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    /// <summary>
    /// Contenedor de las deducciones, con sus totales. Los totales se guardan como se asignan, no se
    /// suman de las deducciones.
    /// </summary>
    public class Deducciones : ComplexElement<Deduccion>
    {
        public static string tagName { get { return "nomina12:Deducciones"; } }

        public Deducciones()
        {
            Init();
        }

        public Deducciones(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// A value is rounded with Math.Round's default to-even rule and formatted with two
        /// decimals, so 1234.5 becomes "1234.50". Null is passed through to SetAttribute instead of
        /// being formatted.
        /// </summary>
        public decimal? TotalOtrasDeducciones
        {
            get { return GetAttribute<decimal?>("TotalOtrasDeducciones"); }
            set { SetAttribute("TotalOtrasDeducciones", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null); }
        }

        public decimal? TotalImpuestosRetenidos
        {
            get { return GetAttribute<decimal?>("TotalImpuestosRetenidos"); }
            set { SetAttribute("TotalImpuestosRetenidos", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null); }
        }
    }

    /// <summary>
    /// Una deducción del recibo.
    /// </summary>
    public class Deduccion : Element
    {
        public static string tagName { get { return "nomina12:Deduccion"; } }

        public Deduccion()
        {
            Init();
        }

        public Deduccion(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// Clave del catálogo c_TipoDeduccion, de tres dígitos (002 es ISR).
        /// </summary>
        public string TipoDeduccion
        {
            get { return GetAttribute<string>("TipoDeduccion"); }
            set
            {
                // Null is rejected before the regex runs. The value must be exactly three ASCII
                // digits, so "002" passes while "2" and "0020" throw.
                if (value == null || !Regex.IsMatch(value, @"^[0-9]{3}$"))
                    throw new Exception("El valor de Tipo Deducción no es válido, se esperaba una clave de 3 dígitos del catálogo c_TipoDeduccion");

                SetAttribute("TipoDeduccion", value);
            }
        }

        public string Clave
        {
            get { return GetAttribute<string>("Clave"); }
            set
            {
                // The value must be 3 to 15 characters long and contain no '|'. For example, "AB"
                // throws on length, "A|B1" throws on the pipe, and a 15-character key is accepted.
                if (Regex.IsMatch(value, @"[|]") || value.Length < 3 || value.Length > 15)
                    throw new Exception("El valor de Clave no es válido, debe contener 3 caracteres como mínimo, máximo 15 y no debe contener |");

                SetAttribute("Clave", value);
            }
        }

        public string Concepto
        {
            get { return GetAttribute<string>("Concepto"); }
            set
            {
                // Same pattern as Clave, with bounds 1 to 100, so an empty string throws.
                if (Regex.IsMatch(value, @"[|]") || value.Length < 1 || value.Length > 100)
                    throw new Exception("El valor de Concepto no es válido, debe contener 1 carácter como mínimo, máximo 100 y no debe contener |");

                SetAttribute("Concepto", value);
            }
        }

        /// <summary>
        /// The getter returns 0 when the attribute is absent. The setter rounds to even at two
        /// decimals, so 10.005 is stored as "10.00", not "10.01".
        /// </summary>
        public decimal Importe
        {
            get { return GetAttribute("Importe", new decimal()); }
            set { SetAttribute("Importe", Math.Round(value, 2).ToString("0.00")); }
        }
    }
}
