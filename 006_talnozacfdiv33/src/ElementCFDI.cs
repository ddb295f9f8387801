/// <summary>
/// Clase que representa un elemento del XML de CFDI.
/// </summary>
namespace talnoza.cfdi.v33
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using System.IO;
    using System.Xml.Schema;
    using System.Linq;

    /// <summary>
    /// Generic XML node. Attributes and Childs are written in the dictionaries' enumeration order,
    /// and empty nodes are left out entirely when the XML is built.
    /// </summary>
    public class ElementCFDI
    {
        /// <summary>
        /// Especifica el id del XML.
        /// </summary>
        public string Id;
        /// <summary>
        /// Especifica el prefijo utilizado en el XML.
        /// </summary>
        public string Prefix;
        /// <summary>
        /// Especifica el texto de error.
        /// </summary>
        public string stValidateError;
        /// <summary>
        /// Especifica el texto.
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Carpeta local con los XSD del SAT. Si se establece, Validate lee cada esquema de
        /// xsi:schemaLocation de esta carpeta (por su nombre de archivo) en vez de su URL.
        /// </summary>
        public static string SAT_XSD_Path { get; set; }
        /// <summary>
        /// Numeric attribute names that are dropped from output when their value rounds to zero at
        /// two decimals.
        /// </summary>
        private HashSet<string> attConditionals = new HashSet<string>();
        /// <summary>
        /// Especifica los atributos del nodo seleccionado.
        /// </summary>
        private Dictionary<string, string> oAttributes = new Dictionary<string, string>();

        /// <summary>
        /// Especifica los nodos hijos.
        /// </summary>
        private Dictionary<string, ElementCFDI> oChilds = new Dictionary<string, ElementCFDI>();

        /// <summary>
        /// Returns null for a missing name instead of throwing, unlike indexing Attributes
        /// directly.
        /// </summary>
        public string Attribute(string name)
        {
            if (Attributes.ContainsKey(name))
                return Attributes[name];
            else
                return null;
        }

        public void Attribute(string name, string value)
        {
            Attributes[name] = value;
        }

        public ElementCFDI Child(string name)
        {
            if (Childs.ContainsKey(name))
                return Childs[name];
            else
                return null;
        }

        public void Child(string name, ElementCFDI child)
        {
            Childs[name] = child;
        }

        /// <summary>
        /// Marks an attribute as conditional, so IsNotZero can suppress it when zero.
        /// </summary>
        protected void AddConditionalNumAttribute(string nm)
        {
            attConditionals.Add(nm);
        }

        /// <summary>
        /// Constructor del método para inicializar los valores de un elemento.
        /// </summary>
        public ElementCFDI()
        {
            this.Text = null;
        }

        /// <summary>
        /// Especifica los atributos del nodo seleccionado.
        /// </summary>
        public virtual Dictionary<string, string> Attributes
        {
            get { return this.oAttributes; }
        }

        /// <summary>
        /// Especifica los nodos hijos.
        /// </summary>
        public virtual Dictionary<string, ElementCFDI> Childs
        {
            get { return this.oChilds; }
        }
        /// <summary>
        /// Especifica el texto del error en el caso de arrojar una excepción controlada.
        /// </summary>
        public string ValidateError
        {
            get { return this.stValidateError; }
        }

        /// <summary>
        /// Método para cargar un XML.
        /// </summary>
        public virtual void LoadXML(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            // Id and Prefix come from the root element. Attributes and children are appended to
            // whatever this instance already holds.
            this.Id = doc.DocumentElement.LocalName;
            this.Prefix = doc.DocumentElement.Prefix;

            this.load(doc.DocumentElement, this);

        }

        private void load(XmlElement node, ElementCFDI dest)
        {
            // Uses Add, so an attribute name already present in the destination, such as one
            // predeclared by a subclass constructor, throws ArgumentException.
            foreach (XmlAttribute att in node.Attributes)
                dest.Attributes.Add(att.Name, att.Value);
            foreach (XmlNode n in node.ChildNodes)
            {

                if (n is XmlElement)
                {
                    XmlElement el = (XmlElement)n;
                    // Loaded children are always plain ElementCFDI, never the typed subclasses,
                    // and each is keyed by a GUID.
                    ElementCFDI child = new ElementCFDI();
                    child.Id = el.LocalName;
                    child.Prefix = el.Prefix;
                    this.load(el, child);
                    dest.Childs.Add(Guid.NewGuid().ToString("N"), child);
                }
                else if (!(n is XmlComment || n is XmlProcessingInstruction))
                {
                    // The first non-element node other than a comment or processing instruction,
                    // such as text or whitespace, discards the children loaded so far, stores its
                    // text and stops reading siblings.
                    dest.Childs.Clear();
                    dest.Text = n.InnerText;
                    break;
                }
            }
        }

        /// <summary>
        /// Método que genera el XML de un nodo.
        /// </summary>
        /// <returns>Retorna la cadena del XML.</returns>
        public virtual string XML()
        {
            return this.XML("");
        }

        /// <summary>
        /// A node counts as valid if any attribute is non-blank, any descendant is valid, or Text
        /// is non-null. This check decides whether the node appears in the XML at all.
        /// </summary>
        private bool IsValid()
        {
            foreach (KeyValuePair<string, string> kvp in this.Attributes)
            {
                if (!string.IsNullOrEmpty((kvp.Value == null ? "" : kvp.Value).Trim()))
                    return true;
            }

            if (Childs.Count > 0)
            {
                foreach (ElementCFDI chl in Childs.Values)
                {
                    if (chl.IsValid())
                        return true;
                }
            }

            if (this.Text != null)
            {
                return true;
            }

            return false;
        }

        private bool ValidChilds()
        {

            foreach (KeyValuePair<string, ElementCFDI> kvp in this.Childs)
            {
                if (kvp.Value.IsValid())
                    return true;
            }

            return false;
        }

        private bool IsNotZero(string nm, string v)
        {
            if (!attConditionals.Contains(nm))
                return true;
            // A value that does not parse leaves tx at zero, so the attribute is suppressed rather
            // than written.
            decimal tx = 0;
            try
            {
                // Rounds to two places. For example, 0.004 becomes 0.00 and is treated as zero.
                tx = Math.Round(Convert.ToDecimal(Attributes[nm]), 2);
            }
            catch (Exception)
            {

            }
            if (tx == decimal.Zero)
                return false;
            return true;
        }

        /// <summary>
        /// Método que forma el XML de un nodo.
        /// </summary>
        /// <param name="Identation">Parámetro tipo cadena que establece el tabulado que se manejará en el XML.</param>
        /// <returns>Retorna el XML en formato cadena.</returns>
        internal string XML(string Identation)
        {
            try
            {
                StringBuilder obj = new StringBuilder();


                // A node that fails these tests produces an empty string, so its parent simply
                // writes nothing for it.
                if (this.IsValid() || (this.Childs.Count > 0 && this.ValidChilds() || this.Text != null))
                {
                    if (this.Id == null)
                        throw new Exception("El ID del elemento no puede ser nulo.");

                    obj.Append(string.Format(Identation + "<{0} ", ((this.Prefix == null || string.IsNullOrEmpty(this.Prefix.Trim()) ? "" : this.Prefix.Trim() + ":") + this.Id.Trim())));

                    foreach (KeyValuePair<string, string> kvp in oAttributes)
                    {
                        // Null or blank values are skipped, and conditional numeric attributes are
                        // skipped when they round to zero.
                        if (!string.IsNullOrWhiteSpace(kvp.Value) && this.IsNotZero(kvp.Key, kvp.Value))
                        {
                            // The ampersand is escaped first. If it came later, the entities
                            // produced by the following replacements would be escaped a second
                            // time.
                            string stdata = kvp.Value.Trim().Replace("&", "&amp;");
                            stdata = stdata.Replace("\"", "&quot;");
                            stdata = stdata.Replace("<", "&lt;");
                            stdata = stdata.Replace(">", "&gt;");
                            stdata = stdata.Replace("'", "&apos;");
                            obj.Append(string.Format(" {0}={2}{1}{2} ", kvp.Key.Trim(), stdata, '"'));
                        }

                    }
                    // A node whose children are all empty closes as "/>", even though the children
                    // exist.
                    if (oChilds.Count > 0 && this.ValidChilds())
                    {

                        obj.AppendLine(">");

                        foreach (KeyValuePair<string, ElementCFDI> kvp in oChilds)
                        {
                            // A child that failed returns null, which appends nothing; its error
                            // stays on that child.
                            obj.Append(string.Format("{0}", kvp.Value.XML(Identation + "\t")));
                        }

                        obj.AppendLine(string.Format(Identation + "</{0}>",
                            ((this.Prefix == null || string.IsNullOrEmpty(this.Prefix.Trim()) ? "" : this.Prefix.Trim() + ":") + this.Id.Trim())));

                    }
                    else
                    if (this.Text != null)
                    {
                        obj.Append(">");

                        obj.Append(this.Text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;"));

                        obj.AppendLine(string.Format("</{0}>",
                           ((this.Prefix == null || string.IsNullOrEmpty(this.Prefix.Trim()) ? "" : this.Prefix.Trim() + ":") + this.Id.Trim())));
                    }
                    else
                        obj.AppendLine("/>");

                }

                return obj.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, including a null Id, returns null and leaves the message in
                // stValidateError.
                this.stValidateError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Método para validar un XML con el XSD.
        /// </summary>
        /// <param name="xsi_schemalocation">path de los XSD.</param>
        /// <returns>Retorna true si el XML es válido, retorna falso si el XML no es válido.</returns>
        public bool Validate(string xsi_schemalocation)
        {
            // The XML is written to a uniquely named file in the application directory, which is
            // deleted in finally.
            string stFileName = AppDomain.CurrentDomain.BaseDirectory + Guid.NewGuid().ToString().ToUpper().Replace("-", "") + ".xml";
            XmlReader objValidReader = null;

            try
            {
                if (string.IsNullOrEmpty(xsi_schemalocation.Trim()))
                {
                    throw new Exception("La ruta del schemaLocation a utilizar para la validación no puede ser nulo.");
                }

                // Tokens are split on single spaces. Those ending in .xsd are schema files and the
                // rest are namespaces, paired by position. "ns a.xsd" gives one pair; a double
                // space produces an empty token that counts as a namespace and breaks the count
                // check.
                List<string> lstFiles = xsi_schemalocation.Split(' ').ToList();

                string ValidXML = this.XML();
                File.WriteAllText(stFileName, ValidXML);

                List<string> lstSchemaFile = new List<string>();
                List<string> lstSchemaLocation = new List<string>();

                foreach (string ff in lstFiles)
                {
                    if (Path.GetExtension(ff).ToLower() == ".xsd")
                        lstSchemaFile.Add(ff);
                    else
                        lstSchemaLocation.Add(ff);
                }

                // Needs at least one pair, with equal numbers of namespaces and schema files.
                if (lstSchemaFile.Count != lstSchemaLocation.Count || lstSchemaFile.Count == 0 || lstSchemaLocation.Count == 0)
                    throw new Exception("La cantidad de namespaces no corresponde a la cantidad de locaciones de los xsd necesarios para la validación del XML generado.");

                XmlReaderSettings settings = new XmlReaderSettings();

                for (int i = 0; i < lstSchemaFile.Count; i++)
                {
                    settings.Schemas.Add(lstSchemaLocation[i], SAT_XSD_Path == null ? lstSchemaFile[i] : Path.Combine(SAT_XSD_Path, Path.GetFileName(lstSchemaFile[i])));
                }

                //Establecer las opciones de validación.
                settings.ValidationType = ValidationType.Schema;

                //Crear el lector.
                objValidReader = XmlReader.Create(stFileName, settings);

                //Validar la información.
                while (objValidReader.Read()) { }

                return true;
            }
            catch (Exception ex)
            {
                this.stValidateError = ex.ToString();
                return false;
            }
            finally
            {
                if (objValidReader != null)
                    objValidReader.Close();

                if (File.Exists(stFileName))
                    File.Delete(stFileName);
            }
        }


    }
}
