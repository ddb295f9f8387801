using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.vehiculousado
{
    /// <summary>
    /// Complemento para “Comprobante de operaciones con Vehículos Usados” 
    /// </summary>
    public class InformacionAduanera : Element
    {
        #region tagName
        /// <summary>
        /// Complemento para “Comprobante de operaciones con Vehículos Usados” 
        /// </summary>
        public static string tagName
        {
            get
            {
                return "vehiculousado:InformacionAduanera";
            }
        }
        #endregion tagName

        #region Constructores

        /// <summary>
        /// Complemento para “Comprobante de operaciones con Vehículos Usados” 
        /// </summary>
        public InformacionAduanera()
        {
            Init();
        }

        /// <summary>
        /// Complemento para “Comprobante de operaciones con Vehículos Usados” 
        /// </summary>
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
        /// <summary>
        /// Atributo requerido para precisar el número de la aduana por la que ingresó la mercancía de procedencia extranjera
        /// </summary>
        public string numero
        {
            get
            {
                return GetAttribute("numero", null);
            }
            set
            {
                // Rejects the empty string; null throws NullReferenceException instead of this
                // message.
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Número no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("numero", value);
            }
        }

        /// <summary>
        /// Atributo requerido para precisar la fecha en la que se incorporan las mercancías de procedencia extranjera al régimen aduanero respectivo con motivo de la importación definitiva
        /// </summary>
        public DateTime fecha
        {
            get
            {
                return GetAttribute<DateTime>("fecha", new DateTime());
            }
            set
            {
                // Written as a year-month-day date with no time part; unlike the vehicle-sale
                // variant there is no emptiness check.
                SetAttribute("fecha", value.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// Atributo requerido para precisar el número de la aduana por la que ingresó la mercancía de procedencia extranjera
        /// </summary>
        public string aduana
        {
            get
            {
                return GetAttribute("aduana", null);
            }
            set
            {
                // Same rule as numero: at least one character.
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
