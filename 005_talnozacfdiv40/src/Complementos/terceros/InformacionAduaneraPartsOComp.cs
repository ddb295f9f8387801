using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    public class InformacionAduaneraPartsOComp : Element
    {
        #region tagName
        public static string tagName
        {
            get
            {
                // Uses the same tag name as terceros InformacionAduanera, so both classes read and
                // write the same elements.
                return "terceros:InformacionAduanera";
            }
        }
        #endregion

        #region Constructores

        #region InformacionAduaneraPartsOComp
        public InformacionAduaneraPartsOComp()
        {
            Init();
        }

        public InformacionAduaneraPartsOComp(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }

        #endregion
        #endregion Constructores

        #region Propiedades
        /// <summary>
        /// Número de trámite del pedimento
        /// </summary>
        public string numero
        {
            get
            {
                return GetAttribute("numero", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Número no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("numero", value);
            }
        }
        /// <summary>
        /// Atributo requerido para precisar la fecha en la que se incorporan las mercancías de procedencia extranjera al régimen aduanero respectivo con motivo de la importación definitiva, en los siguientes términos: AAAA-MM-DD. Ejemplo: 2017-11-07
        /// </summary>
        public DateTime fecha
        {
            get
            {
                return GetAttribute<DateTime>("fecha", new DateTime());
            }
            set
            {
                // Written as a year-month-day date; the time part is dropped.
                SetAttribute("fecha", value.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Aduana por la que ingresan las mercancías al país
        /// </summary>
        public string aduana
        {
            get
            {
                return GetAttribute("aduana", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Aduana no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("aduana", value);
            }
        }
        #endregion Propiedades
    }
}
