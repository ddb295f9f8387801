using System.Collections.Generic;
using System;
namespace talnoza.cfdi.v40.Complementos.valesdedespensa
{
    /// <summary>Constructs.</summary>
    public class ValesDeDespensa : BaseComplemento
    {
        /// <summary> Tag name complete: valesdedespensa:ValesDeDespensa. </summary>
        new public static string tagName { get { return "valesdedespensa:ValesDeDespensa"; } }
        /// <summary> Constructs a new empty element with a tagName: valesdedespensa:ValesDeDespensa. </summary>
        public ValesDeDespensa() {Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public ValesDeDespensa(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: valesdedespensa:ValesDeDespensa. </summary>
        public override void Init()
        {
            TagName = tagName;
            // Version is always reset to "1.0", even after loading a dictionary, and no setter
            // exists.
            SetAttribute("Version", "1.0");
        }
//***** Attributes **************************
        /// <summary> Atributo requerido para expresar la versión del complemento VALES DE DESPENSA. </summary>
        public string Version
        {
            get
            {
                return GetAttribute(@"Version");
            }
        }

        /// <summary> Atributo opcional para expresar el tipo de operación del vale electrónico. El SAT tiene un catalogo
        /// de las opciones disponibles. No tiene longitud máxima, pero si una mínima de 1 carácter. </summary>
        public string tipoOperacion
        {
            get
            {
                return GetAttribute(@"tipoOperacion");
            }
            set
            {
                // There is a minimum length of 1 and no maximum. Although the attribute is
                // optional, "" throws, so leave it unset instead.
                if (value.Length < 1 )
                {
                    throw new System.Exception(@"El valor de tipo Operación no es válido, la longitud mínima permitida es de 1 carácter");
                }
                SetAttribute("tipoOperacion", value);
            }
        }

        /// <summary> Atributo requerido para expresar el registro patronal del emisor. Este atributo requiere una longitud máxima de 20 caracteres y mínima de 1. </summary>
        public string registroPatronal
        {
            get
            {
                return GetAttribute(@"registroPatronal");
            }
            set
            {
                if (value.Length < 1 || value.Length > 20 )
                {
                    throw new System.Exception(@"El valor de Registro Patronal no es válido, la longitud máxima permitida es de 20 caracteres y mínima de 1");
                }
                SetAttribute("registroPatronal", value);
            }
        }

        /// <summary> Atributo requerido para expresar la cuenta del patrón donde los recursos son abonados. Este atributo requiere una longitud
        /// máxima de 20 caracteres y mínima de 1. </summary>
        public string numeroDeCuenta
        {
            get
            {
                return GetAttribute(@"numeroDeCuenta");
            }
            set
            {
                if (value.Length < 1 || value.Length > 20 )
                {
                    throw new System.Exception(@"El valor de Numero De Cuenta no es válido, la longitud máxima permitida es de 20 caracteres y mínima de 1");
                }
                SetAttribute("numeroDeCuenta", value);
            }
        }

        /// <summary> Atributo requerido para expresar la suma total del vale de despesa. </summary>
        public decimal total
        {
            get
            {
                return GetAttribute<decimal>(@"total");
            }
            set
            {
                // Math.Round without a mode uses banker's rounding, so 2.345 becomes "2.34", while
                // Concepto.importe gives "2.35" for the same value. A sum of items can therefore
                // differ from this total by a cent. "0.00" keeps the leading zero, so 0.5 becomes
                // "0.50".
                SetAttribute("total", Math.Round(value, 2).ToString(@"0.00"));
            }
        }
//***** Childs **************************’
        private Conceptos _Conceptos;
        /// <summary> Elemento requerido para expresar los datos generales de los conceptos adquiridos. </summary>
        public Conceptos Conceptos
        {
            get
            {
                // The child is cached in _Conceptos through the ref argument, and later reads
                // return the same container.
                return GetChildByType(talnoza.cfdi.v40.Complementos.valesdedespensa.Conceptos.tagName, ref _Conceptos);
            }
        }
    }
}
