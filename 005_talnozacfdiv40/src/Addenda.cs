/*
 * Models CFDI XML nodes as wrappers over a shared dictionary tree. Each node is a dictionary with
 * name, type, attributes and nodes entries, and Element reads and writes that dictionary in place
 * rather than keeping its own copy. Typed child properties go through GetChildByType, which finds
 * or appends the child dictionary and rebinds a cached wrapper to it. ComplexElement exposes a
 * node's children as a typed list whose items are fresh wrappers over the stored dictionaries.
 * Init must run after a wrapper is bound, because it writes the tag name (and, for talnozaAddenda,
 * the namespace attributes) into that dictionary; Xml holds the parse settings shared by fromXml
 * and toXml.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace talnoza.cfdi.v40
{
    /// <summary>
    /// Wraps a cfdi:ACuentaTerceros node; each validating setter throws before SetAttribute, so a
    /// rejected value leaves the stored attribute unchanged.
    /// </summary>
    public class ACuentaTerceros : Element
    {
        public static string tagName { get { return "cfdi:ACuentaTerceros"; } }
        public ACuentaTerceros()
        {
            Init();
        }

        public ACuentaTerceros(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }

        #region RfcACuentaTerceros
        public string RfcACuentaTerceros
        {
            get { return GetAttribute("RfcACuentaTerceros", null); }
            set { SetAttribute("RfcACuentaTerceros", value); }
        }
        #endregion

        #region NombreACuentaTerceros
        public string NombreACuentaTerceros
        {
            get { return GetAttribute("NombreACuentaTerceros", null); }
            set
            {
                // The pattern matches any single '|', so a pipe anywhere is rejected, as are empty
                // strings and strings over 254 characters; a null value makes Regex.IsMatch throw
                // ArgumentNullException before the length checks run.
                if (System.Text.RegularExpressions.Regex.IsMatch(value, @"[|]{1,254}") || value.Length < 1 || value.Length > 254)
                {
                    throw new System.Exception("El valor de Nombre A Cuenta Terceros no es válido, debe contener como mínimo 1 carácter, máximo 254 y no debe contener |");
                }
                SetAttribute("NombreACuentaTerceros", value);
            }
        }
        #endregion

        #region RegimenFiscalACuentaTerceros
        public string RegimenFiscalACuentaTerceros
        {
            get { return GetAttribute("RegimenFiscalACuentaTerceros", null); }
            set
            {
                // Only the exact strings 601 through 630 pass; "0601", " 601" or null fail every
                // comparison and throw.
                if (
                value != "601" && value != "602" && value != "603" && value != "604" && value != "605"
                && value != "606" && value != "607" && value != "608" && value != "609" && value != "610"
                && value != "611" && value != "612" && value != "613" && value != "614" && value != "615"
                && value != "616" && value != "617" && value != "618" && value != "619" && value != "620"
                && value != "621" && value != "622" && value != "623" && value != "624" && value != "625"
                && value != "626" && value != "627" && value != "628" && value != "629" && value != "630"
                )
                {
                    throw new System.Exception("El valor de Régimen Fiscal A Cuenta Terceros no es válido, debe ser alguno de los siguientes: 601, 602, ...630");
                }
                SetAttribute("RegimenFiscalACuentaTerceros", value);
            }
        }
        #endregion

        #region DomicilioFiscalACuentaTerceros
        public string DomicilioFiscalACuentaTerceros
        {
            get { return GetAttribute("DomicilioFiscalACuentaTerceros", null); }
            set
            {
                // The five-digit pattern together with the exact length means every character must
                // be a digit: "06600" passes, while "0660A" or "066000" throw.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[0-9]{5}") || value.Length != 5)
                {
                    throw new System.Exception("El valor de Domicilio Fiscal A Cuenta Terceros no es válido, debe tener una longitud de 5 carácteres de números");
                }
                SetAttribute("DomicilioFiscalACuentaTerceros", value);
            }
        }
        #endregion
    }
    /// <summary>
    /// Base wrapper whose whole state is elementData; several wrappers can point at the same
    /// dictionary, and a change made through any of them is seen by all of them and by the parent
    /// that lists the dictionary in its nodes.
    /// </summary>
    public abstract class Element : IElement
    {
        private IDictionary<string, Object> elementData;

        #region public abstract void Init();
        public abstract void Init();
        #endregion

        #region public Element()
        public Element()
        {

        }
        #endregion

        #region public Element(IDictionary<string,Object> elementdata)
        public Element(IDictionary<string, Object> elementdata)
        {
            this.elementData = elementdata;
        }
        #endregion

        /// <summary>
        /// Root reference passed down to children by GetChildByType when it creates a shell, and by
        /// ComplexElement on Add, Insert, indexer reads and enumeration; setters such as the
        /// Impuestos totals cast it to Comprobante.
        /// </summary>
        public Element Raiz { get; set; }

        #region public IDictionary<string, Object> ElementData
        public IDictionary<string, Object> ElementData
        {
            get
            {
                // Created lazily with a case-insensitive comparer and type "element", so a wrapper
                // built without data still serializes as an element node; a dictionary passed to
                // the constructor or setter keeps whatever comparer it already has.
                if (elementData == null)
                {
                    elementData = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
                    elementData["type"] = "element";
                }

                return elementData;
            }
            set
            {
                elementData = value;
            }
        }
        #endregion

        public string Content
        {
            get
            {
                // This accumulates the serialized inner content; it starts empty so an element with
                // no child nodes yields an empty string.
                string contenido = "";

                // Children without a type key, or with a type other than element, text or cdata,
                // add nothing to the result.
                foreach (IDictionary<string, Object> n in this.ChildNodes)
                {

                    if (n.ContainsKey("type"))
                    {
                        switch ((n["type"] ?? "").ToString())
                        {
                            case "element":
                                // Element children are serialized back to XML with
                                // Comprobante.XmlMetaData, while text and cdata children
                                // contribute their raw data string.
                                contenido += Devkron.Serialize.Parse.buildXml(Comprobante.XmlMetaData, n);
                                break;
                            case "text":
                            case "cdata":
                                if (n.ContainsKey("data"))
                                {
                                    contenido += (n["data"] ?? "").ToString();
                                }
                                break;
                        }
                    }
                }
                return contenido;
            }
            set
            {
                // Existing children are dropped first, so an empty or whitespace-only value leaves
                // the node with no children at all.
                this.ChildNodes.Clear();
                if (string.IsNullOrWhiteSpace(value))
                {
                    return;
                }
                // The trimmed markup is wrapped in a throwaway root named "x" plus 32 hex digits.
                // This lets fragments with several top-level nodes, or plain text, parse as one
                // document, and the root name cannot clash with a real tag. Only the root's nodes
                // are kept.
                string nodeName = "x" + Guid.NewGuid().ToString("N");
                IDictionary<string, Object> os = Devkron.Serialize.Parse.xmlStr(Comprobante.XmlMetaData, "<" + nodeName + ">" + value.Trim() + "</" + nodeName + ">");
                if (os != null && os.ContainsKey("nodes") && os["nodes"] != null)
                {
                    foreach (var nd in (IList<Object>)os["nodes"])
                    {
                        this.ChildNodes.Add(nd);
                    }
                }
            }
        }
        #region public void fromXml(string xml)
        /// <summary>
        /// fromXml and toXml use Xml.ParseSettings, not the Comprobante.XmlMetaData that Content
        /// uses; fromXml and fromJson replace the bound dictionary as a whole rather than merging
        /// into it.
        /// </summary>
        public void fromXml(string xml)
        {
            ElementData = Devkron.Serialize.Parse.xmlStr(Xml.ParseSettings, xml);
        }
        #endregion

        #region public void fromJson(string json)
        public void fromJson(string json)
        {
            ElementData = Devkron.Serialize.JSON.From(json);
        }
        #endregion

        #region public String ToXml()
        public string toXml()
        {
            return Devkron.Serialize.Parse.buildXml(Xml.ParseSettings, ElementData);
        }
        #endregion

        #region public String ToJson()
        public string toJson()
        {
            return Devkron.Serialize.JSON.To(ElementData);
        }
        #endregion

        #region public IList<Object> ChildNodes
        public IList<Object> ChildNodes
        {
            get
            {
                // Creates the nodes list on first access, so even reading ChildNodes on an empty
                // element adds an empty nodes entry to its data.
                if (!ElementData.ContainsKey("nodes"))
                {
                    ElementData["nodes"] = new List<Object>();
                }
                return (IList<Object>)ElementData["nodes"];
            }
        }
        #endregion

        #region public T GetAttribute < T > (string name, T defvalue = default(T))
        /// <summary>
        /// A missing attribute throws when T is not nullable, naming the attribute and tag, and
        /// returns null when T is nullable, ignoring defvalue. defvalue is used only when the key
        /// exists with a null value. Otherwise the stored object goes through Convert.ChangeType to
        /// T or to its underlying type, so a stored "12.50" read as Decimal or Decimal? yields
        /// 12.50.
        /// </summary>
        public T GetAttribute<T>(string name, T defvalue = default(T))
        {
            if (!Attributes.ContainsKey(name))
            {
                //Si el atributo requerido no esta configurado generar error
                if (Nullable.GetUnderlyingType(typeof(T)) == null)
                {
                    throw new System.Exception("No se ha establecido el valor para el atributo requerido '" + name + "' del elemento '" + TagName + "'");
                }
                else
                {
                    return default(T);
                }
            }

            if (Nullable.GetUnderlyingType(typeof(T)) != null)
            {
                if (Attributes[name] == null)
                {
                    return defvalue;
                }
                return (T)Convert.ChangeType(Attributes[name], Nullable.GetUnderlyingType(typeof(T)));

            }
            else
            {
                if (Attributes[name] == null)
                {
                    return defvalue;
                }
                return (T)Convert.ChangeType(Attributes[name], typeof(T));
            }
        }
        #endregion

        #region public string GetAttribute(string name, string defvalue = null)
        /// <summary>
        /// Unlike the generic overload, a missing attribute returns null rather than defvalue;
        /// defvalue applies only to a key that is present with a null value.
        /// </summary>
        public string GetAttribute(string name, string defvalue = null)
        {
            if (!Attributes.ContainsKey(name))
            {
                return null;
            }

            if (Attributes[name] == null)
            {
                return defvalue;
            }
            return Attributes[name].ToString();
        }
        #endregion

        #region public void SetAttribute(string name, string value)
        /// <summary>
        /// Null removes the attribute instead of storing null, which is why the string getter then
        /// returns null even when a default is given.
        /// </summary>
        public void SetAttribute(string name, string value)
        {
            if (value == null)
            {
                if (Attributes.ContainsKey(name))
                {
                    Attributes.Remove(name);
                }
                return;
            }
            Attributes[name] = value;
        }
        #endregion

        #region public IDictionary<string,Object> Attributes
        public IDictionary<string, Object> Attributes
        {
            get
            {
                // Created on first access with the default, case-sensitive comparer, unlike the
                // lazily made elementData.
                if (!ElementData.ContainsKey("attributes"))
                {
                    ElementData["attributes"] = new Dictionary<string, Object>();
                }
                return (IDictionary<string, Object>)ElementData["attributes"];
            }
        }
        #endregion

        #region public static String GetTagName(Object el)
        /// <summary>
        /// Adds an empty name entry to a node that lacks one, so this lookup can modify the node it
        /// inspects; el must be a string-keyed dictionary or the cast throws.
        /// </summary>
        public static string GetTagName(Object el)
        {
            IDictionary<string, Object> tc = (IDictionary<string, Object>)el;
            if (!tc.ContainsKey("name"))
            {
                tc["name"] = "";
            }
            return tc["name"].ToString();
        }
        #endregion

        #region public String TagName
        public string TagName
        {
            get
            {
                if (!ElementData.ContainsKey("name"))
                {
                    ElementData["name"] = "";
                }
                return ElementData["name"].ToString();
            }
            protected set
            {
                ElementData["name"] = value;
            }
        }
        #endregion

        #region public IDictionary<string,Object> GetFirstChildByTagName(String tagname)
        /// <summary>
        /// Returns the first match in document order, or null; the comparison is case-sensitive and
        /// includes the prefix, as in cfdi:Impuestos.
        /// </summary>
        public IDictionary<string, Object> GetFirstChildByTagName(string tagname)
        {
            foreach (Object n in ChildNodes)
            {
                if (GetTagName(n) == tagname)
                {
                    return (IDictionary<string, Object>)n;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Removes only the first matching child; the result tells whether one was found.
        /// </summary>
        public bool RemoveFirstChildByTagName(String tagname)
        {
            int index = -1;
            for (int i = 0; i < this.ChildNodes.Count; i++)
            {
                if (GetTagName(ChildNodes[i]) == tagname)
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
            {
                ChildNodes.RemoveAt(index);
            }
            return index >= 0;
        }
        public bool ReplaceFirstChildByTagName(String tagname, IDictionary<string, Object> child)
        {
            int index = -1;
            for (int i = 0; i < this.ChildNodes.Count; i++)
            {
                if (GetTagName(ChildNodes[i]) == tagname)
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
            {
                // The new dictionary takes the old one's position, keeping sibling order; nothing
                // is appended when no child matches.
                ChildNodes[index] = child;
            }
            return index >= 0;
        }

        #region public T GetChildByType<T>(String tagname, ref T shell) where T : Element, new()
        /// <summary>
        /// Reading a typed child property therefore creates the child: when no child has the tag,
        /// an empty element dictionary is appended. The cached shell is rebound to the found
        /// dictionary on every call, and Init writes the tag name into it, which is what lets the
        /// next lookup find a newly added child. Raiz is copied only when the shell is first
        /// created.
        /// </summary>
        public T GetChildByType<T>(String tagname, ref T shell) where T : Element, new()
        {
            IDictionary<string, Object> tax = GetFirstChildByTagName(tagname);
            if (tax == null)
            {
                tax = new Dictionary<string, Object>();
                tax["type"] = "element";
                ChildNodes.Add(tax);
            }
            if (shell == null)
            {
                shell = new T();
                shell.Raiz = Raiz;
            }
            shell.ElementData = tax;
            shell.Init();
            return shell;
        }
        #endregion
    }
    /// <summary>
    /// Presents a node's child list as IList&lt;T&gt;. Items hold no data of their own, so Add and
    /// Insert store the item's dictionary itself, and later edits made through that item appear in
    /// the tree.
    /// </summary>
    public abstract class ComplexElement<T> : Element, IElement, IList<T> where T : Element, new()
    {
        public ComplexElement()
            : base()
        {

        }

        public ComplexElement(IDictionary<string, Object> element)
            : base(element)
        {
        }
        #region public Integer IndexOf(T item)
        /// <summary>
        /// List lookups compare dictionaries by reference, so only a wrapper over the stored
        /// dictionary is found; a new item with equal attributes is not.
        /// </summary>
        public int IndexOf(T item)
        {
            return ChildNodes.IndexOf(item.ElementData);
        }
        #endregion

        #region public void Insert(Integer index, T item)
        public void Insert(int index, T item)
        {
            item.Raiz = Raiz;
            ChildNodes.Insert(index, item.ElementData);
        }
        #endregion

        #region public void RemoveAt(Integer index)
        public void RemoveAt(int index)
        {
            ChildNodes.RemoveAt(index);
        }
        #endregion

        public bool UseReflection { get; set; }

        /// <summary>
        /// Without reflection, every item is a plain T. With reflection, the node must have a name,
        /// and the first subclass of T in T's assembly whose static tagName equals that name is
        /// instantiated; subclasses without a tagName property are skipped, and a plain T is
        /// returned when none matches.
        /// </summary>
        private T NewObject(IDictionary<string, Object> data)
        {
            if (!UseReflection)
            {
                return new T();
            }

            if (!data.ContainsKey("name"))
            {
                throw new System.Exception("El nodo no tiene un nombre de etiqueta Xml");
            }

            foreach (var type in typeof(T).Assembly.GetTypes())
            {
                //Solo clases hijas a la clase base
                if (type.IsSubclassOf(typeof(T)))
                {
                    //Si la clase define una propiedad que es el nombre de la etiqueta a la que corresponderá, entonces se crea una instancia de la clase correspondiente
                    System.Reflection.PropertyInfo constInfo = type.GetProperty("tagName");
                    if (constInfo != null)
                    {
                        if ((constInfo.GetValue(null) ?? "").ToString() == (data["name"] ?? "").ToString())
                        {
                            return (T)typeof(T).Assembly.CreateInstance(type.FullName);
                        }
                    }
                }
            }

            //Si no encontro una clase derivada de la clase base, entonces creará una instancia de la misma clase base
            return new T();
        }
        #region public T this[Integer index]
        public T this[int index]
        {
            get
            {
                // Each read builds a new wrapper bound to the stored dictionary, so two reads of
                // the same index return different objects over the same data.
                T result = NewObject((IDictionary<string, Object>)ChildNodes[index]);
                result.ElementData = (IDictionary<string, Object>)ChildNodes[index];
                result.Init();
                result.Raiz = Raiz;
                return result;
            }
            // Setting stores the given item's dictionary but, unlike Add and Insert, does not copy
            // Raiz to it.
            set { ChildNodes[index] = value.ElementData; }
        }
        #endregion

        #region public void Add(T item)
        public void Add(T item)
        {
            item.Raiz = Raiz;
            ChildNodes.Add(item.ElementData);
        }
        #endregion

        #region public void Clear()
        public void Clear()
        {
            ChildNodes.Clear();
        }
        #endregion

        #region public Boolean Contains(T item)
        public bool Contains(T item)
        {
            return ChildNodes.Contains(item.ElementData);
        }
        #endregion

        #region public void CopyTo(T[] array, Integer arrayIndex)
        /// <summary>
        /// Writes wrappers in enumeration order starting at arrayIndex; the array must have room
        /// for Count items from that position.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (T e in this)
            {
                array[arrayIndex] = e;
                arrayIndex++;
            }
        }
        #endregion

        #region public Integer Count
        /// <summary>
        /// Counts every entry in nodes, text and cdata nodes included.
        /// </summary>
        public int Count
        {
            get { return ChildNodes.Count; }
        }
        #endregion

        #region public Boolean IsReadOnly
        public bool IsReadOnly
        {
            get { return false; }
        }
        #endregion

        #region public Boolean Remove(T item)
        public bool Remove(T item)
        {
            return ChildNodes.Remove(item.ElementData);
        }
        #endregion

        #region public IEnumerator<T> GetEnumerator()
        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates a snapshot, so the list can change during iteration without its
            // enumerator throwing; changes made after the snapshot are not seen.
            Object[] nodes = ChildNodes.ToArray();
            foreach (Object node in nodes)
            {
                T result = NewObject((IDictionary<string, Object>)node);
                result.ElementData = (IDictionary<string, Object>)node;

                result.Init();
                result.Raiz = Raiz;
                yield return result;
            }
        }
        #endregion

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
    /// <summary>
    /// Ayuda en la serialización de documentos XML
    /// </summary>
    public class Xml
    {
        /// <summary>
        /// Shared by every Element's fromXml and toXml through ParseSettings, so prefixes added
        /// with AddPrefix affect all later parsing and building.
        /// </summary>
        static IDictionary<string, Object> parseSettings;
        #region public static IDictionary<string,Object> CreateParseSettings()
        public static IDictionary<string, Object> CreateParseSettings()
        {
            // Each key maps to itself, naming the keys the parser uses in the dictionary form;
            // Element reads the same name, type, attributes, nodes and data keys.
            return new Dictionary<string, Object>
            {
                //Ajustes para la conversión en objetos de tipo JSON
                { "name", "name" },
                { "type", "type" },
                { "attributes", "attributes" },
                { "nodes", "nodes" },
                { "meta", "meta" },
                { "data", "data" }
            };
        }
        #endregion

        #region public static void AddPrefix(IDictionary<string,Object> parseSettings, String prefix, String nmspace)
        public static void AddPrefix(IDictionary<string, Object> parseSettings, string prefix, string nmspace)
        {
            // Creates xml_prefixes when the key is missing or holds null; adding a prefix that
            // already exists overwrites its namespace.
            if (!parseSettings.ContainsKey("xml_prefixes"))
            {
                parseSettings["xml_prefixes"] = new Dictionary<string, Object>();
            }

            if (parseSettings["xml_prefixes"] == null)
            {
                parseSettings["xml_prefixes"] = new Dictionary<string, Object>();
            }

            ((IDictionary<string, Object>)parseSettings["xml_prefixes"])[prefix] = nmspace;
        }
        #endregion

        public static IDictionary<string, Object> ParseSettings
        {
            get
            {
                // Built on first use and reused by every later call.
                if (parseSettings == null)
                {
                    parseSettings = CreateParseSettings();
                }
                return parseSettings;
            }
        }

        #region public static void AddPrefix(String prefix, String nmspace)
        public static void AddPrefix(string prefix, string nmspace)
        {
            AddPrefix(ParseSettings, prefix, nmspace);
        }
        #endregion
    }

    /// <summary>
    /// Holds the custom addenda; reading talnozaAddenda creates that child when it is missing.
    /// </summary>
    public class Addenda : Element
    {
        private talnozaAddenda _talnozaAddenda;

        public static string tagName { get { return "cfdi:Addenda"; } }
        public Addenda()
        {
            Init();
        }

        public Addenda(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }

        #region talnozaAddenda

        /// <summary>
        /// Reading this property appends an empty talnoza:addenda child when none exists, so merely
        /// reading it changes the XML that is produced.
        /// </summary>
        public talnozaAddenda talnozaAddenda
        {
            get
            {
                return this.GetChildByType<talnozaAddenda>(talnozaAddenda.tagName, ref _talnozaAddenda);
            }
        }
        #endregion
    }
    /// <summary>
    /// Typed list of Etiqueta children under a talnoza:addenda node.
    /// </summary>
    public class talnozaAddenda : ComplexElement<Etiqueta>
    {
        public static string tagName { get { return "talnoza:addenda"; } }
        public talnozaAddenda()
        {
            Init();
        }

        public talnozaAddenda(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        /// <summary>
        /// Init also runs when existing data is wrapped, so these three namespace attributes are
        /// rewritten on every bind, replacing any values loaded with the node.
        /// </summary>
        public override void Init()
        {
            TagName = tagName;
            SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            SetAttribute("xsi:schemaLocation", "http://dev.talnoza.net/xsd/cfdi/addendas/addendabasica.xsd http://dev.talnoza.net/xsd/cfdi/addendas/addendabasica.xsd");
            SetAttribute("xmlns:talnoza", "http://dev.talnoza.net/xsd/cfdi/addendas/addendabasica.xsd");
        }
    }

    /// <summary>
    /// Plain attribute holder whose setters store values without checks; null removes the
    /// attribute.
    /// </summary>
    public class Etiqueta : Element
    {
        public static string tagName { get { return "talnoza:etiqueta"; } }

        public Etiqueta()
        {
            Init();
        }

        public Etiqueta(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }
        public string id
        {
            get { return GetAttribute("id", null); }
            set { SetAttribute("id", value); }
        }
        public string titulo
        {
            get { return GetAttribute("titulo", null); }
            set { SetAttribute("titulo", value); }
        }
        public string subtitulo
        {
            get { return GetAttribute("subtitulo", null); }
            set { SetAttribute("subtitulo", value); }
        }
        public string valor
        {
            get { return GetAttribute("valor", null); }
            set { SetAttribute("valor", value); }
        }
        public string valor2
        {
            get { return GetAttribute("valor2", null); }
            set { SetAttribute("valor2", value); }
        }
        public string valor3
        {
            get { return GetAttribute("valor3", null); }
            set { SetAttribute("valor3", value); }
        }
    }
}
