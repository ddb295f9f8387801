/*
 * Holds the list of ConceptoConsumoDeCombustibles items under one tag through
 * ComplexElement<ConceptoConsumoDeCombustibles>. Init only sets the tag name, and both
 * constructors run it after the base constructor.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.consumodecombustibles11
{
    public class Conceptos : ComplexElement<ConceptoConsumoDeCombustibles>
    {
        public static string tagName { get { return "consumodecombustibles11:Conceptos"; } }

        public Conceptos() { Init(); }

        public Conceptos(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }
    }
}
