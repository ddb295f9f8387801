using System.Collections.Generic;
namespace talnoza.cfdi.v40.Complementos.ecc12
{
    /// <summary>Constructs.</summary>
    public class Traslados : ComplexElement<Traslado>
    {
        /// <summary> Tag name complete: ecc12:Traslados. </summary>
        new public static string tagName { get { return "ecc12:Traslados"; } }
        /// <summary> Constructs a new empty element with a tagName: ecc12:Traslados. </summary>
        public Traslados() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public Traslados(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: ecc12:Traslados. </summary>
        public override void Init()
        {
            // Collection node for Traslado items. Init only sets the tag name.
            TagName = tagName;
        }
    }
}
