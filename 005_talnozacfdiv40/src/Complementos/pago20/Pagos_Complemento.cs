using Devkron.Serialize;
using talnoza.cfdi.v40.Catalogos;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.pago20
{
    /// <summary>
    /// Documento relacionado con el pago
    /// </summary>
    public class DoctoRelacionado : Element
    {
        /// <summary>
        /// This is the catalog entry looked up by MonedaDR. ImpSaldoAnt, ImpPagado and
        /// ImpSaldoInsoluto round and format with its Decimales and Format, so MonedaDR has to be
        /// set on this instance before those amounts.
        /// </summary>
        private Moneda _monedaDR = null;
        private ImpuestosDR _ImpuestosDR = null;
        public static string tagName { get { return "pago20:DoctoRelacionado"; } }

        public DoctoRelacionado()
        {
            Init();
        }

        public DoctoRelacionado(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// Identificador del documento relacionado al pago por medio del UUID ó Folio fiscal
        /// </summary>
        public string IdDocumento
        {
            get { return GetAttribute("IdDocumento"); }
            set { SetAttribute("IdDocumento", value); }
        }

        /// <summary>
        /// Serie del comprobante que se paga
        /// </summary>
        public string Serie
        {
            get { return GetAttribute("Serie"); }

            set
            {
                if (Regex.IsMatch(value, @"[|]{1,25}") || value.Length < 1 || value.Length > 25)
                    throw new Exception("El valor de Serie no es válido, debe contener 1 carácter como mínimo, máxmo 25 y no debe contener |");

                SetAttribute("Serie", value);
            }
        }

        /// <summary>
        /// Folio del comprobante que se paga
        /// </summary>
        public string Folio
        {
            get { return GetAttribute("Folio"); }

            set
            {
                if (Regex.IsMatch(value, @"[|]{1,40}") || value.Length < 1 || value.Length > 40)
                    throw new Exception("El valor de Folio no es válido, debe contener 1 carácter como mínimo, máxmo 25 y no debe contener |");

                SetAttribute("Folio", value);
            }
        }

        /// <summary>
        /// Clave de la moneda utilizada en los importes del documento relacionado
        /// </summary>
        public string MonedaDR
        {
            get { return GetAttribute("MonedaDR"); }

            set
            {
                // Assigning the key already stored returns early, which skips the catalog lookup
                // and the EquivalenciaDR reset below.
                if (value == MonedaDR && _monedaDR != null) return;

                // An empty key falls back to "MXN", and that is the key both looked up and stored.
                if (value == "")
                {
                    value = "MXN";
                    _monedaDR = Base<Moneda>.Find(DatosCatalogos.Monedas, value);
                }
                else
                    _monedaDR = Base<Moneda>.Find(DatosCatalogos.Monedas, value);

                if (_monedaDR == null)
                    throw new Exception( "La clave de moneda no está en el catálogo");

                if (_monedaDR.Clave == "XXX")
                    throw new Exception("La clave de moneda debe ser diferente de XXX");

                // The owning payment is reached through Raiz. A DoctoRelacionado made with
                // Pago.CreateElement has it set; one made with a plain constructor leaves it unset
                // and throws below.
                Pago pago = (Pago)Raiz;

                if (pago == null)
                    throw new Exception("No se ha establecido el pago al que pertenece este objeto");

                //si la moneda del docmento relacionado es igual al de pago, el tipo de cambio será 1
                if (pago.InfoMonedaP.Clave == _monedaDR.Clave)
                    EquivalenciaDR = 1;

                // The attribute is written only after the catalog, XXX and owner checks have all
                // passed.
                SetAttribute("MonedaDR", value);
            }
        }

        /// <summary>
        /// Equivalencia del Documento Relacionado para expresarlo en la moneda reportada
        /// </summary>
        public decimal? EquivalenciaDR
        {
            get { return GetAttribute<decimal?>("EquivalenciaDR"); }

            // The value is written unrounded with decimal ToString. A null is handed to
            // SetAttribute as null.
            set { SetAttribute("EquivalenciaDR", value.HasValue ? value.ToString() : null); }
        }

        /// <summary>
        /// Número de parcialidad que corresponde al pago 
        /// </summary>
        public int NumParcialidad
        {
            get { return GetAttribute<int>("NumParcialidad"); }

            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[1-9][0-9]{0,2}"))
                    throw new Exception("El valor de Num. Parcialidad no es válido, se esperaba el siguiente formato: [1-9][0-9]{0,2}");
                
                SetAttribute("NumParcialidad", value.ToString());
            }
        }
        /// <summary>
        ///  Monto del saldo insoluto de la parcialidad anterior, cuando el método de pago es (PPD) pago en parcialidades o diferido
        /// </summary>
        public decimal ImpSaldoAnt
        {
            get { return GetAttribute<decimal>("ImpSaldoAnt"); }

            set
            {
                // The check compares as double, so anything below 0.000001, including zero and
                // negatives, throws.
                if ((double)value < 0.000001)
                    throw new Exception("El valor de Importe Saldo Ant. no es válido, debe ser mayor a cero");

                // The value is rounded to the document currency's Decimales and then formatted
                // with its Format.
                SetAttribute("ImpSaldoAnt", Math.Round(value, _monedaDR.Decimales).ToString(_monedaDR.Format));
            }
        }

        /// <summary>
        /// Importe pagado para el documento relacionado
        /// </summary>
        public decimal ImpPagado
        {
            get { return GetAttribute<decimal>("ImpPagado"); }

            set
            {
                // Zero is rejected here just as in ImpSaldoAnt.
                if ((double)value < 0.000001)
                    throw new Exception("El valor de Imp. Pagado no es válido, debe ser mayor a cero");

                SetAttribute("ImpPagado", Math.Round(value, _monedaDR.Decimales).ToString(_monedaDR.Format));
            }
        }

        /// <summary>
        /// Diferencia entre el saldo y el importe pagado
        ///  SI ImpSaldoAnt=0 Entonces ImpSaldoInsoluto=0
        ///  SI ImpSaldoAnt>0 Entonces ImpSaldoInsoluto=ImpSaldoAnt-ImpPagado
        /// </summary>
        public decimal ImpSaldoInsoluto
        {
            get { return GetAttribute<decimal>("ImpSaldoInsoluto"); }

            set
            {
                // Zero is accepted here, unlike ImpSaldoAnt and ImpPagado, so a fully settled
                // document can store 0. For example, a previous balance of 100 and a payment of
                // 100 leave 0.
                if ((double)value < 0.0)
                    throw new Exception("El valor de Imp. Saldo Insoluto no es válido, debe ser mayor o igual a cero");

                SetAttribute("ImpSaldoInsoluto", Math.Round(value, _monedaDR.Decimales).ToString(_monedaDR.Format));
            }
        }

        /// <summary>
        /// Expresar si el comprobante que se relaciona, es objeto de impuesto, y se registra de la siguiente manera: 
        /// 01 No objeto de impuesto. 
        /// 02 Sí objeto de impuesto. 
        /// 03 Sí objeto del impuesto y no obligado al desglose.
        /// </summary>
        public string ObjetoImpDR
        {
            get { return GetAttribute("ObjetoImpDR"); }
            set
            {
                // Only 01, 02 and 03 are accepted, in that exact two-digit form.
                if (!(value == "02" || value == "01" || value == "03"))
                    throw new Exception("El valor de Objeto Imp. DR es inválido, se esperaba: 01, 02 ó 03");
                SetAttribute("ObjetoImpDR", value);
            }
        }

        public ImpuestosDR ImpuestosDR
        {
            // The child node is resolved by its tag name and cached in the backing field for later
            // reads.
            get { return GetChildByType<ImpuestosDR>(talnoza.cfdi.v40.Complementos.pago20.ImpuestosDR.tagName, ref _ImpuestosDR); }
        }
    }

    /// <summary>
    /// Nodo requerido para entregar la información detallada de los impuestos aplicables al documento relacionado al pago.
    /// </summary>
    public class ImpuestosDR : Element
    {
        private RetencionesDR _RetencionesDR = null;
        private TrasladosDR _TrasladosDR = null;
        public static string tagName { get { return "pago20:ImpuestosDR"; } }

        public ImpuestosDR()
        {
            Init();
        }

        public ImpuestosDR(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// Colección de retenciones e impuestos retenidos aplicables al documento del pago
        /// </summary>
        public RetencionesDR RetencionesDR
        {
            get { return GetChildByType<RetencionesDR>(talnoza.cfdi.v40.Complementos.pago20.RetencionesDR.tagName, ref _RetencionesDR); }
        }

        /// <summary>
        /// Colección de impuestos trasladados aplicables al documento del pago
        /// </summary>
        public TrasladosDR TrasladosDR
        {
            get { return GetChildByType<TrasladosDR>(talnoza.cfdi.v40.Complementos.pago20.TrasladosDR.tagName, ref _TrasladosDR); }
        }

    }

    /// <summary>
    /// Nodo requerido para insertar o agregar los impuestos aplicables al documento del pago
    /// </summary>
    public class ImpuestosP : Element
    {
        private RetencionesP _RetencionesP = null;
        private TrasladosP _TrasladosP = null;
        public static string tagName { get { return "pago20:ImpuestosP"; } }

        public ImpuestosP()
        {
            Init();
        }

        public ImpuestosP(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// Colección de retenciones e información de los impuestos retenidos aplicables al pago.
        /// </summary>
        public RetencionesP RetencionesP
        {
            get { return GetChildByType<RetencionesP>(talnoza.cfdi.v40.Complementos.pago20.RetencionesP.tagName, ref _RetencionesP); }
        }

        /// <summary>
        /// Colección de impuestos trasladados aplicables al pago.
        /// </summary>
        public TrasladosP TrasladosP
        {
            get { return GetChildByType<TrasladosP>(talnoza.cfdi.v40.Complementos.pago20.TrasladosP.tagName, ref _TrasladosP); }
        }
    }

    /// <summary>
    /// Nodo requerido para registrar la información del pago.
    /// </summary>
    public class Pago : ComplexElement<DoctoRelacionado>
    {
        private talnoza.cfdi.v40.Catalogos.Moneda _monedaP = null;
        private ImpuestosP _ImpuestosP = null;

        public static string tagName { get { return "pago20:Pago"; } }

        public Pago()
        {
            Init();
        }

        public Pago(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
            // A payment is its own root. DoctoRelacionado.MonedaDR reads InfoMonedaP through this
            // reference.
            Raiz = this;
        }

        /// <summary>
        /// Children should be created here so that their Raiz points at this payment. Without it,
        /// MonedaDR on the child throws for lack of an owner.
        /// </summary>
        public T CreateElement<T>() where T: Element, new()
        {
            var ret = new T();
            ret.Raiz = this;
            return ret; 
        }

        /// <summary>
        /// Fecha y hora en la que el beneficiario recibe el pago
        /// </summary>
        public DateTime FechaPago
        {
            get { return GetAttribute<DateTime>("FechaPago"); }

            // The fixed pattern has no fractional seconds and no time-zone offset.
            set { SetAttribute("FechaPago", value.ToString("yyyy-MM-ddTHH:mm:ss")); }
        }

        /// <summary>
        /// Expresar la clave de la forma en que se efectuó el pago en los términos de la sección c_FormaPago del catálogo publicado en el Portal del SAT en Internet.
        /// </summary>
        public string FormaDePagoP
        {
            get { return GetAttribute("FormaDePagoP"); }

            set
            {
                // This is a fixed list of codes. The gaps 07, 09 to 11, 16 and 18 to 22 are
                // rejected.
                if (!(value == "01"
                    || value == "02"
                    || value == "03"
                    || value == "04"
                    || value == "05"
                    || value == "06"
                    || value == "08"
                    || value == "12"
                    || value == "13"
                    || value == "14"
                    || value == "15"
                    || value == "17"
                    || value == "23"
                    || value == "24"
                    || value == "25"
                    || value == "26"
                    || value == "27"
                    || value == "28"
                    || value == "29"
                    || value == "30"
                    || value == "31"
                    || value == "99"
                    ))
                    throw new Exception("El valor de Forma De Pago P no es válido, se esperaba: 01-06, 08, 12-15, 17, 23-31 ó 99");

                SetAttribute("FormaDePagoP", value);
            }
        }

        /// <summary>
        /// Clave de la moneda utilizada en los importes del pago registrado. 
        /// </summary>
        public string MonedaP
        {
            get { return GetAttribute("MonedaP"); }

            set
            {
                // Setting the same key again returns early, so TipoCambioP is not reset.
                if (value == MonedaP && _monedaP != null) return;

                // Unlike MonedaDR, there is no fallback here for an empty key.
                _monedaP = Base<Moneda>.Find(DatosCatalogos.Monedas, value);

                if (_monedaP == null)
                    throw new Exception("La clave de moneda no está en el catálogo");

                if (_monedaP.Clave == "XXX")
                    throw new Exception("La clave de moneda debe ser diferente de XXX");

                // A peso payment gets an exchange rate of 1. Any other currency keeps whatever
                // TipoCambioP was already set.
                if (_monedaP.Clave == "MXN")
                    TipoCambioP = 1;

                SetAttribute("MonedaP", value);
            }
        }

        /// <summary>
        /// Objeto de tipo Moneda con la información de la moneda al que se establece con el valor de MonedaP
        /// </summary>
        public Moneda InfoMonedaP
        {
            // Payments obtained from the Pagos enumerator or indexer are new wrappers, so the entry
            // is looked up from their MonedaP attribute on first use.
            get
            {
                if (_monedaP == null && MonedaP != null)
                    _monedaP = Base<Moneda>.Find(DatosCatalogos.Monedas, MonedaP);
                return _monedaP;
            }
        }
        /// <summary>
        /// Tipo de cambio de la moneda extranjera con respecto al peso mexicano.
        /// </summary>
        public decimal? TipoCambioP
        {
            get { return GetAttribute<decimal?>("TipoCambioP"); }

            set { SetAttribute("TipoCambioP", value.HasValue ? value.ToString() : null); }
        }
        /// <summary>
        /// Importe del pago.
        /// </summary>
        public decimal Monto
        {
            get { return GetAttribute<decimal>("Monto"); }

            set
            {
                // MonedaP must be set first, because the rounding below uses its Decimales and
                // Format.
                if (InfoMonedaP == null)
                    throw new Exception("No se ha establecido la moneda del pago");

                // Zero is accepted here. Only negatives throw.
                if ((double)value < 0.0)
                    throw new Exception("El valor de Monto no es válido, no se permiten valores negativos");

                SetAttribute("Monto", Math.Round(value, _monedaP.Decimales).ToString(_monedaP.Format));
            }
        }
        /// <summary>
        /// Expresar la clave en la moneda extranjera de la operación, que proporciona la institución emisora de la cuenta
        /// </summary>
        public string NumOperacion
        {
            get { return GetAttribute("NumOperacion"); }

            set
            {
                // The length must be 1 to 100, and any value in which the pattern finds a pipe is
                // rejected.
                if (System.Text.RegularExpressions.Regex.IsMatch(value, @"[|]{1,100}") || value.Length < 1 || value.Length > 100)
                    throw new Exception("El valor de Num. Operación no es válido, debe contener 1 carácter como mínimo, máxmo 100 y no debe contener |");

                SetAttribute("NumOperacion", value);
            }
        }
        /// <summary>
        /// Registrar el RFC de la institución emisora de la cuenta, proporcionada en el atributo RfcEmisorCtaBen
        /// Cuando el tipo de cadena de pago sea “1” se deberán registrar los 12 ó 13 caracteres de Registro Federal de Contribuyentes que corresponda (personas físicas, 13 y personas morales, 12)
        /// </summary>
        public string RfcEmisorCtaOrd
        {
            get { return GetAttribute("RfcEmisorCtaOrd"); }

            set
            {
                // The value must match the pattern and also be 12 or 13 characters long.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"XEXX010101000|[A-Z&amp;Ñ]{3}[0-9]{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])[A-Z0-9]{2}[0-9A]") || value.Length < 12 || value.Length > 13)
                    throw new Exception("El valor de Rfc Emisor Cta. Ord. no es válido, se esperaba el formato: XEXX010101000|[A-Z&amp;Ñ]{3}[0-9]{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])[A-Z0-9]{2}[0-9A] y entre 12-13 caracteres");

                SetAttribute("RfcEmisorCtaOrd", value);
            }
        }
        /// <summary>
        /// Cuando el RFC de la institución emisora de la cuenta sea XEXX010101000, se debe proporcionar el banco al que pertenece la cuenta desde donde se recibió el pago, por ejemplo, Banorte, S.A. I.B.M.
        /// </summary>
        public string NomBancoOrdExt
        {
            get { return GetAttribute("NomBancoOrdExt"); }

            set
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(value, @"[|]{1,300}") || value.Length < 1 || value.Length > 300)
                    throw new Exception("El valor de Nom. Banco Ord. Ext. no es válido, debe contener 1 carácter como mínimo, máxmo 300 y no debe contener |");

                SetAttribute("NomBancoOrdExt", value);
            }
        }
        /// <summary>
        /// Expresar el número de cuenta con el que se realiza el pago
        /// </summary>
        public string CtaOrdenante
        {
            get { return GetAttribute("CtaOrdenante"); }

            set
            {
                // Besides the pattern, the length must be 10 to 50.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[A-Z0-9_]{10,50}") || value.Length < 10 || value.Length > 50)
                    throw new Exception("El valor de Cta. Ordenante no es válido, se esperaba el formato: [A-Z0-9_]{10,50} y debe contener 1 carácter como mínimo y máxmo 300");

                SetAttribute("CtaOrdenante", value);
            }
        }
        /// <summary>
        /// Registrar el RFC de la institución emisora de la cuenta, proporcionada en el atributo CtaBeneficiario
        /// Cuando el tipo de cadena de pago sea “1” se deberán registrar los 12 ó 13 caracteres de Registro Federal de Contribuyentes que corresponda (personas físicas, 13 y personas morales, 12)
        /// </summary>
        public string RfcEmisorCtaBen
        {
            get { return GetAttribute("RfcEmisorCtaBen"); }

            set
            {
                // There is no format or length check on this RFC, unlike RfcEmisorCtaOrd.
                SetAttribute("RfcEmisorCtaBen", value);
            }
        }
        /// <summary>
        /// Expresar el número de cuenta en donde se recibió el pago.
        /// </summary>
        public string CtaBeneficiario
        {
            get { return GetAttribute("CtaBeneficiario"); }

            set
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[A-Z0-9_]{10,50}") || value.Length <10 || value.Length > 50)
                    throw new Exception("El valor de Cta. Beneficiario no es válido, se esperaba el formato: [A-Z0-9_]{10,50} y debe contener 1 carácter como mínimo y máxmo 300");

                SetAttribute("CtaBeneficiario", value);
            }
        }
        /// <summary>
        /// Expresar la clave de tipo de cadena de pago que genera la entidad receptora del pago, cuando el PAC del SAT de respuesta de pago al SPEI está en línea
        /// Clave 01 - Cadena de pago generada por SPEI
        /// </summary>
        public string TipoCadPago
        {
            get { return GetAttribute("TipoCadPago"); }

            set
            {
                // "01" is the only value accepted.
                if(value != "01")
                    throw new Exception("El valor de Tipo Cad. Pago no es válido, se esperaba el valor: 01");

                SetAttribute("TipoCadPago", value);
            }
        }
        /// <summary>
        /// Atributo para expresar el certificado que ampara la transacción reportada.
        /// </summary>
        public string CertPago
        {
            get { return GetAttribute("CertPago"); }

            set { SetAttribute("CertPago", value); }
        }
        /// <summary>
        /// Atributo que expresa, la cadena original del comprobante de pago generado por la entidad emisora de la cuenta del ordenante y receptora de la cuenta del beneficiario, cuando son cuentas de bancos residentes en el extranjero
        /// </summary>
        public string CadPago
        {
            get { return GetAttribute("CadPago"); }

            set
            {
                // The length must be 1 to 8192, so an empty string throws.
                if (value.Length < 1 || value.Length > 8192)
                    throw new Exception("El valor de Cad. Pago no es válido, debe contener 1 carácter como mínimo y máxmo 8192");

                SetAttribute("CadPago", value);
            }
        }
        /// <summary>
        /// Atributo para expresar el sello digital del comprobante de pago realizado
        /// </summary>
        public string SelloPago
        {
            get { return GetAttribute("SelloPago"); }

            set { SetAttribute("SelloPago", value); }
        }

        /// <summary>
        /// Nodo destinado a expresar la información detallada relacionada con los impuestos aplicables al pago.
        /// </summary>
        public ImpuestosP ImpuestosP
        {
            get { return GetChildByType<ImpuestosP>(talnoza.cfdi.v40.Complementos.pago20.ImpuestosP.tagName, ref _ImpuestosP); }
        }
    }

    /// <summary>
    /// Complemento para la recepción de pagos
    /// </summary>
    public class Pagos : BaseComplemento, IElement, IList<Pago>
    {
        /// <summary>
        /// This caches the Totales child after it is first resolved by tag name.
        /// </summary>
        Totales _Totales = null;
        public static string tagName { get { return "pago20:Pagos"; } }

        public Pagos()
        {
            Init();
        }

        public Pagos(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
            // Version, namespace and schema location are rewritten on every Init, including when
            // the object wraps an existing dictionary.
            SetAttribute("Version", "2.0");
            SetAttribute("xmlns:pago20", "http://www.sat.gob.mx/Pagos20");
            SetAttribute("xsi:schemaLocation","http://www.sat.gob.mx/Pagos20 http://www.sat.gob.mx/sitio_internet/cfd/Pagos/Pagos20.xsd");
        }

        public int IndexOf(Pago item)
        {
            return ChildNodes.IndexOf(item.ElementData);
        }

        public void Insert(int index, Pago item)
        {
            // Only the payment's dictionary is stored, so the Pago object passed in is not kept.
            // Its Raiz is set to this collection's Raiz before insertion.
            item.Raiz = Raiz;
            ChildNodes.Insert(index, item.ElementData);
        }

        public void RemoveAt(int index)
        {
            // This removes the stored dictionary directly, so no Pago wrapper is involved.
            ChildNodes.RemoveAt(index);
        }

        public void Add(Pago item)
        {
            item.Raiz = Raiz;
            ChildNodes.Add(item.ElementData);
        }

        public void Clear() { ChildNodes.Clear(); }

        public bool Contains(Pago item) { return ChildNodes.Contains(item.ElementData); }

        public void CopyTo(Pago[] array, int arrayIndex)
        {
            // The copied items come from the enumerator, so they are new wrappers, not the objects
            // originally added.
            foreach (Pago item in this)
            {
                array[arrayIndex] = item;
                arrayIndex++;
            }
        }

        public bool Remove(Pago item)
        {
            return ChildNodes.Remove(item.ElementData);
        }

        public IEnumerator<Pago> GetEnumerator()
        {
            // ToArray takes a snapshot, so changing ChildNodes while iterating does not disturb
            // the loop. Each step builds a new Pago over the stored dictionary.
            foreach (var item in ChildNodes.ToArray())
            {
                Pago itm = new Pago() { ElementData = (IDictionary<string, object>)item };
                // Init sets the tag and makes the wrapper its own Raiz. The next line then
                // replaces that with this collection's Raiz.
                itm.Init();
                itm.Raiz = Raiz;
                yield return itm;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public string version
        {
            get { return GetAttribute("Version"); }
        }

        /// <summary>
        /// Nodo requerido para expresar los totales del bloque de la información de pagos del comprobante.
        /// </summary>
        public Totales Totales
        {
            get { return GetChildByType<Totales>(talnoza.cfdi.v40.Complementos.pago20.Totales.tagName, ref _Totales); }
        }

        #region Implementación de ICollection<Pago>
        public int Count
        {
            get { return ChildNodes.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public Pago this[int index]
        {
            get
            {
                // Every access builds a new wrapper, so InfoMonedaP is null on it and any state
                // cached on an earlier wrapper is not shared.
                Pago itm = new Pago { ElementData = (IDictionary<string, object>)ChildNodes[index] };
                itm.Init();
                itm.Raiz = Raiz;
                return itm;
            }
            // Only the dictionary is stored. Unlike Add and Insert, Raiz is not assigned here.
            set { ChildNodes[index] = value.ElementData; }
        }
        #endregion



    }

    /// <summary>
    /// El nodo es requerido para registrar la información detallada de una retención.
    /// </summary>
    public class RetencionDR : Element
    {
        public static string tagName { get { return "pago20:RetencionDR"; } }

        public RetencionDR()
        {
            Init();
        }

        public RetencionDR(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// Monto de la base para el cálculo de la retención.
        /// </summary>
        public decimal BaseDR
        {
            get { return GetAttribute<decimal>("BaseDR"); }

            set
            {
                // Zero and negatives throw, because the value must be at least 0.000001 as a
                // double.
                if ((double)value < 0.000001)
                    throw new Exception("El valor de Base DR no es válido, debe ser mayor a cero");

                // The value is written with six fixed decimals, so 1000 becomes "1000.000000".
                SetAttribute("BaseDR", Math.Round(value, 6).ToString("0.000000"));
            }
        }

        /// <summary>
        /// Clave del tipo de impuesto que se retuvo.
        /// </summary>
        public string ImpuestoDR
        {
            get { return GetAttribute("ImpuestoDR"); }

            set
            {
                // Only the three-digit codes 001, 002 and 003 pass.
                if (!(value == "001" || value == "002" || value == "003"))
                    throw new Exception("El valor de Impuesto DR es inválido, se esperaba: 001, 002 ó 003");
                SetAttribute("ImpuestoDR", value);
            }
        }

        /// <summary>
        /// Clave del tipo de factor que se aplica a la base del impuesto.
        /// Clave Descripción 
        /// Tasa 
        /// Cuota 
        /// Exento
        /// </summary>
        public string TipoFactorDR
        {
            get { return GetAttribute("TipoFactorDR"); }
            set
            {
                // Exact, case-sensitive words are required. "tasa" throws.
                if (!(value == "Tasa" || value == "Cuota" || value == "Exento"))
                    throw new Exception("El valor de TipoFactor DR es inválido, se esperaba: Tasa, Cuota ó Exento");
                SetAttribute("TipoFactorDR", value);
            }
        }

        /// <summary>
        /// Valor de la tasa o cuota del impuesto que se traslada por la operación
        /// </summary>
        public decimal TasaOCuotaDR
        {
            get { return GetAttribute<decimal>("TasaOCuotaDR"); }

            set
            {
                // Zero is accepted here. Only negatives throw.
                if ((double)value < 0.0)
                    throw new Exception("El valor de Tasa O Cuota DR no es válido, debe ser positivo");

                SetAttribute("TasaOCuotaDR", Math.Round(value, 6).ToString("0.000000"));
            }
        }

        /// <summary>
        /// Valor del impuesto retenido que se desprende de la operación
        /// </summary>
        public decimal ImporteDR
        {
            get { return GetAttribute<decimal>("ImporteDR"); }

            set
            {
                if (value < 0.0M)
                    throw new Exception("El valor de Importe DR no es válido, debe ser positivo");

                // The value is written unrounded with decimal ToString. Zero is accepted.
                SetAttribute("ImporteDR", value.ToString());
            }
        }
    }

    /// <summary>
    /// Nodo opcional destinado a registrar los impuestos retenidos aplicables al pago.
    /// </summary>
    public class RetencionesDR : ComplexElement<RetencionDR>
    {
        public static string tagName { get { return "pago20:RetencionesDR"; } }

        public RetencionesDR()
        {
            Init();
        }

        public RetencionesDR(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;

        }
    }

    /// <summary>
    /// Nodo opcional donde se registran los impuestos retenidos aplicables al pago.
    /// </summary>
    public class RetencionesP : ComplexElement<RetencionP>
    {
        public static string tagName { get { return "pago20:RetencionesP"; } }

        public RetencionesP()
        {
            Init();
        }

        public RetencionesP(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }
    }

    /// <summary>
    /// Nodo requerido para incorporar la información detallada de una retención e impuestos retenidos aplicables.
    /// </summary>
    public class RetencionP : Element
    {
        public static string tagName { get { return "pago20:RetencionP"; } }

        public RetencionP()
        {
            Init();
        }

        public RetencionP(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// Clave del tipo de impuesto que se retuvo.
        /// </summary>
        public string ImpuestoP
        {
            get { return GetAttribute("ImpuestoP"); }
            set
            {
                // Only the three-digit codes 001, 002 and 003 pass.
                if (!(value == "001" || value == "002" || value == "003"))
                    throw new Exception("El valor de Impuesto P. es inválido, se esperaba: 01, 02 ó 03");
                SetAttribute("ImpuestoP", value);
            }
        }

        /// <summary>
        /// Valor del impuesto retenido que se desprende del pago.
        /// </summary>
        public decimal ImporteP
        {
            get { return GetAttribute<decimal>("ImporteP"); }

            set
            {
                if (value < 0.0M)
                    throw new Exception("El valor de Importe P. no es válido, debe ser positivo");

                // The value is written with six fixed decimals, so 16.5 becomes "16.500000".
                SetAttribute("ImporteP", Math.Round(value, 6).ToString("0.000000"));
            }
        }
    }

}
