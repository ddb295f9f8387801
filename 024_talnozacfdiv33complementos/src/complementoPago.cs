/*
 * Builds and saves the version 1.0 payment complement. A complementoPago is the Pagos root and
 * holds one Pago element under key 'Pago'. That Pago's own children are the DoctoRelacionado
 * entries, added through agregarDoctoRelacionado and read back through DocumentosPagados. Typed
 * properties on Pago and DoctoRelacionado convert between numbers or dates and the strings kept in
 * Attributes, checking the sign on the way in and rounding on the way out. XML puts an XML
 * declaration in front of the base serialization, and Save writes that text to a file.
 */
using System;

namespace talnoza.cfdi.v33.complementos
{
        public class complementoPago : Complemento
        {
                /// <summary>
                /// The default setup sets prefix pago10 and id Pagos, adds the namespace and
                /// schemaLocation attributes and a Pago child under key 'Pago'. It also adds an
                /// empty DoctoRelacionado element directly under the root, under key
                /// 'DoctoRelacionado'.
                /// </summary>
                public complementoPago() {
                   
                        this.Prefix = "pago10";
                        this.Id = "Pagos";
                        this.Attributes.Add("Version", "1.0");
                        this.Attributes.Add("xmlns:pago10", "http://www.sat.gob.mx/Pagos");
                        this.Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                        // schemaLocation holds the namespace URI and the xsd location as one
                        // space-separated pair.
                        this.Attributes.Add("xsi:schemaLocation", "http://www.sat.gob.mx/Pagos http://www.sat.gob.mx/sitio_internet/cfd/Pagos/Pagos10.xsd");
                        // Namespace y xsd, que AgregarComplemento con ConcatenarNamespace lleva a la raíz.
                        this.stNamespace = "http://www.sat.gob.mx/Pagos";
                        this.stxsd = "http://www.sat.gob.mx/sitio_internet/cfd/Pagos/Pagos10.xsd";
                        Pago pago = new Pago();
                        this.Childs.Add("Pago", pago);
                        ElementCFDI doc = new ElementCFDI();
                        doc.Id = "DoctoRelacionado";
                        doc.Prefix = "pago10";
                        this.Childs.Add("DoctoRelacionado", doc);

                }
                
                /// <summary>
                /// Builds a root from caller values; for example, prefix 'pago10' gives the
                /// attribute xmlns:pago10, and schemaLocation becomes the namespace, a space, then
                /// the xsd. No Pago child is added, so ElementPago, DocumentosPagados and
                /// agregarDoctoRelacionado, which all index Childs by 'Pago', need one added first.
                /// </summary>
                public complementoPago(string id,string prefix,string version,string xmlns,string xsd)
                {


                        Id = id;
                        this.Prefix = prefix;
                        this.Attributes.Add("Version", version);
                        this.Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                        this.Attributes.Add("xsi:schemaLocation",xmlns +" "+ xsd);
                        this.Attributes.Add("xmlns:" + prefix, xmlns);
                        this.stNamespace = xmlns;
                        this.stxsd = xsd;

                }

                /// <summary>
                /// Reading casts the child under 'Pago' to Pago; setting replaces that child.
                /// </summary>
                public complementoPago.Pago ElementPago{
                            get { return (Pago)this.Childs["Pago"]; }
                            set { this.Childs["Pago"] = value; }
                }
                
                public System.Collections.Generic.List<complementoPago.DoctoRelacionado> DocumentosPagados
                {
                         get { return enlistDocumentosPagados(); }
                }

                /// <summary>
                /// Returns a new list on each call, so changes to the list do not touch the
                /// complement. Children of Pago are cast with as, so a child that is not a
                /// DoctoRelacionado appears as null in the list.
                /// </summary>
                private System.Collections.Generic.List<complementoPago.DoctoRelacionado> enlistDocumentosPagados()
                {
                         System.Collections.Generic.List<complementoPago.DoctoRelacionado>  lst = new System.Collections.Generic.List<complementoPago.DoctoRelacionado>();
                         complementoPago.DoctoRelacionado item;
                         foreach (var doc in  this.Childs["Pago"].Childs)
                         {
                                 item = doc.Value as complementoPago.DoctoRelacionado;
                                 lst.Add(item);
                         }
                          
                         return lst;
                }

