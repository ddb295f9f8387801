/*
 * Copies each attribute of an XML element into an ElementCFDI's Attributes, keyed by the
 * attribute's qualified name, prefix included.
 */
using System.Xml;

namespace talnoza.cfdi.v33
{
    public static class ElementCFDITools
    {
        public static void LoadAttributes(ElementCFDI itm, XmlElement element)
        {
            foreach ( XmlAttribute attr in element.Attributes )
            {
                itm.Attributes[ attr.Name ] = attr.Value;
            }
        }
    }
}
