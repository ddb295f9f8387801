/*
 * Builds, loads, validates, saves and signs a Retenciones receipt modeled as a tree of ElementCFDI
 * nodes, each holding keyed attributes and keyed children. The constructor seeds the root
 * namespace declarations, the fiscal attributes and fixed child slots (Emisor, Receptor, Periodo,
 * Totales, the complement container and Addenda), and every property and helper afterwards looks
 * nodes up by those same keys. Load parses a file, merges the root attributes first, then finds
 * each section by a case-insensitive descendant search and rebuilds typed nodes, choosing
 * complement classes by element name. sellarEmisor must run once the content is final: it sets the
 * certificate attributes, serializes, turns the XML into an original string through an XSLT, signs
 * it and stores the result in Sello. XML adds the declaration, and save validates before writing.
 */
using talnoza.cfdi.v33;
using System;
using System.Linq;
using talnoza.cfdi.v33.complementos.retenciones;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Xml.Xsl;

namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Objeto principal que encapsula todo el concetop del Comprobante de Retenciones
    /// </summary>
    public class CFDIRetenciones : ElementCFDI
    {
        /// <summary>
        /// Fixed value that the constructor copies into the Version attribute, so it is also what
        /// serialization emits.
        /// </summary>
        public string Version { get { return "1.0"; } }

        /// <summary>
        /// Folio interno del comprobante de retencines
        /// </summary>
        public string FolioInt
        {
            get
            {
                return this.Attributes["FolioInt"];
            }
            set
            {
                this.Attributes["FolioInt"] = value;
            }
        }

        /// <summary>
        /// Sello digital del Comprobante
        /// </summary>
        public string Sello
        {
            get
            {
                return this.Attributes["Sello"];
            }
            set
            {
                this.Attributes["Sello"] = value;
            }
        }

        /// <summary>
        /// Número de series del certificado de sellado.
        /// </summary>
        public string NumCert
        {
            get
            {
                return this.Attributes["NumCert"];
            }
            set
            {
                this.Attributes["NumCert"] = value;
            }
        }

        /// <summary>
        /// Certificado de sellado
        /// </summary>
        public string Cert
        {
            get
            {
                return this.Attributes["Cert"];
            }
            set
            {
                this.Attributes["Cert"] = value;
            }
        }

        /// <summary>
        /// Fecha de expedición del Comprobante fiscal.
        /// </summary>
        public string FechaExp
        {
            get
            {
                return this.Attributes["FechaExp"];
            }
            set
            {
                this.Attributes["FechaExp"] = value;
            }
        }

        /// <summary>
        /// Clave de la retención.
        /// </summary>
        public string CveRetenc
        {
            get
            {
                return this.Attributes[ "CveRetenc" ];
            }
            set
            {
                this.Attributes[ "CveRetenc" ] = value;
            }
        }

        /// <summary>
        /// Descripción de la clave de retención.
        /// </summary>
        public string DescRetenc
        {
            get
            {
                return this.Attributes[ "DescRetenc" ];
            }
            set
            {
                this.Attributes[ "DescRetenc" ] = value;
            }
        }

        public string xmlns_retenciones { get { return this.Attributes["xmlns:retenciones"]; } }

        public string xmlns_xsi { get { return this.Attributes["xmlns:xsi"]; } }

        public string xmlns_schemaLocation
        {
            get { return this.Attributes[ "xsi:schemaLocation" ]; }
            // Appends rather than replaces. With the constructor's value "A A.xsd", setting "B
            // B.xsd" yields "A A.xsd B B.xsd", and this property offers no way to remove an entry.
            set { this.Attributes[ "xsi:schemaLocation" ] = this.Attributes[ "xsi:schemaLocation" ] + " " + value; }
        }


        /// <summary>
        /// Representa el nodo de emisor del comprobante.
        /// </summary>
        public EmisorRetenciones EmisorRetenciones { get { return (EmisorRetenciones)this.Childs["Emisor"]; } set { this.Childs[ "Emisor" ] = value; } }

        /// <summary>
        /// Representa el nodo Totales del comprobante.
        /// </summary>
        public Totales Totales { get { return (Totales)this.Childs["Totales"]; } set { this.Childs[ "Totales" ] = value; } }

        /// <summary>
        /// Representa el nodo Periodo del comprobante.
        /// </summary>
        public Periodo Periodo { get { return (Periodo)this.Childs["Periodo"]; } set { this.Childs[ "Periodo" ] = value; } }

        /// <summary>
        /// Representa el nodo Receptor del comprobante.
        /// </summary>
        public ReceptorRetenciones ReceptorRetenciones { get { return (ReceptorRetenciones)this.Childs["Receptor"]; } set { this.Childs[ "Receptor" ] = value; } }

        /// <summary>
        /// Contiene una colección con todos los complementos del comprobante.
        /// </summary>
        public IDictionary<string, Complemento> Complementos
        {
            get
            {
                try
                {
                    // Copies the complement container's children into a new dictionary, casting
                    // each one to Complemento, so editing the returned dictionary does not change
                    // the document.
                    return this.Childs[ "complementos.retenciones" ].Childs.ToDictionary( item => item.Key, item => (Complemento)item.Value );
                }
                catch
                {
                    // Any failure while building the dictionary, such as a child that is not a
                    // Complemento, yields an empty dictionary rather than a partial one.
                    return new Dictionary<string, Complemento>();
                }
            }
        }


        /// <summary>
        /// The string keys registered here are the ones the typed properties, the Agregar and
        /// Vaciar methods and Load look up, so renaming one means changing every lookup that uses
        /// it.
        /// </summary>
        public CFDIRetenciones()
        {
            this.Id = "Retenciones";
            this.Prefix = "retenciones";

            EmisorRetenciones emisor = new EmisorRetenciones();
            ReceptorRetenciones receptor = new ReceptorRetenciones();
            receptor.Id = "Receptor";
            receptor.Prefix = "retenciones";
            Periodo periodo = new Periodo();
            Totales totales = new Totales();
            totales.Id = "Totales";
            totales.Prefix = "retenciones";
            ElementCFDI complemento = new ElementCFDI();
            complemento.Id = "Complemento";
            complemento.Prefix = "retenciones";
            ElementCFDI addenda = new ElementCFDI();
            addenda.Id = "Addenda";
            addenda.Prefix = "retenciones";

            // The complement container is stored under the key "complementos.retenciones" while
            // its Id is "Complemento". Lookups use the key, and the Id matches the element name
            // that Load searches for.
            this.Childs.Add( "Emisor", emisor );
            this.Childs.Add( "Receptor", receptor );
            this.Childs.Add( "Periodo", periodo );
            this.Childs.Add( "Totales", totales );
            this.Childs.Add( "complementos.retenciones", complemento );
            this.Childs.Add( "Addenda", addenda );


            //Prefijos
            this.Attributes.Add("xmlns:retenciones", "http://www.sat.gob.mx/esquemas/retencionpago/1");
            this.Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            this.Attributes.Add("xmlns:c_retenciones", "http://www.sat.gob.mx/esquemas/retencionpago/1/catalogos");
            this.Attributes.Add("xsi:schemaLocation", "http://www.sat.gob.mx/esquemas/retencionpago/1 http://www.sat.gob.mx/esquemas/retencionpago/1/retencionpagov1.xsd");

            //Tributario
            this.Attributes.Add( "Version" , Version );
            // Fiscal attributes are declared without a value so that LoadAtributesBase, which only
            // fills keys that already exist, can populate them from a loaded file.
            this.Attributes.Add( "FolioInt" );
            this.Attributes.Add( "Sello" );
            this.Attributes.Add( "NumCert" );
            this.Attributes.Add( "Cert" );
            this.Attributes.Add( "FechaExp" );
            this.Attributes.Add( "CveRetenc" );
            this.Attributes.Add( "DescRetenc" );
        }

        /// <summary>
        /// Guarda el comprobante.
        /// </summary>
        public void save( String Path, bool WithEncondigInfo = true )
        {
            // Restores the root Id and prefix before validating and serializing.
            Prefix = "retenciones";
            Id = "Retenciones";
            if ( !Validate() )
            {
                // Nothing is written when validation fails, and the exception message is read from
                // stValidateError.
                throw new Exception( stValidateError );
            }

            // Always serializes with the UTF-8 declaration. File.WriteAllText without an encoding
            // argument writes UTF-8 without a byte order mark and overwrites any existing file.
            string xml = XML( true );

            System.IO.File.WriteAllText( Path, xml );
        }

        /// <summary>
        /// Verifica que el comprobante y su contenido cumplan con los criterios de seguridad para el proceso de sellado.
        /// </summary>
        public bool Validate()
        {
            // Passes the current schemaLocation value, which includes the pairs appended by
            // AgregarComplemento when ConcatenarNameSpace was true.
            return Validate( xmlns_schemaLocation );
        }

        /// <summary>
        /// Agrega una addenda al comprobante
        /// </summary>
        public void AgregarAddenda( ElementCFDI Addenda )
        {
            // Only one addenda element is allowed, so a second call throws even when the Id
            // differs. VaciarAddenda reopens the slot.
            if ( this.Childs[ "Addenda" ].Childs.Count > 0 )
            {
                throw new Exception( "Error: Ya se ha agregado un nodo addenda." );
            }

            this.Childs[ "Addenda" ].Childs.Add( Addenda.Id, Addenda );
        }

        /// <summary>
        /// Agrega un complemento de acuerdo con la especificación CFDI del SAT
        /// </summary>
        public void AgregarComplemento( Complemento oComplemento, bool ConcatenarNameSpace = false )
        {
            // Keyed by the complement's Id. Load calls this with the default false, so loaded
            // complements rely on the namespace declarations that LoadAtributesBase copied from
            // the file.
            this.Childs[ "complementos.retenciones" ].Childs.Add( oComplemento.Id, oComplemento );

            if ( ConcatenarNameSpace )
            {
                // Appends the namespace and xsd pair to schemaLocation, each preceded by a space.
                this.Attributes[ "xsi:schemaLocation" ] = this.Attributes[ "xsi:schemaLocation" ] + " " + oComplemento.Namespace + " " + oComplemento.xsd;
                // Rebuilds the attribute collection so the new xmlns:prefix declaration sits right
                // after xmlns:xsi. With the constructor's order the result is xmlns:retenciones,
                // xmlns:xsi, xmlns:prefix, xmlns:c_retenciones, xsi:schemaLocation, then the
                // fiscal attributes. If xmlns:xsi is absent, no declaration is added.
                List<KeyValuePair<string, string>> AttributesBack = this.Attributes.ToList();
                this.Attributes.Clear();

                foreach ( KeyValuePair<string, string> KeyVal in AttributesBack )
                {
                    if ( KeyVal.Key == "xmlns:xsi" )
                    {
                        this.Attributes.Add( KeyVal.Key, KeyVal.Value );
                        this.Attributes.Add( string.Format( "xmlns:{0}", oComplemento.Prefix ), oComplemento.Namespace );
                    }
                    else
                    {
                        this.Attributes.Add( KeyVal.Key, KeyVal.Value );
                    }
                }
            }
        }


        /// <summary>
        /// Agrega un periodo del comprobante
        /// </summary>
        public void AgregarPeriodo( Periodo oPeriodo )
        {
            // Nested inside the Periodo slot under a counter key: the first call uses Periodo_0
            // and the second Periodo_1. The Periodo property setter instead replaces the slot
            // itself.
            this.Childs[ "Periodo" ].Childs.Add( string.Format( "Periodo_{0}" , this.Childs["Periodo"].Childs.Count), oPeriodo );
        }

        /// <summary>
        /// Agrega un receptor del comprobante
        /// </summary>
        public void AgregarReceptor( ReceptorRetenciones oReceptor )
        {
            // Same counter scheme as AgregarPeriodo: Receptor_0, Receptor_1, and so on, nested
            // inside the Receptor slot.
            this.Childs[ "Receptor" ].Childs.Add(string.Format("Receptor_{0}", this.Childs[ "Receptor" ].Childs.Count), oReceptor);
        }

        /// <summary>
        /// Obtiene el XML del comprobante.
        /// </summary>
        public string XML( bool WithEncodingInfo = true )
        {

            StringBuilder txt = new StringBuilder();

            string encoding = "";
            // With WithEncodingInfo false the declaration becomes <?xml version="1.0" ?>, keeping
            // the space before ?>. The declaration line ends with CRLF.
            if ( WithEncodingInfo )
            {
                encoding = "encoding=\"UTF-8\"";
            }

            txt.Append( "<?xml version=\"1.0\" " + encoding + "?>\r\n" );
            // The base serialization is appended verbatim after the declaration.
            txt.Append(  base.XML());

            return txt.ToString();
        }


        /// <summary>
        /// Carga un comprobante desde una ubicación específica
        /// </summary>
        public void Load( String XMLPath )
        {

            XmlDocument doc = new XmlDocument();
            // A null resolver keeps XmlDocument from fetching external DTDs or entities that the
            // file references.
            doc.XmlResolver = null;
            doc.Load( XMLPath );

            // Root attributes are merged first, so the namespace declarations found in the file
            // are already on the root before any complement is attached.
            LoadAtributesBase( doc );

            // getElement searches all descendants, not only direct children. An absent section
            // leaves the node created by the constructor in place.
            XmlElement xmlEmisor = getElement( doc.DocumentElement, "Emisor" );
            if ( xmlEmisor != null )
            {
                FillEmisor( xmlEmisor );
            }

            XmlElement xmlReceptor = getElement( doc.DocumentElement, "Receptor" );
            if ( xmlReceptor != null )
            {
                FillReceptor( xmlReceptor );
            }

            XmlElement xmlPeriodo = getElement( doc.DocumentElement, "Periodo" );
            if ( xmlPeriodo != null )
            {
                FillPeriodo( xmlPeriodo);
            }

            XmlElement xmlTotales = getElement( doc.DocumentElement, "Totales" );
            if ( xmlTotales != null )
            {
                FillTotales( xmlTotales );
            }

            XmlElement xmlComplemento = getElement( doc.DocumentElement, "Complemento" );
            if ( xmlComplemento != null )
            {
                // Expects only element children, because the foreach casts each node to
                // XmlElement.
                foreach ( XmlElement xmlItm in xmlComplemento.ChildNodes )
                {
                    Complemento oComplemento = null;
                    // The complement class is chosen by exact, case-sensitive local name, and
                    // unknown names fall to the default case and are skipped. The lowercase
                    // "version" attribute defaults to "1.0" when missing, and the namespace URI is
                    // passed as both of the last two constructor arguments.
                    switch ( xmlItm.LocalName )
                    {
                        case "Arrendamientoenfideicomiso":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.ArrendamientoEnFideicomiso( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "Dividendos":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.Dividendos( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "EnajenaciondeAcciones":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.EnajenacionDeAcciones( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "Fideicomisonoempresarial":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.FideicomisoNoEmpresarial( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "Intereses":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.Intereses( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "Intereseshipotecarios":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.InteresesHipotecarios( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "Operacionesconderivados":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.OperacionesConDerivados( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "Pagosaextranjeros":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.PagosAExtranjeros( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "Planesderetiro":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.PlanesDeRetiro( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "Premios":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.Premios( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "SectorFinanciero":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.SectorFinanciero( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        case "TimbreFiscalDigital":
                            oComplemento = new talnoza.cfdi.v33.complementos.retenciones.TimbradoFiscalDigital( xmlItm.LocalName, xmlItm.Prefix, xmlItm.Attributes["version"] == null ? "1.0" : xmlItm.Attributes["version"].Value, xmlItm.NamespaceURI, xmlItm.NamespaceURI );
                            break;
                        default:
                            break;
                    }

                    if ( oComplemento != null )
                    {
                        // Quedan sólo los atributos del XML (el constructor agrega version, xsi y el prefijo).
                        oComplemento.Attributes.Clear();
                        // Copies every attribute and nested element from the XML into the
                        // complement before attaching it to the container.
                        createChilds( xmlItm, oComplemento );
                        AgregarComplemento( oComplemento );
                    }
                }
            }

            XmlElement xmlAddenda = getElement( doc.DocumentElement, "Addenda" );
            if ( xmlAddenda != null )
            {
                // Each child becomes a generic ElementCFDI. Because AgregarAddenda accepts one
                // element, an Addenda holding two or more children makes Load throw on the second,
                // and an Addenda slot that is already filled makes Load throw on the first.
                foreach ( XmlElement xmlItm in xmlAddenda.ChildNodes )
                {
                    ElementCFDI itm = new ElementCFDI();

                    itm.Id = xmlItm.LocalName;
                    itm.Prefix = xmlItm.Prefix;

                    createChilds( xmlItm, itm );

                    AgregarAddenda( itm );
                }
            }
        }

        private void FillTotales( XmlElement XMLTotales )
        {
            // Builds a fresh Totales from the XML attributes, keyed by qualified name, and turns
            // every child element into an ImpRetenidos. The final assignment replaces the node
            // object the constructor created.
            Totales oTotales = new Totales();

            foreach ( XmlAttribute attr in XMLTotales.Attributes )
            {
                oTotales.Attributes[ attr.Name ] = attr.Value;
            }

            foreach ( XmlElement xmlItm in XMLTotales.ChildNodes )
            {
                ImpRetenidos oImpRetenidos = new ImpRetenidos();
                createChilds( xmlItm, oImpRetenidos );
                oTotales.agregarImpRetenidos( oImpRetenidos );
            }

            Totales = oTotales;
        }

        private void FillPeriodo( XmlElement XMLPeriodo )
        {
            // Only attributes are copied, so any child elements of the XML Periodo are ignored.
            Periodo oPeriodo = new Periodo();
            foreach ( XmlAttribute attr in XMLPeriodo.Attributes )
            {
                oPeriodo.Attributes[ attr.Name ] = attr.Value;
            }

            Periodo = oPeriodo;
        }

        private void FillReceptor( XmlElement XMLReceptor )
        {
            ReceptorRetenciones oReceptor = new ReceptorRetenciones();

            foreach ( XmlAttribute attr in XMLReceptor.Attributes )
            {
                oReceptor.Attributes[ attr.Name ] = attr.Value;
            }

            // Each child element is written into oReceptor.Childs under its local name, so this
            // depends on ReceptorRetenciones already holding a child under that key.
            foreach ( XmlElement xmlItm in XMLReceptor.ChildNodes )
            {
                createChilds( xmlItm, oReceptor.Childs[ xmlItm.LocalName ] );
            }

            ReceptorRetenciones = oReceptor;
        }

        private void FillEmisor( XmlElement XMLEmisor )
        {
            // Attributes only; child elements of the XML Emisor are ignored.
            EmisorRetenciones oEmisor = new EmisorRetenciones();

            foreach ( XmlAttribute attr in XMLEmisor.Attributes )
            {
                oEmisor.Attributes[ attr.Name ] = attr.Value;
            }

            EmisorRetenciones = oEmisor;
        }

        /// <summary>
        /// Carga un comprobante desde una cadena XML
        /// </summary>
        public void LoadFromString( string XMLString )
        {
            // Path.GetTempFileName creates an empty temporary file, and appending .xml gives a
            // second, separate path that receives the text before Load reads it.
            string path = Path.GetTempFileName() + ".xml";
            File.WriteAllText( path, XMLString );

            this.Load( path );
        }

        /// <summary>
        /// Vacía la lista de conceptos del comprobante
        /// </summary>
        public void VaciarConceptos()
        {
            this.Childs[ "Conceptos" ].Childs.Clear();
        }

        /// <summary>
        /// Vacía la lista de addenda del comprobante
        /// </summary>
        public void VaciarAddenda()
        {
            // Clearing the Addenda slot lets AgregarAddenda accept a new element again.
            this.Childs[ "Addenda" ].Childs.Clear();
        }

        /// <summary>
        /// Vacía la lista de complementos del comprobante
        /// </summary>
        public void VaciarComplemento()
        {
            // The container slot itself remains, so Complementos then returns an empty dictionary.
            this.Childs[ "complementos.retenciones" ].Childs.Clear();
        }

        /// <summary>
        /// Carga los atributos básicos del comprobante
        /// </summary>
        private void LoadAtributesBase( XmlDocument oDocument )
        {
            // The first pass fills only keys that already exist, matching case-insensitively while
            // keeping this object's spelling. For example, a root attribute folioint="A1" sets
            // Attributes["FolioInt"] to "A1". Root attributes with no matching key are not copied
            // in this pass.
            List<KeyValuePair<string, string>> AttributesBack = this.Attributes.ToList();

            foreach (KeyValuePair<string, string> KeyVal in AttributesBack )
            {
                foreach ( XmlAttribute XMLAttr in oDocument.DocumentElement.Attributes )
                {
                    if ( KeyVal.Key.ToLower() == XMLAttr.Name.ToLower() )
                    {
                        this.Attributes[ KeyVal.Key ] = XMLAttr.Value;
                    }
                }
            }

            // The second pass rebuilds the collection and inserts, right after xmlns:retenciones,
            // every root attribute whose name contains "xmlns" and is not already a key. A file
            // declaring xmlns:pfx therefore gets that declaration as the second root attribute.
            List<KeyValuePair<string, string>> AttributesBack2 = this.Attributes.ToList();
            this.Attributes.Clear();

            foreach ( KeyValuePair<string, string> KeyVal in AttributesBack2 )
            {
                if ( KeyVal.Key == "xmlns:retenciones" )
                {
                    this.Attributes.Add( KeyVal.Key, KeyVal.Value );

                    foreach ( XmlAttribute XMLAttr in oDocument.DocumentElement.Attributes )
                    {
                        if ( XMLAttr.Name.Contains( "xmlns" ) && !AttributesBack2.Exists( kv => kv.Key == XMLAttr.Name ) )
                        {
                            this.Attributes.Add( XMLAttr.Name, XMLAttr.Value );
                        }
                    }

                }
                else
                {
                    this.Attributes.Add( KeyVal.Key, KeyVal.Value );
                }
            }
        }

        /// <summary>
        /// Obtiene el elemento XML de un objeto XmlElement padre
        /// </summary>
        private XmlElement getElement( XmlElement MainElement, string ElementName )
        {
            // Depth-first, pre-order search that compares local names case-insensitively. The
            // first match in document order wins even when it is nested inside another section,
            // and null is returned when nothing matches.
            foreach ( XmlElement xmlItm in MainElement.ChildNodes )
            {
                if ( xmlItm.LocalName.ToLower() == ElementName.ToLower() )
                {
                    return xmlItm;
                }
                else
                {
                    XmlElement xmlChild = getElement( xmlItm, ElementName );
                    if ( xmlChild != null )
                    {
                        return xmlChild;
                    }
                }
            }

            return null;
        }

        private void createChilds( XmlElement Element, ElementCFDI CFDIElement )
        {

            // Works as an upsert: attributes already on the target are overwritten and new ones
            // are added. The comparison with existing keys is exact and case-sensitive.
            foreach ( XmlAttribute attr in Element.Attributes )
            {
                bool repetido = false;

                foreach ( KeyValuePair<string, string> kv in CFDIElement.Attributes )
                {
                    if ( attr.Name == kv.Key )
                    {
                        repetido = true;
                    }
                }

                if ( !repetido )
                {
                    CFDIElement.Attributes.Add( attr.Name, attr.Value );
                }
                else
                {
                    CFDIElement.Attributes[ attr.Name ] = attr.Value;
                }
            }

            foreach ( XmlElement xmlItm in Element.ChildNodes )
            {
                // Un hijo tipado que creó el constructor (DividOUtil de Dividendos) se llena en su lugar.
                if ( CFDIElement.Childs.ContainsKey( xmlItm.LocalName ) && CFDIElement.Childs[ xmlItm.LocalName ].GetType() != typeof( ElementCFDI ) )
                {
                    createChilds( xmlItm, CFDIElement.Childs[ xmlItm.LocalName ] );
                    continue;
                }
                ElementCFDI itm = new ElementCFDI();

                itm.Id = xmlItm.LocalName;
                itm.Prefix = xmlItm.Prefix;

                createChilds( xmlItm, itm );

                // A rejected key falls back to a suffix taken from the current child count, not
                // from a per-name counter. With one child stored, a second Foo becomes Foo_1 and a
                // third becomes Foo_2.
                try
                {
                    CFDIElement.Childs.Add( itm.Id, itm );
                }
                catch
                {
                    CFDIElement.Childs.Add( string.Format( "{0}_{1}", itm.Id, CFDIElement.Childs.Count ), itm );
                }
            }

        }


        /// <summary>
        /// Realiza el proceso de sellado del XML
        /// </summary>
        /// <param name="InfoCert">Objeto con la información del certificado de firma</param>
        public static void sellarEmisor( infoCer InfoCert, CFDIRetenciones objReten, OriginalStringsGeneratingMethod Method = OriginalStringsGeneratingMethod.Online )
        {



            #region instanciamiento y carga del certificado de sello digital


            // NumCert forma parte de la cadena original: se coloca antes de tomar el XML.
            objReten.NumCert = InfoCert.NumeroCertificado;
            // Cert is also set before serializing, as the Base64 of the raw certificate bytes.
            // Sello is assigned only at the end, so the XML transformed below carries whatever
            // Sello held before this call.
            objReten.Cert = Convert.ToBase64String( InfoCert.Certificado );
            String xmlS = objReten.XML( true );

            byte[] pfxFile = InfoCert.getPFX();

            System.Security.SecureString ssPassword = new System.Security.SecureString();
            
            // The password is copied character by character into a SecureString for the
            // X509Certificate2 constructor.
            foreach ( char c in InfoCert.Password.ToArray() )
            {
                ssPassword.AppendChar( c );
            }

            // MachineKeySet together with PersistKeySet stores the imported private key in the
            // machine key store and keeps it there after the object is released. Exportable allows
            // the key to be exported.
            var certificate = new X509Certificate2( pfxFile, ssPassword, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet );

            // The cast requires the PFX key to be exposed as a CryptoAPI RSA provider.
            RSACryptoServiceProvider rsaPrivateKey = (RSACryptoServiceProvider)certificate.PrivateKey;

            #endregion

            SHA1CryptoServiceProvider sh1 = new SHA1CryptoServiceProvider();
            // The true argument only affects GetPreamble. GetBytes never emits a byte order mark,
            // so the signed bytes are the bare UTF-8 text.
            UTF8Encoding utf8e = new UTF8Encoding( true );

            string OString = createOriginalString( xmlS, Method );

            // SignData hashes the original string's bytes with SHA-1 and signs the digest with
            // PKCS#1 v1.5 padding. The Base64 of the signature becomes Sello.
            byte[] data = rsaPrivateKey.SignData( utf8e.GetBytes( OString ), sh1 );

            objReten.Sello = Convert.ToBase64String( data );

        }

        /// <summary>
        /// Ruta hacia la plantilla XSLT.
        /// </summary>
        public static string SAT_XSLT_Path { get; set; }

        /// <summary>
        /// Obtiene la cadena original para el sello del CFDI.
        /// </summary>
        /// <param name="XMLString">XML del comprobante</param>
        static String createOriginalString( String XMLString, OriginalStringsGeneratingMethod OSMethod = OriginalStringsGeneratingMethod.Online )
        {
            string XLSTPath = SAT_XSLT_Path;

            string TempPath = Path.GetTempFileName() + ".xml";
            // Encoding.UTF8 writes a byte order mark ahead of the text, and the XML reader used by
            // the transform consumes it.
            File.WriteAllText( TempPath, XMLString, Encoding.UTF8 );

            XslCompiledTransform Transform = new XslCompiledTransform();
            string TemporalOut = Path.GetTempFileName() + ".xml";

            // Online loads the published template on every call. Offline requires SAT_XSLT_Path to
            // name an existing file and otherwise throws an exception that names the path.
            if ( OSMethod == OriginalStringsGeneratingMethod.Online )
            {
                Transform.Load( "http://www.sat.gob.mx/esquemas/retencionpago/1/retenciones.xslt" );
            }
            else
            {
                if ( !File.Exists( XLSTPath ) )
                {
                    throw new Exception( string.Format( "El archivo \"{0}\" no existe.", XLSTPath ) );
                }

                Transform.Load( XLSTPath );
            }

            // The transform reads the temporary input file and writes its output to TemporalOut.
            // The text read back from that file is returned as the original string.
            Transform.Transform( TempPath, TemporalOut );

            var Original = File.ReadAllText( TemporalOut );

            File.Delete( TemporalOut );

            return Original;

        }

        /// <summary>
        /// Selects where createOriginalString loads the XSLT: Online from the remote template,
        /// Offline from SAT_XSLT_Path.
        /// </summary>
        public enum OriginalStringsGeneratingMethod
        {
            Online,
            Offline
        }



    }
}
