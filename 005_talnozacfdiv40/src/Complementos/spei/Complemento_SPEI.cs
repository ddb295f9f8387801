using System.Collections.Generic;
namespace talnoza.cfdi.v40.Complementos.spei
{
    /// <summary>Constructs.</summary>
    public class Complemento_SPEI : BaseComplemento
    {
        /// <summary> Tag name complete: spei:Complemento_SPEI. </summary>
        new public static string tagName { get { return "spei:Complemento_SPEI"; } }
        /// <summary> Constructs a new empty element with a tagName: spei:Complemento_SPEI. </summary>
        public Complemento_SPEI() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public Complemento_SPEI(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: spei:Complemento_SPEI. </summary>
        public override void Init()
        {
            // Only the tag name is set. The element has no Version and no attributes of its own
            // here.
            TagName = tagName;
        }
    }
}
