using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.detallista
{
    public class detallista : BaseComplemento
    {
        #region tagName
        public static string tagName
        {
            get
            {
                return "detallista:detallista";
            }
        }
        #endregion
        #region Constructores

        #region detallista
        public detallista()
        {
            Init();
        }

        public detallista(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
            // These three fixed values are set in every constructor, even when loading from a
            // dictionary, and have no setters.
            SetAttribute("type", "SimpleInvoiceType");
            SetAttribute("contentVersion", "1.3.1");
            SetAttribute("documentStructureVersion", "AMC8.1");
        }

        #endregion

        #endregion Constructores

        #region Propiedades
        /// <summary>
        /// Nodo requerido para capturar el tipo de mensaje AMC enviado. El valor registrado de este atributo debe ser igual a: "SimpleInvoiceType"
        /// </summary>
        public string type
        {
            get
            {
                return GetAttribute("type", null);
            }
        }
        /// <summary>
        /// Atributo requerido para capturar la versión del documento. El valor registrado de este atributo debe ser igual a: "1.3.1"
        /// </summary>
        public string contentVersion
        {
            get
            {
                return GetAttribute("contentVersion", null);
            }
        }
        /// <summary>
        /// Atributo requerido para capturar la versión del estándar AMC. El valor registrado de este atributo debe ser igual a: "AMC8.1"
        /// </summary>
        public string documentStructureVersion
        {
            get
            {
                return GetAttribute("documentStructureVersion", null);
            }
        }
        /// <summary>
        /// Atributo requerido para capturar el estado documento CFDI. Los valores de este atributo pueden ser:
        /// ORIGINAL: Factura electrónica original 
        /// COPY: Se utiliza en el caso que se requiera una re-transmisión o una copia del CFDI 
        /// REEMPLAZA: Utilizado en caso de enviar un CFDI que reemplace a otro que ya tenga enviado 
        /// DELETE: Utilizado en caso de enviar un CFDI que cancele a uno ya enviado
        /// </summary>
        public string documentStatus
        {
            get
            {
                return GetAttribute("documentStatus", null);
            }
            set
            {
                // The match is exact and case-sensitive; "original" or null is rejected.
                if (value != "ORIGINAL" && value != "COPY" && value != "REEMPLAZA" && value != "DELETE")
                {
                    throw new System.Exception("El valor de Document Status no es válido, se esperaba: ORIGINAL, COPY, REEMPLAZA, DELETE");
                }
                SetAttribute("documentStatus", value);
            }
        }
        #endregion Propiedades
    }
}
