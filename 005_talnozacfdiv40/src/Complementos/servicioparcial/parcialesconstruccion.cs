using System.Collections.Generic;
using System;
namespace talnoza.cfdi.v40.Complementos.servicioparcial
{
    /// <summary>Constructs.</summary>
    public class parcialesconstruccion : BaseComplemento
    {
        /// <summary> Tag name complete: servicioparcial:parcialesconstruccion. </summary>
        new public static string tagName { get { return "servicioparcial:parcialesconstruccion"; } }
        /// <summary> Constructs a new empty element with a tagName: servicioparcial:parcialesconstruccion. </summary>
        public parcialesconstruccion() {Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public parcialesconstruccion(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: servicioparcial:parcialesconstruccion. </summary>
        public override void Init()
        {
            // The tag name is set before Version, so the element is named by the time its first
            // attribute is written.
            TagName = tagName;
            // Version is fixed at "1.0" on every construction, including one loaded from a
            // dictionary, and the property offers no setter.
            SetAttribute("Version", "1.0");
        }
//***** Attributes **************************
        /// <summary> Atributo requerido para expresar la versión del complemento PARCIALES DE CONSTRUCCIÓN. </summary>
        public string Version
        {
            get
            {
                return GetAttribute(@"Version");
            }
        }

        /// <summary> Atributo requerido para expresar el número de permiso o licencia otorgada por la dependencia
        /// competente. </summary>
        public string NumPerLicoAut
        {
            get
            {
                return GetAttribute(@"NumPerLicoAut");
            }
            set
            {
                if (value.Length < 1 || value.Length > 40)
                {
                    throw new System.Exception(@"El valor de Num. Per. Lico. Aut no es válido, la longitud máxima permitida es de 40 caracteres y mínima de 1");
                }
                // NumPerLicoAut must hold 1 to 40 characters. A null value fails on Length before
                // the check can report it.
                SetAttribute("NumPerLicoAut", value);
            }
        }
//***** Childs **************************’
        private Inmueble _Inmueble;
        /// <summary> Establece el domicilio del inmueble de los servicios parciales de construcción prestados. 
        /// Nodo hijo del complemento PARCIALES DE CONSTRUCCIÓN. </summary>
        public Inmueble Inmueble
        {
            get
            {
                // The child is fetched by tag name and cached in _Inmueble through the ref
                // argument, so repeated reads work on one Inmueble.
                return GetChildByType(talnoza.cfdi.v40.Complementos.servicioparcial.Inmueble.tagName, ref _Inmueble);
            }
        }
    }
}
