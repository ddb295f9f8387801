using System.Collections.Generic;
using System;
namespace talnoza.cfdi.v40.Complementos.ecc12
{
    /// <summary>Constructs.</summary>
    public class EstadoDeCuentaCombustible : BaseComplemento
    {
        /// <summary> Tag name complete: ecc12:EstadoDeCuentaCombustible. </summary>
        new public static string tagName { get { return "ecc12:EstadoDeCuentaCombustible"; } }
        /// <summary> Constructs a new empty element with a tagName: ecc12:EstadoDeCuentaCombustible. </summary>
        public EstadoDeCuentaCombustible() {Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public EstadoDeCuentaCombustible(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: ecc12:EstadoDeCuentaCombustible. </summary>
        public override void Init()
        {
            TagName = tagName;
            // Version and TipoOperacion are fixed in every Init, which also overrides loaded
            // values. Neither property has a setter.
            SetAttribute("Version", "1.2");
            SetAttribute("TipoOperacion", "Tarjeta");
        }
//***** Attributes **************************
        /// <summary> Atributo requerido para indicar la versión del complemento. </summary>
        public string Version
        {
            get
            {
                return GetAttribute(@"Version");
            }
        }

        /// <summary> Atributo requerido para indicar el tipo de uso de la nota de consumo. </summary>
        public string TipoOperacion
        {
            get
            {
                return GetAttribute(@"TipoOperacion");
            }
        }

        /// <summary> Atributo requerido para expresar el número de cuenta para el monedero electrónico.
        /// Este atributo requiere una longitud mínima de un carácter y máxima de 50. </summary>
        public string NumeroDeCuenta
        {
            get
            {
                return GetAttribute(@"NumeroDeCuenta");
            }
            set
            {
                // The account number must have 1 to 50 characters. A null value throws
                // NullReferenceException.
                if (value.Length < 1 || value.Length > 50)
                {
                    throw new System.Exception(@"El valor de Número De Cuenta no es válido, la longitud máxima permitida es de 50 caracteres y mínima de 1");
                }
                SetAttribute("NumeroDeCuenta", value);
            }
        }

        /// <summary> Atributo requerido para expresar la suma de los importes antes de impuestos de la nota consumo.
        /// No puede superar los 14 caracteres antes del punto y el número máximo de decimales
        /// aceptados para la cifra es de 2.  </summary>
        public decimal SubTotal
        {
            get
            {
                return GetAttribute<decimal>(@"SubTotal");
            }
            set
            {
                // The pattern checks culture-dependent text and accepts an optional fractional part in the
                // string. Banker's rounding then applies, so 10.125 becomes "10.12", unlike the
                // AwayFromZero rounding of the concept Importe.
                if(!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,14}(.([0-9]{1,2}))?")) 
                {
                    throw new System.Exception(@"El valor de SubTotal no es válido, puede ingresar hasta 14 digitos antes del punto decimal y 2 como máximo despues del punto.");
                }
                SetAttribute("SubTotal", Math.Round(value, 2).ToString(@"0.00"));
            }
        }

        /// <summary> Atributo requerido para expresar la suma de los importes de la nota consumo incluyendo impuestos. </summary>
        public decimal Total
        {
            get
            {
                return GetAttribute<decimal>(@"Total");
            }
            set
            {
                // Same pattern and banker's rounding as SubTotal. Nothing ties Total to SubTotal
                // or to the concept amounts.
                if(!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,14}(.([0-9]{1,2}))?")) 
                {
                    throw new System.Exception(@"El valor de Total no es válido, puede ingresar hasta 14 digitos antes del punto decimal y 2 como máximo despues del punto.");
                }
                SetAttribute("Total", Math.Round(value, 2).ToString(@"0.00"));
            }
        }
//***** Childs **************************’
        private Conceptos _Conceptos;
        /// <summary> Elemento requerido para expresar los datos generales de los conceptos que amparan la
        /// nota de consumo. </summary>
        public Conceptos Conceptos
        {
            get
            {
                // The required Conceptos child is cached in _Conceptos on first access.
                return GetChildByType(talnoza.cfdi.v40.Complementos.ecc12.Conceptos.tagName, ref _Conceptos);
            }
        }
    }
}
