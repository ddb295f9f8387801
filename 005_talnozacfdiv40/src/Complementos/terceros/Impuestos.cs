/*
 * Models the terceros:Impuestos node. It has no attributes of its own and reaches two child nodes,
 * Retenciones and Traslados, which are looked up by their tag names.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    public class Impuestos : Element
    {
        #region tagName
        public static string tagName
        {
            get
            {
                return "terceros:Impuestos";
            }
        }
        #endregion

        #region Constructores

        #region Impuestos
        public Impuestos()
        {
            Init();
        }

        public Impuestos(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }

        #endregion
        #endregion Constructores

        #region Elementos

        #region Retenciones
        /// <summary>
        /// Cache field passed by reference to GetChildByType together with the tag name, so the
        /// lookup can keep its result between calls.
        /// </summary>
        private Retenciones _Retenciones;
        public Retenciones Retenciones
        {
            get
            {
                return GetChildByType(Retenciones.tagName, ref _Retenciones);
            }
        }
        #endregion Retenciones
        #region Traslados
        /// <summary>
        /// Follows the same pattern as _Retenciones, keyed by the Traslados tag name.
        /// </summary>
        private Traslados _Traslados;
        public Traslados Traslados
        {
            get
            {
                return GetChildByType(Traslados.tagName, ref _Traslados);
            }
        }
        #endregion Traslados

        #endregion Elementos
    }
}
