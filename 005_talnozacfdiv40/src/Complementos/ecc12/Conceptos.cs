using System.Collections.Generic;
namespace talnoza.cfdi.v40.Complementos.ecc12
{
    /// <summary>Constructs.</summary>
    public class Conceptos : ComplexElement<ConceptoEstadoDeCuentaCombustible>
    {
        /// <summary> Tag name complete: ecc12:Conceptos. </summary>
        new public static string tagName { get { return "ecc12:Conceptos"; } }
        /// <summary> Constructs a new empty element with a tagName: ecc12:Conceptos. </summary>
        public Conceptos() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public Conceptos(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: ecc12:Conceptos. </summary>
        public override void Init()
        {
            // Holds ConceptoEstadoDeCuentaCombustible items through ComplexElement. Init only
            // names the tag.
            TagName = tagName;
        }
    }
}
