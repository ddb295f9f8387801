/*
 * Collection element for cfdi:Traslados holding Traslado items. ComplexElement<Traslado> does the
 * child handling, and Init, run by both constructors, sets the tag name.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class Traslados : ComplexElement<Traslado>
    {
        public static string tagName
        {
            get { return "cfdi:Traslados"; }
        }

        public Traslados()
        {
            Init();
        }
        public Traslados(IDictionary<string, object> element)
            : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }
    }
}
