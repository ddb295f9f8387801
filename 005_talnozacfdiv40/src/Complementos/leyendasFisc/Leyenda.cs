using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.leyendasFisc
{
    /// <summary>
    /// Nodo opcional para colocar el texto de la leyenda correspondiente seleccionada
    /// </summary>
    public class Leyenda : Element
    {
        #region tagName

        /// <summary>
        /// Nodo opcional para colocar el texto de la leyenda correspondiente seleccionada
        /// </summary>
        public static string tagName
        {
            get
            {
                return "leyendasFisc:Leyenda";
            }
        }

        #endregion tagName

        #region Constructores

        /// <summary>Nodo opcional para colocar el texto de la leyenda correspondiente seleccionada</summary>
        public Leyenda()
        {
            Init();
        }

        /// <summary>Nodo opcional para colocar el texto de la leyenda correspondiente seleccionada</summary>
        public Leyenda(IDictionary<string, object> element) : base(element)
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
        /// Atributo requerido para expresar el sustento formal para aplicar un beneficio o estímulo fiscal, para este caso, pueden ser ciertos contribuyentes clasificados como micro, pequeñas o medianas empresas
        /// </summary>
        public string disposicionFiscal
        {
            get
            {
                return GetAttribute("disposicionFiscal", null);
            }
            set
            {
                // Anchored, so only uppercase A to Z letters are accepted: "ISR" passes, while
                // "ISR." and accented letters fail. The length check rejects the empty string,
                // which the pattern alone would allow.
                if (!Regex.IsMatch(value, @"^[A-Z]*$") || value.Length < 1)
                {
                    throw new System.Exception("El valor de disposición Fiscal no es válido, debe contener al menos 1 carácter o expresarse en siglas de mayúsculas y sin puntación, ejemplo: ISR");
                }
                SetAttribute("disposicionFiscal", value);
            }
        }

        /// <summary>
        /// Atributo requerido para expresar la norma
        /// </summary>
        public string norma
        {
            get
            {
                return GetAttribute("norma", null);
            }
            set
            {
                // Rejects the empty string; null throws NullReferenceException.
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Norma no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("norma", value);
            }
        }

        /// <summary>
        /// Expresar el texto de la leyenda correspondiente de acuerdo con los anexos de la RMF vigente, a la disposición fiscal seleccionada
        /// </summary>
        public string textoLeyenda
        {
            get
            {
                return GetAttribute("textoLeyenda", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de texto Leyenda no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("textoLeyenda", value);
            }
        }
        #endregion Propiedades
    }
}