                /// <summary>
                /// Keys are DoctoRelacionado_ plus the current child count: the first document gets
                /// DoctoRelacionado_0 and the second DoctoRelacionado_1. After vaciarRelacionados
                /// the count is zero again, so numbering restarts at 0.
                /// </summary>
                public void agregarDoctoRelacionado(complementoPago.DoctoRelacionado odoc)
                {
                        this.Childs["Pago"].Childs.Add(string.Format("DoctoRelacionado_{0}", this.Childs["Pago"].Childs.Count), odoc);
                }


                /// <summary>
                /// Puts an XML 1.0 declaration and a CRLF in front of base.XML(); when
                /// WithEncodingInfo is false, the declaration carries no encoding attribute.
                /// </summary>
                public string XML(bool WithEncodingInfo=true)
                {
                
                           System.Text.StringBuilder stXML = new System.Text.StringBuilder();
                           string stEncoding = "";
                           if (WithEncodingInfo) stEncoding = "encoding=\"UTF-8\"";
                          
                           stXML.Append("<?xml version=\"1.0\" " + stEncoding + "?>\r\n");

                           stXML.Append(base.XML());

                           return stXML.ToString();

                }


                /// <summary>
                /// Resets Prefix and Id to pago10 and Pagos before serializing, so a root built
                /// with other values is serialized under these two. File.WriteAllText writes UTF-8
                /// without a byte order mark and replaces any existing file at Path.
                /// </summary>
                public void Save(string Path,bool WithEncondigInfo=true)
                {
                
                        this.Prefix  = "pago10";
                        this.Id = "Pagos";

                        string stXML = this.XML();

                       
                        System.IO.File.WriteAllText(Path, stXML);

                }

                public string  xmlns_pago
                {
                         get { return this.Attributes["xmlns:pago10"]; }
                }
 
                public string xmlns_xsi
                {
                         get { return this.Attributes["xmlns:xsi"]; }
                }
                  
                /// <summary>
                /// Setting appends rather than replaces: the new value goes after a space at the
                /// end of the current list. For example, setting 'ns2 b.xsd' on 'ns a.xsd' gives
                /// 'ns a.xsd ns2 b.xsd'.
                /// </summary>
                public string xmlns_schemaLocation
                {
                         get { return this.Attributes["xsi:schemaLocation"]; }
                        set { this.Attributes["xsi:schemaLocation"] = this.Attributes["xsi:schemaLocation"] + " " + value; }
                }
                  
                public string Version
                {
                         get { return this.Attributes["Version"]; }

                }




                /// <summary>
                /// One payment: fifteen attributes start as null and are filled through the
                /// properties below, and its own Childs hold the related documents.
                /// </summary>
                public class Pago : ElementCFDI
                {
                        public Pago() { 
                              this.Prefix = "pago10";
                              this.Id = "Pago";
                              this.Attributes.Add("FechaPago", null);
                              this.Attributes.Add("FormaDePagoP", null);
                              this.Attributes.Add("MonedaP", null);
                              this.Attributes.Add("TipoCambioP", null);
                              this.Attributes.Add("Monto", null);
                              this.Attributes.Add("NumOperacion", null);
                              this.Attributes.Add("RfcEmisorCtaOrd", null);
                              this.Attributes.Add("NomBancoOrdExt", null);
                              this.Attributes.Add("CtaOrdenante", null);
                              this.Attributes.Add("RfcEmisorCtaBen", null);
                              this.Attributes.Add("CtaBeneficiario", null);
                              this.Attributes.Add("TipoCadPago", null);
                              this.Attributes.Add("CertPago", null);
                              this.Attributes.Add("CadPago", null);
                              this.Attributes.Add("SelloPago", null);

                        }
                        public System.DateTime FechaPago {
                               // An unset date reads as a fixed fallback parsed from a literal
                               // instead of throwing; a set value is parsed back with
                               // Convert.ToDateTime.
                               get { return this.Attributes["FechaPago"] != null ? Convert.ToDateTime(this.Attributes["FechaPago"]) : Convert.ToDateTime("01/01/2001"); }
                               // Stored as year-month-day, a literal T, then hours, minutes and
                               // seconds in 24-hour form.
                               set { this.Attributes["FechaPago"] = value.ToString("yyy-MM-ddTHH:mm:ss"); }
                        }
                        public string FormaDePagoP
                        {
                                get { return this.Attributes["FormaDePagoP"]; }
                                set { this.Attributes["FormaDePagoP"] = value; } 
                        }

