/*
 * Groups Determinado tax lines as the Determinados child of a fuel concept. The generic
 * ComplexElement<Determinado> base holds the items, and Init only assigns the tag name.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.consumodecombustibles11
{
    public class Determinados : ComplexElement<Determinado>
    {
        public static string tagName { get { return "consumodecombustibles11:Determinados"; } }
        
        public Determinados() { Init(); }

        public Determinados(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }
    }
}
