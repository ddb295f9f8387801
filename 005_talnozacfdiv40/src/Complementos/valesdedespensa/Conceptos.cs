using System.Collections.Generic;
namespace talnoza.cfdi.v40.Complementos.valesdedespensa
{
    /// <summary>Constructs.</summary>
    public class Conceptos : ComplexElement<Concepto>
    {
        /// <summary> Tag name complete: valesdedespensa:Conceptos. </summary>
        new public static string tagName { get { return "valesdedespensa:Conceptos"; } }
        /// <summary> Constructs a new empty element with a tagName: valesdedespensa:Conceptos. </summary>
        public Conceptos() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public Conceptos(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: valesdedespensa:Conceptos. </summary>
        public override void Init()
        {
            // This is the container for Concepto items, and the item handling lives in
            // ComplexElement. Init only sets the tag name.
            TagName = tagName;
        }
    }
}
