/*
 * Models the terceros:InformacionAduanera node with three attributes: numero and aduana as
 * non-empty text, and fecha as a date stored in yyyy-MM-dd form. Both constructors call Init,
 * which sets the tag name.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    public class InformacionAduanera : Element
    {
        #region tagName
        public static string tagName
        {
            get
            {
                return "terceros:InformacionAduanera";
            }
        }
        #endregion

        #region Constructores

        #region InformacionAduanera
        public InformacionAduanera()
        {
            Init();
        }

        public InformacionAduanera(IDictionary<string, object> element) : base(element)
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
        public string numero
        {
            get
            {
                return GetAttribute("numero", null);
            }
            set
            {
                // Rejects an empty string with System.Exception before anything is stored, so the
                // earlier value stays. A single character such as "1" is enough.
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Número no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("numero", value);
            }
        }

        public DateTime fecha
        {
            get
            {
                // When fecha is not set, the fallback is new DateTime(), which is
                // DateTime.MinValue, 0001-01-01.
                return GetAttribute<DateTime>("fecha", new DateTime());
            }
            set
            {
                // Only the date is written: a value of 2017-11-07 14:30 is stored as "2017-11-07",
                // so the time of day is dropped.
                SetAttribute("fecha", value.ToString("yyyy-MM-dd"));
            }
        }

        public string aduana
        {
            get
            {
                return GetAttribute("aduana", null);
            }
            set
            {
                // Follows the same rule as numero: empty text throws before SetAttribute runs.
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
