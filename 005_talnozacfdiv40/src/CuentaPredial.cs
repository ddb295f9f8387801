/*
 * Wraps a cfdi:CuentaPredial node that holds only the Numero attribute.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class CuentaPredial : Element
    {
        public static string tagName { get { return "cfdi:CuentaPredial"; } }
        public CuentaPredial()
        {
            Init();
        }

        public CuentaPredial(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }
        #region Numero
        public string Numero
        {
            get { return GetAttribute("Numero", null); }
            set
            {
                // The value must be 1 to 150 characters long and contain at least one ASCII letter
                // or digit; null makes Regex.IsMatch throw ArgumentNullException.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[0-9a-zA-Z]{1,150}") || value.Length > 150 || value.Length < 1)
                {
                    throw new System.Exception("El valor de Número no es válido, debe contener una longitu de de entre 1 a 150 caracteres alfanuméricos.");
                }
                SetAttribute("Numero", value);
            }
        }
        #endregion
    }
}
