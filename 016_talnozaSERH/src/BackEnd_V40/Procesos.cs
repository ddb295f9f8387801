using System;
using System.Collections.Generic;
using System.Linq;
using talnoza.API.DB;
using serie.e;
using System.Data;
using talnoza.cfdi.v40.Complementos.nomina12;
using talnoza.cfdi.v40;
using System.Diagnostics;
using talnoza.SE.RH.Data;
using talnoza.cfdi.addenda;

namespace talnoza.SE.RH.BackEnd_V40
{
    public class Procesos
    {
        /// <summary>
        /// Realiza todas las transacciones necesarias a partir de la tabla generada por la hoja de cálculo para generar la nómina
        /// </summary>
        public static void GenerarNomina(talnoza.API.DB.Devkron dk, dkl.DataTable hoja, rh_nomina nomina)
        {
            //guarda todos los conceptos a partir de la tabla de la hoja de cálculo. Como llave tiene el sys_pk del catálogo de conceptos para no duplicar información, no se cambia la referencia en la tabla
            Dictionary<int, rh_concepto_nomina> conceptos = new Dictionary<int, rh_concepto_nomina>();
            List<ReciboEmpleado> recibos = new List<ReciboEmpleado>();
            List<Dictionary<int, rh_concepto_nomina>> conceptosPorTipo = new List<Dictionary<int, rh_concepto_nomina>>();

            try
            {
                nomina.status = 2;
                //busca los conceptos para el tipo de nómina y los guarda en el array
                DataTable concTable = dk.GetTable(
                    @"select c.* from rh_concepto_nomina c inner join rh_detalle_grupo_conceptos dgc on dgc.ref_concepto=c.sys_pk inner join 
                        rh_tipo_nomina tn on tn.ref_grupo_conceptos=dgc.ref_grupo where tn.nombre=@p_tiponomina order by c.tipo, c.sat_elemento;", new Record("p_tiponomina", hoja.Properties["nombre_tipo"]));

                if (concTable != null)
                    foreach (DataRow row in concTable.Rows)
                    {
                        rh_concepto_nomina concNomina = new rh_concepto_nomina();
                        concNomina.AddFrom(Utils.RowToRecord(row));
                        conceptos[Convert.ToInt32(concNomina["sys_pk"])] = concNomina;
                    }
                concTable = null;

                foreach (DataRow renglon in hoja.Rows)
                {
                    // Per row, the global concepts for the payroll type are split by tipo. The
                    // concepts tied to the employee's contract type are then merged in with the
                    // same sys_pk key, so a repeated concept is stored once. The list order 0..3
                    // is percepcion, deduccion, otro pago, indicador, and that order is kept in
                    // the combined dictionary.
                    Dictionary<int, rh_concepto_nomina> conceptosPorTipoCombinado = new Dictionary<int, rh_concepto_nomina>();
                    //una vez obtenida toda la información de la hoja de cálculo se tienen que tomar en cuenta los conceptos 
                    concTable = dk.GetTable(@"select c.* from rh_concepto_nomina c inner join 
                          rh_concepto_tipocontrato ctc on ctc.ref_concepto=c.sys_pk  
                          inner join rh_tipo_contrato tc on ctc.ref_tipocontrato=tc.sys_pk 
                          inner join rh_contrato_empleado x on x.tipo=tc.sys_pk where x.referencia=@p_contrato order by c.tipo", new Record("p_contrato", renglon["contrato"]));

                    // The four buckets are rebuilt for every row so that one employee's contract
                    // concepts never leak into the next receipt.
                    conceptosPorTipo.Clear();
                    conceptosPorTipo.Add(new Dictionary<int, rh_concepto_nomina>());
                    conceptosPorTipo.Add(new Dictionary<int, rh_concepto_nomina>());
                    conceptosPorTipo.Add(new Dictionary<int, rh_concepto_nomina>());
                    conceptosPorTipo.Add(new Dictionary<int, rh_concepto_nomina>());

                    //Se añaden los conceptos globales que no existían anteriormente en la base de datos
                    foreach (KeyValuePair<int, rh_concepto_nomina> globalConc in conceptos)
                    {
                        // A concept whose tipo matches none of the four kinds is left out of the
                        // receipt.
                        if (globalConc.Value.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._0_Percepci_n))
                            conceptosPorTipo[0].Add(globalConc.Key, globalConc.Value);
                        else if (globalConc.Value.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._1_Deducci_n))
                            conceptosPorTipo[1].Add(globalConc.Key, globalConc.Value);
                        else if (globalConc.Value.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._2_Obligaci_n))
                            conceptosPorTipo[2].Add(globalConc.Key, globalConc.Value);
                        else if (globalConc.Value.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._3_Indicador))
                            conceptosPorTipo[3].Add(globalConc.Key, globalConc.Value);
                    }


                    //Se añaden los conceptos que están relacionados con el tipo de contrato
                    if (concTable != null)
                        foreach (DataRow rowConceptoTipoContrato in concTable.Rows)
                        {
                            rh_concepto_nomina concNomina = new rh_concepto_nomina();
                            concNomina.AddFrom(Utils.RowToRecord(rowConceptoTipoContrato));
                            if (concNomina.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._0_Percepci_n))
                                conceptosPorTipo[0][Convert.ToInt32(concNomina["sys_pk"])] = concNomina;
                            else if (concNomina.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._1_Deducci_n))
                                conceptosPorTipo[1][Convert.ToInt32(concNomina["sys_pk"])] = concNomina;
                            else if (concNomina.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._2_Obligaci_n))
                                conceptosPorTipo[2][Convert.ToInt32(concNomina["sys_pk"])] = concNomina;
                            else if (concNomina.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._3_Indicador))
                                conceptosPorTipo[3][Convert.ToInt32(concNomina["sys_pk"])] = concNomina;

                        }

                    //Se unen en un solo diccionario para poder ser usado en los recibos
                    foreach (Dictionary<int, rh_concepto_nomina> dictConcpPorTipo in conceptosPorTipo)
                    {
                        // Add cannot collide here. Each sys_pk was placed in only one bucket,
                        // chosen by its single tipo.
                        foreach (KeyValuePair<int, rh_concepto_nomina> concep in dictConcpPorTipo)
                            conceptosPorTipoCombinado.Add(concep.Key, concep.Value);
                    }

                    concTable = null;

                    //Para cada renglon se crea un nuevo recibo para ser guardado y operado
                    try
                    {
                        recibos.Add(ReciboEmpleado.NuevoRecibo(dk, conceptosPorTipoCombinado.Values.ToArray(), renglon, hoja.Properties));

                    }
                    catch (Exception ex)
                    {
                        // The message carries the contract before and the employee after the
                        // original text, so the failing row can be found from error_log.
                        throw new Exception(renglon["contrato"].ToString() + ex.Message+"|"+renglon["empleado"].ToString(),ex);
                    }
                }
                DataTable variablesTable = dk.GetTable("select * from rh_variable", null);


                // una vez que ya no tiene problemas la información es guardada en la base de datos
                dk.BeginTrans();

                dk.Save("rh_nomina", nomina);

                foreach (ReciboEmpleado recibo in recibos)
                    recibo.Insert(dk, Convert.ToInt32(nomina["sys_pk"]));

                dk.Commit();

            }
            catch (Exception e)
            {
                // The rollback only happens if the failure came after BeginTrans. Earlier failures
                // have nothing to undo.
                if (dk.IsTransactionInProgress)
                    dk.RollBack();

                // Saving the error state is best effort. If this save also fails, the exception is
                // swallowed and the run keeps whatever status is stored.
                try
                {
                    // error_log is kept within 4096 characters. Longer messages are cut to their
                    // first 4095.
                    nomina.error_log = e.Message.Length > 4096 ? e.Message.Substring(0, 4095) : e.Message;
                    nomina.status = 99;
                    dk.Save("rh_nomina", nomina);

                }
                catch (Exception)
                {
                }
            }

        }//GenerarNomina

        public static string CadenaDeAntiguedad(DateTime ahora, DateTime inicio)
        {
            string cadenaInicio = "P";
            double semanasTranscurridas = (ahora - inicio).TotalDays;
            // Seniority is counted in whole weeks, truncated, as a "P<n>W" duration. Example: 100
            // days gives 14.28, so the result is "P14W".
            semanasTranscurridas = Math.Truncate(semanasTranscurridas / 7);
            cadenaInicio += Convert.ToInt32(semanasTranscurridas).ToString() + "W";


            return cadenaInicio;
        }

        public static void TimbrarRecibo(talnoza.API.DB.Devkron dk, SolicitudCFDINomina solicitud, int filaRecibo, bool obtenerXML)
        {
            // The SAT catalogs sit in the machine folder beside the cadena-original XSLT (winShell/v10).
            cfdi.v40.Catalogos.Configuracion.basePath = System.IO.Path.GetDirectoryName(TimbradoLocal.RutaXSLTCadenaOriginal);
            ReciboCFDI recibo = new ReciboCFDI();
            talnoza.cfdi.v40.Complementos.nomina12.Nomina complemento = new talnoza.cfdi.v40.Complementos.nomina12.Nomina();
            int pkRecibo = Convert.ToInt32(solicitud.Rows[filaRecibo]["sys_pk_recibo"]);

            recibo.Load(dk, pkRecibo);

            complemento.FechaInicialPago = Convert.ToDateTime(recibo["fechainicialpago"]);
            complemento.FechaFinalPago = Convert.ToDateTime(recibo["fechafinalpago"]);
            complemento.FechaPago = Convert.ToDateTime(recibo["fechapago"]);
            complemento.NumDiasPagados = Convert.ToDecimal(recibo["diaspagados"]);

            string valorEnBDDelConceptoNumDiasPagados;
            int pkConceptoNumDiasPagados;

            try
            {
                // NumDiasPagados can be overridden from a concept whose code is stored in the
                // variable @@NSE.Config.NumDiasPagados. If the variable or concept is missing, or
                // any query fails, the value from the receipt is kept.
                valorEnBDDelConceptoNumDiasPagados = dk.GetStr("SELECT formula FROM rh_variable where nombre ='@@NSE.Config.NumDiasPagados';");
                pkConceptoNumDiasPagados = dk.GetInt("SELECT sys_pk FROM rh_concepto_nomina where codigo=@codigo", new Record("codigo", valorEnBDDelConceptoNumDiasPagados));
                if (string.IsNullOrEmpty(valorEnBDDelConceptoNumDiasPagados) || pkConceptoNumDiasPagados == 0)
                {
                    throw new Exception();
                }
                complemento.NumDiasPagados = dk.GetDecimal("SELECT importe FROM rh_detalle_nomina_concepto d where d.ref_concepto = @codigo and ref_detalle_nomina = @pkRecibo;",new Record("codigo", pkConceptoNumDiasPagados,"pkRecibo", pkRecibo));
            }
            catch
            { }
            complemento.TipoNomina = recibo["tiponomina"].ToString();

            //Ahora agregamos lo que corresponda, si es tipo de contratto 9 o menor -> se agrega información patronal con información de SNCF
            if (!string.IsNullOrWhiteSpace(solicitud.CurpPatron))
                complemento.Emisor.Curp = solicitud.CurpPatron;

            if (!string.IsNullOrWhiteSpace(solicitud.RfcPatronOrigen))
                complemento.Emisor.RfcPatronOrigen = solicitud.RfcPatronOrigen;

            complemento.Emisor.RegistroPatronal = solicitud.NumRegPatronal;

            try
            {
                // The SNCF_ORIGEN concept amount selects the resource origin: 1 is IP, 2 is IF,
                // and 3 is IM. For IM, MontoRecursoPropio is also taken from SNCF_IM_IP. Any other
                // value, or a query error, leaves EntidadSNCF unset.
                switch (dk.GetInt("SELECT ifnull(importe,0) importe FROM rh_detalle_nomina_concepto d inner join rh_concepto_nomina c on d.ref_concepto=c.sys_pk where c.codigo = 'SNCF_ORIGEN' and d.ref_detalle_nomina = @pkRecibo limit 1;", new Record("pkRecibo", pkRecibo)))
                {
                    case 1:
                        complemento.Emisor.EntidadSNCF.OrigenRecurso = "IP";
                        break;
                    case 2:
                        complemento.Emisor.EntidadSNCF.OrigenRecurso = "IF";
                        break;
                    case 3:
                        complemento.Emisor.EntidadSNCF.OrigenRecurso = "IM";//Ingresos Mixtos
                        complemento.Emisor.EntidadSNCF.MontoRecursoPropio = dk.GetDecimal("SELECT ifnull(importe,0) importe FROM rh_detalle_nomina_concepto d inner join rh_concepto_nomina c on d.ref_concepto=c.sys_pk where c.codigo = 'SNCF_IM_IP' and d.ref_detalle_nomina = @pkRecibo limit 1;", new Record("pkRecibo", pkRecibo));
                        break;
                    default:
                        break;
                }
            }
            catch
            {

            }
            // Antigüedad and FechaInicioRelLaboral are only set when inicio_contrato is not empty.
            if (recibo["inicio_contrato"] != null && recibo["inicio_contrato"].ToString() !="")
            {
                complemento.Receptor.Antigüedad = CadenaDeAntiguedad(complemento.FechaFinalPago, Convert.ToDateTime(recibo["inicio_contrato"]));
                complemento.Receptor.FechaInicioRelLaboral = Convert.ToDateTime(recibo["inicio_contrato"]);
            }

            complemento.Receptor.SalarioDiarioIntegrado = Convert.ToDecimal(recibo["sdi"] ?? 0);
            complemento.Receptor.RiesgoPuesto = recibo["riesgopuesto"].ToString();
            complemento.Receptor.ClaveEntFed = (recibo["entidad_federativa"]??"").ToString();

            //Información referente a contrato
            complemento.Receptor.TipoContrato = recibo["tipocontrato"].ToString();
            complemento.Receptor.TipoJornada = recibo["tipojornada"].ToString();
            complemento.Receptor.TipoRegimen = recibo["tiporegimen"].ToString();

            complemento.Receptor.SetAttribute("Sindicalizado", (Convert.ToBoolean(recibo["sindicalizado"]) ? "Sí" : "No"));
            complemento.Receptor.NumEmpleado = recibo["numempleado"].ToString();
            complemento.Receptor.Departamento = recibo["departamento"].ToString();
            complemento.Receptor.Puesto = recibo["puesto"].ToString();
            complemento.Receptor.PeriodicidadPago = recibo["periodicidadpago"].ToString();

            // Contract types above 8 drop RegistroPatronal. TipoContrato must be numeric, or
            // Convert.ToInt32 throws.
            if (Convert.ToInt32(complemento.Receptor.TipoContrato) > 8)
                complemento.Emisor.Attributes.Remove(nameof(complemento.Emisor.RegistroPatronal));

            //Como el atributo NSS del complemento es tipo Patrón se to anexa hasta que esté si es que renglon["asimiladosal"] ! = true
            if (!Convert.ToBoolean(recibo["asimiladosal"]))
            {
                // NSS is only written for employees who are not asimilados, and only when it is
                // not blank.
                if (!string.IsNullOrWhiteSpace(recibo["nss"].ToString()))
                    complemento.Receptor.NumSeguridadSocial = recibo["nss"].ToString();
            }

            // Without RegistroPatronal, the receiver attributes that depend on an employer
            // registration are removed. This runs after NSS has been set so that it is removed as
            // well.
            if (!complemento.Emisor.Attributes.ContainsKey(nameof(complemento.Emisor.RegistroPatronal)))
            {
                complemento.Receptor.Attributes.Remove(nameof(complemento.Receptor.Antigüedad));
                complemento.Receptor.Attributes.Remove(nameof(complemento.Receptor.NumSeguridadSocial));
                complemento.Receptor.Attributes.Remove(nameof(complemento.Receptor.SalarioDiarioIntegrado));
                complemento.Receptor.Attributes.Remove(nameof(complemento.Receptor.RiesgoPuesto));
                complemento.Receptor.Attributes.Remove(nameof(complemento.Receptor.FechaInicioRelLaboral));
            }

            //Información agregada para cumplimiento de la versión 1.2
            complemento.Receptor.TipoJornada = recibo["tipojornada"].ToString();
            complemento.Receptor.TipoRegimen = recibo["tiporegimen"].ToString();
            complemento.Receptor.SetAttribute("Sindicalizado", (Convert.ToBoolean(recibo["sindicalizado"]) ? "Sí" : "No"));

            complemento.Receptor.NumEmpleado = recibo["numempleado"].ToString();
            complemento.Receptor.Departamento = recibo["departamento"].ToString();
            complemento.Receptor.Puesto = recibo["puesto"].ToString();
            complemento.Receptor.PeriodicidadPago = recibo["periodicidadpago"].ToString();

            try
            {
                if (recibo.ContainsKey("curp"))
                    if (recibo["curp"] != null)
                        complemento.Receptor.Curp = recibo["curp"].ToString();

                if (recibo.ContainsKey("cuentabancaria"))
                    if (recibo["cuentabancaria"] != null)
                        complemento.Receptor.CuentaBancaria = recibo["cuentabancaria"].ToString();

                // Banco is only added when the account is not 18 characters long. An account of
                // exactly 18 characters goes without a bank.
                if (complemento.Receptor.Attributes.ContainsKey("CuentaBancaria"))
                    if (complemento.Receptor.CuentaBancaria.Length != 18)
                    {
                        if (recibo.ContainsKey("banco"))
                            if (recibo["banco"] != null)
                                complemento.Receptor.Banco = recibo["banco"].ToString();
                    }
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(ex, true);
                // Get the top stack frame
                StackFrame frame = st.GetFrame(0);
                // Get the line number from the stack frame
                var line = frame != null ? frame.GetFileLineNumber() : 0;
                throw new Exception(ex.Message);
            }

            complemento.Receptor.SalarioBaseCotApor = Convert.ToDecimal(recibo["sbc"] ?? 0);

            // The order of these four calls matters. agregarOtrosPagos reads
            // Deducciones.TotalImpuestosRetenidos and may remove or shrink the type 002
            // deductions, so it must run after agregarDeducciones.
            agregarPercepciones(recibo, complemento);
            agregarDeducciones(recibo, complemento);
            agregarOtrosPagos(recibo, complemento);
            agregarIncapacidades(recibo, complemento);

            // The subsidy step can leave TotalImpuestosRetenidos at 0, and it may never have been
            // set at all. In both cases the attribute is cleared so that a zero total is not
            // written.
            if (!(complemento.Deducciones.TotalImpuestosRetenidos > 0))
            {
                complemento.Deducciones.SetAttribute("TotalImpuestosRetenidos", null);
            }

            //Total percepciones presentes junto con el concepyo tal cual lo dice la documentación del SAT para fines de el Importe de el comprobante.
            complemento.TotalOtrosPagos = 0;
            complemento.TotalDeducciones = 0;
            complemento.TotalPercepciones = 0;

            if (complemento.Percepciones != null)
            {
                // TotalPercepciones is the sum of the three group totals, not of TotalGravado plus
                // TotalExento. Example: sueldos 5000, separacion 0, jubilacion 0, so
                // TotalPercepciones = 5000.
                complemento.TotalPercepciones = complemento.Percepciones.TotalSueldos.GetValueOrDefault() +
                                                  complemento.Percepciones.TotalSeparacionIndemnizacion.GetValueOrDefault() +
                                                  complemento.Percepciones.TotalJubilacionPensionRetiro.GetValueOrDefault();
            }

            if (complemento.Deducciones != null)
            {
                // TotalDeducciones is read after agregarOtrosPagos has already adjusted
                // TotalImpuestosRetenidos. This means it reflects the tax net of the subsidy.
                complemento.TotalDeducciones = complemento.Deducciones.TotalOtrasDeducciones.GetValueOrDefault() +
                                                complemento.Deducciones.TotalImpuestosRetenidos.GetValueOrDefault();
            }
            if (complemento.OtrosPagos != null)
            {
                List<OtroPago> listaOtrosPagos = complemento.OtrosPagos.ToList();
                if (listaOtrosPagos.Count == 0)
                {
                    // With no other payments, the TotalOtrosPagos attribute is removed instead of
                    // being written as zero.
                    complemento.Attributes.Remove(nameof(complemento.TotalOtrosPagos));
                }
                else
                {
                    foreach (OtroPago otroPago in listaOtrosPagos)
                    {
                        // TotalOtrosPagos was set to 0 above. The null branch only matters if the
                        // setter stores zero as null.
                        if (complemento.TotalOtrosPagos != null)
                        {
                            complemento.TotalOtrosPagos += otroPago.Importe;
                        }
                        else
                        {
                            complemento.TotalOtrosPagos = otroPago.Importe;
                        }
                    }
                }
            }
            else
            {
                complemento.Attributes.Remove(nameof(complemento.TotalOtrosPagos));
            }


            // An empty OtrosPagos node is removed from the complement so that it is not serialized
            // without children.
            if (!(complemento.OtrosPagos.ChildNodes.Count > 0))
            {
                complemento.RemoveFirstChildByTagName("nomina12:OtrosPagos");
            }


            int numeroReintentos = 0;
            bool objetoDBCreado = false;
            rh_cfdi datosDBRHFactura;

            datosDBRHFactura = new rh_cfdi();
            // This loop reserves a folio by saving rh_cfdi with referencia = Serie + UltimoFolio.
            // Each failed save bumps the folio and tries again. After the sixth failure the
            // exception is rethrown. Example: serie "A", folio 41 gives "A41"; if that save fails,
            // the next try is "A42".
            do
            {
                datosDBRHFactura.ref_detalle_nomina = pkRecibo;
                datosDBRHFactura.referencia = solicitud.Serie + solicitud.UltimoFolio;
                numeroReintentos++;

                try
                {
                    dk.Save("rh_cfdi", datosDBRHFactura);
                    objetoDBCreado = true;
                }
                catch (Exception e)
                {
                    if (numeroReintentos > 5)
                    {
                        throw e;
                    }
                    solicitud.UltimoFolio++;
                }

            } while (!objetoDBCreado);

            //Generar el archivo Xml a partir de la instancia que hemos rellenado
            Comprobante comprobanteRenglon = new Comprobante();
            Comprobante.NIC = "<NIC>";
            Comprobante.Licencia = "<LICENCIA>";

            try
            {
                comprobanteRenglon.Serie = solicitud.Serie;
                // The invoice folio must be the same folio reserved by the loop above, because
                // referencia and Folio have to match.
                comprobanteRenglon.Folio = solicitud.UltimoFolio.ToString();
                comprobanteRenglon.TipoDeComprobante = "N";
                comprobanteRenglon.Fecha = solicitud.FechaEmision;
                comprobanteRenglon.Exportacion = "01";
                comprobanteRenglon.Moneda = "MXN";

                //Continuamos con la información del certificado
                comprobanteRenglon.LugarExpedicion = solicitud.CodPosExpedicion;
                comprobanteRenglon.Emisor.Rfc = solicitud.RfcEmisor;
                comprobanteRenglon.Emisor.Nombre = solicitud.NombreEmisor;
                comprobanteRenglon.Emisor.RegimenFiscal = solicitud.RegimenEmisor;

                //Plus información del receptor
                comprobanteRenglon.Receptor.Nombre = recibo["nombre_empleado"].ToString().ToUpper();
                comprobanteRenglon.Receptor.Rfc = recibo["rfc"].ToString();
                comprobanteRenglon.Receptor.UsoCFDI = "CN01";
                comprobanteRenglon.Receptor.RegimenFiscalReceptor = "605";//Sueldos y salarios e ingresos asimilados a salarios

                // For these two generic RFCs, the receiver's fiscal postal code is set to the
                // place of issue instead of the employee's sat_cp.
                if (comprobanteRenglon.Receptor.Rfc == "XAXX010101000" || comprobanteRenglon.Receptor.Rfc == "XEXX010101000")
                    comprobanteRenglon.Receptor.DomicilioFiscalReceptor = solicitud.CodPosExpedicion;
                else
                    comprobanteRenglon.Receptor.DomicilioFiscalReceptor = recibo["sat_cp"].ToString();

                //Ahora Como solo va a haver un concepto, se construye dicho concepto a partir de los datos
                Concepto conceptoRenglon = comprobanteRenglon.CreateElement<Concepto>(); ;
                conceptoRenglon.ClaveProdServ = "84111505";
                conceptoRenglon.Cantidad = 1;//Como solo se factura el total de una persona
                conceptoRenglon.ClaveUnidad = "ACT";
                conceptoRenglon.Descripcion = ("Pago de nómina");
                // The single concept carries the gross amount, and the deductions go in Descuento.
                // Example: percepciones 5000, otros pagos 180, deducciones 700, so ValorUnitario =
                // Importe = SubTotal = 5180 and Total = 4480.
                conceptoRenglon.ValorUnitario = complemento.TotalPercepciones.GetValueOrDefault() + complemento.TotalOtrosPagos.GetValueOrDefault();
                conceptoRenglon.Importe = conceptoRenglon.ValorUnitario;
                conceptoRenglon.Descuento = complemento.TotalDeducciones.GetValueOrDefault();
                conceptoRenglon.ObjetoImp = "01";//No objeto de impuesto

                //Asiganmos el concepto a el comprobante y definimos los totales
                comprobanteRenglon.Conceptos.Add(conceptoRenglon);

                // SubTotal, Descuento and Total are copied from the single concept so that the
                // invoice totals always equal that concept.
                comprobanteRenglon.SubTotal = conceptoRenglon.Importe;
                comprobanteRenglon.Descuento = conceptoRenglon.Descuento.GetValueOrDefault();
                 comprobanteRenglon.Total = comprobanteRenglon.SubTotal - comprobanteRenglon.Descuento.GetValueOrDefault();

                comprobanteRenglon.NoCertificado = solicitud.NumCertificado;

                comprobanteRenglon.Complemento.Add(complemento);

                //Asignamosla información del cfdi necesaria para el timbrado
                cfdi.v40.Comprobante.XSLT_CadenaOriginal = TimbradoLocal.RutaXSLTCadenaOriginal;

                infoCer cerinfo = TimbradoLocal.ObtenerCertificado(solicitud.RfcEmisor, solicitud.NumCertificado);
                comprobanteRenglon.UbicacionCertificado = cerinfo.RutaCertificado;
                comprobanteRenglon.NoCertificado = cerinfo.NumeroCertificado;
                comprobanteRenglon.UbicacionClavePrivada = cerinfo.RutaCerKey;
                comprobanteRenglon.ContrasenaClavePrivada = cerinfo.Password;

                comprobanteRenglon.CuentaTimbradoTalnoza = solicitud.cti;
                comprobanteRenglon.ContrasenaCuentaTimbradoTalnoza = solicitud.ctipwd;

                // The addenda writes Total in words, so it has to run after Total has been
                // assigned above.
                obtenerAddenda(comprobanteRenglon, solicitud.Addenda);

                // Timbrar is the step that can fail for business reasons. Its exception lands in
                // the catch below, which marks the rh_cfdi row with error_al_timbrar.
                var resultado = comprobanteRenglon.Timbrar("", solicitud.slcode);
                
                if (obtenerXML)
                    solicitud.Rows[filaRecibo]["xml"] = resultado["xml"];

                solicitud.Rows[filaRecibo]["referencia"] = datosDBRHFactura.referencia;
                solicitud.Rows[filaRecibo]["uuid"] = resultado["uuid"].ToString();

                datosDBRHFactura.uuid = resultado["uuid"].ToString();
                datosDBRHFactura.ftimbrado = DateTime.Now;
                datosDBRHFactura.num_cert = solicitud.NumCertificado;


                dk.Save("rh_cfdi", datosDBRHFactura);

                try
                {
                    // The upsert only ever raises ultimo. A lower folio coming from a parallel or
                    // older request never moves the stored counter back. The value stored is the
                    // next free folio, which is UltimoFolio + 1.
                    dk.Execute("INSERT INTO rh_folios_recibos (sys_timestamp,sys_dtcreated,sys_guid,sys_recver,sys_deleted,serie,ultimo) values(now(),now(),replace(uuid(),'-',''),0,0, @serie,@f) ON DUPLICATE KEY UPDATE ultimo=if(@f>ultimo,@f,ultimo);",
                       new Record("serie", solicitud.Serie, "f", solicitud.UltimoFolio + 1));
                }
                catch (Exception ex)
                {
                    
                }

            }
            catch (Exception e)
            {
                solicitud.Rows[filaRecibo]["error_info"] = e.Message;
                datosDBRHFactura.error_al_timbrar = true;
                datosDBRHFactura.MsgError = e.Message;
                try
                {
                    if (obtenerXML)
                        solicitud.Rows[filaRecibo]["xml"] = Comprobante.XSLT_CadenaOriginal + "\r\n" + comprobanteRenglon.toXml();
                }
                catch (Exception ex)
                { }
                // The reserved folio stays consumed even when stamping fails. The row is kept with
                // its error and the folio counter still advances.
                dk.Save("rh_cfdi", datosDBRHFactura);
                try
                {
                    dk.Execute("INSERT INTO rh_folios_recibos (sys_timestamp,sys_dtcreated,sys_guid,sys_recver,sys_deleted,serie,ultimo) values(now(),now(),replace(uuid(),'-',''),0,0, @serie,@f) ON DUPLICATE KEY UPDATE ultimo=if(@f>ultimo,@f,ultimo);",
                       new Record("serie", solicitud.Serie, "f", solicitud.UltimoFolio + 1));
                }
                catch (Exception mx)
                {
                    throw new Exception("Exception here"+mx.Message);
                }
            }


        }
        /// <summary>
        /// Any failure while building the addenda is ignored, and the invoice is stamped without
        /// it. A malformed addenda string falls back to an empty addenda.
        /// </summary>
        private static void obtenerAddenda(Comprobante factura, string addenda) { 
            try
            {
                addenda adden = null;
                try
                {
                    if (string.IsNullOrWhiteSpace(addenda))
                        adden = new talnoza.cfdi.addenda.addenda();
                    else
                        adden = talnoza.cfdi.addenda.addenda.Deserialize(addenda);
                }
                catch (Exception ex)
                {
                    adden = new talnoza.cfdi.addenda.addenda();
                }

                Etiqueta totalLetra = new Etiqueta();

                totalLetra.id = "NumLetraTotalDocumento";
                // Example format: "(<integer part in words> PESOS MEXICANOS <decimals> MXN)", all
                // in upper case.
                totalLetra.valor = string.Format("({0} {1} {2} {3})",
                    NumerosEnLetras.ParteEntera(factura.Total), "PESOS MEXICANOS",
                    NumerosEnLetras.ParteDecimal(factura.Total), "MXN").ToUpper(); ;
                totalLetra.titulo = "Total con letras";

                talnozaAddenda destino = factura.Addenda.talnozaAddenda;
                destino.SetAttribute("notas", adden.notas);
                destino.SetAttribute("id", adden.id);
                foreach (addendaEtiqueta etiqueta in adden.etiqueta)
                    destino.Add(new Etiqueta { id = etiqueta.id, titulo = etiqueta.titulo, subtitulo = etiqueta.subtitulo, valor = etiqueta.valor, valor2 = etiqueta.valor2, valor3 = etiqueta.valor3 });
                destino.Add(totalLetra);

            }

            catch (Exception e)
            {

            }

        }

        /// <summary>
        /// Agrega de las incapacidades los dias, importe y tipo
        /// </summary>
        /// <param name="recibo"></param>
        /// <param name="complemento"></param>
        private static void agregarIncapacidades(ReciboCFDI recibo, Nomina complemento)
        {
            //Se revisa que en la lista de indicadores aparezcan con datos valores para los días en los que el colaborador ha presentado incapacidades
            //El primer indicador es 01 General esta modalidad se aplica en los siguientes casos:
            //Enfermedad General
            //Lesiones,excepto accidente de trabajo o no fue por motivo de su trabajo
            //Aborto
            //Cirugía Plástica
            //Cuarentena
            //Entre otros

            //Para el tipo se basa en el catálogo SAT de tipos de incapacidades
            Record razonIncapacidad = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_INCAPACIDAD_01_DIAS");
            // Each disability type is added only when its days indicator exists and is positive. A
            // missing amount indicator gives 0. Days are converted from decimal with
            // Convert.ToInt32, which rounds to the nearest even number.
            if (razonIncapacidad != null)
                if (Convert.ToDecimal(razonIncapacidad["importe"]) > 0)
                    agregarIncapacidad(complemento, Convert.ToInt32(ImporteDe(razonIncapacidad)), ImporteDe(BuscarXClave(recibo.Indicadores, "clave", "@@SAT_INCAPACIDAD_01_IMPORTE")), "01");

            //El segundo indicador es 02 Maternidad esta modalidad se aplica en los siguientes casos:
            //Incapacidad para las mujeres con respecto a su embarazo, es decir en los periodos de pre y post parto
            razonIncapacidad = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_INCAPACIDAD_02_DIAS");
            if (razonIncapacidad != null)
                if (Convert.ToDecimal(razonIncapacidad["importe"]) > 0)
                    agregarIncapacidad(complemento, Convert.ToInt32(ImporteDe(razonIncapacidad)), ImporteDe(BuscarXClave(recibo.Indicadores, "clave", "@@SAT_INCAPACIDAD_02_IMPORTE")), "02");

            //El tercer y último indicador es 03 Riesgo de trabajo esta modalidad se aplica en los siguientes casos:
            //Accidente de trabajo.
            //Enfermedad de trabajo.
            razonIncapacidad = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_INCAPACIDAD_03_DIAS");
            if (razonIncapacidad != null)
                if (Convert.ToDecimal(razonIncapacidad["importe"]) > 0)
                     agregarIncapacidad(complemento, Convert.ToInt32(ImporteDe(razonIncapacidad)), ImporteDe(BuscarXClave(recibo.Indicadores, "clave", "@@SAT_INCAPACIDAD_03_IMPORTE")), "03");

        }

        /// <summary>
        /// Se asegura de que existan los 3 complementos existentes para la representación de las incapacidades
        /// </summary>
        /// <param name="complemento"></param>
        /// <param name="dias"></param>
        /// <param name="importe"></param>
        /// <param name="clave"></param>
        private static void agregarIncapacidad(Nomina complemento, int dias, decimal importe, string clave)
        {
            cfdi.v40.Complementos.nomina12.Incapacidad incapacidad = new cfdi.v40.Complementos.nomina12.Incapacidad();

            incapacidad.DiasIncapacidad = dias;
            incapacidad.ImporteMonetario = importe;
            incapacidad.TipoIncapacidad = clave;

            complemento.Incapacidades.Add(incapacidad);
        }

        /// <summary>
        /// Agrega de los otros pagos pertenecientes a el objeto recibo en curso los otros pagos, donde pueden estar existentes los subsidios al empleo.
        /// </summary>
        /// <param name="recibo"></param>
        /// <param name="complemento"></param>
        private static void agregarOtrosPagos(ReciboCFDI recibo, Nomina complemento)
        {
            //Revisa que para el empleado en curso hallan otros pagos
            if (recibo == null || recibo.OtrosPagos.Count < 1)
            {
                return;
            }

            foreach (Record aux in recibo.OtrosPagos)
            {
                OtroPago otroPago = new OtroPago();

                otroPago.TipoOtroPago = aux["tipoconcepto"].ToString();
                otroPago.Clave = aux["clave"].ToString();
                otroPago.Concepto = aux["concepto"].ToString();

                otroPago.Importe = Convert.ToDecimal(aux["importe"] ?? 0);

                // Type 002 is the employment subsidy. Its amount arrives as the full subsidy and
                // is adjusted against the withheld tax below.
                if (otroPago.TipoOtroPago == "002")
                {
                    //Dentro de la taxonomía del SAT se requiere contener el valor del excedente del subsidio al empleo causado
                    //Como el valor del Excedente en la incialización es cero y el valor del otro pago es el excedente
                    //Se revisa que no sea indicador o que no sea excedente.
                    Record resuSubsidioEmpleado = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_SUBSIDIO_AL_EMPLEO");
                    decimal valorSubsidioAlEmpleoTotal;
                    valorSubsidioAlEmpleoTotal = 0;
                    decimal valorSubsidioAlEmpleoCausado;
                    valorSubsidioAlEmpleoCausado = 0;
                    valorSubsidioAlEmpleoTotal = otroPago.Importe;
                    valorSubsidioAlEmpleoCausado = ImporteDe(resuSubsidioEmpleado);
                    // When both the subsidy and the causado indicator are zero, the node is still
                    // emitted, with SubsidioCausado 0.
                    if (valorSubsidioAlEmpleoTotal == 0 && valorSubsidioAlEmpleoCausado == 0)
                    {
                        otroPago.SubsidioAlEmpleo.SubsidioCausado = 0;
                    }
                    else
                    {
                        //Si se cumple lo siguiente, configura que el subsidio al empleo se paga totalmente, dado que la suma de Impuestos retenidos es igual o meyor a subsidio al empleo total
                        if (complemento.Deducciones.TotalImpuestosRetenidos.GetValueOrDefault() <= valorSubsidioAlEmpleoTotal)
                        {
                            // Here the employment subsidy covers all of the withheld tax. The
                            // other payment carries only the surplus, and SubsidioCausado keeps
                            // the full subsidy. Example: subsidy 300, withheld tax 120, so Importe
                            // = 180 and SubsidioCausado = 300.
                            otroPago.Importe = valorSubsidioAlEmpleoTotal - complemento.Deducciones.TotalImpuestosRetenidos.GetValueOrDefault();
                            otroPago.SubsidioAlEmpleo.SubsidioCausado = valorSubsidioAlEmpleoTotal;

                            //Retiramos los impuestos retenidos dentro de las deducciones dado que pagamos el total del subsidio al empleo, de otra forma hay problemas de descuadre
                            for (int j = complemento.Deducciones.Count - 1; j >= 0; j--)
                            {
                                Deduccion deduccion = complemento.Deducciones[j];
                                if (deduccion.TipoDeduccion == "002")
                                {
                                    complemento.Deducciones.RemoveAt(j);
                                }
                            }
                            complemento.Deducciones.TotalImpuestosRetenidos = 0;
                        }
                        else if (complemento.Deducciones.TotalImpuestosRetenidos.GetValueOrDefault() > valorSubsidioAlEmpleoTotal)
                        {
                            // Here the withheld tax is larger than the subsidy. The tax is reduced
                            // by the subsidy and the other payment drops to zero. Example: tax
                            // 500, subsidy 300, so TotalImpuestosRetenidos = 200, the first 002
                            // deduction becomes 200, and Importe = 0.
                            complemento.Deducciones.TotalImpuestosRetenidos = complemento.Deducciones.TotalImpuestosRetenidos.GetValueOrDefault() - valorSubsidioAlEmpleoTotal;
                            // First throws if no deduction of type 002 exists. This branch is only
                            // reached when TotalImpuestosRetenidos is positive, and
                            // agregarDeducciones sets that only from 002 deductions.
                            var deduccion = complemento.Deducciones.First(z => z.TipoDeduccion == "002");
                            deduccion.Importe = complemento.Deducciones.TotalImpuestosRetenidos.GetValueOrDefault();
                            otroPago.Importe = 0;
                            otroPago.SubsidioAlEmpleo.SubsidioCausado = valorSubsidioAlEmpleoTotal;
                        }
                    }

                }
                complemento.OtrosPagos.Add(otroPago);
            }
        }


        /// <summary>
        /// Se agregan las deducciones al complemento, tomando en cuenta la variable compartida de totalimpuestosretenidos
        /// </summary>
        /// <param name="recibo"></param>
        /// <param name="complemento"></param>
        private static void agregarDeducciones(ReciboCFDI recibo, Nomina complemento)
        {
            //Revisa que el recibo tenga deducciones a aplicar
            if (recibo.Deducciones == null)
                return;
            if (recibo.Deducciones.Count < 1)
                return;

            //Como totalimpuestosretenidos es una variable compartida, se inicialza :: la variable aux y la variable error resultado
            decimal totalxclavenoimpueto;
            totalxclavenoimpueto = 0;
            decimal impuestosretenidos;
            impuestosretenidos = 0;

            foreach (Record aux in recibo.Deducciones)
            {
                Deduccion deduccion = new Deduccion();
                deduccion.TipoDeduccion = aux["tipoconcepto"].ToString();
                deduccion.Clave = aux["clave"].ToString();
                deduccion.Concepto = aux["concepto"].ToString();
                deduccion.Importe = Convert.ToDecimal(aux["importe"] ?? 0);

                // Only type 002 counts as withheld tax. Every other type adds to
                // TotalOtrasDeducciones.
                if (deduccion.TipoDeduccion == "002")//Impuestos tipo 002 indica que es un impuesto
                {
                    impuestosretenidos += deduccion.Importe;
                }
                else
                {
                    totalxclavenoimpueto += deduccion.Importe;
                }

                complemento.Deducciones.Add(deduccion);

            }

            //Si el monto de los impuestos es mayor a cero se incluyen, si no se dejan en null
            if (impuestosretenidos > 0)
            {
                complemento.Deducciones.TotalImpuestosRetenidos = impuestosretenidos;
            }

            //Si el monto de otras deducciones, es mayor a cero se incluyen, sino se dejan en null
            if (totalxclavenoimpueto > 0)
            {
                complemento.Deducciones.TotalOtrasDeducciones = totalxclavenoimpueto;
            }
        }

        /// <summary>
        /// Se agregan las percepciones del recibo con los tipos exentos o gravados
        /// </summary>
        /// <param name="recibo"></param>
        /// <param name="complemento"></param>
        private static void agregarPercepciones(ReciboCFDI recibo, Nomina complemento)
        {
            //Revisa que el recibo tenga percepciones a agregar
            if (recibo.Percepciones == null)
                return;
            if (recibo.Percepciones.Count < 1)
                return;

            // The totals start at zero so that the += below has a value.
            // TotalSeparacionIndemnizacion and TotalJubilacionPensionRetiro stay null unless a
            // matching type appears.
            complemento.Percepciones.TotalExento = 0;
            complemento.Percepciones.TotalGravado = 0;
            complemento.Percepciones.TotalSueldos = 0;
            try
            {
                foreach (Record aux in recibo.Percepciones)
                {
                    Percepcion percepcion = new Percepcion();

                    percepcion.TipoPercepcion = aux["tipoconcepto"].ToString();
                    percepcion.Clave = aux["clave"].ToString();
                    percepcion.Concepto = aux["concepto"].ToString();

                    // Each perception is either fully taxed or fully exempt. The whole importe
                    // goes to one side and the other side is 0.
                    if (Convert.ToBoolean(aux["gravado"]))
                    {
                        //Si es gravada lleva solo valor en percepción gravado
                        percepcion.ImporteExento = 0;
                        percepcion.ImporteGravado = Convert.ToDecimal(aux["importe"] ?? 0);
                    }
                    else
                    {
                        //Si es exenta lleva solo valor en percepción exenta
                        percepcion.ImporteGravado = 0;
                        percepcion.ImporteExento = Convert.ToDecimal(aux["importe"] ?? 0);
                    }

                    complemento.Percepciones.TotalExento += percepcion.ImporteExento;
                    complemento.Percepciones.TotalGravado += percepcion.ImporteGravado;

                    //Los contenidos en este if los percepcion total sueldo y percepcion total de conceptos exentos para no contabilizar la suma del total de las percepciones según catálogo de SAT
                    if (!EsAlguna(percepcion.TipoPercepcion, "022", "023", "025", "039", "044"))
                    {
                        if (complemento.Percepciones.TotalSueldos != null)
                        {
                            complemento.Percepciones.TotalSueldos = complemento.Percepciones.TotalSueldos +
                                                                      percepcion.ImporteGravado + percepcion.ImporteExento;
                        }
                        else
                        {
                            complemento.Percepciones.TotalSueldos =
                                    percepcion.ImporteGravado + percepcion.ImporteExento;
                        }
                    }

                    //los percepcion que estan presentes en este if son numeros entre 022 y 025 para su correcta operación dentro de totalseparacionindemnización
                    if (EsAlguna(percepcion.TipoPercepcion, "022", "023", "025"))
                    {
                        if (complemento.Percepciones.TotalSeparacionIndemnizacion != null)
                        {
                            complemento.Percepciones.TotalSeparacionIndemnizacion = complemento.Percepciones.TotalSeparacionIndemnizacion +
                                                                                      percepcion.ImporteGravado + percepcion.ImporteExento;
                        }
                        else
                        {
                            complemento.Percepciones.TotalSeparacionIndemnizacion =
                                    percepcion.ImporteGravado + percepcion.ImporteExento;
                        }
                    }

                    //Los percepcion que están presentes en este if son numeros entre 039 y 044 para su correcta operación dentro de TotalJubilacionPensionRetiro
                    if (EsAlguna(percepcion.TipoPercepcion, "039", "044"))
                    {
                        if (complemento.Percepciones.TotalJubilacionPensionRetiro != null)
                        {
                            complemento.Percepciones.TotalJubilacionPensionRetiro = complemento.Percepciones.TotalJubilacionPensionRetiro +
                                                                                      percepcion.ImporteGravado + percepcion.ImporteExento;
                        }
                        else
                        {
                            complemento.Percepciones.TotalJubilacionPensionRetiro =
                                    percepcion.ImporteGravado + percepcion.ImporteExento;
                        }
                    }

                    //Revisión para los posibles pagos que son 19 horas extra
                    if (percepcion.TipoPercepcion == "019")
                    {
                        // Overtime details come from the indicators, not from the perception row
                        // itself.
                        agregarHorasExtra(recibo, percepcion);
                    }

                    if (percepcion != null) complemento.Percepciones.Add(percepcion);

                }
                //Una vez pasado los pagos de tipo percepción se agrega :: el subarchivo pensión o retiro y usa la información del objeto recibo en curso
                agregarPensionRetiro(recibo, complemento.Percepciones);
                agregarIndemnizacion(recibo, complemento.Percepciones);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Agrega el subarchivo pensión o retiro y usa la información del objeto recibo en curso
        /// </summary>
        /// <param name="recibo"></param>
        /// <param name="percepciones"></param>
        private static void agregarPensionRetiro(ReciboCFDI recibo, talnoza.cfdi.v40.Complementos.nomina12.Percepciones percepciones)
        {
            Record resIngresoAcumulable = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_JPR_INGRESO_ACUMULABLE");
            Record resIngresoNoAcumulable = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_JPR_INGRESO_NO_ACUMULABLE");
            Record resTotalUnaExhibicion = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_JPR_TOTAL_UNAEXHIBICION");
            Record resTotalParcialidad = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_JPR_TOTAL_PARCIALIDAD");
            Record resMontoDiario = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_JPR_MONTODIARIO");

            //como parte de la trazabilidad del archivo xml se tiene comprobar que existan los dos siguientes indicadores 
            if (resIngresoAcumulable == null || resIngresoNoAcumulable == null)
                return;

            //Con los indicadores se usan las siguientes propiedades para rellenar el catalogo de pensión y retiro
            percepciones.JubilacionPensionRetiro.IngresoAcumulable = ImporteDe(resIngresoAcumulable);
            percepciones.JubilacionPensionRetiro.IngresoNoAcumulable = ImporteDe(resIngresoNoAcumulable);
            percepciones.JubilacionPensionRetiro.TotalParcialidad = ImporteDe(resTotalParcialidad);
            percepciones.JubilacionPensionRetiro.TotalUnaExhibicion = ImporteDe(resTotalUnaExhibicion);
            percepciones.JubilacionPensionRetiro.MontoDiario = ImporteDe(resMontoDiario);
        }

        /// <summary>
        /// Devuelve el valor del importe de un Record, si esteRecord es null devuelve cero si no regresa el valor puesto en Record
        /// </summary>
        private static decimal ImporteDe(Record r)
        {
            // A missing record or a null importe both read as 0. A non-numeric value still throws.
            if (r == null) return 0;
            return Convert.ToDecimal(r["importe"] ?? 0);
        }

        /// <summary>
        /// Agrega el subarchivo separación o indemnización y usa la información del objeto recibo en curso
        /// </summary>
        /// <param name="recibo"></param>
        /// <param name="percepciones"></param>
        private static void agregarIndemnizacion(ReciboCFDI recibo, talnoza.cfdi.v40.Complementos.nomina12.Percepciones percepciones)
        {
            Record resTotalpagado = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_SIN_TOTAL_PAGADO");
            Record resNumAniosServicio = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_SIN_NUM_ANOS_SERVICIO");
            Record resUltimoSueldoMensOrd = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_SIN_ULT_SUELDO_MES_ORD");
            Record resIngresoAcumulable = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_SIN_INGRESO_ACUMULABLE");
            Record resIngresoNoAcumulable = BuscarXClave(recibo.Indicadores, "clave", "@@SAT_SIN_INGRESO_NO_ACUMULABLE");

            // All five separation indicators must exist before any value is written.
            if (resIngresoAcumulable == null || resIngresoNoAcumulable == null || resNumAniosServicio == null ||
            resTotalpagado == null || resUltimoSueldoMensOrd == null)
                return;

            percepciones.SeparacionIndemnizacion.TotalPagado = ImporteDe(resTotalpagado);
            // Years of service arrive as an amount and are rounded to an integer.
            percepciones.SeparacionIndemnizacion.NumAñosServicio = Convert.ToInt32(ImporteDe(resNumAniosServicio));
            percepciones.SeparacionIndemnizacion.UltimoSueldoMensOrd = ImporteDe(resUltimoSueldoMensOrd);
            percepciones.SeparacionIndemnizacion.IngresoAcumulable = ImporteDe(resIngresoAcumulable);
            percepciones.SeparacionIndemnizacion.IngresoNoAcumulable = ImporteDe(resIngresoNoAcumulable);
        }


        /// <summary>
        /// Se recibe la lista de indicadores obtenidos a partir del excel, se busca un registro mediante el campo de clave deacuerdo al primer parámetro
        /// </summary>
        /// <param name="lista"></param>
        /// <param name="campo"></param>
        /// <param name="clave"></param>
        private static Record BuscarXClave(IEnumerable<Record> lista, string campo, string clave)
        {
            // The first record whose field matches wins, and the comparison is case-sensitive.
            // Records without the field are skipped.
            if (lista == null) return null;

            foreach (Record r in lista)
                if (r[campo] != null)
                    if (r[campo].ToString() == clave) return r;

            return null;
        }

        /// <summary>
        /// Busca en la lista de columnas del excel, si existen los complementos usados para resolver el concepto de horas extra que existen y agrega el la percepción en curso los datos necesarios
        /// </summary>
        /// <param name="recibo"></param>
        /// <param name="percepcionHorasExtra"></param>
        private static void agregarHorasExtra(ReciboCFDI recibo, Percepcion percepcionHorasExtra)
        {
            //Revisa que el recibo tenga indicadores a agregar
            if (recibo.Indicadores == null)
                return;
            if (recibo.Indicadores.Count < 1)
                return;

            Percepcion percepcion1 = null;
            Percepcion percepcion2 = null;
            Percepcion percepcion3 = null;

            foreach (Record aux in recibo.Indicadores)
            {

                // A repeated indicator key adds to the value already set instead of replacing it.
                // Presence is checked through Attributes because the properties have no unset
                // state.
                switch (aux["clave"].ToString())
                {
                    case "@@SAT_HE_01_DIAS":
                        if (percepcion1 == null)
                            percepcion1 = new Percepcion();
                        if (!percepcion1.HorasExtra.Attributes.ContainsKey("Dias"))
                            percepcion1.HorasExtra.Dias = Convert.ToInt32(aux["importe"] ?? 0);
                        else
                            percepcion1.HorasExtra.Dias += Convert.ToInt32(aux["importe"] ?? 0);
                        break;
                    case "@@SAT_HE_01_CANT":
                        if (percepcion1 == null)
                            percepcion1 = new Percepcion();
                        if (!percepcion1.HorasExtra.Attributes.ContainsKey("HorasExtra"))
                            percepcion1.HorasExtra.horasExtra = Convert.ToInt32(aux["importe"] ?? 0);
                        else
                            percepcion1.HorasExtra.horasExtra += Convert.ToInt32(aux["importe"] ?? 0);

                        break;
                    case "@@SAT_HE_01_IMPT":
                        if (percepcion1 == null)
                            percepcion1 = new Percepcion();
                        if (!percepcion1.HorasExtra.Attributes.ContainsKey("ImportePagado"))
                            percepcion1.HorasExtra.ImportePagado = Convert.ToDecimal(aux["importe"] ?? 0);
                        else
                            percepcion1.HorasExtra.ImportePagado += Convert.ToDecimal(aux["importe"] ?? 0);
                        break;
                    case "@@SAT_HE_02_DIAS":
                        if (percepcion2 == null)
                            percepcion2 = new Percepcion();
                        if (!percepcion2.HorasExtra.Attributes.ContainsKey("Dias"))
                            percepcion2.HorasExtra.Dias = Convert.ToInt32(aux["importe"] ?? 0);
                        else
                            percepcion2.HorasExtra.Dias += Convert.ToInt32(aux["importe"] ?? 0);

                        break;
                    case "@@SAT_HE_02_CANT":
                        if (percepcion2 == null)
                            percepcion2 = new Percepcion();
                        if (!percepcion2.HorasExtra.Attributes.ContainsKey("HorasExtra"))
                            percepcion2.HorasExtra.horasExtra = Convert.ToInt32(aux["importe"] ?? 0);
                        else
                            percepcion2.HorasExtra.horasExtra += Convert.ToInt32(aux["importe"] ?? 0);
                        break;
                    case "@@SAT_HE_02_IMPT":
                        if (percepcion2 == null)
                            percepcion2 = new Percepcion();
                        if (!percepcion2.HorasExtra.Attributes.ContainsKey("ImportePagado"))
                            percepcion2.HorasExtra.ImportePagado = Convert.ToDecimal(aux["importe"] ?? 0);
                        else
                            percepcion2.HorasExtra.ImportePagado += Convert.ToDecimal(aux["importe"] ?? 0);
                        break;
                    case "@@SAT_HE_03_DIAS":
                        if (percepcion3 == null)
                            percepcion3 = new Percepcion();
                        if (!percepcion3.HorasExtra.Attributes.ContainsKey("Dias"))
                            percepcion3.HorasExtra.Dias = Convert.ToInt32(aux["importe"] ?? 0);
                        else
                            percepcion3.HorasExtra.Dias += Convert.ToInt32(aux["importe"] ?? 0);

                        break;
                    case "@@SAT_HE_03_CANT":
                        if (percepcion3 == null)
                            percepcion3 = new Percepcion();
                        if (!percepcion3.HorasExtra.Attributes.ContainsKey("HorasExtra"))
                            percepcion3.HorasExtra.horasExtra = Convert.ToInt32(aux["importe"] ?? 0);
                        else
                            percepcion3.HorasExtra.horasExtra += Convert.ToInt32(aux["importe"] ?? 0);
                        break;
                    case "@@SAT_HE_03_IMPT":
                        if (percepcion3 == null)
                            percepcion3 = new Percepcion();
                        if (!percepcion3.HorasExtra.Attributes.ContainsKey("ImportePagado"))
                            percepcion3.HorasExtra.ImportePagado = Convert.ToDecimal(aux["importe"] ?? 0);
                        else
                            percepcion3.HorasExtra.ImportePagado += Convert.ToDecimal(aux["importe"] ?? 0);
                        break;
                    default:
                        break;
                }


            }
            // An overtime group is only attached when its days are positive. Hours or amounts
            // without days are dropped.
            if (percepcion1 != null)
                if (percepcion1.HorasExtra.Dias > 0)
                {
                    percepcion1.HorasExtra.TipoHoras = "01";
                    percepcionHorasExtra.Add(percepcion1.HorasExtra);
                }
            if (percepcion2 != null)
                if (percepcion2.HorasExtra.Dias > 0)
                {
                    percepcion2.HorasExtra.TipoHoras = "02";
                    percepcionHorasExtra.Add(percepcion2.HorasExtra);
                }
            if (percepcion3 != null)
                if (percepcion3.HorasExtra.Dias > 0)
                {
                    percepcion3.HorasExtra.TipoHoras = "03";
                    percepcionHorasExtra.Add(percepcion3.HorasExtra);
                }
        }

        /// <summary>
        /// Un simple wrapper para eliminar la tarea repetitiva de buscar coincidencias en un or con or en if statements de golpe
        /// Se recibe el valor a comparar y un string con los posibles valores a encontrar, si el valor se encuentra en el arreglo regresa True de otra forma False
        /// </summary>
        /// <param name="value"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static bool EsAlguna(string value, params string[] args)
        {
            if (args == null) return false;

            // The comparison is ordinal and case-sensitive. A null value matches only if one of
            // the arguments is also null.
            foreach (string v in args) if (v == value) return true;

            return false;
        }

        /// <summary>
        /// Cancela un CFDI mediante el servicio web de cancelaciones
        /// </summary>
        public static string CancelarCFDI(string cti, string pwd, string rfc, string uuid, string tipo = "cfdi",string motivo="02")
        {
            try
            {
                Dictionary<string, object> resqHeadersFactudesk = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                Dictionary<string, object> reqBodyFactudesk = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                resqHeadersFactudesk["Content-Type"] = "application/json;charset=utf-8";

                // The endpoint is the setting "url_cancelacion_cfdi" of serie.e.config when it is there.
                var configs = talnoza.Misc.Tools.getConfig("serie.e.config");
                string endPointFactudesk = configs.ContainsKey("url_cancelacion_cfdi") ? configs["url_cancelacion_cfdi"].ToString() : "https://timbrado.api.example/comprobantes/cancelaciones/solicitar/";

                reqBodyFactudesk["cti"] = cti;
                reqBodyFactudesk["pwd"] = pwd;
                reqBodyFactudesk["uuid"] = uuid;
                reqBodyFactudesk["motivo"] = motivo;
                reqBodyFactudesk["tipo"] = tipo;
                reqBodyFactudesk["rfc"] = rfc;
                reqBodyFactudesk["ctaTimb"] = "#";

                string serializedBody = global::Devkron.Serialize.JSON.To(reqBodyFactudesk);

                string response = global::Devkron.WebClient.HTTP.Request(endPointFactudesk, "POST", resqHeadersFactudesk, serializedBody);

                return response;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }// CancelarCFDI
    }
}
