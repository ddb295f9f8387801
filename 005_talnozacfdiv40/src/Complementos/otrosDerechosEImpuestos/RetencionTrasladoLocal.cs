/*
 * Common base for local retention and transfer items. Init does nothing, Importe is a plain
 * auto-property that subclasses replace with an attribute-backed one, and EsRetencion defaults to
 * false.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.otrosDerechosEImpuestos
{
    public class RetencionTrasladoLocal : Element
    {
        public RetencionTrasladoLocal() { Init(); }

        /// <summary>
        /// Init is virtual, so when a subclass is being built this call already runs the subclass
        /// Init, which then runs again from the subclass constructor.
        /// </summary>
        public RetencionTrasladoLocal(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
        }

        public virtual Decimal Importe { get; set; }

        public virtual bool EsRetencion { get { return false; } }
    }
}
