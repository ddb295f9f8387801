// Stand-in for the maker's Devkron serializer (an outside library that no registry serves):
// XML text to and from the node dictionaries that talnoza.cfdi.v40.Element wraps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Devkron.Serialize
{
    /// <summary>
    /// A node is a dictionary: "name" (qualified tag), "type" ("element", "text", "cdata",
    /// "comment"), "attributes" (name to value, xmlns declarations included), "nodes" (child
    /// nodes in order) and "data" (text of text, cdata and comment nodes). The root keeps the XML
    /// declaration under "meta". The settings give the key used for each of these (a missing
    /// entry keeps the plain name) and, under "xml_prefixes", prefix to namespace pairs: parsing
    /// accepts those prefixes undeclared (fragments), and building declares each one on the first
    /// element that uses it while it is not in scope.
    /// </summary>
    public static class Parse
    {
        public static IDictionary<string, object> xmlStr(IDictionary<string, object> settings, string xml)
        {
            // One NameTable is shared by the reader settings and the parser context, because
            // XmlReader.Create rejects a context whose name table differs from the settings.
            var names = new NameTable();
            var nsm = new XmlNamespaceManager(names);
            // Pre-declaring the configured prefixes in the context lets fragments such as an
            // element named "cfdi:Emisor" parse even though no xmlns:cfdi appears in the text.
            foreach (var p in Prefixes(settings))
            {
                nsm.AddNamespace(p.Key, p.Value);
            }
            var context = new XmlParserContext(names, nsm, null, XmlSpace.None);
            // DtdProcessing.Prohibit makes any DOCTYPE in the input throw an XmlException instead
            // of being processed.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, NameTable = names };

            var keys = new Keys(settings);

            IDictionary<string, object> root = null;
            IDictionary<string, object> meta = null;
            // The stack holds the elements whose end tag has not been read yet; its top is the
            // parent of each new element and of any text, cdata or comment node.
            var open = new Stack<IDictionary<string, object>>();

            using (var reader = XmlReader.Create(new StringReader(xml), readerSettings, context))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.XmlDeclaration:
                            meta = new Dictionary<string, object>();
                            foreach (var att in new[] { "version", "encoding", "standalone" })
                            {
                                string v = reader.GetAttribute(att);
                                if (v != null) meta[att] = v;
                            }
                            break;
                        case XmlNodeType.Element:
                            var node = NewNode(keys.Type, "element");
                            node[keys.Name] = reader.Name;
                            var attributes = new Dictionary<string, object>();
                            node[keys.Attributes] = attributes;
                            node[keys.Nodes] = new List<object>();
                            // IsEmptyElement is read before the attributes are visited, because on
                            // an attribute node it reports false; a self-closing tag such as
                            // "<a/>" sends no EndElement.
                            bool empty = reader.IsEmptyElement;
                            while (reader.MoveToNextAttribute())
                            {
                                attributes[reader.Name] = reader.Value;
                            }
                            // Returns the reader to the element after the attribute walk. The
                            // attribute dictionary keeps xmlns declarations under their own names,
                            // such as "xmlns:cfdi".
                            reader.MoveToElement();
                            // The first element becomes the root; each later element is appended
                            // to the child list of the element on top of the stack.
                            if (root == null) root = node;
                            else ((IList<object>)open.Peek()[keys.Nodes]).Add(node);
                            // Only elements with content are pushed, since only they will receive
                            // an EndElement to pop them; pushing "<a/>" would leave it open and
                            // misplace its following siblings.
                            if (!empty) open.Push(node);
                            break;
                        case XmlNodeType.EndElement:
                            open.Pop();
                            break;
                        // Whitespace between elements arrives as XmlNodeType.Whitespace, which no
                        // case handles, so it is not kept; only text and significant whitespace
                        // become "text" nodes.
                        case XmlNodeType.Text:
                        case XmlNodeType.SignificantWhitespace:
                            AddData(open, keys, "text", reader.Value);
                            break;
                        case XmlNodeType.CDATA:
                            AddData(open, keys, "cdata", reader.Value);
                            break;
                        case XmlNodeType.Comment:
                            AddData(open, keys, "comment", reader.Value);
                            break;
                    }
                }
            }

            // The declaration's attributes are attached to the root only after the whole input is
            // read, and only when both a declaration and an element were found.
            if (root != null && meta != null) root[keys.Meta] = meta;
            return root;
        }

        public static string buildXml(IDictionary<string, object> settings, IDictionary<string, object> node)
        {
            var sb = new StringBuilder();
            var keys = new Keys(settings);

            // The XML declaration is written only when the meta entry holds a "version"; its
            // attributes follow the fixed order version, encoding, standalone, and null ones are
            // skipped.
            if (node.ContainsKey(keys.Meta) && node[keys.Meta] is IDictionary<string, object> meta && meta.ContainsKey("version"))
            {
                sb.Append("<?xml");
                foreach (var att in new[] { "version", "encoding", "standalone" })
                {
                    if (meta.ContainsKey(att) && meta[att] != null)
                        sb.Append(' ').Append(att).Append("=\"").Append(Escape(meta[att].ToString(), true)).Append('"');
                }
                sb.Append("?>");
            }

            // Declarations start from an empty scope, so each configured prefix is declared on the
            // outermost element that uses it, unless that element declares it itself.
            Write(sb, keys, Prefixes(settings), node, new Dictionary<string, string>());
            return sb.ToString();
        }

        private static void Write(StringBuilder sb, Keys keys, IDictionary<string, string> prefixes, IDictionary<string, object> node, Dictionary<string, string> scope)
        {
            string type = Text(node, keys.Type) ?? "element";
            switch (type)
            {
                case "text":
                    sb.Append(Escape(Text(node, keys.Data) ?? "", false));
                    return;
                case "cdata":
                    // A "]]>" inside the data would close the section early, so it is split across
                    // two sections: "a]]>b" becomes "<![CDATA[a]]]]><![CDATA[>b]]>".
                    sb.Append("<![CDATA[").Append((Text(node, keys.Data) ?? "").Replace("]]>", "]]]]><![CDATA[>")).Append("]]>");
                    return;
                case "comment":
                    sb.Append("<!--").Append(Text(node, keys.Data) ?? "").Append("-->");
                    return;
                case "element":
                    break;
                // Nodes whose type is none of the four known ones produce no output.
                default:
                    return;
            }

            string name = Text(node, keys.Name);
            if (string.IsNullOrEmpty(name))
                throw new InvalidOperationException("El nodo no tiene un nombre de etiqueta Xml");

            var attributes = node.ContainsKey(keys.Attributes) ? node[keys.Attributes] as IDictionary<string, object> : null;
            // The scope is copied, so declarations made on this element reach its descendants but
            // not its siblings or its parent.
            var inScope = new Dictionary<string, string>(scope);
            if (attributes != null)
            {
                foreach (var a in attributes)
                {
                    if (a.Key == "xmlns") inScope[""] = a.Value == null ? "" : a.Value.ToString();
                    else if (a.Key.StartsWith("xmlns:")) inScope[a.Key.Substring(6)] = a.Value == null ? "" : a.Value.ToString();
                }
            }

            // Declarations needed for the element name are collected first and those for the
            // attribute names after; they are written before the node's own attributes.
            var declare = new List<string>();
            Need(PrefixOf(name), inScope, prefixes, declare);
            if (attributes != null)
            {
                foreach (var a in attributes)
                {
                    if (a.Key != "xmlns" && !a.Key.StartsWith("xmlns:")) Need(PrefixOf(a.Key), inScope, prefixes, declare);
                }
            }

            sb.Append('<').Append(name);
            foreach (var p in declare)
            {
                sb.Append(" xmlns:").Append(p).Append("=\"").Append(Escape(prefixes[p], true)).Append('"');
            }
            if (attributes != null)
            {
                foreach (var a in attributes)
                {
                    // An attribute with a null value is left out of the tag.
                    if (a.Value == null) continue;
                    sb.Append(' ').Append(a.Key).Append("=\"").Append(Escape(a.Value.ToString(), true)).Append('"');
                }
            }

            var children = node.ContainsKey(keys.Nodes) ? node[keys.Nodes] as IList<object> : null;
            // An element with no children, or with a child entry that is not a list, is written
            // self-closing, for example "<cfdi:Emisor Rfc=\"X\"/>".
            if (children == null || children.Count == 0)
            {
                sb.Append("/>");
                return;
            }
            sb.Append('>');
            foreach (var child in children)
            {
                // Children that are not dictionaries are skipped.
                if (child is IDictionary<string, object> c) Write(sb, keys, prefixes, c, inScope);
            }
            sb.Append("</").Append(name).Append('>');
        }

        /// <summary>
        /// Declares a prefix only when it appears in the settings map and is not yet in scope;
        /// "xml" and "xmlns" are reserved and never declared. Adding it to inScope keeps a second
        /// use on the same element, for example in an attribute, from declaring it again.
        /// </summary>
        private static void Need(string prefix, Dictionary<string, string> inScope, IDictionary<string, string> prefixes, List<string> declare)
        {
            if (prefix == null || prefix == "xml" || prefix == "xmlns" || inScope.ContainsKey(prefix)) return;
            if (!prefixes.ContainsKey(prefix)) return;
            inScope[prefix] = prefixes[prefix];
            declare.Add(prefix);
        }

        /// <summary>
        /// An unprefixed name and a name that starts with ':' both give null, so they need no
        /// declaration.
        /// </summary>
        private static string PrefixOf(string qname)
        {
            int i = qname.IndexOf(':');
            return i > 0 ? qname.Substring(0, i) : null;
        }

        /// <summary>
        /// Inside attributes, quote, line feed and tab become character references; a reader would
        /// otherwise normalize the line feed and tab to spaces. A carriage return is always escaped
        /// because line-end handling would turn it into a line feed.
        /// </summary>
        private static string Escape(string s, bool attribute)
        {
            var sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '&': sb.Append("&amp;"); break;
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '"': if (attribute) sb.Append("&quot;"); else sb.Append(c); break;
                    case '\r': sb.Append("&#xD;"); break;
                    case '\n': if (attribute) sb.Append("&#xA;"); else sb.Append(c); break;
                    case '\t': if (attribute) sb.Append("&#x9;"); else sb.Append(c); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Text, cdata and comment nodes outside any open element, such as a comment before the
        /// root, have no parent and are dropped.
        /// </summary>
        private static void AddData(Stack<IDictionary<string, object>> open, Keys keys, string type, string data)
        {
            if (open.Count == 0) return;
            var node = NewNode(keys.Type, type);
            node[keys.Data] = data;
            ((IList<object>)open.Peek()[keys.Nodes]).Add(node);
        }

        private static IDictionary<string, object> NewNode(string kType, string type)
        {
            // Nodes built here use case-insensitive keys, so looking up "Nodes" in a parsed node
            // finds the entry stored under "nodes".
            var node = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            node[kType] = type;
            return node;
        }

        private static string Text(IDictionary<string, object> node, string key)
        {
            return node.ContainsKey(key) && node[key] != null ? node[key].ToString() : null;
        }

        /// <summary>
        /// A setting with a non-empty value renames the key; for example, {"nodes":"children"}
        /// makes every child list live under "children". A null or empty value keeps the plain
        /// name.
        /// </summary>
        private static string Key(IDictionary<string, object> settings, string name)
        {
            if (settings != null && settings.ContainsKey(name) && settings[name] != null)
            {
                string k = settings[name].ToString();
                if (k != "") return k;
            }
            return name;
        }

        private static IDictionary<string, string> Prefixes(IDictionary<string, object> settings)
        {
            var map = new Dictionary<string, string>();
            // When "xml_prefixes" is missing or is not a string-to-object dictionary, the map
            // stays empty; entries with null values are skipped.
            if (settings != null && settings.ContainsKey("xml_prefixes") && settings["xml_prefixes"] is IDictionary<string, object> p)
            {
                foreach (var kv in p)
                {
                    if (kv.Value != null) map[kv.Key] = kv.Value.ToString();
                }
            }
            return map;
        }

        /// <summary>
        /// The six key names are resolved once per call and then passed to every recursive step.
        /// </summary>
        private class Keys
        {
            public readonly string Name, Type, Attributes, Nodes, Data, Meta;
            public Keys(IDictionary<string, object> settings)
            {
                Name = Key(settings, "name"); Type = Key(settings, "type"); Attributes = Key(settings, "attributes");
                Nodes = Key(settings, "nodes"); Data = Key(settings, "data"); Meta = Key(settings, "meta");
            }
        }
    }
}
