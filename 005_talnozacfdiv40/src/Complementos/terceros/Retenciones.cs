using System.Collections.Generic;
using Devkron;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    /// <summary>
    /// Este elemento es requerido para expresar el conjunto de retenciones referentes a los impuestos aplicables.
    /// </summary>
    public class Retenciones : ComplexElement<Retencion>
    {
        /// <summary>
        /// The "terceros:" prefix comes from this tag name, not from the folder the file sits in,
        /// so it has to match the namespace the serializer writes for this element.
        /// </summary>
        public static string tagName { get { return "terceros:Retenciones"; } }

        public Retenciones() { Init(); }
        public Retenciones(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            // Init runs in both constructors, so an element built from a dictionary also gets its
            // tag name reset.
            this.TagName = tagName;
        }
    }
}
