/*
 * Models a CFDI 3.3 invoice as a tree of ElementCFDI nodes. The root is cfdi:Comprobante, with
 * typed accessors over its attribute dictionary and named child slots for related documents,
 * issuer, receiver, concepts, taxes, complements and addenda. Loading parses an XmlDocument and
 * fills those slots in a fixed sequence. XML() and Save render through base.XML() after
 * temporarily adjusting currency and traslado data. sellarEmisor writes the certificate data,
 * renders the XML, turns it into an original string with an XSLT and stores an RSA SHA-256
 * signature as the Sello. The static addenda helpers work on raw XML text or files through a
 * shared static XmlDocument and static error flags, and NIC and licence live in static Utils
 * fields shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Security;
using System.Linq;

namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Root node of the invoice. init sets its Id and Prefix to Comprobante and cfdi, and Save sets
    /// them again. Its Childs hold fixed slots keyed by name, which the accessors below cast back
    /// to their concrete types.
    /// </summary>
    public class CFDI : ElementCFDI
    {
        /// <summary>
        /// Factory that _Load calls for each non-tfd element under Complemento. The object it
        /// returns goes to AgregarComplemento, so it needs a usable Id, and its SetGlobalNameSpace
        /// flag decides whether its namespace moves to the root.
        /// </summary>
        public delegate Complemento firmaCrearComplemento(XmlElement node);


        private const string SeriExp = @"([A-Z]|[a-z]|[0-9]|" +
                                        @"|Ñ|ñ|" +
                                        @"!|&quot;|%|&amp;|&apos;| ́|-|:|;|&gt;|=|&lt;|@|_|,|\{|\}|`|~" +
                                        @"|á|é|í|ó|ú|Á|É|Í|Ó|Ú|ü|Ü)" + "{1,25}";   //Expresión regular para el campo serie

        private const string FolioExp = @"([A-Z]|[a-z]|[0-9]|" +
                                         @" |" +
                                         @"Ñ|ñ|" +
                                         @"!|&quot;|%|&amp;|&apos;| ́|-|:|;|&gt;|=|&lt;|@|_|,|\{|\}|`|~" +
                                         @"|á|é|í|ó|ú|Á|É|Í|Ó|Ú|ü|Ü)" + "{1,40}";

        private const string CondicionPagoExp = @"([A-Z]|[a-z]|[0-9]|" +
                                                 @" |" +
                                                 @"Ñ|ñ|" +
                                                 @"!|&quot;|%|&amp;|&apos;| ́|-|:|;|&gt;|=|&lt;|@|_|,|\{|\}|`|~" +
                                                 @"|á|é|í|ó|ú|Á|É|Í|Ó|Ú|ü|Ü)" + "{1,1000}";   //Expresión regular para el campo de condiciones de pago

        private const string ConfirmacionExp = "[0-9a-zA-Z]{5}";

        private const string NoCertificadoExp = "[0-9]{20}";

        private const string uuidExp = "[a-f0-9A-F]{8}-[a-f0-9A-F]{4}-[a-f0-9A-F]{4}-[a-f0-9A-F]{4}-[a-f0-9A-F]{12}";

        private const string CuentaPredialExp = @"[0-9]{1,150}";

        /// <summary>
        /// Stylesheet path used when the original string is built with
        /// OriginalStringsGeneratingMethod.Offline. It is static, so one value serves every
        /// instance, and a missing file makes createOriginalString throw.
        /// </summary>
        public static string SAT_XSLT_Path { get; set; }

        private const string PlaceConfig = @"C:\configs\cfdi\configcfdi33.cfg";

        public string Application { get; set; }
        public string Connection { get; set; }
        public string Session { get; set; }
        public string uriClient { get; set; }
        public string uriServer { get; set; }

        /// <summary>
        /// Backing field that Sign overwrites on each call, so it holds the last signed string in
        /// the whole process, not one per invoice.
        /// </summary>
        private static string _UltimaCadenaOriginal;

        /// <summary>
        /// Number of decimals the subTotal getter rounds to; init sets it to 2.
        /// </summary>
        public int Decimales { get; set; }

        /// <summary>
        /// Both constructors call init, which writes Nic and Licencia into static Utils fields, so
        /// creating any CFDI replaces the values every other instance sees.
        /// </summary>
        public CFDI(string Nic, string Licencia, firmaCrearComplemento crearComplemento)
        {
            init(Nic, Licencia);
            CrearComplemento = crearComplemento;
        }

        public CFDI(string Nic, string Licencia)
        {
            init(Nic, Licencia);
        }

        /// <summary>
        /// Round-trips through a uniquely named temp file so the bytes match exactly what Save
        /// writes, including the UTF-8 byte order mark that File.WriteAllText adds when given
        /// Encoding.UTF8.
        /// </summary>
        public Byte[] ToByteArray()
        {
            var tmp = Path.GetTempPath();
            tmp = Path.Combine(tmp, Guid.NewGuid().ToString("N") + ".cfdi");
            Save(tmp);
            var ret = File.ReadAllBytes(tmp);
            File.Delete(tmp);
            return ret;
        }

        /// <summary>
        /// Forwards to static Utils storage, so reading or setting it affects every CFDI instance,
        /// as does Licencia below.
        /// </summary>
        public string NIC
        {
            get { return Utils.Nic; }
            set { Utils.Nic = value; }
        }

        public string Licencia
        {
            get { return Utils.Licencia; }
            set { Utils.Licencia = value; }
        }

        /// <summary>
        /// Builds the empty skeleton: seven child slots plus the root attributes. Unset attributes
        /// get null placeholders so their keys exist before any accessor or loader touches them.
        /// </summary>
        private void init(string Nic, string Licencia)
        {
            Utils.Nic = Nic;
            Utils.Licencia = Licencia;

            Decimales = 2;

            //Hijos del nodo raíz
            //Seteamos los datos del nodo raíz
            this.Id = "Comprobante";
            this.Prefix = "cfdi";
            Emisor Emisor = new Emisor();
            Receptor Receptor = new Receptor();
            Impuestos Impuestos = new Impuestos();
            CfdiRelacionados Relacionados = new CfdiRelacionados();
            ElementCFDI Conceptos = new ElementCFDI();
            Conceptos.Prefix = "cfdi";
            Conceptos.Id = "Conceptos";

            ElementCFDI Complemento = new ElementCFDI();
            Complemento.Id = "Complemento";
            Complemento.Prefix = "cfdi";

            ElementCFDI Addenda = new ElementCFDI();
            Addenda.Id = "Addenda";
            Addenda.Prefix = "cfdi";

            // Later code depends on this sequence. addCFDIRelacionados inserts extra groups right
            // before Emisor. SetGlobalNameSpaceComplementos and LoadAtributesBase splice namespace
            // declarations after xmlns:xsi and xmlns:cfdi in the attribute order set up below.
            this.Childs.Add("CfdiRelacionados", Relacionados);
            this.Childs.Add("Emisor", Emisor);
            this.Childs.Add("Receptor", Receptor);
            this.Childs.Add("Conceptos", Conceptos);
            this.Childs.Add("Impuestos", Impuestos);
            this.Childs.Add("Complemento", Complemento);
            this.Childs.Add("Addenda", Addenda);

            //Seteamos los atributos del nodo raíz
            this.Attributes.Add("xmlns:cfdi", "http://www.sat.gob.mx/cfd/3");
            this.Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            this.Attributes.Add("xsi:schemaLocation", "http://www.sat.gob.mx/cfd/3 http://www.sat.gob.mx/sitio_internet/cfd/3/cfdv33.xsd http://www.sat.gob.mx/iedu http://www.sat.gob.mx/sitio_internet/cfd/iedu/iedu.xsd");
            this.Attributes.Add("xmlns:iedu", "http://www.sat.gob.mx/iedu");
            this.Attributes.Add("Version", "3.3");
            // The keys must exist here because LoadAtributesBase copies only those document
            // attributes whose names match a key already present.
            this.Attributes.Add("Serie", null);
            this.Attributes.Add("Folio", null);
            this.Attributes.Add("Fecha", null);
            this.Attributes.Add("Sello", null);
            this.Attributes.Add("FormaPago", null);
            this.Attributes.Add("NoCertificado", null);
            this.Attributes.Add("Certificado", null);
            this.Attributes.Add("CondicionesDePago", null);
            this.Attributes.Add("SubTotal", null);
            this.Attributes.Add("Descuento", null);
            this.Attributes.Add("Moneda", null);
            this.Attributes.Add("TipoCambio", null);
            this.Attributes.Add("Total", null);
            this.Attributes.Add("TipoDeComprobante", null);
            this.Attributes.Add("MetodoPago", null);
            this.Attributes.Add("LugarExpedicion", null);
            this.Attributes.Add("Confirmacion", null);

            AddConditionalNumAttribute("Descuento");
            AddConditionalNumAttribute("TipoCambio");
        }

        public string xmlns_cfdi { get { return Attributes["xmlns:cfdi"]; } }
        public string xmlns_xsi { get { return Attributes["xmlns:xsi"]; } }
        /// <summary>
        /// The setter appends rather than replaces. Setting "N X.xsd" on "A B" gives "A B N X.xsd",
        /// so assigning the same pair twice adds it twice.
        /// </summary>
        public string xmlns_schemaLocation { get { return Attributes["xsi:schemaLocation"]; } set { Attributes["xsi:schemaLocation"] = Attributes["xsi:schemaLocation"] + " " + value; } }
        public string Version { get { return Attributes["Version"]; } }
        /// <summary>
        /// ValidateAttribute returns its input unchanged. Serie, Folio, NoCertificado,
        /// condicionesDePago and Confirmacion therefore store whatever is assigned, null included.
        /// </summary>
        public string Serie { get { return Attributes["Serie"]; } set { Attributes["Serie"] = ValidateAttribute(value, ctipoValidacion.Serie); } }
        public string Folio { get { return Attributes["Folio"]; } set { Attributes["Folio"] = ValidateAttribute(value, ctipoValidacion.folio); } }
        /// <summary>
        /// Reads back through Convert.ToDateTime; an unset Fecha yields a fixed fallback date
        /// instead of throwing.
        /// </summary>
        public DateTime Fecha { get { if (Attributes["Fecha"] == null) return Convert.ToDateTime("01/01/2001"); return Convert.ToDateTime(Attributes["Fecha"]); } set { Attributes["Fecha"] = value.ToString("yyy-MM-ddTHH:mm:ss"); } }
        public string sello { get { return Attributes["Sello"]; } set { Attributes["Sello"] = value; } }
        public string FormaDePago { get { return Attributes["FormaPago"]; } set { Attributes["FormaPago"] = value; } }
        public string NoCertificado { get { return Attributes["NoCertificado"]; } set { Attributes["NoCertificado"] = ValidateAttribute(value, ctipoValidacion.noCertificado); } }
        public string certificado { get { return Attributes["Certificado"]; } set { Attributes["Certificado"] = value; } }
        public string condicionesDePago { get { return Attributes["CondicionesDePago"]; } set { Attributes["CondicionesDePago"] = ValidateAttribute(value, ctipoValidacion.CondicionesPago); } }
        /// <summary>
        /// The getter rounds the stored text to Decimales places, so a stored "100.456" with
        /// Decimales 2 reads back as 100.46. The setter stores value.ToString() without rounding,
        /// and an unset value reads as zero.
        /// </summary>
        public decimal subTotal { get { return Attributes["SubTotal"] != null ? Math.Round(Convert.ToDecimal(Attributes["SubTotal"]), Decimales) : decimal.Zero; } set { Attributes["SubTotal"] = value.ToString(); } }
        public decimal descuento { get { return Attributes["Descuento"] != null ? Convert.ToDecimal(Attributes["Descuento"]) : decimal.Zero; } set { Attributes["Descuento"] = value.ToString(); } }
        public string Moneda { get { return Attributes["Moneda"]; } set { Attributes["Moneda"] = value; } }
        /// <summary>
        /// Read back rounded to six decimals; an unset value reads as zero.
        /// </summary>
        public decimal TipoCambio { get { return Attributes["TipoCambio"] != null ? Math.Round(Convert.ToDecimal(Attributes["TipoCambio"]), 6) : decimal.Zero; } set { Attributes["TipoCambio"] = value.ToString(); } }
        /// <summary>
        /// Throws before storing when the value is negative; zero is accepted.
        /// </summary>
        public decimal total { get { return Attributes["Total"] != null ? Convert.ToDecimal(Attributes["Total"]) : decimal.Zero; } set { if (Convert.ToDecimal(value) < Decimal.Zero) throw new Exception("No se permiten valores en negativos"); Attributes["Total"] = value.ToString(); } }
        /// <summary>
        /// Returns the raw one-letter code. It gives an empty string only when the key is missing;
        /// a key holding null returns null.
        /// </summary>
        public string ClaveTipoCFDI
        {
            get { if (Attributes.ContainsKey("TipoDeComprobante")) { return Attributes["TipoDeComprobante"]; } else { return ""; } }
            set { Attributes["TipoDeComprobante"] = value; }
        }
        /// <summary>
        /// Maps between the one-letter codes and the enum. Any other code, null included, reads as
        /// ingreso, and an unlisted enum value is written as "I".
        /// </summary>
        public TipoDeComprobante tipoDeComprobante
        {
            get
            {
                switch (Attributes["TipoDeComprobante"])
                {
                    case "I":
                        return TipoDeComprobante.ingreso;
                    case "E":
                        return TipoDeComprobante.egreso;
                    case "T":
                        return TipoDeComprobante.traslado;
                    case "N":
                        return TipoDeComprobante.Nomina;
                    case "P":
                        return TipoDeComprobante.Pago;
                    default:
                        return TipoDeComprobante.ingreso;
                }
            }
            set
            {
                switch (value)
                {
                    case TipoDeComprobante.ingreso:
                        Attributes["TipoDeComprobante"] = "I";
                        break;
                    case TipoDeComprobante.egreso:
                        Attributes["TipoDeComprobante"] = "E";
                        break;
                    case TipoDeComprobante.traslado:
                        Attributes["TipoDeComprobante"] = "T";
                        break;
                    case TipoDeComprobante.Nomina:
                        Attributes["TipoDeComprobante"] = "N";
                        break;
                    case TipoDeComprobante.Pago:
                        Attributes["TipoDeComprobante"] = "P";
                        break;
                    default:
                        Attributes["TipoDeComprobante"] = "I";
                        break;
                }
            }
        }
        public string metodoDePago { get { return Attributes["MetodoPago"]; } set { Attributes["MetodoPago"] = value; } }
        public string LugarExpedicion { get { return Attributes["LugarExpedicion"]; } set { Attributes["LugarExpedicion"] = value; } }
        /// <summary>
        /// Behaves like a plain read: null stays null.
        /// </summary>
        public string Confirmacion { get { if (Attributes["Confirmacion"] != null) return Attributes["Confirmacion"]; else return null; } set { Attributes["Confirmacion"] = ValidateAttribute(value, ctipoValidacion.Confirmacion); } }
        /// <summary>
        /// Refers only to the slot created in init. Groups added by addCFDIRelacionados sit under
        /// other keys and are not returned here.
        /// </summary>
        public CfdiRelacionados Relacionados { get { return (CfdiRelacionados)Childs["CfdiRelacionados"]; } set { Childs["CfdiRelacionados"] = value; } }

        /// <summary>
        /// Adds a further related-document group alongside the Relacionados slot instead of
        /// replacing it.
        /// </summary>
        public void addCFDIRelacionados(CfdiRelacionados relacionados)
        {
            // The key gets the current child count as a suffix so several related-document groups
            // can sit side by side. Example: with 7 children the key is "CfdiRelacionados_7".
            // The group goes before Emisor, where the schema places related documents.
            string clave = "CfdiRelacionados" + $"_{Childs.Count}";
            // The children are copied out and re-added because the new entry has to land in the
            // middle of the sequence, not at the end.
            List<KeyValuePair<string, ElementCFDI>> hijos = Childs.ToList();
            Childs.Clear();
            foreach (KeyValuePair<string, ElementCFDI> hijo in hijos)
            {
                if (hijo.Key == "Emisor") Childs.Add(clave, relacionados);
                Childs.Add(hijo.Key, hijo.Value);
            }
            // When there is no Emisor slot, the group is appended at the end instead.
            if (!Childs.ContainsKey(clave)) Childs.Add(clave, relacionados);
        }

        //Métodos de acceso a los atributos
        public Emisor Emisor { get { return (Emisor)Childs["Emisor"]; } set { Childs["Emisor"] = value; } }
        public Receptor Receptor { get { return (Receptor)Childs["Receptor"]; } set { Childs["Receptor"] = value; } }
        /// <summary>
        /// Builds a new list on each read, so adding to the returned list does not change the
        /// invoice; use AgregarConcepto.
        /// </summary>
        public List<Concepto> Conceptos
        {
            get
            {
                return EnlistConceptos();
            }
        }

        public Impuestos Impuestos
        {
            get
            {
                // Returns null when the slot is absent, which is the case while XML() has detached
                // it for a traslado.
                if (this.Childs.ContainsKey("Impuestos")) return (Impuestos)Childs["Impuestos"];
                else return null;
            }
            set
            {
                Childs["Impuestos"] = value;
            }
        }

        /// <summary>
        /// Returns a new dictionary copied from the complement slot, keyed by each complement's Id.
        /// Changes to that dictionary are not written back.
        /// </summary>
        public IDictionary<string, Complemento> Complementos
        {
            get
            {
                try
                {
                    return Childs["Complemento"].Childs.ToDictionary(item => item.Key, item => (Complemento)item.Value);
                }
                catch
                {
                    var t = new ElementCFDI();
                    Childs.Add("Complemento", t);
                    return Childs["Complemento"].Childs.ToDictionary(item => item.Key, item => (Complemento)item.Value);
                }
            }
        }
        /// <summary>
        /// Status is derived from state alone. No Sello gives sinSello; a Sello plus any complement
        /// whose Prefix is tfd in any letter case gives Timbrado; anything else gives Sellado.
        /// </summary>
        public EstatusCFDI EstatusCFDI
        {
            get
            {
                if (Attributes["Sello"] == null) return EstatusCFDI.sinSello;
                foreach (var tipoComplemento in Childs["Complemento"].Childs)
                {
                    if (tipoComplemento.Value.Prefix.ToUpper() == "TFD")
                    {
                        return EstatusCFDI.Timbrado;
                    }
                }
                return EstatusCFDI.Sellado;
            }
        }

        /// <summary>
        /// Chooses where createOriginalString loads the stylesheet from: a remote address, or the
        /// file at SAT_XSLT_Path.
        /// </summary>
        public enum OriginalStringsGeneratingMethod
        {
            Online,
            Offline
        }

        /////AL comprobante le agregamos los conceptos y complementos
        public void AgregarConcepto(Concepto Concepto, bool ConcatenarNamespace = false)
        {
            // Concepts are stored under keys from Utils.IdUnico. EnlistConceptos reads them back
            // in the order the child collection yields them.
            Childs["Conceptos"].Childs.Add(Utils.IdUnico, Concepto);
        }

        /// <summary>
        /// Método que permite establecer un complemento a cfdi. Si se usa la bandera ConcatenaNamespace se concatenaran
        /// los namespace al esquema de comprobante
        /// </summary>
        /// <param name="Complemento"></param>
        /// <param name="ConcatenarNamespace"></param>
        public void AgregarComplemento(Complemento Complemento, bool ConcatenarNamespace = false)
        {
            //Forzamos el remplazo cuando llamamos este método
            if (Childs["Complemento"].Childs.ContainsKey(Complemento.Id))
            {
                Childs["Complemento"].Childs.Remove(Complemento.Id);
            }
            Childs["Complemento"].Childs.Add(Complemento.Id, Complemento);

            // xmlns:xsi is already declared on the root, so the complement's own copy is dropped.
            if (Complemento.Attributes.ContainsKey("xmlns:xsi"))
            {
                Complemento.Attributes.Remove("xmlns:xsi");
            }

            // Pass true to move the complement's namespace and schema location onto the root;
            // _Load passes each complement's own SetGlobalNameSpace flag here.
            if (ConcatenarNamespace)
            {
                SetGlobalNameSpaceComplementos(Complemento);
            }
        }

        internal void SetGlobalNameSpaceComplementos(Complemento Complemento)
        {
            // With Namespace N and xsd X, "A B" becomes "A B N X". The containment test on X keeps
            // a second call for the same complement from repeating the pair.
            if (Attributes["xsi:schemaLocation"].Contains(Complemento.xsd) == false)////// Este if es nesesario para que xsi:schemaLocation no agregue valores repetidos
                Attributes["xsi:schemaLocation"] = Attributes["xsi:schemaLocation"] + " " + Complemento.Namespace + " " + Complemento.xsd;
            // The attributes are rebuilt in order so that xmlns:{Prefix} lands right after
            // xmlns:xsi. A declaration for that prefix that sits earlier, as LoadAtributesBase
            // places loaded ones after xmlns:cfdi, is kept. One that sits later is skipped by the
            // ContainsKey test, so the new value wins.
            var ltmpKVP2 = Attributes.ToList();
            Attributes.Clear();
            foreach (KeyValuePair<string, string> KVP in ltmpKVP2)
            {
                if (KVP.Key == "xmlns:xsi")
                {
                    Attributes.Add(KVP.Key, KVP.Value);
                    if(!Attributes.ContainsKey($"xmlns:{Complemento.Prefix}"))
                        Attributes.Add($"xmlns:{Complemento.Prefix}", Complemento.Namespace);
                }
                else if (Attributes.ContainsKey(KVP.Key) == false)
                {
                    Attributes.Add(KVP.Key, KVP.Value);
                }
            }
            // Now that the declarations live on the root, the complement's copies are removed so
            // they are not rendered twice.
            Complemento.Attributes.Remove("xmlns:xsi");
            Complemento.Attributes.Remove("xsi:schemaLocation");
            Complemento.Attributes.Remove("xmlns:" + Complemento.Prefix);
        }
        /// <summary>
        /// Allows one addenda node. A second call throws until QuitarAddenda or VaciarAddenda
        /// empties the slot.
        /// </summary>
        public void AgregarAddenda(ElementCFDI Addenda)
        {
            if (Childs["Addenda"].Childs.Count > 0)
            {
                throw new Exception("Error: Ya se ha agregado un nodo addenda.");
            }
            Childs["Addenda"].Childs.Add(Addenda.Id, Addenda);
        }

        public void QuitarAddenda()
        {
            // Failures such as a missing Addenda slot are swallowed, so the call then does
            // nothing.
            try
            {
                Childs["Addenda"].Childs.Clear();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Renders the document after temporary changes to state. For MXN or XXX the exchange rate
        /// is set to zero before rendering. For a traslado, three payment attributes are nulled and
        /// the Impuestos slot is detached, then the slot is put back after base.XML() runs.
        /// </summary>
        public string XML(bool WithEncodingInfo = true)
        {
            var retorno = new StringBuilder();
            var EncodingAttr = "";

            // Keeps the current rate so it can be written back after rendering.
            decimal tipoCambio = TipoCambio;
            if (this.Moneda == "MXN" || Moneda == "XXX")
            {
                this.TipoCambio = 0;
            }

            // Si es comprobante de traslado, se deben omitir algunos atributos del
            // comprobante y los impuestos
            object impuestos = null;
            // The three attributes set to null below stay null after this call. The tax node is
            // held in impuestos so it can be re-added once the text is produced.
            if (tipoDeComprobante == TipoDeComprobante.traslado)
            {
                condicionesDePago = null;
                FormaDePago = null;
                metodoDePago = null;

                if (Childs.ContainsKey("Impuestos"))
                {
                    impuestos = Childs["Impuestos"];
                    Childs.Remove("Impuestos");
                }
            }

            // WithEncodingInfo controls only the encoding pseudo-attribute. With false, the first
            // line reads <?xml version="1.0" ?>.
            if (WithEncodingInfo) EncodingAttr = "encoding=\"UTF-8\"";
            retorno.Append("<?xml version=\"1.0\" " + EncodingAttr + "?>\r\n");
            retorno.Append(base.XML());

            if (this.Moneda == "MXN")
            {
                this.TipoCambio = tipoCambio;
            }

            // Restauramos los impuestos
            if (impuestos != null)
            {
                Childs.Add("Impuestos", (ElementCFDI)impuestos);
            }

            return retorno.ToString();
        }

        /// <summary>
        /// Children that are not Concepto instances come back as null entries because of the as
        /// cast.
        /// </summary>
        private List<Concepto> EnlistConceptos()
        {
            var retorno = new List<Concepto>();
            foreach (var item in Childs["Conceptos"].Childs)
            {
                var Concepto = item.Value as Concepto;
                retorno.Add(Concepto);
            }
            return retorno;
        }

        /// <summary>
        /// Forces the root name back to cfdi:Comprobante before rendering. XML() runs with its
        /// default, so the declaration names UTF-8 either way. WithEncondigInfo only chooses
        /// between writing through Encoding.UTF8, which adds a byte order mark, and the default
        /// UTF-8 writer without one.
        /// </summary>
        public void Save(string Path, bool WithEncondigInfo = true)
        {
            // Configuramos la raiz del comprobante
            this.Prefix = "cfdi";
            this.Id = "Comprobante";
            // Guardamos el xml
            var XMLCont = XML();
            if (WithEncondigInfo)
                File.WriteAllText(Path, XMLCont, Encoding.UTF8);
            else
                File.WriteAllText(Path, XMLCont);
        }
        public static string ValidateAttribute(string cadena, ctipoValidacion validacion)
        {
            return cadena;
        }
        /// <summary>
        /// Checks against the schema list held in xsi:schemaLocation, which includes any pairs
        /// added by SetGlobalNameSpaceComplementos.
        /// </summary>
        public bool Validate()
        {
            return Validate(this.xmlns_schemaLocation);
        }
        private bool ValidateLength(string String, int MinLengt, int MaxLegnt)
        {
            if (String.Length >= MinLengt && String.Length <= MaxLegnt) return true;
            return false;
        }

        public enum ctipoValidacion
        {
            Serie,
            folio,
            noCertificado,
            CondicionesPago,
            Confirmacion,
            uuid,
            ImpuestoBase,
            ImpuestoImporte,
            ImpuestoTasaCuota,
            ImpuestoTipoFactor,
            CuentaPredial
        }

        /// <summary>
        /// Set by the three-argument constructor or assigned later. While it is null, _Load keeps
        /// tfd complements and skips all others.
        /// </summary>
        public firmaCrearComplemento CrearComplemento { get; set; }

        /// <summary>
        /// Método para carga el xml y mapearlo dentro del objeto. Debe ser un XML timbrado
        /// </summary>
        /// <param name="XMLPath"></param>
        public void Load(String XMLPath)
        {
            // Reads a path with XmlDocument.Load and hands the parsed document to _Load, the same
            // path LoadXML takes for text.
            var doc = new XmlDocument();
            doc.Load(XMLPath);
            _Load(doc);
        }

        /// <summary>
        /// Método para carga el xml y mapearlo dentro del objeto. Debe ser un XML timbrado
        /// </summary>
        /// <param name="XML"></param>
        public override void LoadXML(String XML)
        {
            var doc = new XmlDocument();
            doc.LoadXml(XML);
            _Load(doc);
        }

        /// <summary>
        /// Fills this instance in a fixed sequence: root attributes first, then the root's children
        /// CfdiRelacionados, Emisor, Receptor, Conceptos, Impuestos, Complemento and Addenda,
        /// matched by local name ignoring case. Nothing is cleared first, so loading into a used
        /// instance adds concepts and taxes to what is already there.
        /// </summary>
        private void _Load(XmlDocument CFDI_XML)
        {

            //Cargamos los atributos del nodo raíz
            LoadAtributesBase(CFDI_XML);

            //Cargamos los subnodos
            XmlElement oRelacionados = getElement(CFDI_XML.DocumentElement, "CfdiRelacionados", true);
            // The true argument limits the search to direct children of the root, so same-named
            // nodes deeper in the tree are not picked up.
            if (oRelacionados != null) FillRelacionados(oRelacionados);

            XmlElement oEmisor = getElement(CFDI_XML.DocumentElement, "Emisor", true);
            if (oEmisor != null) FillEmisor(oEmisor);

            XmlElement oReceptor = getElement(CFDI_XML.DocumentElement, "Receptor", true);
            if (oReceptor != null) FillReceptor(oReceptor);

            XmlElement oConceptos = getElement(CFDI_XML.DocumentElement, "Conceptos", true);
            if (oConceptos != null) FillConceptos(oConceptos);

            XmlElement oImpuestos = getElement(CFDI_XML.DocumentElement, "Impuestos", true);
            if (oImpuestos != null) FillImpuestos(oImpuestos);

            XmlElement oComplemento = getElement(CFDI_XML.DocumentElement, "Complemento", true);
            if (oComplemento != null)
            {
                // The timbre is built with the TimbreFiscalDigital type whatever CrearComplemento
                // is set to. Other complements follow, in document order.
                foreach (XmlElement hijo in oComplemento.ChildNodes.OfType<XmlElement>())
                {
                    if (hijo.Prefix == "tfd")
                    {
                        var objComplemento = new TimbreFiscalDigital();
                        ElementCFDITools.LoadAttributes(objComplemento, hijo);
                        AgregarComplemento(objComplemento, objComplemento.SetGlobalNameSpace);
                    }
                }
                // Without a factory, non-tfd complements in the file are not loaded, so saving
                // again leaves them out.
                if (CrearComplemento != null)
                {
                    foreach (XmlElement hijo in oComplemento.ChildNodes.OfType<XmlElement>())
                    {
                        if (hijo.Prefix != "tfd")
                        {
                            var objComplemento = CrearComplemento(hijo);
                            AgregarComplemento(objComplemento, objComplemento.SetGlobalNameSpace);
                        }
                    }
                }
            }

            XmlElement oAddenda = getElement(CFDI_XML.DocumentElement, "Addenda", true);
            if (oAddenda != null)
            {
                // Each child element becomes its own addenda, but AgregarAddenda accepts one. A
                // second child element, or an addenda already present in this instance, therefore
                // raises an exception.
                foreach (XmlElement hijo in oAddenda.ChildNodes.OfType<XmlElement>())
                {
                    var objAddenda = new ElementCFDI();
                    objAddenda.LoadXML(hijo.OuterXml);
                    AgregarAddenda(objAddenda);
                }
            }
        }

        private void FillRelacionados(XmlElement oRelacionados)
        {

            // Any failure while copying related documents is caught and ignored, leaving whatever
            // was loaded up to that point.
            try
            {
                ElementCFDITools.LoadAttributes(this.Relacionados, oRelacionados);
                foreach (XmlElement item in oRelacionados.ChildNodes.OfType<XmlElement>())
                {
                    var Relacion = new CfdiRelacionado();
                    ElementCFDITools.LoadAttributes(Relacion, item);
                    Relacionados.AgregarCFDIRelacionado(Relacion);
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Writes the text to a temp file and loads that file, whereas LoadXML parses the same text
        /// in memory.
        /// </summary>
        public void LoadFromString(string XMLString)
        {
            var t = Path.GetTempFileName() + ".xml";
            File.WriteAllText(t, XMLString);
            Load(t);
        }

        /// <summary>
        /// Empties the slot's contents but keeps the slot, so AgregarConcepto still works
        /// afterwards; the two methods below do the same for addenda and complements.
        /// </summary>
        public void VaciarConceptos()
        {
            Childs["Conceptos"].Childs.Clear();
        }

        public void VaciarAddenda()
        {
            Childs["Addenda"].Childs.Clear();
        }

        public void VaciarComplemento()
        {
            Childs["Complemento"].Childs.Clear();
        }

        private void FillEmisor(XmlElement XMLEmisor)
        {
            XmlElement oDomicilio = getElement(XMLEmisor, "DomicilioFiscal", false);
            XmlElement oExpedidoEn = getElement(XMLEmisor, "ExpedidoEn", false);
            //Tomamos los valores de los elementos y se los pasamos a nuestro objeto que ya esta inicializado

            foreach (XmlAttribute attr in XMLEmisor.Attributes)
            {
                // Each attribute is copied by its qualified name, overwriting any value already in
                // the Emisor slot; child elements are not read.
                Emisor.Attributes[attr.Name] = attr.Value;
            }
        }

        private void FillReceptor(XmlElement XMLReceptor)
        {
            foreach (XmlAttribute attr in XMLReceptor.Attributes)
            {
                // Copies attributes the same way as FillEmisor; child elements are ignored.
                Receptor.Attributes[attr.Name] = attr.Value;
            }
        }

        private void FillConceptos(XmlElement XMLConceptos)
        {
            foreach (XmlElement XMLConcepto in XMLConceptos.ChildNodes.OfType<XmlElement>())
            {
                var objConcepto = new Concepto();
                //En el caso de los impuestos y la informacion aduanera los asignamos de manera secuencial
                foreach (XmlAttribute attr in XMLConcepto.Attributes)
                {
                    // Names are taken as written in the file, so an attribute unknown to Concepto
                    // becomes an extra key rather than being rejected.
                    objConcepto.Attributes[attr.Name] = attr.Value;
                }

                var Impuestos = EnlistElements(XMLConcepto, "Impuestos");
                // Taxes are read only when there is exactly one Impuestos child; zero or several
                // leave the concept without them. The same exactly-one test applies to Traslados
                // and Retenciones below.
                if (Impuestos.Count == 1)
                {
                    if (objConcepto.Impuestos == null) objConcepto.Impuestos = new ConceptoImpuestos();
                    var Traslados = EnlistElements(Impuestos[0], "Traslados");
                    if (Traslados.Count == 1)
                    {
                        var objTraslados = new ConceptoTraslados();
                        Traslados = EnlistElements(Traslados[0], "Traslado");
                        foreach (XmlElement item in Traslados)
                        {
                            var tras = new ConceptoTraslado();
                            foreach (XmlAttribute attr in item.Attributes)
                            {
                                tras.Attributes[attr.Name] = attr.Value;
                            }
                            objTraslados.AddTraslado(tras);
                        }
                        objConcepto.Impuestos.AddTraslados(objTraslados);
                    }
                    // The Traslados variable is reused for the Retenciones lookup.
                    Traslados = EnlistElements(Impuestos[0], "Retenciones");
                    if (Traslados.Count == 1)
                    {
                        var objRetenciones = new ConceptoRetenciones();
                        Traslados = EnlistElements(Traslados[0], "Retencion");
                        foreach (XmlElement item in Traslados)
                        {
                            var tras = new ConceptoRetencion();
                            foreach (XmlAttribute attr in item.Attributes)
                            {
                                tras.Attributes[attr.Name] = attr.Value;
                            }
                            objRetenciones.AddRetencion(tras);
                        }
                        objConcepto.Impuestos.AddRetenciones(objRetenciones);
                    }
                }

                // Every InformacionAduanera child is added, in document order.
                var informacionAduanera = EnlistElements(XMLConcepto, "InformacionAduanera");
                foreach (XmlElement item in informacionAduanera)
                {
                    var info = new InformacionAduanera();
                    foreach (XmlAttribute attr in item.Attributes)
                    {
                        info.Attributes[attr.Name] = attr.Value;
                    }
                    objConcepto.AgregarInformacionAduanera(info);
                }

                var cuentaPredial = EnlistElements(XMLConcepto, "CuentaPredial");
                // Each CuentaPredial overwrites NumeroCuentaPredial, so with several the last one
                // wins. A node without a Numero attribute throws a NullReferenceException.
                foreach (XmlElement item in cuentaPredial)
                {
                    objConcepto.NumeroCuentaPredial = item.Attributes["Numero"].Value;
                }



                // Searched with recursion enabled, so the first ComplementoConcepto anywhere below
                // the concept is used.
                var complementoConceptos = getElement(XMLConcepto, "ComplementoConcepto", false);
                if (complementoConceptos != null)
                {
                    foreach (XmlElement item in complementoConceptos.ChildNodes.OfType<XmlElement>())
                    {
                        ElementCFDI complementosconceptos = new ElementCFDI();
                        // Each child is rebuilt as a plain ElementCFDI under a fixed key, with its
                        // attributes copied but its own children not read.
                        complementosconceptos.Id = item.LocalName;
                        complementosconceptos.Prefix = item.Prefix;
                        foreach (XmlAttribute attr in item.Attributes)
                        {
                            complementosconceptos.Attributes.Add(attr.Name, attr.Value);
                        }
                        objConcepto.Childs["ComplementoConcepto"].Childs.Add("iedu:instEducativas", complementosconceptos);
                    }
                }
                // Se obtienen las partes del concepto
                var partes = EnlistElements(XMLConcepto, "Parte");
                // Each Parte goes through createChilds, so its nested elements are kept as generic
                // nodes.
                foreach (XmlElement item in partes)
                {
                    var parte = new Parte();
                    createChilds(item, parte);
                    objConcepto.AgregarParte(parte);
                }
                AgregarConcepto(objConcepto);
            }
        }

        private void FillImpuestos(XmlElement XMLImpuestos)
        {
            foreach (XmlAttribute attr in XMLImpuestos.Attributes)
            {
                Impuestos.Attributes[attr.Name] = attr.Value;
            }

            // Both lookups recurse, though as direct children of Impuestos they are found at the
            // first level.
            var Retenciones = getElement(XMLImpuestos, "Retenciones", false);
            var Traslados = getElement(XMLImpuestos, "Traslados", false);
            if (Retenciones != null)
            {
                foreach (XmlElement item in Retenciones.ChildNodes.OfType<XmlElement>())
                {
                    // Built through createChilds so the attributes and any nested elements carry
                    // over; traslados below are handled the same way.
                    Retencion objRetencion = new Retencion();
                    createChilds(item, objRetencion);
                    this.Impuestos.AgregarRetencion(objRetencion);
                }
            }
            if (Traslados != null)
            {
                foreach (XmlElement item in Traslados.ChildNodes.OfType<XmlElement>())
                {
                    Traslado objTraslado = new Traslado();
                    createChilds(item, objTraslado);
                    this.Impuestos.AgregarTraslado(objTraslado);
                }
            }
        }
        /// <summary>
        /// Recursively copies an XML element into an ElementCFDI. Attributes are added or
        /// overwritten by qualified name. Each child element becomes a generic ElementCFDI whose Id
        /// is the child's local name and whose Prefix is the child's prefix.
        /// </summary>
        public void createChilds(XmlElement Element, ElementCFDI CFDIElement)
        {
            if (Element.Attributes != null)
            {
                foreach (XmlAttribute attr in Element.Attributes)
                {
                    // The inner scan tests membership by name: a name already present is
                    // overwritten instead of added twice.
                    bool repetido = false;
                    foreach (var atrr_prnt in CFDIElement.Attributes)
                    {
                        if (attr.Name == atrr_prnt.Key) repetido = true;
                    }
                    if (!repetido)
                    {
                        CFDIElement.Attributes.Add(attr.Name, attr.Value);
                    }
                    else
                    {
                        CFDIElement.Attributes[attr.Name] = attr.Value;
                    }
                }
            }
            foreach (XmlElement item in Element.ChildNodes.OfType<XmlElement>())
            {
                var objElemento = new ElementCFDI();
                objElemento.Id = item.LocalName;
                objElemento.Prefix = item.Prefix;
                createChilds(item, objElemento);
                // A repeated sibling name gets the current child count as a suffix. For example,
                // when a node holding one Traslado receives a second, the second is stored as
                // Traslado_1.
                if(!CFDIElement.Childs.ContainsKey(objElemento.Id))
                    CFDIElement.Childs.Add(objElemento.Id, objElemento);
                else
                    CFDIElement.Childs.Add($"{objElemento.Id}_{CFDIElement.Childs.Count}", objElemento);
            }
        }

        /// <summary>
        /// Loads the root attributes in two passes: values for known keys first, then extra
        /// namespace declarations.
        /// </summary>
        void LoadAtributesBase(XmlDocument oDocument)
        {
            // Only keys already present are filled, matched ignoring case, so a file's "subtotal"
            // updates the SubTotal key. Root attributes with no matching key are dropped, apart
            // from the namespace declarations handled below.
            foreach (KeyValuePair<string, string> KVP in Attributes.ToList())
            {
                foreach (XmlAttribute attr in oDocument.DocumentElement.Attributes)
                {
                    if (KVP.Key.ToLower() == attr.Name.ToLower()) Attributes[KVP.Key] = attr.Value;
                }
            }
            // Rebuilds the list so that extra declarations from the file land right after
            // xmlns:cfdi. A file declaring xmlns:tfd gets that entry between xmlns:cfdi and
            // xmlns:xsi. The cfdi, xsi and iedu declarations are skipped because init already
            // holds those keys.
            var ltmpKVP2 = Attributes.ToList();
            Attributes.Clear();
            foreach (KeyValuePair<string, string> KVP in ltmpKVP2)
            {
                if (KVP.Key == "xmlns:cfdi")
                {
                    Attributes.Add(KVP.Key, KVP.Value);
                    foreach (XmlAttribute attr in oDocument.DocumentElement.Attributes)
                    {
                        if (attr.Name.Contains("xmlns") && attr.Name != "xmlns:cfdi" && attr.Name != "xmlns:xsi" && attr.Name != "xmlns:iedu")
                        {
                            Attributes.Add(attr.Name, attr.Value);
                        }
                    }
                }
                else
                {
                    Attributes.Add(KVP.Key, KVP.Value);
                }
            }
        }

        /// <summary>
        /// Returns the direct children whose local name matches exactly, case included, in document
        /// order. getElement, by contrast, ignores case.
        /// </summary>
        private List<XmlElement> EnlistElements(XmlElement MainElement, String NameOfElementsToEnlist)
        {
            var retorno = new List<XmlElement>();
            foreach (XmlElement xmlelement in MainElement.ChildNodes.OfType<XmlElement>())
            {
                if (xmlelement.LocalName == NameOfElementsToEnlist)
                {
                    retorno.Add(xmlelement);
                }
            }
            return retorno;
        }

        /// <summary>
        /// Depth-first search returning the first match in document order. With noRecursive false,
        /// each non-matching child is searched fully before its next sibling is checked, so a deep
        /// match can win over a later direct child. The recursive call uses the default, so once
        /// descent starts it goes to any depth.
        /// </summary>
        private XmlElement getElement(XmlElement MainElement, String ElementName, Boolean noRecursive = false)
        {
            foreach (var childNode in MainElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    var Element = (XmlElement)childNode;
                    if (Element.LocalName.ToLower() == ElementName.ToLower())
                    {
                        return Element;
                    }
                    else if (!noRecursive)
                    {
                        var Retorno = getElement(Element, ElementName);
                        if (Retorno != null) return Retorno;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Seals an invoice in place. The certificate number and Base64 certificate are written,
        /// the XML is rendered and turned into the original string with the chosen stylesheet
        /// source, and that string is signed with the key from InfoCert.getPFX(). The Base64
        /// signature becomes the Sello.
        /// </summary>
        public static void sellarEmisor(infoCer InfoCert, CFDI objCFDI, OriginalStringsGeneratingMethod Method = OriginalStringsGeneratingMethod.Online)
        {
            //Colocamos el número de serie y el certificado en el XML
            // (antes de tomar la cadena original: NoCertificado forma parte de ella).
            objCFDI.NoCertificado = InfoCert.NumeroCertificado;
            objCFDI.certificado = Convert.ToBase64String(InfoCert.Certificado);
            var XMLCont = objCFDI.XML();
            var pfx = InfoCert.getPFX();

            //Obtener la contraseña. Pasarla a una secure String  
            SecureString fpassword = new SecureString();

            // The password is copied into a SecureString because that is the form the
            // X509Certificate2 constructor in Sign receives.
            foreach (char c in InfoCert.Password.ToArray()) fpassword.AppendChar(c);

            String cadenaOriginal = createOriginalString(XMLCont, Method);

            var Sello = Sign(cadenaOriginal, pfx, fpassword);
            objCFDI.sello = Sello;

            // When Utils reports an invalid licence, the computed seal is replaced by
            // Utils.MsgNotLicencia, so the document carries that text instead of a signature.
            if (!Utils.LicenciaIsValid) objCFDI.sello = Utils.MsgNotLicencia;
        }

        /// <summary>
        /// Static, so it reflects the most recent Sign call from any invoice; read it right after
        /// sealing if it has to match a particular document.
        /// </summary>
        public static string UltimaCadenaOriginal
        {
            get
            {
                return _UltimaCadenaOriginal;
            }
        }

        #region Sellar

        public static string Sign(string Data, byte[] pfx, SecureString clavepfx)
        {
            _UltimaCadenaOriginal = Data;
            // The key is loaded as Exportable because its private parameters are exported just
            // below. MachineKeySet puts the key container in the machine store rather than the
            // user profile.
            var objP12 =
                new System.Security.Cryptography.X509Certificates.X509Certificate2(pfx, clavepfx,
                                                                                    System.Security.Cryptography.X509Certificates.
                                                                                        X509KeyStorageFlags.MachineKeySet |
                                                                                    System.Security.Cryptography.X509Certificates.
                                                                                        X509KeyStorageFlags.Exportable |
                                                                                    System.Security.Cryptography.X509Certificates.
                                                                                        X509KeyStorageFlags.PersistKeySet);
            //Traspasamos al objeto RSACrypto base para que se muestre la llave privada
            var fsPrincipal = (System.Security.Cryptography.RSACryptoServiceProvider)objP12.PrivateKey;
            // The exported parameters, private part included, are imported into a new
            // RSACryptoServiceProvider, and that provider does the signing.
            var privatekey = new System.Security.Cryptography.RSACryptoServiceProvider();
            privatekey.ImportParameters(fsPrincipal.ExportParameters(true));

            var unicodEncoding = new UTF8Encoding();
            // SignData hashes the UTF-8 bytes of the string with SHA-256 and applies RSA PKCS#1
            // v1.5 padding. The result is Base64 encoded for the Sello attribute.
            var firma = privatekey.SignData(unicodEncoding.GetBytes(Data), "SHA256");

            return Convert.ToBase64String(firma);
        }

        #endregion

        #region Methods

        /// <summary>
        /// This is a depth-first search by local name, ignoring case, over the element children;
        /// text and comment nodes are skipped.
        /// </summary>
        public static XmlElement getElementXML(XmlElement MainElement, String ElementName)
        {
            // Unlike the private getElement, recursion here cannot be turned off.
            foreach (XmlElement childNode in MainElement.ChildNodes.OfType<XmlElement>())
            {
                if (childNode.LocalName.ToLower() == ElementName.ToLower())
                {
                    return childNode;
                }
                else
                {
                    var Retorno = getElementXML(childNode, ElementName);
                    if (Retorno != null) return Retorno;
                }
            }
            return null;
        }
        #endregion

        #region Cadena original

        private static string createOriginalString(String XMLString, OriginalStringsGeneratingMethod OSMethod = OriginalStringsGeneratingMethod.Online)
        {
            var Path = SAT_XSLT_Path;
            var tmp = System.IO.Path.GetTempFileName() + ".xml";
            // The XML is written as UTF-8 to a temp file because the transform below reads from
            // and writes to file paths.
            File.WriteAllText(tmp, XMLString, Encoding.UTF8);
            var objXSLT = new System.Xml.Xsl.XslCompiledTransform();
            // Path.GetTempFileName creates an empty file at the returned path, and adding ".xml"
            // gives a second path; that is why both names are deleted at the end.
            var TempXML = System.IO.Path.GetTempFileName() + ".xml";
            if (OSMethod == OriginalStringsGeneratingMethod.Online)
            {
                // Online mode loads the stylesheet over the network on each call, so sealing then
                // depends on that server being reachable.
                objXSLT.Load("http://www.sat.gob.mx/sitio_internet/cfd/3/cadenaoriginal_3_3/cadenaoriginal_3_3.xslt");
            }
            else
            {
                // Offline mode needs SAT_XSLT_Path to name an existing file; otherwise an
                // exception naming the path is thrown before any transform runs.
                if (!File.Exists(Path)) throw new Exception("El archivo \"" + Path + "\" no existe.");
                objXSLT.Load(Path);
            }
            objXSLT.Transform(tmp, TempXML);
            var retorno = File.ReadAllText(TempXML);
            // Deletes the .xml files and the empty files GetTempFileName created for both temp
            // names.
            if (File.Exists(TempXML.Replace(".xml", ""))) File.Delete(TempXML.Replace(".xml", ""));
            if (File.Exists(TempXML)) File.Delete(TempXML);
            if (File.Exists(tmp)) File.Delete(tmp);
            if (File.Exists(tmp.Replace(".xml", ""))) File.Delete(tmp.Replace(".xml", ""));
            return retorno;
        }
        #endregion



        #region "Miselaneo"
        /// <summary>
        /// Static error state shared by the string-based helpers below. LoadDocumento resets it and
        /// each helper's catch block sets it, so check OcurrioError right after a call, before the
        /// next one clears it.
        /// </summary>
        private static string pError = "";
        private static bool pIsError = false;
        /// <summary>
        /// Mensaje de error
        /// </summary>
        public static string MensajeDeError
        {
            get { return pError; }
        }
        /// <summary>
        /// TRUE si ocurrió un error
        /// </summary>
        public static bool OcurrioError
        {
            get { return pIsError; }
        }
        #endregion

        #region "Manejo del documento"
        /// <summary>
        /// Static document reused across calls: RemoveAddenda leaves its result here for
        /// EstablecerAddenda and QuitarAddenda to build on.
        /// </summary>
        static XmlDocument XmlDoc;
        /// <summary>
        /// Carga el documento
        /// </summary>
        /// <param name="xmlOrFile">String XML o archivo</param>
        private static void LoadDocumento(string xmlOrFile)
        {
            XmlDoc = new XmlDocument();
            pError = "";
            pIsError = false;
            // An argument naming an existing file is loaded from disk. Any other string is parsed
            // as XML text, so a mistyped path ends in an XML parse exception.
            if (File.Exists(xmlOrFile))
            {
                XmlDoc.Load(xmlOrFile);
            }
            else
            {
                XmlDoc.LoadXml(xmlOrFile);
            }
        }
        /// <summary>
        /// Elimina la addenda
        /// </summary>
        /// <param name="xmlOrFile">String XML o archivo</param>
        private static void RemoveAddenda(string xmlOrFile)
        {
            LoadDocumento(xmlOrFile);
            try
            {
                // Matches the literal qualified name cfdi:Addenda, so a document using another
                // prefix for that namespace is not matched. When no such direct child exists, the
                // removal fails and the error flags are set, but XmlDoc stays loaded and callers
                // carry on with the unchanged document.
                XmlDoc.DocumentElement.RemoveChild(XmlDoc.GetElementsByTagName("cfdi:Addenda").Item(0));
            }
            catch (Exception ex)
            {
                pIsError = true;
                pError = ex.Message;
            }
        }
        #endregion
        #region "TimbradoLocal"
        public static decimal RecalcularTotal(CFDI cfdi)
        {
            return cfdi.total;
        }
        #endregion
        #region "Addenda de cliente"
        /// <summary>
        /// Valida si existe la addenda del CFD
        /// </summary>
        /// <param name="xmlOrFile">String XML o archivo</param>
        /// <param name="OnlyNode">Valida si existe solo el nodo o si tiene info dentro (por oredeb)</param>
        /// <returns></returns>
        public static bool ExisteAddenda(string xmlOrFile, bool OnlyNode = true)
        {
            try
            {
                LoadDocumento(xmlOrFile);
                XmlNodeList nodos = XmlDoc.GetElementsByTagName("cfdi:Addenda");
                // With OnlyNode true, the element's presence is enough; with false, the first
                // addenda must have child nodes. A missing addenda with OnlyNode false throws
                // inside the try, and the method returns false with the error flags set.
                if (OnlyNode)
                {
                    return (nodos.Count > 0);
                }
                else
                {
                    return nodos.Item(0).ChildNodes.Count > 0;
                }

            }
            catch (Exception ex)
            {
                pIsError = true;
                pError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Obtiene la addenda del CFD
        /// </summary>
        /// <param name="xmlOrFile">String XML o archivo</param>
        /// <returns>Datos del nodo Addenda</returns>
        public static string ObtenerAddenda(string xmlOrFile)
        {
            try
            {
                LoadDocumento(xmlOrFile);
                // Returns the inner markup of the first cfdi:Addenda. When there is none, the call
                // fails and null is returned with the error flags set.
                return XmlDoc.GetElementsByTagName("cfdi:Addenda").Item(0).InnerXml;
            }
            catch (Exception ex)
            {
                pIsError = true;
                pError = ex.Message;
                return null;
            }
        }
        /// <summary>
        /// Establece la addenda en el documento
        /// </summary>
        /// <param name="xmlOrFile">String XML o archivo</param>
        /// <param name="datosAddenda">Datos que contendrá la addenda</param>
        /// <returns></returns>
        public static string EstablecerAddenda(string xmlOrFile, string datosAddenda)
        {
            try
            {
                // Any existing addenda is removed first so the result holds one. A missing addenda
                // sets OcurrioError but does not stop the new one from being added.
                RemoveAddenda(xmlOrFile);
                // The new element takes the namespace bound to the cfdi prefix on the root, so it
                // serialises as cfdi:Addenda in that namespace.
                XmlElement nodoAddenda = XmlDoc.CreateElement("cfdi", "Addenda", XmlDoc.DocumentElement.GetNamespaceOfPrefix("cfdi"));
                // datosAddenda is parsed as an XML fragment; malformed markup throws, and the
                // method returns null.
                nodoAddenda.InnerXml = datosAddenda;
                // Appended as the last child of the root, after any existing children.
                XmlDoc.DocumentElement.AppendChild(nodoAddenda);
                // InnerXml returns the whole document as text, including the XML declaration when
                // the input had one.
                return XmlDoc.InnerXml;
            }
            catch (Exception ex)
            {
                pIsError = true;
                pError = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Quita la addenda del CFD
        /// </summary>
        /// <param name="xmlOrFile">String XML o archivo</param>
        /// <returns></returns>
        public static string QuitarAddenda(string xmlOrFile)
        {
            try
            {
                // Returns the document text after removal. Without an addenda, the unchanged
                // document comes back and OcurrioError is true.
                RemoveAddenda(xmlOrFile);
                return XmlDoc.InnerXml;
            }
            catch (Exception ex)
            {
                pIsError = true;
                pError = ex.Message;
                return null;
            }
        }
        #endregion
    }
}
