using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.aieps
{
    /// <summary>
    /// Complemento para registrar las disminuciones de IEPS y retenciones de ISR de CFDI por pagar a consumidor final o públicos en general
    /// </summary>
    public class acreditamientoIEPS : BaseComplemento
    {
        #region tagName

        /// <summary>
        /// Complemento para registrar las disminuciones de IEPS y retenciones de ISR de CFDI por pagar a consumidor final o públicos en general
        /// </summary>
        public static string tagName
        {
            get
            {
                return "aieps:acreditamientoIEPS";
            }
        }

        #endregion tagName

        #region Constructores

        /// <summary>
        /// Complemento para registrar las disminuciones de IEPS y retenciones de ISR de CFDI por pagar a consumidor final o públicos en general
        /// </summary>
        public acreditamientoIEPS()
        {
            Init();
        }

        /// <summary>
        /// Complemento para registrar las disminuciones de IEPS y retenciones de ISR de CFDI por pagar a consumidor final o públicos en general
        /// </summary>
        public acreditamientoIEPS(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        #endregion Constructores

        #region Init

        /// <summary>Inicializa el elemento</summary>
        public override void Init()
        {
            TagName = tagName;
            // Init overwrites any loaded Version with 1.0.
            SetAttribute("Version", "1.0");
        }
        #endregion Init

        #region Propiedades
        /// <summary>
        /// Atributo que define la Tarifa (TAR) de IEPS total que corresponde a los conceptos de la operación manifestada en el complemento
        /// Valores: 001, 005, 008, 009, 010, 021, etc...
        /// </summary>
        public string TAR
        {
            get
            {
                return GetAttribute("TAR", null);
            }
            set
            {
                // Only the length is checked: "001" passes, and so does "A1B". Null throws
                // NullReferenceException.
                if (value.Length != 3)
                {
                    throw new System.Exception("El valor de TAR no es válido, debe contener una longitud de 3 caracteres numéricos");
                }
                SetAttribute("TAR", value);
            }
        }
        #endregion Propiedades
    }
}
