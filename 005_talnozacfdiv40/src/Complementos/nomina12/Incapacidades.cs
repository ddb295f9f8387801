/*
 * Defines the disabilities container and the single disability of the payroll complement.
 * Incapacidades is a ComplexElement of Incapacidad, and each class sets its tag in Init from both
 * constructors. Incapacidad validates only DiasIncapacidad; the type key is stored as given, and
 * the optional amount is written with two decimals or null.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    /// <summary>
    /// Contenedor de las incapacidades del periodo.
    /// </summary>
    public class Incapacidades : ComplexElement<Incapacidad>
    {
        public static string tagName { get { return "nomina12:Incapacidades"; } }

        public Incapacidades()
        {
            Init();
        }

        public Incapacidades(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }
    }

    /// <summary>
    /// Una incapacidad: días, tipo (catálogo c_TipoIncapacidad) e importe.
    /// </summary>
    public class Incapacidad : Element
    {
        public static string tagName { get { return "nomina12:Incapacidad"; } }

        public Incapacidad()
        {
            Init();
        }

        public Incapacidad(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        public int DiasIncapacidad
        {
            // When the attribute is absent this reads 0, a value the setter itself would reject.
            get { return GetAttribute("DiasIncapacidad", 0); }
            set
            {
                // Only the lower bound is checked: 0 and negatives throw, and any positive int is
                // written with ToString.
                if (value < 1)
                    throw new Exception("El valor de Días Incapacidad no es válido, debe ser mayor a 0");

                SetAttribute("DiasIncapacidad", value.ToString());
            }
        }

        public string TipoIncapacidad
        {
            get { return GetAttribute("TipoIncapacidad"); }
            set { SetAttribute("TipoIncapacidad", value); }
        }

        /// <summary>
        /// Null is passed through to SetAttribute. A value is rounded to even at two decimals, so
        /// 250.125 becomes "250.12".
        /// </summary>
        public decimal? ImporteMonetario
        {
            get { return GetAttribute<decimal?>("ImporteMonetario"); }
            set { SetAttribute("ImporteMonetario", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null); }
        }
    }
}