                        public string MonedaP
                        {
                                get { return this.Attributes["MonedaP"]; }
                                set { this.Attributes["MonedaP"] = value; }
                        }
                        
                        public decimal TipoCambioP 
                        {
                                // Reads back rounded to two decimals with Math.Round's default
                                // to-even rule: stored '18.6543' gives 18.65 and '18.645' gives
                                // 18.64. An unset value reads 0.
                                get { return (this.Attributes["TipoCambioP"] == null) ? 0 : Math.Round(Convert.ToDecimal(this.Attributes["TipoCambioP"]), 2); }
                                set { 
                                        // Zero and negative rates throw; an accepted value is
                                        // stored unrounded with ToString.
                                        if (Convert.ToDecimal(value) <= 0) throw new Exception("El valor mínimo permitido es 1");
                                        this.Attributes["TipoCambioP"] = value.ToString();
                                    }
                        }
                        
                        public decimal Monto 
                        {
                                get { return (this.Attributes["Monto"] == null) ? 0 : Convert.ToDecimal(this.Attributes["Monto"]); }
                                set { 
                                        // Negative amounts throw; zero is accepted.
                                        if ( Convert.ToDecimal(value)<0 ) throw new Exception("No se permiten valores en negativos");
                                        // The #0.00 format keeps at least one integer digit and
                                        // exactly two decimals, so 1234.5 is stored as '1234.50'
                                        // and 0.456 as '0.46'. The getter does not round again.
                                        this.Attributes["Monto"] = value.ToString("#0.00");
                                    }
                        }

                        public string NumOperacion
                        {
                                get { return this.Attributes["NumOperacion"]; }
                                set { this.Attributes["NumOperacion"] = value; }
                        }

                        public string RfcEmisorCtaOrd
                        {
                                get { return this.Attributes["RfcEmisorCtaOrd"]; }
                                set { this.Attributes["RfcEmisorCtaOrd"] = value; }
                        }

                        public string NomBancoOrdExt
                        {
                                get { return this.Attributes["NomBancoOrdExt"]; }
                                set { this.Attributes["NomBancoOrdExt"] = value; }
                        }


                        public string CtaOrdenante
                        {
                                get { return this.Attributes["CtaOrdenante"]; }
                                set { this.Attributes["CtaOrdenante"] = value; }
                        }

                        public string RfcEmisorCtaBen
                        {
                                get { return this.Attributes["RfcEmisorCtaBen"]; }
                                set { this.Attributes["RfcEmisorCtaBen"] = value; }
                        }

                        public string CtaBeneficiario
                        {
                                get { return this.Attributes["CtaBeneficiario"]; }
                                set { this.Attributes["CtaBeneficiario"] = value; }
                        }


                        public string TipoCadPago
                        {
                                get { return this.Attributes["TipoCadPago"]; }
                                set { this.Attributes["TipoCadPago"] = value; }
                        }


                        public string CertPago
                        {
                                get { return this.Attributes["CertPago"]; }
                                set { this.Attributes["CertPago"] = value; }
                        }


                        public string CadPago
                        {
                                get { return this.Attributes["CadPago"]; }
                                set { this.Attributes["CadPago"] = value; }
                        }


                        public string SelloPago
                        {
                                get { return this.Attributes["SelloPago"]; }
                                set { this.Attributes["SelloPago"] = value; }
                        }

                      

                        /// <summary>
                        /// Clears this payment's own children, which hold its related documents.
                        /// </summary>
                        public void vaciarRelacionados()
                        {
                                this.Childs.Clear();
                        }

                }

