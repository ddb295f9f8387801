using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos
{
    /// <summary>
    /// Base of every complement under cfdi:Complemento. Complemento creates the subclass whose
    /// tagName matches the node; a node no subclass claims stays a plain BaseComplemento, whose Init
    /// keeps the tag it was read with.
    /// </summary>
    public class BaseComplemento : Element
    {
        public BaseComplemento()
        {
            Init();
        }

        public BaseComplemento(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }

        public override void Init()
        {
        }
    }
}
