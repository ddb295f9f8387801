/*
 * Turns complement XML into Complemento objects. FabricaComplementos picks a typed class for three
 * known complements, either by namespace URI or by element local name. Anything else falls back to
 * GComplemento, which copies any element tree attribute by attribute. The typed classes read their
 * values through xPathNode, which parses its own copy of the XML and evaluates XPath against it
 * with a caller-supplied prefix map. For that reason each factory branch registers exactly the
 * prefix the chosen class's expressions use, and any exception while building becomes a null
 * result.
 */
namespace talnoza.cfdi.v33.complementos
{
        public class GComplemento : Complemento
        {
                public GComplemento(string xml)
                {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        // With XmlResolver set to null, LoadXml does not fetch external resources
                        // such as DTDs referenced by the input.
                        doc.XmlResolver = null;
                        doc.LoadXml(xml);
                        this.Id = doc.DocumentElement.LocalName;
                        // Id and Prefix come from the root element; for example, a root
                        // nomina12:Nomina gives Id 'Nomina' and Prefix 'nomina12'.
                        this.Prefix = doc.DocumentElement.Prefix;
                        // Only the nomina12 prefix gets a namespace and xsd here; for any other
                        // prefix, stNamespace and stxsd keep whatever value they already had.
                        switch(this.Prefix)
                        {
                                case "nomina12":
                                        this.stxsd = "http://www.sat.gob.mx/sitio_internet/cfd/nomina/nomina12.xsd";
                                        this.stNamespace = "http://www.sat.gob.mx/nomina12";
                                break;
                        }
                        load(doc.DocumentElement, this);
                }

                /// <summary>
                /// Recursively copies node into dest: first every attribute under its qualified
                /// name, then each element child as a new ElementCFDI, which this same method fills
                /// before it is attached.
                /// </summary>
                private void load(System.Xml.XmlElement node, ElementCFDI dest)
                {
                        // XmlElement.Attributes also contains namespace declarations, so
                        // attributes such as xmlns:nomina12 are copied like any other attribute.
                        foreach (System.Xml.XmlAttribute atti in node.Attributes)
                            dest.Attributes.Add(atti.Name, atti.Value);
                        ElementCFDI newCh;
                        // Only element children are copied; text, comment or whitespace nodes
                        // are skipped.
                        foreach (System.Xml.XmlElement child in System.Linq.Enumerable.OfType<System.Xml.XmlElement>(node.ChildNodes))
                        {
                                newCh = new ElementCFDI();
                                newCh.Id = child.LocalName;
                                newCh.Prefix = child.Prefix;
                                load(child, newCh);
                                // Each child gets a fresh GUID key in N format (32 hex digits), so
                                // repeated sibling elements with the same name never collide in
                                // Childs.
                                dest.Childs.Add(System.Guid.NewGuid().ToString("N"), newCh);
                        }
                }
        }


        
        /// <summary>
        /// Wraps a private XmlDocument copy together with a namespace manager and a navigator, so
        /// callers can read single values by XPath.
        /// </summary>
        public class xPathNode
        {

                private System.Xml.XmlDocument doc = null;
                private System.Xml.XmlNamespaceManager nsm = null;
                private System.Xml.XPath.XPathNavigator Nav = null;

                public xPathNode(System.Xml.XmlElement item, System.Collections.Generic.IDictionary<string,string> prefixes)
                {
                        doc = new System.Xml.XmlDocument();
                        doc.XmlResolver = null;
                        // OuterXml re-parses the element as the root of a new document, so paths
                        // are evaluated from that root; for example, 'donat:Donatarias/@leyenda'
                        // selects the root element's own attribute.
                        doc.LoadXml(item.OuterXml);
                        init(prefixes);
                }
                
                public xPathNode(string xml, System.Collections.Generic.IDictionary<string,string> prefixes)
                {
                        doc = new System.Xml.XmlDocument();
                        doc.XmlResolver = null;
                        doc.LoadXml(xml);
                        init(prefixes);
                }

