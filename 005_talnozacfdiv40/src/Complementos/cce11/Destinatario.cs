/*
 * Models the cce11:Destinatario element: a tax id checked only for length, a name checked for
 * length and pipes, and a Domicilio child found by tag name. Both setters throw before writing, so
 * a refused value never reaches the attribute store.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.cce11
{
    public class Destinatario : Element
    {
        public static string tagName => "cce11:Destinatario";
        public string NumRegIdTrib
        {
            get { return GetAttribute("NumRegIdTrib", null); }
            set
            {
                // Only the length is tested, 6 to 40 characters: "123456" passes and "12345"
                // throws. A null value fails on Length.
                if (value.Length < 6 || value.Length > 40)
                    throw new Exception("El valor de Num. Reg. Id Trib. no es válido, debe contener una longitud mínima de 6 caracteres y máxima de 40");
                SetAttribute("NumRegIdTrib", value);
            }
        }
        public string Nombre
        {
            get { return GetAttribute("Nombre", null); }
            set
            {
                if (Regex.IsMatch(value, "[|]{1,300}") || value.Length < 1 || value.Length > 300)
                    throw new Exception("El valor de Nombre no es válido, debe contener una longitud mínima de 1 carácter, máxima de 300 y no debe contener |");

                SetAttribute("Nombre", value);
            }
        }
        private DomicilioDestinatario _DomicilioDestinatario;
        /// <summary>
        /// The child is looked up under "cce11:Domicilio", the same tag DomicilioEmisor and
        /// DomicilioReceptor use, so the tag alone does not tell the three apart.
        /// </summary>
        public DomicilioDestinatario DomicilioDestinatario => GetChildByType(DomicilioDestinatario.tagName, ref _DomicilioDestinatario);
        public Destinatario() { Init(); } public Destinatario(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }
  
    }
}
