/*
 * Models the terceros:CuentaPredial node, which holds one attribute, numero. Both constructors
 * call Init to set the tag name, and the setter rejects empty text before storing it.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    public class CuentaPredial : Element
    {
        #region tagName
        public static string tagName
        {
            get
            {
                return "terceros:CuentaPredial";
            }
        }
        #endregion

        #region Constructores

        #region CuentaPredial
        public CuentaPredial()
        {
            Init();
        }

        public CuentaPredial(IDictionary<string, object> element) : base(element)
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
                // Passes null as the fallback, so an unset numero reads as null.
                return GetAttribute("numero", null);
            }
            set
            {
                // An empty string throws System.Exception. A null value throws
                // NullReferenceException instead, because Length is read first.
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Número no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("numero", value);
            }
        }
        #endregion Propiedades
    }
}
