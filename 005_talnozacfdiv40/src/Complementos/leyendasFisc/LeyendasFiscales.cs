using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.leyendasFisc
{
    /// <summary>
    /// Para poder dar cumplimiento a esta disposición fiscal, a partir de 01-01-2018
    /// </summary>
    public class LeyendasFiscales : BaseComplemento
    {
        #region tagName

        /// <summary>
        /// Para poder dar cumplimiento a esta disposición fiscal, a partir de 01-01-2018
        /// </summary>
        public static string tagName
        {
            get
            {
                return "leyendasFisc:LeyendasFiscales";
            }
        }

        #endregion tagName

        #region Constructores

        /// <summary>
        /// Para poder dar cumplimiento a esta disposición fiscal, a partir de 01-01-2018
        /// </summary>
        public LeyendasFiscales()
        {
            Init();
        }

        /// <summary>
        /// Para poder dar cumplimiento a esta disposición fiscal, a partir de 01-01-2018
        /// </summary>
        public LeyendasFiscales(IDictionary<string, object> element) : base(element)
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
        /// Atributo requerido con el Número de Versión del Complemento Leyendas Fiscales
        /// </summary>
        public string Version
        {
            get
            {
                return GetAttribute("Version", null);
            }
        }
        #endregion Propiedades

        #region Elementos

        private Leyenda _Leyenda;
        /// <summary>
        /// Nodo opcional para colocar el texto de la leyenda correspondiente seleccionada
        /// </summary>
        public Leyenda Leyenda
        {
            get
            {
                // Only one Leyenda is reachable through this property.
                return GetChildByType(Leyenda.tagName, ref _Leyenda);
            }
        }
        #endregion Elementos
    }
}
