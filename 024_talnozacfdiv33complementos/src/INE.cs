/*
 * Models an ine complement as an attribute map plus one Entidad child, which itself holds one
 * Contabilidad child. Each level exposes typed properties that read and write string entries in
 * Attributes or objects in Childs. The parameterless constructor seeds the known attribute keys
 * and the Entidad branch. The five-argument constructor instead writes the version and namespace
 * declarations and creates no Entidad. Load parses an XML string, copies root attributes whose
 * names match existing keys (ignoring case), then passes each ine:Entidad element to fillEntidad.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace talnoza.cfdi.v33.complementos
{
    public class INE : Complemento
	{
        /// <summary>
        /// Inicializa la instancia del objeto
        /// </summary>
        public INE()
        {
            Prefix = "ine";
            Id = "INE";
            // Written as "Version" here and by the other constructor, so the attribute name
            // does not depend on which constructor was used.
            Attributes.Add("Version", "1.1");

            // The three keys start as null so the properties below can index them.
            // LoadAtributesBase only fills keys that already exist, so a key missing here would
            // never be loaded.
            Attributes.Add("TipoProceso",null);
            Attributes.Add("TipoComite", null);
            Attributes.Add("IdContabilidad", null);

            Entidad _node = new Entidad();
            _node.Prefix = "ine";
            _node.Id = "Entidad";
            Childs.Add("Entidad", _node );

        }

        public INE(string id, string prefix, string version, string xmlns, string xsd)
        {
            Id = id;
            Prefix = prefix;
            Attributes.Add("Version", version);
            Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            // For example, xmlns "urn:a" and xsd "a.xsd" give schemaLocation "urn:a a.xsd". The
            // attribute name on the next line becomes "xmlns:" plus the prefix, such as
            // "xmlns:ine".
            Attributes.Add("xsi:schemaLocation", "" + xmlns + " " + xsd + "");
            Attributes.Add("xmlns:" + prefix + "", xmlns);

            stNamespace = xmlns;
            stxsd = xsd;
        }

        /// <summary>
        /// Tipo de proceso
        /// </summary>
        public string TipoProceso {
            get
            {
                return Attributes["TipoProceso"];
            }
            set
            {
                Attributes["TipoProceso"] = value;
            }
        }

        public string TipoComite
        {
            get
            {
                return Attributes["TipoComite"];
            }
            set
            {
                Attributes["TipoComite"] = value;
            }
        }
    
        public int IdContabilidad
        {
            get
            {
                // A null entry, as left by the parameterless constructor, converts to 0, and
                // non-integer text throws FormatException. This value is stored apart from the
                // Contabilidad child's IdContabilidad.
                return Convert.ToInt32(Attributes["IdContabilidad"]);
            }
            set
            {
                Attributes["IdContabilidad"] = value.ToString();
            }
        }

		/// <summary>
		/// Entidad del Complemento
		/// </summary>
		public Entidad entidad
		{
			get
			{
				// Throws InvalidCastException if the stored child is not an INE.Entidad. The
				// five-argument constructor adds no "Entidad" child, so after it this getter needs
				// the setter to have run first.
				return (INE.Entidad)Childs["Entidad"];
			}
			set
			{
				Childs["Entidad"] = value;
			}
		}

        /// <summary>
        /// Carga de información validando que todos los atributos son validos cfdi
        /// </summary>
        /// <param name="stXML"></param>
        public void Load(string stXML)
        {
            System.Xml.XmlDocument oDocument = new System.Xml.XmlDocument();
            // With no resolver, external resources referenced by the XML, such as a DTD, are not
            // fetched. Malformed text makes LoadXml throw XmlException before any attribute
            // changes.
            oDocument.XmlResolver = null;
            oDocument.LoadXml(stXML);
            LoadAtributesBase(oDocument);
            // Matches on the qualified tag name, so Entidad elements written with a prefix other
            // than "ine" are not found.
            System.Xml.XmlNodeList Nodes = oDocument.GetElementsByTagName("ine:Entidad");
            foreach (System.Xml.XmlElement _node in Nodes)
            {
                fillEntidad(_node);
            }
        }

        /// <summary>
        /// Obtiene el Entidad del complemento INE
        /// </summary>
        /// <param name="Entidad"></param>
        private void fillEntidad(System.Xml.XmlElement Entidad)
        {
            
        }

        /// <summary>
        /// Agrega el atributo al objeto a partir del elemento en curso
        /// </summary>
        /// <param name="oDocument"></param>
        private void LoadAtributesBase(System.Xml.XmlDocument oDocument)
        {
            // Works on a copy of the entries so Attributes can be written while the loop runs.
            // Each known key is compared, ignoring case, with every attribute of the root element,
            // so a root "version" fills the key "Version". If two root attributes differ only in
            // case, the later value wins, and root attributes with no matching key are ignored.
            List<KeyValuePair<string, string>>  _listAttributes = Attributes.ToList();
            foreach( var atr in _listAttributes)
            {
                foreach (System.Xml.XmlAttribute _atr in oDocument.DocumentElement.Attributes)
                {
                    if (atr.Key.ToLower() == _atr.Name.ToLower())
                    {
                        Attributes[atr.Key] = _atr.Value;
                    }
                }
            }
            _listAttributes = null;
            // Rebuilds Attributes from a fresh copy: after Clear, every key is added back with its
            // current value, in the order the copy listed them.
            _listAttributes = Attributes.ToList();
            Attributes.Clear();
            foreach (var atr in _listAttributes)
            {
                Attributes.Add(atr.Key, atr.Value);
            }
        }

        public class Entidad : ElementCFDI
        {
            /// <summary>
            /// Each Entidad starts with null ClaveEntidad and Ambito and one Contabilidad child
            /// under the key "Contabilidad", the key the contabilidad property reads.
            /// </summary>
            public Entidad()
            {
                Prefix = "ine";
                Id = "Entidad";
                Attributes.Add("ClaveEntidad", null);
                Attributes.Add("Ambito", null);
                Contabilidad _con = new Contabilidad();
                Childs.Add("Contabilidad",_con);
            }

            /// <summary>
            /// Clave de la Entidad
            /// </summary>
            public string ClaveEntidad
            {
                get
                {
                    return Attributes["ClaveEntidad"];
                }
                set
                {
                    Attributes["ClaveEntidad"] = value;
                }
            }

            /// <summary>
            /// Ambito de la Entidad
            /// </summary>
            public string Ambito
            {
                get
                {
                    return Attributes["Ambito"];
                }
                set
                {
                    Attributes["Ambito"] = value;
                }
            }

            /// <summary>
            /// Contabilidad de la Entidad
            /// </summary>
            public Contabilidad contabilidad
            {
                get
                {
                    return (INE.Entidad.Contabilidad) Childs["Contabilidad"];
                }
                set
                {
                    Childs["Contabilidad"] = value;
                }
            }

            public class Contabilidad : ElementCFDI
            {
                public Contabilidad()
                {
                    Prefix = "ine";
                    Id = "Contabilidad";
                    Attributes.Add("IdContabilidad",null);
                }

                public int IdContabilidad
                {
                    get
                    {
                        return Convert.ToInt32( Attributes["IdContabilidad"] );
                    }
                    set
                    {
                        Attributes["IdContabilidad"] = value.ToString();
                    }
                }

            }

        }

    }
}
