/*
 * Defines typed wrappers for parts of the notariospublicos complement over dictionary-backed
 * elements. Each Init sets the element's fixed tag name, and both constructors of every class call
 * it. DatosAdquiriente and DatosEnajenante each check a Si/No attribute and reach their two
 * possible child elements through GetChildByType, which is handed a private field by ref.
 * DatosAdquirientesCopSC and DatosEnajenantesCopSC are ComplexElement collections of their item
 * types. DatosOperacion turns numeric and date values into fixed text formats when they are set.
 */
using System;
using System.Collections.Generic;
namespace talnoza.cfdi.v40.Complementos.notariospublicos
{
    public class DatosAdquiriente : Element
    {
        /// <summary>
        /// These fields are passed by ref to GetChildByType for the matching child accessor below,
        /// one field per child type.
        /// </summary>
        private DatosUnAdquiriente _DatosUnAdquiriente;
        private DatosAdquirientesCopSC _DatosAdquirientesCopSC;
        public static string tagName { get { return "notariospublicos:DatosAdquiriente"; } }
        public DatosAdquiriente() { this.Init(); }
        public DatosAdquiriente(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }

        public string CoproSocConyugalE
        {
            get { return this.GetAttribute("CoproSocConyugalE", (string)null); }
            set
            {
                // Only the exact strings "Si" and "No" pass. Anything else, including null or
                // "SI", throws before the attribute is written.
                if (value != "Si" && value != "No") throw new Exception("El valor de Copro. Soc. Conyugal E no es válido, se esperaba: Si ó No");
                this.SetAttribute("CoproSocConyugalE", value);
            }
        }

        /// <summary>
        /// The child is looked up by its tag name, DatosUnAdquiriente.tagName, through
        /// GetChildByType.
        /// </summary>
        public DatosUnAdquiriente DatosUnAdquiriente { get { return (this.GetChildByType<DatosUnAdquiriente>(DatosUnAdquiriente.tagName, ref _DatosUnAdquiriente)); } }

        public DatosAdquirientesCopSC DatosAdquirientesCopSC { get { return (this.GetChildByType<DatosAdquirientesCopSC>(DatosAdquirientesCopSC.tagName, ref _DatosAdquirientesCopSC)); } }
    }
    /// <summary>
    /// A ComplexElement of DatosAdquirienteCopSC items whose Init fixes the container tag name.
    /// </summary>
    public class DatosAdquirientesCopSC : ComplexElement<DatosAdquirienteCopSC>
    {
        public static string tagName { get { return "notariospublicos:DatosAdquirientesCopSC"; } }
        public DatosAdquirientesCopSC() { this.Init(); }
        public DatosAdquirientesCopSC(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }
    }
    public class DatosEnajenante : Element
    {
        private DatosUnEnajenante _DatosUnEnajenante;
        private DatosEnajenantesCopSC _DatosEnajenantesCopSC;
        public static string tagName { get { return "notariospublicos:DatosEnajenante"; } }
        public DatosEnajenante() { this.Init(); }
        public DatosEnajenante(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName;  }

        public string CoproSocConyugalE
        {
            get { return this.GetAttribute("CoproSocConyugalE", (string)null); }
            set
            {
                // Uses the same exact "Si"/"No" rule as DatosAdquiriente.
                if (value != "Si" && value != "No") throw new Exception("El valor de Copro. Soc. Conyugal E no es válido, se esperaba: Si ó No");
                this.SetAttribute("CoproSocConyugalE", value);
            }
        }

        /// <summary>
        /// This and the next accessor work like those in DatosAdquiriente, using the enajenante tag
        /// names and cache fields.
        /// </summary>
        public DatosUnEnajenante DatosUnEnajenante { get { return (this.GetChildByType<DatosUnEnajenante>(DatosUnEnajenante.tagName, ref _DatosUnEnajenante)); } }

        public DatosEnajenantesCopSC DatosEnajenantesCopSC { get { return (this.GetChildByType<DatosEnajenantesCopSC>(DatosEnajenantesCopSC.tagName, ref _DatosEnajenantesCopSC)); } }

    }
    public class DatosEnajenantesCopSC : ComplexElement<DatosEnajenanteCopSC> {
        public static string tagName { get { return "notariospublicos:DatosEnajenantesCopSC"; } }
        public DatosEnajenantesCopSC() { this.Init(); }
        public DatosEnajenantesCopSC(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }
    }
    public class DatosOperacion : Element
    {
        public static string tagName { get { return "notariospublicos:DatosOperacion"; } }
        public DatosOperacion() { this.Init(); }
        public DatosOperacion(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }

        public int NumInstrumentoNotarial
        {
            // When the attribute is absent the getter returns 0. That value lies outside the range
            // the setter accepts.
            get { return this.GetAttribute<int>("NumInstrumentoNotarial", 0); }
            set
            {
                // Both bounds are inclusive: 1 and 999999 are stored as plain digits, while 0 or
                // 1000000 throws.
                if (value < 1 || value > 999999) throw new Exception("El valor de No. Instrumento Notarial no es válido, debe ser mayor o igual a 1 y menor o igual a 999999");
                this.SetAttribute("NumInstrumentoNotarial", value.ToString());
            }
        }

        public DateTime FechaInstNotarial
        {
            get { return this.GetAttribute<DateTime>("FechaInstNotarial", default(DateTime)); }
            // Only the date part is written, so a time component is dropped, e.g. 15 March 2024 at
            // 10:30 becomes "2024-03-15".
            set { this.SetAttribute("FechaInstNotarial", value.ToString("yyyy-MM-dd")); }
        }

        public decimal MontoOperacion
        {
            get { return this.GetAttribute<decimal>("MontoOperacion", default(decimal)); }
            // The value is rounded to six places with Math.Round's default to-even rule and then
            // padded to six decimals. For example, 1234.5 becomes "1234.500000" and 0.1234567
            // becomes "0.123457".
            set { this.SetAttribute("MontoOperacion", Math.Round(value, 6).ToString("0.000000")); }
        }

        public decimal Subtotal
        {
            get { return this.GetAttribute<decimal>("Subtotal", default(decimal)); }
            // Uses the same six-decimal rounding and formatting as MontoOperacion.
            set { this.SetAttribute("Subtotal", Math.Round(value, 6).ToString("0.000000")); }
        }

        public decimal IVA
        {
            get { return this.GetAttribute<decimal>("IVA", default(decimal)); }
            // Uses the same six-decimal rounding and formatting. IVA is stored on its own and is
            // not computed from Subtotal here.
            set { this.SetAttribute("IVA", Math.Round(value, 6).ToString("0.000000")); }
        }
    }
}
