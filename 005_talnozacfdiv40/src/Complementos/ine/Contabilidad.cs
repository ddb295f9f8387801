/*
 * Models one ine:Contabilidad entry, whose single attribute is an integer id stored as its decimal
 * text.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.ine
{
    public class Contabilidad : Element
    {
        public static string tagName => "ine:Contabilidad";
        public int IdContabilidad
        {
            get { return GetAttribute<int>("IdContabilidad", 0); }
            set
            {
                // The check counts the characters of the integer's text: 123456 passes, while
                // 12345 and 1234567 throw. The getter returns 0 when the attribute is absent.
                if (value.ToString().Length != 6) throw new Exception("El valor de Id Contabilidad no es válido, debe contener 6 caracteres numéricos");
                SetAttribute("IdContabilidad", value.ToString());
            }
        }
        public Contabilidad() { Init(); } public Contabilidad(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }
    }
}
