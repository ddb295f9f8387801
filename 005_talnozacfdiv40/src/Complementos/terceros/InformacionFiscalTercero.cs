/*
 * Models the terceros:InformacionFiscalTercero node, the third party's address, as ten string
 * attributes read and written through GetAttribute and SetAttribute. Both constructors call Init,
 * which only sets the tag name. Each setter checks the value before storing it, so a rejected
 * value leaves the earlier attribute untouched. Nine setters require at least one character, while
 * codigoPostal requires exactly five. The getters pass null as the fallback, so an unset attribute
 * reads as null.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    public class InformacionFiscalTercero : Element
    {
        #region tagName
        public static string tagName
        {
            get
            {
                return "terceros:InformacionFiscalTercero";
            }
        }
        #endregion

        #region Constructores

        #region InformacionFiscalTercero
        public InformacionFiscalTercero()
        {
            Init();
        }

        public InformacionFiscalTercero(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        /// <summary>
        /// Runs after the base constructor in both constructors, so the tag name is set even when
        /// the node is built from an existing dictionary.
        /// </summary>
        public override void Init()
        {
            TagName = tagName;
        }

        #endregion
        #endregion Constructores

        #region Propiedades
        public string calle
        {
            get
            {
                return GetAttribute("calle", null);
            }
            set
            {
                // A null value throws NullReferenceException when Length is read, not the
                // System.Exception below. An empty string gets the message.
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Calle no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("calle", value);
            }
        }

        public string noExterior
        {
            get
            {
                return GetAttribute("noExterior", null);
            }
            set
            {
                // No upper length limit applies here, so "S/N" or "125" both pass.
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de No. Exterior no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("noExterior", value);
            }
        }

        public string noInterior
        {
            get
            {
                return GetAttribute("noInterior", null);
            }
            set
            {
                // The same one-character minimum applies to noInterior. The attribute stays unset
                // only if the setter is never called.
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de No. Interior no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("noInterior", value);
            }
        }

        public string colonia
        {
            get
            {
                return GetAttribute("colonia", null);
            }
            set
            {
                // Whitespace counts as content: " " has length 1 and is accepted.
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Colonia no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("colonia", value);
            }
        }

        public string localidad
        {
            get
            {
                return GetAttribute("localidad", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Localidad no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("localidad", value);
            }
        }

        public string referencia
        {
            get
            {
                return GetAttribute("referencia", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Referencia no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("referencia", value);
            }
        }

        public string municipio
        {
            get
            {
                return GetAttribute("municipio", null);
            }
            set
            {
                // No catalog or format check is made here or in estado and pais, so any non-empty
                // text is stored as given.
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Municipio no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("municipio", value);
            }
        }

        public string estado
        {
            get
            {
                return GetAttribute("estado", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Estado no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("estado", value);
            }
        }

        public string pais
        {
            get
            {
                return GetAttribute("pais", null);
            }
            set
            {
                // Stored as given, so "MX" and "México" are both accepted.
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de País no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("pais", value);
            }
        }

        public string codigoPostal
        {
            get
            {
                return GetAttribute("codigoPostal", null);
            }
            set
            {
                // Only the length is checked, not the characters: "06600" passes, "6600" and
                // "066000" throw, and "ABCDE" is also accepted.
                if (value.Length != 5)
                {
                    throw new System.Exception("El valor de Código Postal no es válido, debe contener 5 caracteres");
                }
                // Stored as text, so a leading zero such as the one in "06600" is kept.
                SetAttribute("codigoPostal", value);
            }
        }
        #endregion Propiedades
    }
}