                /// <summary>
                /// One related document paid by a Pago; ten attributes start as null, and instances
                /// are attached under the Pago through agregarDoctoRelacionado.
                /// </summary>
                public class DoctoRelacionado : ElementCFDI
                {
                        public DoctoRelacionado() { 
                               this.Prefix  = "pago10";
                               this.Id = "DoctoRelacionado";
                               this.Attributes.Add("IdDocumento", null);
                               this.Attributes.Add("Serie", null);
                               this.Attributes.Add("Folio", null);
                               this.Attributes.Add("MonedaDR", null);
                               this.Attributes.Add("TipoCambioDR", null);
                               this.Attributes.Add("MetodoDePagoDR", null);                       
                               this.Attributes.Add("NumParcialidad", null);


                               this.Attributes.Add("ImpSaldoAnt", null);
                               this.Attributes.Add("ImpPagado", null);

                               this.Attributes.Add("ImpSaldoInsoluto", null);
                        }
                        
                        public string IdDocumento
                        {
                               get { return this.Attributes["IdDocumento"]; }
                               set { this.Attributes["IdDocumento"] = value; }
                        }

                        public string Serie
                        {
                                get { return this.Attributes["Serie"]; }
                                set { this.Attributes["Serie"] = value; }
                        }

                        public string Folio
                        {
                                 get { return this.Attributes["Folio"]; }
                                 set {this.Attributes["Folio"] = value;  }
                        }

                        public string MonedaDR
                        {
                                get { return this.Attributes["MonedaDR"]; }
                                set { this.Attributes["MonedaDR"] = value; }
                        }

                        public decimal TipoCambioDR 
                        {
                                // Follows the same rule as TipoCambioP: an unset value reads 0,
                                // stored text is read back rounded to two decimals, and values at
                                // or below zero are rejected.
                                get { return (this.Attributes["TipoCambioDR"] == null) ? 0 : Math.Round(Convert.ToDecimal(this.Attributes["TipoCambioDR"]), 2); }
                                set { 
                                        if (Convert.ToDecimal(value) <= 0) throw new Exception("El valor mínimo permitido es 1");
                                        this.Attributes["TipoCambioDR"] = value.ToString();
                                    }
                        }

                        public string MetodoDePagoDR
                        {
                                get { return this.Attributes["MetodoDePagoDR"]; }
                                set { this.Attributes["MetodoDePagoDR"] = value; }
                        }



                        public int NumParcialidad
                        {
                                // An unset installment number reads 0; the setter accepts only
                                // values of 1 and above and stores them as plain digits.
                                get { return (this.Attributes["NumParcialidad"] == null) ? 0 : Convert.ToInt32(this.Attributes["NumParcialidad"]); }
                                set {
                                          if (Convert.ToInt32(value) <= 0) throw new Exception("El valor mínimo permitido es 1");
                                            this.Attributes["NumParcialidad"] =value.ToString();
                                          
                                }
                        }

                        public decimal ImpSaldoAnt
                        {
                                // There is no sign check on write; the full precision is stored
                                // and two decimals are read back. For example, 100.005 is stored
                                // as '100.005' and read as 100.00 under to-even rounding.
                                get { return (this.Attributes["ImpSaldoAnt"] == null) ? 0 : Math.Round(Convert.ToDecimal(this.Attributes["ImpSaldoAnt"]), 2); }
                                set { this.Attributes["ImpSaldoAnt"] = value.ToString(); }
                        }

                        

                        public decimal ImpPagado
                        {
                                get { return (this.Attributes["ImpPagado"] == null) ? 0 : Math.Round(Convert.ToDecimal(this.Attributes["ImpPagado"]), 2); }
                                set { 
                                        // Unlike the exchange rates, zero is allowed here; only
                                        // negative amounts throw.
                                        if (Convert.ToDecimal(value) < 0) throw new Exception("El valor mínimo permitido es 0");
                                        this.Attributes["ImpPagado"] = value.ToString();
                                    }



                        }

                        public decimal ImpSaldoInsoluto
                        {
                                // Like ImpSaldoAnt, any sign is stored unrounded and read back at
                                // two decimals. Nothing in this class derives it from ImpSaldoAnt
                                // and ImpPagado.
                                get { return (this.Attributes["ImpSaldoInsoluto"] == null) ? 0 : Math.Round(Convert.ToDecimal(this.Attributes["ImpSaldoInsoluto"]), 2); }
                                set { this.Attributes["ImpSaldoInsoluto"] = value.ToString(); }

                        }


     
                }

        }
}
