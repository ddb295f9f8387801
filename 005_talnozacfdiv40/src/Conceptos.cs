/*
 * Lists cfdi:Concepto items under a cfdi:Conceptos node; reflection stays off, so every child is
 * wrapped as a plain Concepto.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class Conceptos : ComplexElement<Concepto>
    {
        public static string tagName { get { return "cfdi:Conceptos"; } }
        public Conceptos()
        {
            Init(); 
        }

        public Conceptos(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }
    }
}
