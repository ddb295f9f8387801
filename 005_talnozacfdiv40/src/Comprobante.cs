/*
 * Represents the root of a CFDI 4.0 document as a dictionary-backed element whose setters validate
 * and format attributes before writing them. A static constructor registers the xsi prefix and
 * each Esquemas prefix with Xml before any instance exists. Amount setters round to the decimals
 * of InfoMoneda, so Moneda must be set before SubTotal, Descuento and Total. Sellar loads the CSD,
 * writes the certificate attributes and complement schema locations, builds the cadena original by
 * XSLT from toXml(), and signs it. Timbrar runs Sellar, sends the serialized XML to the stamping
 * service, and then fetches the stamped document back by UUID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using talnoza.cfdi.v40.Catalogos;
using talnoza.cfdi.v40.Complementos;

namespace talnoza.cfdi.v40
{
    /// <summary>
    /// Root of a CFDI 4.0 document. It is its own Raiz, so the amounts of its children round with
    /// the decimals of its Moneda. Timbrar seals the document with the CSD given by the Ubicacion*
    /// properties and stamps it through the stamping service (008) with the stamping account.
    /// </summary>
    public class Comprobante : Element
    {
        /// <summary>
        /// Backing fields for the child wrappers. Each is passed by ref to GetChildByType in its
        /// property, so the helper can keep the wrapper it returns there.
        /// </summary>
        private Emisor _Emisor;
        private Receptor _Receptor;
        private Conceptos _Conceptos;
        private Impuestos _Impuestos;
        private Complemento _Complemento;
        private Addenda _Addenda;
        /// <summary>
        /// Cache of the catalog entry for Moneda. The Moneda setter fills it, and InfoMoneda
        /// refreshes it when its Clave no longer matches the attribute.
        /// </summary>
        private Moneda _InfoMoneda;

        public static string tagName { get { return "cfdi:Comprobante"; } }

        /// <summary>
        /// Namespace and schema of each prefix the library writes. The prefixes are declared to the
        /// serializer, so a node that uses one without declaring it gets the declaration written.
        /// </summary>
        public static readonly IDictionary<string, nsxsd> Esquemas = new Dictionary<string, nsxsd>
        {
            { "cfdi", new nsxsd("http://www.sat.gob.mx/cfd/4", "http://www.sat.gob.mx/sitio_internet/cfd/4/cfdv40.xsd") },
            { "nomina12", new nsxsd("http://www.sat.gob.mx/nomina12", "http://www.sat.gob.mx/sitio_internet/cfd/nomina/nomina12.xsd") },
            { "pago20", new nsxsd("http://www.sat.gob.mx/Pagos20", "http://www.sat.gob.mx/sitio_internet/cfd/Pagos/Pagos20.xsd") },
            { "notariospublicos", new nsxsd("http://www.sat.gob.mx/notariospublicos", "http://www.sat.gob.mx/sitio_internet/cfd/notariospublicos/notariospublicos.xsd") },
            { "aerolineas", new nsxsd("http://www.sat.gob.mx/aerolineas", "http://www.sat.gob.mx/sitio_internet/cfd/aerolineas/aerolineas.xsd") },
            { "aieps", new nsxsd("http://www.sat.gob.mx/acreditamiento", "http://www.sat.gob.mx/sitio_internet/cfd/acreditamiento/AcreditamientoIEPS10.xsd") },
            { "cce11", new nsxsd("http://www.sat.gob.mx/ComercioExterior11", "http://www.sat.gob.mx/sitio_internet/cfd/ComercioExterior11/ComercioExterior11.xsd") },
            { "consumodecombustibles11", new nsxsd("http://www.sat.gob.mx/ConsumoDeCombustibles11", "http://www.sat.gob.mx/sitio_internet/cfd/consumodecombustibles/consumodeCombustibles11.xsd") },
            { "decreto", new nsxsd("http://www.sat.gob.mx/renovacionysustitucionvehiculos", "http://www.sat.gob.mx/sitio_internet/cfd/renovacionysustitucionvehiculos/renovacionysustitucionvehiculos.xsd") },
            { "destruccion", new nsxsd("http://www.sat.gob.mx/certificadodestruccion", "http://www.sat.gob.mx/sitio_internet/cfd/certificadodestruccion/certificadodedestruccion.xsd") },
            { "detallista", new nsxsd("http://www.sat.gob.mx/detallista", "http://www.sat.gob.mx/sitio_internet/cfd/detallista/detallista.xsd") },
            { "divisas", new nsxsd("http://www.sat.gob.mx/divisas", "http://www.sat.gob.mx/sitio_internet/cfd/divisas/divisas.xsd") },
            { "donat", new nsxsd("http://www.sat.gob.mx/donat", "http://www.sat.gob.mx/sitio_internet/cfd/donat/donat11.xsd") },
            { "ecc12", new nsxsd("http://www.sat.gob.mx/EstadoDeCuentaCombustible12", "http://www.sat.gob.mx/sitio_internet/cfd/EstadoDeCuentaCombustible/ecc12.xsd") },
            { "gceh", new nsxsd("http://www.sat.gob.mx/GastosHidrocarburos10", "http://www.sat.gob.mx/sitio_internet/cfd/GastosHidrocarburos10/GastosHidrocarburos10.xsd") },
            { "ieeh", new nsxsd("http://www.sat.gob.mx/IngresosHidrocarburos10", "http://www.sat.gob.mx/sitio_internet/cfd/IngresosHidrocarburos10/IngresosHidrocarburos.xsd") },
            { "implocal", new nsxsd("http://www.sat.gob.mx/implocal", "http://www.sat.gob.mx/sitio_internet/cfd/implocal/implocal.xsd") },
            { "ine", new nsxsd("http://www.sat.gob.mx/ine", "http://www.sat.gob.mx/sitio_internet/cfd/ine/ine11.xsd") },
            { "leyendasFisc", new nsxsd("http://www.sat.gob.mx/leyendasFiscales", "http://www.sat.gob.mx/sitio_internet/cfd/leyendasFiscales/leyendasFisc.xsd") },
            { "pagoenespecie", new nsxsd("http://www.sat.gob.mx/pagoenespecie", "http://www.sat.gob.mx/sitio_internet/cfd/pagoenespecie/pagoenespecie.xsd") },
            { "pfic", new nsxsd("http://www.sat.gob.mx/pfic", "http://www.sat.gob.mx/sitio_internet/cfd/pfic/pfic.xsd") },
            { "servicioparcial", new nsxsd("http://www.sat.gob.mx/servicioparcialconstruccion", "http://www.sat.gob.mx/sitio_internet/cfd/servicioparcialconstruccion/servicioparcialconstruccion.xsd") },
            { "spei", new nsxsd("http://www.sat.gob.mx/spei", "http://www.sat.gob.mx/sitio_internet/cfd/spei/spei.xsd") },
            { "terceros", new nsxsd("http://www.sat.gob.mx/terceros", "http://www.sat.gob.mx/sitio_internet/cfd/terceros/terceros11.xsd") },
            { "tpe", new nsxsd("http://www.sat.gob.mx/TuristaPasajeroExtranjero", "http://www.sat.gob.mx/sitio_internet/cfd/TuristaPasajeroExtranjero/TuristaPasajeroExtranjero.xsd") },
            { "valesdedespensa", new nsxsd("http://www.sat.gob.mx/valesdedespensa", "http://www.sat.gob.mx/sitio_internet/cfd/valesdedespensa/valesdedespensa.xsd") },
            { "vehiculousado", new nsxsd("http://www.sat.gob.mx/vehiculousado", "http://www.sat.gob.mx/sitio_internet/cfd/vehiculousado/vehiculousado.xsd") },
            { "ventavehiculos", new nsxsd("http://www.sat.gob.mx/ventavehiculos", "http://www.sat.gob.mx/sitio_internet/cfd/ventavehiculos/ventavehiculos11.xsd") },
            { "tfd", new nsxsd("http://www.sat.gob.mx/TimbreFiscalDigital", "http://www.sat.gob.mx/sitio_internet/cfd/TimbreFiscalDigital/TimbreFiscalDigitalv11.xsd") },
        };

        /// <summary>
        /// Runs once before the type is first used, so every prefix is known to Xml before any
        /// document is built or serialized. xsi is added separately because it has no Esquemas
        /// entry.
        /// </summary>
        static Comprobante()
        {
            Xml.AddPrefix("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            foreach (var e in Esquemas)
            {
                Xml.AddPrefix(e.Key, e.Value.ns);
            }
        }

        /// <summary>
        /// Serializer settings of the documents (the same dictionary as Xml.ParseSettings).
        /// </summary>
        public static IDictionary<string, Object> XmlMetaData
        {
            // Returns the Xml settings object itself, so a change made through it applies to every
            // document serialized by Xml.
            get { return Xml.ParseSettings; }
        }

        /// <summary>
        /// Path of the XSLT that builds the cadena original; when empty, cadenaoriginal.xslt in the
        /// catalog folder (Catalogos.Configuracion.basePath).
        /// </summary>
        public static string XSLT_CadenaOriginal { get; set; }

        /// <summary>
        /// Licence data, shared with the 3.3 library: without a valid licence the seal is replaced
        /// by the licence message.
        /// </summary>
        public static string NIC
        {
            get { return talnoza.cfdi.v33.Utils.Nic; }
            set { talnoza.cfdi.v33.Utils.Nic = value; }
        }

        public static string Licencia
        {
            get { return talnoza.cfdi.v33.Utils.Licencia; }
            // Both properties forward to static storage of the 3.3 library, so a value set here
            // holds process-wide for both libraries, not per document.
            set { talnoza.cfdi.v33.Utils.Licencia = value; }
        }

        public Comprobante()
        {
            Init();
        }

        public Comprobante(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }

        /// <summary>
        /// Raiz is set first so that amount setters on this node, and on children made through
        /// CreateElement, can find the currency. The namespace and schema attributes are written
        /// only when absent, so a parsed document keeps its own values, while Version is always
        /// overwritten with "4.0".
        /// </summary>
        public override void Init()
        {
            Raiz = this;
            TagName = tagName;
            if (!Attributes.ContainsKey("xmlns:cfdi")) SetAttribute("xmlns:cfdi", Esquemas["cfdi"].ns);
            if (!Attributes.ContainsKey("xmlns:xsi")) SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            if (!Attributes.ContainsKey("xsi:schemaLocation")) SetAttribute("xsi:schemaLocation", Esquemas["cfdi"].ns + " " + Esquemas["cfdi"].xsd);
            SetAttribute("Version", "4.0");
        }

        /// <summary>
        /// Creates a node of this document: its Raiz is set, so amounts can be assigned before it is
        /// added.
        /// </summary>
        public T CreateElement<T>() where T : Element, new()
        {
            // Without Raiz, a new node would not know this document's currency when amounts are
            // assigned to it before it is added.
            T element = new T();
            element.Raiz = this;
            return element;
        }

        #region Datos de timbrado (no forman parte del XML)
        /// <summary>
        /// Sellar reads the certificate path, key path and key password; Timbrar reads the two
        /// account values.
        /// </summary>
        public string UbicacionCertificado { get; set; }
        public string UbicacionClavePrivada { get; set; }
        public string ContrasenaClavePrivada { get; set; }
        public string CuentaTimbradoTalnoza { get; set; }
        public string ContrasenaCuentaTimbradoTalnoza { get; set; }
        #endregion

        public string Version
        {
            get { return GetAttribute("Version"); }
        }

        public string Serie
        {
            get { return GetAttribute("Serie"); }
            set
            {
                // Null skips the check and reaches SetAttribute. An empty string fails the length
                // test, as does a 26-character serie.
                if (value != null && (value.Contains("|") || value.Length < 1 || value.Length > 25))
                    throw new Exception("El valor de Serie no es válido, debe contener como mínimo 1 carácter, máximo 25 y no debe contener |");
                SetAttribute("Serie", value);
            }
        }

        public string Folio
        {
            get { return GetAttribute("Folio"); }
            set
            {
                // Same rule as Serie, with a 40-character limit.
                if (value != null && (value.Contains("|") || value.Length < 1 || value.Length > 40))
                    throw new Exception("El valor de Folio no es válido, debe contener como mínimo 1 carácter, máximo 40 y no debe contener |");
                SetAttribute("Folio", value);
            }
        }

        /// <summary>
        /// Written as local time without zone, e.g. "2024-01-15T10:30:00".
        /// </summary>
        public DateTime Fecha
        {
            get { return GetAttribute<DateTime>("Fecha", default(DateTime)); }
            // The custom format uses InvariantCulture and copies 'T' literally, with a 24-hour
            // clock. Fractions of a second and any offset or Kind are dropped.
            set { SetAttribute("Fecha", value.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)); }
        }

        public string Sello
        {
            get { return GetAttribute("Sello"); }
            set { SetAttribute("Sello", value); }
        }

        public string NoCertificado
        {
            get { return GetAttribute("NoCertificado"); }
            set
            {
                // Null skips the check. Otherwise the value must be exactly 20 ASCII digits, so a
                // 19- or 21-digit number throws.
                if (value != null && !System.Text.RegularExpressions.Regex.IsMatch(value, "^[0-9]{20}$"))
                    throw new Exception("El valor de No. Certificado no es válido, debe contener 20 dígitos");
                SetAttribute("NoCertificado", value);
            }
        }

        public string Certificado
        {
            get { return GetAttribute("Certificado"); }
            set { SetAttribute("Certificado", value); }
        }

        /// <summary>
        /// Clave del catálogo c_Moneda; the entry found is InfoMoneda.
        /// </summary>
        public string Moneda
        {
            get { return GetAttribute("Moneda"); }
            set
            {
                // The lookup runs before anything is stored, so an unknown clave throws and leaves
                // both the attribute and the cache unchanged.
                Moneda moneda = Base<Moneda>.Find(DatosCatalogos.Monedas, value);
                if (moneda == null)
                    throw new Exception("La clave de moneda no está en el catálogo");
                _InfoMoneda = moneda;
                SetAttribute("Moneda", value);
            }
        }

        /// <summary>
        /// Catalog entry of Moneda (MXN while none is set).
        /// </summary>
        public Moneda InfoMoneda
        {
            get
            {
                // When the attribute is absent, "MXN" is used for the lookup but never written to
                // the document.
                string clave = Moneda ?? "MXN";
                // Refreshes when the Moneda attribute changed without going through the setter, as
                // in a document wrapped from a parsed dictionary.
                if (_InfoMoneda == null || _InfoMoneda.Clave != clave)
                    _InfoMoneda = Base<Moneda>.Find(DatosCatalogos.Monedas, clave);
                return _InfoMoneda;
            }
        }

        public decimal SubTotal
        {
            get { return GetAttribute<decimal>("SubTotal", 0.0M); }
            set
            {
                if (value < 0.0M)
                    throw new Exception("El valor de SubTotal no es válido, no se permiten valores negativos");
                // The currency in effect at assignment decides the rounding, and amounts set
                // earlier are not re-rounded if Moneda changes later. With Decimales 2, 10.125 is
                // rounded away from zero to 10.13, where Math.Round's default would give 10.12.
                SetAttribute("SubTotal", Math.Round(value, InfoMoneda.Decimales, MidpointRounding.AwayFromZero).ToString(InfoMoneda.Format));
            }
        }

        public decimal? Descuento
        {
            get { return GetAttribute<decimal?>("Descuento", null); }
            set
            {
                // Null compares false against 0.0M, so it passes the check and reaches
                // SetAttribute as null.
                if (value < 0.0M)
                    throw new Exception("El valor de Descuento no es válido, no se permiten valores negativos");
                SetAttribute("Descuento", value.HasValue ? Math.Round(value.Value, InfoMoneda.Decimales, MidpointRounding.AwayFromZero).ToString(InfoMoneda.Format) : null);
            }
        }

        public decimal Total
        {
            get { return GetAttribute<decimal>("Total", 0.0M); }
            set
            {
                if (value < 0.0M)
                    throw new Exception("El valor de Total no es válido, no se permiten valores negativos");
                // Same rounding as SubTotal. Zero is accepted and only negatives throw.
                SetAttribute("Total", Math.Round(value, InfoMoneda.Decimales, MidpointRounding.AwayFromZero).ToString(InfoMoneda.Format));
            }
        }

        /// <summary>
        /// Clave del catálogo c_TipoDeComprobante: I, E, T, N o P.
        /// </summary>
        public string TipoDeComprobante
        {
            get { return GetAttribute("TipoDeComprobante"); }
            set
            {
                // Null fails every comparison, so it throws too; lowercase keys are rejected as
                // well.
                if (value != "I" && value != "E" && value != "T" && value != "N" && value != "P")
                    throw new Exception("El valor de Tipo De Comprobante no es válido, debe ser alguno de los siguientes: I, E, T, N ó P");
                SetAttribute("TipoDeComprobante", value);
            }
        }

        public string Exportacion
        {
            get { return GetAttribute("Exportacion"); }
            set
            {
                // Only the four exact two-character strings pass; "1" or null throws.
                if (value != "01" && value != "02" && value != "03" && value != "04")
                    throw new Exception("El valor de Exportación no es válido, debe ser alguno de los siguientes: 01, 02, 03 ó 04");
                SetAttribute("Exportacion", value);
            }
        }

        public string LugarExpedicion
        {
            get { return GetAttribute("LugarExpedicion"); }
            set
            {
                // Null is rejected before the regex runs. The value must be exactly five ASCII
                // digits.
                if (value == null || !System.Text.RegularExpressions.Regex.IsMatch(value, "^[0-9]{5}$"))
                    throw new Exception("El valor de Lugar de Expedición no es válido, debe tener una longitud de 5 carácteres numéricos");
                SetAttribute("LugarExpedicion", value);
            }
        }

        /// <summary>
        /// Each child accessor looks up its node by the child class's tagName and goes through its
        /// own backing field.
        /// </summary>
        public Emisor Emisor
        {
            get { return this.GetChildByType<Emisor>(Emisor.tagName, ref _Emisor); }
        }

        public Receptor Receptor
        {
            get { return this.GetChildByType<Receptor>(Receptor.tagName, ref _Receptor); }
        }

        public Conceptos Conceptos
        {
            get { return this.GetChildByType<Conceptos>(Conceptos.tagName, ref _Conceptos); }
        }

        public Impuestos Impuestos
        {
            get { return this.GetChildByType<Impuestos>(Impuestos.tagName, ref _Impuestos); }
        }

        public Complemento Complemento
        {
            get { return this.GetChildByType<Complemento>(Complemento.tagName, ref _Complemento); }
        }

        public Addenda Addenda
        {
            get { return this.GetChildByType<Addenda>(Addenda.tagName, ref _Addenda); }
        }

        /// <summary>
        /// Cadena original of the document as it stands, by the XSLT of XSLT_CadenaOriginal.
        /// </summary>
        public string CadenaOriginal()
        {
            // A whitespace-only setting counts as empty and falls back to the file in the catalog
            // folder. The existence check turns a missing file into the library's own message.
            string path = string.IsNullOrWhiteSpace(XSLT_CadenaOriginal) ? Configuracion.PathOf("cadenaoriginal.xslt") : XSLT_CadenaOriginal;
            if (!File.Exists(path))
                throw new Exception("El archivo \"" + path + "\" no existe.");

            // The stylesheet is loaded and compiled on every call, from the file as it is at that
            // moment.
            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(path);
            // The transform reads the current serialization, so the result reflects every
            // attribute set up to this call.
            using (XmlReader reader = XmlReader.Create(new StringReader(toXml())))
            using (StringWriter writer = new StringWriter())
            {
                xslt.Transform(reader, null, writer);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Loads the CSD, writes NoCertificado and Certificado, and seals the cadena original with
        /// RSA-SHA256. Without a valid licence the seal is the licence message, as in the 3.3
        /// library.
        /// </summary>
        public void Sellar()
        {
            // Order matters here: NoCertificado, Certificado and the schema locations are written
            // before CadenaOriginal, so the signed string describes the final document. Any
            // attribute changed after Sellar leaves Sello out of step with the XML.
            infoCer csd = new infoCer();
            csd.Password = ContrasenaClavePrivada;
            // Password is set before Load and read back later to decrypt the key.
            csd.Load(UbicacionCertificado, UbicacionClavePrivada);

            NoCertificado = csd.NumeroCertificado;
            Certificado = Convert.ToBase64String(csd.Certificado);
            AgregarEsquemasComplementos();

            string cadena = CadenaOriginal();
            // If decryption throws here, NoCertificado, Certificado and schemaLocation are already
            // written but Sello keeps its previous value.
            AsymmetricKeyParameter llave = PrivateKeyFactory.DecryptKey(csd.Password.ToCharArray(), csd.LlavePrivada);
            // SHA256withRSA is a PKCS#1 v1.5 RSA signature over a SHA-256 digest, computed here on
            // the UTF-8 bytes of the cadena and stored as Base64.
            ISigner firma = SignerUtilities.GetSigner("SHA256withRSA");
            firma.Init(true, llave);
            byte[] datos = Encoding.UTF8.GetBytes(cadena);
            firma.BlockUpdate(datos, 0, datos.Length);
            Sello = Convert.ToBase64String(firma.GenerateSignature());

            // The licence check comes after signing, so the key is loaded and used even when the
            // licence is not valid.
            if (!talnoza.cfdi.v33.Utils.LicenciaIsValid) Sello = talnoza.cfdi.v33.Utils.MsgNotLicencia;
        }

        /// <summary>
        /// Seals the document and stamps it through the stamping service with the stamping account.
        /// id is the document's own reference (a new one when empty); scode the project code sent
        /// with it. Returns "uuid" and "xml" (the stamped document).
        /// </summary>
        public IDictionary<string, object> Timbrar(string id, string scode)
        {
            // Sealing runs on every call, re-reading the CSD and overwriting Sello before anything
            // is sent.
            Sellar();

            // The UTF-8 declaration is prepended to the toXml output, and the whole string is
            // encoded as UTF-8 to match it.
            byte[] xml = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + toXml());
            string uuid;
            // An empty or whitespace id selects TimbrarEx, whose result object carries the UUID.
            // Otherwise the id goes to Timbrar, which returns the UUID string directly.
            if (string.IsNullOrWhiteSpace(id))
                uuid = talnoza.Timbrado33.Comprobante.TimbrarEx(CuentaTimbradoTalnoza, ContrasenaCuentaTimbradoTalnoza, xml, scode).UUId;
            else
                uuid = talnoza.Timbrado33.Comprobante.Timbrar(CuentaTimbradoTalnoza, ContrasenaCuentaTimbradoTalnoza, xml, id, scode);

            // Keys are case-insensitive, so "UUID" or "XML" also find the entries.
            IDictionary<string, object> resultado = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            resultado["uuid"] = uuid;
            // The stamped XML comes from a second call keyed by the issuer's RFC and the UUID, so
            // Emisor.Rfc must be set before Timbrar.
            resultado["xml"] = talnoza.Timbrado33.Comprobante.ObtenerCFDI(CuentaTimbradoTalnoza, ContrasenaCuentaTimbradoTalnoza, Emisor.Rfc, uuid);
            return resultado;
        }

        /// <summary>
        /// Adds to xsi:schemaLocation the schema of each complement whose namespace is known and
        /// that does not give its own schemaLocation.
        /// </summary>
        private void AgregarEsquemasComplementos()
        {
            // Works on the raw node dictionaries rather than on typed wrappers. It returns with no
            // change when there is no Complemento or it has no "nodes".
            IDictionary<string, Object> complemento = GetFirstChildByTagName(Complemento.tagName);
            if (complemento == null || !complemento.ContainsKey("nodes")) return;

            // Starts from the existing value, or from "" when the attribute is absent.
            string ubicacion = GetAttribute("xsi:schemaLocation") ?? "";
            foreach (IDictionary<string, Object> nodo in (IList<Object>)complemento["nodes"])
            {
                string nombre = GetTagName(nodo);
                // i <= 0 skips tags without a prefix and tags that start with ':'. Prefixes
                // missing from Esquemas are skipped as well.
                int i = nombre.IndexOf(':');
                if (i <= 0 || !Esquemas.ContainsKey(nombre.Substring(0, i))) continue;
                // A node that carries its own xsi:schemaLocation is left for that declaration.
                if (nodo.ContainsKey("attributes") && ((IDictionary<string, Object>)nodo["attributes"]).ContainsKey("xsi:schemaLocation")) continue;

                nsxsd esquema = Esquemas[nombre.Substring(0, i)];
                // Matching on ns followed by a space keeps repeated complements of one kind from
                // adding the pair twice. Trim drops the leading space when starting from "", so ""
                // plus nomina12 yields "ns xsd" with no leading blank.
                if (!ubicacion.Contains(esquema.ns + " "))
                    ubicacion = (ubicacion + " " + esquema.ns + " " + esquema.xsd).Trim();
            }
            // The attribute is written even when nothing was appended.
            SetAttribute("xsi:schemaLocation", ubicacion);
        }
    }
}
