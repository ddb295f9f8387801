/*
 * Models cce11:Emisor with one validated attribute, Curp, and a Domicilio child wrapped as
 * DomicilioEmisor through GetChildByType.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.cce11
{
    public class Emisor : Element
    {
        public static string tagName => "cce11:Emisor";
        public string Curp
        {
            get { return GetAttribute("Curp", null); }
            set
            {
                // Every match of this unanchored pattern is exactly 18 characters, so with the
                // length test the whole value must fit it. That means four letters, six date
                // digits with month 01 to 12 and day 01 to 31, M or H, a listed two-letter code,
                // three consonants, one letter or digit, and one digit. Lowercase input fails.
                if (!Regex.IsMatch(value, "[A-Z][AEIOUX][A-Z]{2}[0-9]{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])[MH]([ABCMTZ]S|[BCJMOT]C|[CNPST]L|[GNQ]T|[GQS]R|C[MH]|[MY]N|[DH]G|NE|VZ|DF|SP)[BCDFGHJ-NP-TV-Z]{3}[0-9A-Z][0-9]") || value.Length != 18)
                    throw new Exception("El valor de Curp no es válido, debe contener una longitud de 18 caracteres y ser una cadena válida para Curp");

                SetAttribute("Curp", value);
            }
        }
        private DomicilioEmisor _DomicilioEmisor;
        public DomicilioEmisor DomicilioEmisor => GetChildByType(DomicilioEmisor.tagName, ref _DomicilioEmisor);
        public Emisor() { Init(); } public Emisor(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }

    }
}
