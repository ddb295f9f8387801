/*
 * Complement element whose Init fixes the tag name and writes version 1.0; both constructors call
 * Init, including the one built from an existing element dictionary.
 */
using System;
using System.Collections.Generic;
using Devkron;

namespace talnoza.cfdi.v40.Complementos.divisas
{
    public class Divisas : BaseComplemento
    {
        public static string tagName { get { return "divisas:Divisas"; } }

        public Divisas() { Init(); }
        public Divisas(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
            this.SetAttribute("version", "1.0");
        }

        public string Version { get { return this.GetAttribute("version", (string)null); } }

        /// <summary>
        /// Accepts only the exact lowercase texts compra and venta; anything else, including Compra
        /// or null, throws before the attribute is written.
        /// </summary>
        public string tipoOperacion { get { return this.GetAttribute("tipoOperacion", (string)null); } set { if(value != "compra" && value != "venta"){ throw new Exception("El valor de tipo Operación no es válido, se esperaba: compra ó venta"); } SetAttribute("tipoOperacion", value); } }
    }
}
