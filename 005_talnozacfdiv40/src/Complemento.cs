/*
 * Lists cfdi:Complemento children. Because Init turns on UseReflection, each item is created as
 * the BaseComplemento subclass whose static tagName matches the node's name, falling back to
 * BaseComplemento.
 */
using talnoza.cfdi.v40.Complementos;
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class Complemento : ComplexElement<BaseComplemento>
    {
        public static string tagName { get { return "cfdi:Complemento"; } }
        public Complemento()
        {
            Init();
        }

        public Complemento(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
            UseReflection = true;
        }
    }
}
