using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.ventavehiculos
{
    public class InformacionAduanera : Element
    {
        #region tagName

        /// <summary>Información aduanera de los vehículos</summary>
        public static string tagName
        {
            get
            {
                // The prefix "ventavehiculos" must match the namespace prefix the document
                // declares for this add-on.
                return "ventavehiculos:InformacionAduanera";
            }
        }

        #endregion tagName

        #region Constructores

        /// <summary>Información aduanera de los vehículos</summary>
        public InformacionAduanera()
        {
            Init();
        }

        /// <summary>Información aduanera de los vehículos</summary>
        public InformacionAduanera(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        #endregion Constructores

        #region Init

        /// <summary>Inicializa el elemento</summary>
        public override void Init()
        {
            TagName = tagName;
        }

        #endregion Init

        #region Propiedades

        /// <summary>Número de trámite del pedumento. Atributo requerido para indicar un número de trámite de pedimento que conste de 15 posiciones numéricas conforme al formato de pedimento establecido por el SAT</summary>
        public string numero
        {
            get
            {
                return GetAttribute("numero", null);
            }
            set
            {
                // Only the empty string is rejected; null and whitespace pass through to
                // SetAttribute.
                if (value == "")
                {
                    throw new System.Exception("El valor de Número es requerido");
                }

                SetAttribute("numero", value);
            }
        }

        /// <summary>Atributo requerido para precisar la fecha en la que se incorporan las mercancías de procedencia extranjera al régimen aduanero respectivo con motivo de la importación definitiva, en los siguientes términos: AAAA-MM-DD. Ejemplo: 2017-11-07</summary>
        public System.DateTime fecha
        {
            get
            {
                return GetAttribute<System.DateTime>("fecha", new System.DateTime());
            }
            set
            {
                // DateTime.ToString() never yields an empty string, so this check never throws.
                if (value.ToString() == "")
                {
                    throw new System.Exception("El valor de Fecha es requerido");
                }

                // The format is fixed to year-month-day with dashes, for example 2017-11-07,
                // regardless of the current culture.
                SetAttribute("fecha", value.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>Aduana por la que ingresan las mercancías al país. Atributo opcional para precisar la aduana por la que ingresan las mercancías de procedencia extranjera al territorio nacional</summary>
        public string aduana
        {
            get
            {
                return GetAttribute("aduana", null);
            }
            set
            {
                SetAttribute("aduana", value);
            }
        }

        #endregion Propiedades
    }
}
