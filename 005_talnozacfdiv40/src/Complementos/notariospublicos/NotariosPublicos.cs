/*
 * Models the notarial complement as a tree of attribute-backed elements. NotariosPublicos writes
 * Version "1.0" in Init and exposes its sections through child accessors. DescInmuebles is a
 * ComplexElement holding DescInmueble items, and the four person classes share their name, RFC and
 * CURP attributes through two abstract bases, one of which adds Porcentaje. Every concrete class
 * here calls Init from both constructors, so the tag is fixed whether the node is built empty or
 * wrapped around a parsed dictionary. Among these setters, only NumNotaria and Porcentaje
 * validate; the others store strings as given, null included.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.notariospublicos
{
    /// <summary>
    /// Complemento de notarios públicos: inmuebles, operación, notario, enajenantes y adquirientes.
    /// </summary>
    public class NotariosPublicos : BaseComplemento
    {
        /// <summary>
        /// Backing fields for the section wrappers. Each is passed by ref to GetChildByType in its
        /// accessor, so the helper can keep the wrapper it returns there.
        /// </summary>
        private DescInmuebles _DescInmuebles;
        private DatosOperacion _DatosOperacion;
        private DatosNotario _DatosNotario;
        private DatosEnajenante _DatosEnajenante;
        private DatosAdquiriente _DatosAdquiriente;

        public static string tagName { get { return "notariospublicos:NotariosPublicos"; } }
        public NotariosPublicos() { this.Init(); }
        public NotariosPublicos(IDictionary<string, object> element) : base(element) { this.Init(); }
        /// <summary>
        /// Version is written unconditionally, so wrapping a parsed node with a different version
        /// relabels it "1.0".
        /// </summary>
        public override void Init()
        {
            this.TagName = tagName;
            this.SetAttribute("Version", "1.0");
        }
        /// <summary>
        /// Read-only, because Init is the only place that writes Version.
        /// </summary>
        public string Version { get { return this.GetAttribute("Version", (string)null); } }

        /// <summary>
        /// Each accessor looks up its child by the section's tagName, so the wrapper class and the
        /// tag stay tied together.
        /// </summary>
        public DescInmuebles DescInmuebles { get { return this.GetChildByType<DescInmuebles>(DescInmuebles.tagName, ref _DescInmuebles); } }
        public DatosOperacion DatosOperacion { get { return this.GetChildByType<DatosOperacion>(DatosOperacion.tagName, ref _DatosOperacion); } }
        public DatosNotario DatosNotario { get { return this.GetChildByType<DatosNotario>(DatosNotario.tagName, ref _DatosNotario); } }
        public DatosEnajenante DatosEnajenante { get { return this.GetChildByType<DatosEnajenante>(DatosEnajenante.tagName, ref _DatosEnajenante); } }
        public DatosAdquiriente DatosAdquiriente { get { return this.GetChildByType<DatosAdquiriente>(DatosAdquiriente.tagName, ref _DatosAdquiriente); } }
    }

    /// <summary>
    /// A list container whose items are DescInmueble. Only the tag is set here.
    /// </summary>
    public class DescInmuebles : ComplexElement<DescInmueble>
    {
        public static string tagName { get { return "notariospublicos:DescInmuebles"; } }
        public DescInmuebles() { this.Init(); }
        public DescInmuebles(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }
    }

    /// <summary>
    /// Un inmueble de la operación; TipoInmueble es la clave del catálogo c_TipoInmueble.
    /// </summary>
    public class DescInmueble : Element
    {
        public static string tagName { get { return "notariospublicos:DescInmueble"; } }
        public DescInmueble() { this.Init(); }
        public DescInmueble(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }

        /// <summary>
        /// Address attributes are plain strings with no catalog or length checks, and null is
        /// handed to SetAttribute as is.
        /// </summary>
        public string TipoInmueble { get { return this.GetAttribute("TipoInmueble", (string)null); } set { this.SetAttribute("TipoInmueble", value); } }
        public string Calle { get { return this.GetAttribute("Calle", (string)null); } set { this.SetAttribute("Calle", value); } }
        public string NoExterior { get { return this.GetAttribute("NoExterior", (string)null); } set { this.SetAttribute("NoExterior", value); } }
        public string NoInterior { get { return this.GetAttribute("NoInterior", (string)null); } set { this.SetAttribute("NoInterior", value); } }
        public string Colonia { get { return this.GetAttribute("Colonia", (string)null); } set { this.SetAttribute("Colonia", value); } }
        public string Localidad { get { return this.GetAttribute("Localidad", (string)null); } set { this.SetAttribute("Localidad", value); } }
        public string Referencia { get { return this.GetAttribute("Referencia", (string)null); } set { this.SetAttribute("Referencia", value); } }
        public string Municipio { get { return this.GetAttribute("Municipio", (string)null); } set { this.SetAttribute("Municipio", value); } }
        public string Estado { get { return this.GetAttribute("Estado", (string)null); } set { this.SetAttribute("Estado", value); } }
        public string Pais { get { return this.GetAttribute("Pais", (string)null); } set { this.SetAttribute("Pais", value); } }
        public string CodigoPostal { get { return this.GetAttribute("CodigoPostal", (string)null); } set { this.SetAttribute("CodigoPostal", value); } }
    }

    public class DatosNotario : Element
    {
        public static string tagName { get { return "notariospublicos:DatosNotario"; } }
        public DatosNotario() { this.Init(); }
        public DatosNotario(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }

        public string CURP { get { return this.GetAttribute("CURP", (string)null); } set { this.SetAttribute("CURP", value); } }
        /// <summary>
        /// The getter reads 0 when the attribute is absent. The setter accepts 1 through 999999
        /// inclusive, so 0 and 1000000 throw, and the value is written without padding.
        /// </summary>
        public int NumNotaria
        {
            get { return this.GetAttribute<int>("NumNotaria", 0); }
            set
            {
                if (value < 1 || value > 999999) throw new Exception("El valor de No. Notaría no es válido, debe ser mayor o igual a 1 y menor o igual a 999999");
                this.SetAttribute("NumNotaria", value.ToString());
            }
        }
        /// <summary>
        /// EntidadFederativa and Adscripcion are stored without validation.
        /// </summary>
        public string EntidadFederativa { get { return this.GetAttribute("EntidadFederativa", (string)null); } set { this.SetAttribute("EntidadFederativa", value); } }
        public string Adscripcion { get { return this.GetAttribute("Adscripcion", (string)null); } set { this.SetAttribute("Adscripcion", value); } }
    }

    /// <summary>
    /// Nombre, apellidos, RFC y CURP de un adquiriente o enajenante.
    /// </summary>
    public abstract class DatosPersona : Element
    {
        /// <summary>
        /// The protected constructors do not call Init. Each concrete subclass calls its own Init
        /// after this base runs, so the tag always comes from the concrete class.
        /// </summary>
        protected DatosPersona() { }
        protected DatosPersona(IDictionary<string, object> element) : base(element) { }

        /// <summary>
        /// Shared by both single and co-owner persons, adquiriente or enajenante, so a change here
        /// affects all four concrete classes.
        /// </summary>
        public string Nombre { get { return this.GetAttribute("Nombre", (string)null); } set { this.SetAttribute("Nombre", value); } }
        public string ApellidoPaterno { get { return this.GetAttribute("ApellidoPaterno", (string)null); } set { this.SetAttribute("ApellidoPaterno", value); } }
        public string ApellidoMaterno { get { return this.GetAttribute("ApellidoMaterno", (string)null); } set { this.SetAttribute("ApellidoMaterno", value); } }
        public string RFC { get { return this.GetAttribute("RFC", (string)null); } set { this.SetAttribute("RFC", value); } }
        public string CURP { get { return this.GetAttribute("CURP", (string)null); } set { this.SetAttribute("CURP", value); } }
    }

    /// <summary>
    /// Un copropietario o socio conyugal (adquiriente o enajenante), con su porcentaje.
    /// </summary>
    public abstract class DatosPersonaCopSC : DatosPersona
    {
        protected DatosPersonaCopSC() { }
        protected DatosPersonaCopSC(IDictionary<string, object> element) : base(element) { }

        /// <summary>
        /// The getter reads 0 when the attribute is absent. The range is greater than 0 up to 100
        /// inclusive, checked before rounding to even at two decimals, so 33.335 is stored as
        /// "33.34" and 100.004 throws.
        /// </summary>
        public decimal Porcentaje
        {
            get { return this.GetAttribute<decimal>("Porcentaje", default(decimal)); }
            set
            {
                if (value <= 0 || value > 100) throw new Exception("El valor de Porcentaje no es válido, debe ser mayor a 0 y menor o igual a 100");
                this.SetAttribute("Porcentaje", Math.Round(value, 2).ToString("0.00"));
            }
        }
    }

    /// <summary>
    /// Un solo adquiriente (cuando CoproSocConyugalE es "No").
    /// </summary>
    public class DatosUnAdquiriente : DatosPersona
    {
        /// <summary>
        /// Differs from DatosUnEnajenante only in its tag.
        /// </summary>
        public static string tagName { get { return "notariospublicos:DatosUnAdquiriente"; } }
        public DatosUnAdquiriente() { this.Init(); }
        public DatosUnAdquiriente(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }
    }

    /// <summary>
    /// Un copropietario o socio conyugal adquiriente, con su porcentaje.
    /// </summary>
    public class DatosAdquirienteCopSC : DatosPersonaCopSC
    {
        /// <summary>
        /// Gets Porcentaje from DatosPersonaCopSC; only the tag differs from the enajenante
        /// variant.
        /// </summary>
        public static string tagName { get { return "notariospublicos:DatosAdquirienteCopSC"; } }
        public DatosAdquirienteCopSC() { this.Init(); }
        public DatosAdquirienteCopSC(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }
    }

    /// <summary>
    /// Un solo enajenante (cuando CoproSocConyugalE es "No").
    /// </summary>
    public class DatosUnEnajenante : DatosPersona
    {
        /// <summary>
        /// Same person attributes as DatosUnAdquiriente under the enajenante tag.
        /// </summary>
        public static string tagName { get { return "notariospublicos:DatosUnEnajenante"; } }
        public DatosUnEnajenante() { this.Init(); }
        public DatosUnEnajenante(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }
    }

    /// <summary>
    /// Un copropietario o socio conyugal enajenante, con su porcentaje.
    /// </summary>
    public class DatosEnajenanteCopSC : DatosPersonaCopSC
    {
        /// <summary>
        /// Co-owner enajenante, with the same Porcentaje rule as the adquiriente variant.
        /// </summary>
        public static string tagName { get { return "notariospublicos:DatosEnajenanteCopSC"; } }
        public DatosEnajenanteCopSC() { this.Init(); }
        public DatosEnajenanteCopSC(IDictionary<string, object> element) : base(element) { this.Init(); }
        public override void Init() { this.TagName = tagName; }
    }
}