                /// <summary>
                /// This must run after doc is loaded, because the namespace manager is bound to
                /// doc's NameTable and the navigator starts at the document node. A null prefix map
                /// leaves only the manager's built-in prefixes registered.
                /// </summary>
                private void init(System.Collections.Generic.IDictionary<string,string> prefixes)
                {
                        nsm = new System.Xml.XmlNamespaceManager(doc.NameTable);
                        if (prefixes != null)
                        {
                                foreach (System.Collections.Generic.KeyValuePair<string, string> Item in prefixes)
                                        nsm.AddNamespace(Item.Key, Item.Value);
                        }
                        Nav = doc.CreateNavigator();
                }

                public System.Xml.XPath.XPathNavigator Navigator
                {
                        get { return Nav; }
                }


                public System.Xml.XmlDocument Document
                {
                        get { return doc; }
                }

                public System.Xml.XmlNamespaceManager NameSpaceManager
                {
                        get { return nsm; }
                }

                /// <summary>
                /// Returns the string value of the first node the expression selects, or an empty
                /// string when it selects none. Evaluate sits outside the try, so an expression
                /// with an unregistered prefix or invalid syntax throws to the caller.
                /// </summary>
                public string getValue(string XPathXpression)
                {
                        dynamic obj = Nav.Evaluate(XPathXpression, nsm);
                        if (obj.Count == 0) return string.Empty;
                        try
                        {
                                obj.MoveNext();
                                return obj.Current.Value;
                        }catch{ return string.Empty; }
                }

        }


        public static class FabricaComplementos
        {
                /// <summary>
                /// Chooses the class by namespace URI; any unmatched URI, including an empty one,
                /// goes to GComplemento.
                /// </summary>
                public static Complemento CrearComplemento(string ns,string xml)
                {
                        try {
                                System.Collections.Generic.Dictionary<string,string> nsm = new System.Collections.Generic.Dictionary<string,string>();
                                switch(ns)
                                {
                                        case "http://www.sat.gob.mx/divisas":
                                        nsm.Add("divisas", "http://www.sat.gob.mx/divisas");
                                        return new Divisas(new xPathNode(xml, nsm));
                                        case "http://www.sat.gob.mx/donat":
                                        nsm.Add("donat", "http://www.sat.gob.mx/donat");
                                        return new Donatarias(new xPathNode(xml, nsm));
                                        case "http://www.sat.gob.mx/notariospublicos":
                                        nsm.Add("notariospublicos", "http://www.sat.gob.mx/notariospublicos");
                                        return new NotariosPublicos(new xPathNode(xml, nsm));
                                }
                                return new GComplemento(xml);
                        }catch{ return null;  }
                }
                
                /// <summary>
                /// Chooses the class by the element's local name alone, whatever namespace the
                /// element is in; other names go to GComplemento together with the element's
                /// markup.
                /// </summary>
                public static Complemento CrearComplemento(System.Xml.XmlElement item)
                {
                        try {
                                System.Collections.Generic.Dictionary<string,string> nsm = new System.Collections.Generic.Dictionary<string,string>();
                                switch(item.LocalName)
                                {
                                        case "Divisas":
                                        nsm.Add("divisas", "http://www.sat.gob.mx/divisas");
                                        return new Divisas(new xPathNode(item, nsm));
                                        case "Donatarias":
                                        nsm.Add("donat", "http://www.sat.gob.mx/donat");
                                        return new Donatarias(new xPathNode(item, nsm));
                                        case "NotariosPublicos":
                                        nsm.Add("notariospublicos", "http://www.sat.gob.mx/notariospublicos");
                                        return new NotariosPublicos(new xPathNode(item, nsm));
                                }
                                return new GComplemento(item.OuterXml);                                
                        }catch{  return null;  }
                }
        }
}
