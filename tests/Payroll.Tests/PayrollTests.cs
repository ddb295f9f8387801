using System;
using System.Data;
using talnoza.API.DB;
using talnoza.Devkron;
using Xunit;
using Record = talnoza.API.DB.Record;

namespace Payroll.Tests
{
    /// <summary>
    /// The payroll pack (016 Nomina) called the way the service calls it, on the sample payroll
    /// that ships with it (016_talnozaSERH/schema/nomina_ejemplo.sql).
    /// </summary>
    [Collection("payroll")]
    public class PayrollTests
    {
        private readonly PayrollFixture fx;
        public PayrollTests(PayrollFixture fx) { this.fx = fx; }

        /// <summary>The payroll sheet of a period: one row per contract with its days and absences.</summary>
        static string Hoja(params object[] filas)
        {
            var hoja = new dkl.DataTable { TableName = "Quincena 1 enero 2025" };
            hoja.Columns.Add("contrato", typeof(string));
            hoja.Columns.Add("empleado", typeof(string));
            hoja.Columns.Add("dias", typeof(decimal));
            hoja.Columns.Add("faltas", typeof(decimal));
            for (int i = 0; i < filas.Length; i += 4) hoja.Rows.Add(filas[i], filas[i + 1], filas[i + 2], filas[i + 3]);
            hoja.Properties["nombre_tipo"] = "Quincenal";
            hoja.Properties["inicio"] = new DateTime(2025, 1, 1);
            hoja.Properties["fin"] = new DateTime(2025, 1, 15);
            hoja.Properties["fpago"] = new DateTime(2025, 1, 15);
            hoja.Properties["dias"] = 15m;
            hoja.Properties["sat_clave_entidad_federativa"] = "JAL";
            return hoja.ToString();
        }

        [Fact]
        public void ProcesarNominaComputesEachConceptByItsFormula()
        {
            int pk = fx.Pack().ProcesarNomina(Hoja("C-001", "E-001", 15m, 0m, "C-002", "E-002", 15m, 1m));
            Record estado = fx.EsperaNomina(pk);
            Assert.True(Convert.ToInt32(estado["status"]) == 2, (string)estado["error_log"]);

            DataTable t = null;
            fx.Sql(dk => t = dk.GetTable(@"SELECT ce.referencia, c.codigo, dnc.importe FROM rh_detalle_nomina d
                    INNER JOIN rh_contrato_empleado ce ON ce.sys_pk=d.ref_contrato
                    INNER JOIN rh_detalle_nomina_concepto dnc ON dnc.ref_detalle_nomina=d.sys_pk
                    INNER JOIN rh_concepto_nomina c ON c.sys_pk=dnc.ref_concepto
                    WHERE d.ref_nomina=@n ORDER BY ce.referencia, c.codigo", new Record("n", pk)));
                var importes = new System.Collections.Generic.List<string>();
                foreach (DataRow r in t.Rows) importes.Add(r["referencia"] + " " + r["codigo"] + " " + Convert.ToDecimal(r["importe"]).ToString("0.00"));
                // SD = sueldo mensual / 30: 15000 -> 500, 9000 -> 300.
                // C-001 (15 days, no absence): sueldo 500*15 = 7500, puntualidad 10% = 750, vales
                // (its contract type) 40*15 = 600; gravable 8250 falls in 7641.91-15412.80 of
                // ISR_QUINCENAL: (8250-7641.91)*21.36% + 809.25 = 939.14; IMSS 525*15*2.375% = 187.03.
                // C-002 (1 absence): sueldo 300*14 = 4200, no puntualidad, no vales; gravable 4200
                // in 3124.36-5490.75: (4200-3124.36)*10.88% + 183.45 = 300.48; IMSS 315*14*2.375% = 104.74.
                Assert.Equal(new[] {
                    "C-001 D001 187.03", "C-001 D002 939.14", "C-001 I001 15.00", "C-001 P001 7500.00", "C-001 P010 750.00", "C-001 P029 600.00",
                    "C-002 D001 104.74", "C-002 D002 300.48", "C-002 I001 14.00", "C-002 P001 4200.00", "C-002 P010 0.00" }, importes);
        }
            /// <summary>Processes a payroll of the given contracts and gives the receipt (rh_detalle_nomina) of the first.</summary>
        int Recibo(params object[] filas)
        {
            int pk = fx.Pack().ProcesarNomina(Hoja(filas));
            Record estado = fx.EsperaNomina(pk);
            Assert.True(Convert.ToInt32(estado["status"]) == 2, (string)estado["error_log"]);
            int recibo = 0;
            fx.Sql(dk => recibo = dk.GetInt("SELECT MIN(sys_pk) FROM rh_detalle_nomina WHERE ref_nomina=@n", new Record("n", pk)));
            return recibo;
        }

        [Fact]
        public void TimbrarReciboStopsAtTheLicenceRuleAndRecordsIt()
        {
            int recibo = Recibo("C-001", "E-001", 15m, 0m);
            var solicitud = new talnoza.SE.RH.Data.SolicitudCFDINomina();
            solicitud.RfcEmisor = PayrollFixture.Rfc;
            solicitud.NombreEmisor = "ESCUELA KEMPER URGATE";
            solicitud.RegimenEmisor = "601";
            solicitud.NumCertificado = PayrollFixture.NoCertificado;
            solicitud.NumRegPatronal = "B5510768108";
            solicitud.CodPosExpedicion = "44100";
            solicitud.Serie = " n ";
            solicitud.FolioInicial = 2;
            solicitud.cti = "CTI-PRUEBAS";
            solicitud.ctipwd = "secreta";
            solicitud.Addenda = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(
                "<addenda xmlns=\"http://dev.talnoza.net/xsd/cfdi/addendas/addendabasica.xsd\" notas=\"Pago quincenal\"><etiqueta id=\"depto\" valor=\"Docencia\" /></addenda>"));
            solicitud.Rows.Add(recibo);

            var respuesta = new talnoza.SE.RH.Data.SolicitudCFDINomina();
            respuesta.FromString(fx.Pack().TimbrarRecibo(solicitud.ToString(), false, true));

            // The CSD came from the certificate service stand-in and stays in the local cache.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(fx.CertCache, PayrollFixture.NoCertificado + ".key")));
            // Its password is kept protected, not in plain text, and is read back from the cache.
            Assert.DoesNotContain("12345678a", System.IO.File.ReadAllText(System.IO.Path.Combine(fx.CertCache, PayrollFixture.NoCertificado + ".pwd")));
            Assert.Equal("12345678a", talnoza.SE.RH.BackEnd_V40.TimbradoLocal.ObtenerCertificado(PayrollFixture.Rfc, PayrollFixture.NoCertificado).Password);
            // Without a licence the seal is the licence message, and the PAC refuses it.
            string error = respuesta.Rows[0]["error_info"].ToString();
            Assert.StartsWith("Sello del emisor no válido", error);
            string xml = respuesta.Rows[0]["xml"].ToString();
            Assert.Contains("Sello=\"SelloForDummy:", xml);
            // The receipt as built: gross 8850, deductions 1126.17, total 7723.83, in words in the addenda.
            Assert.Contains("SubTotal=\"8850.00\"", xml);
            Assert.Contains("Descuento=\"1126.17\"", xml);
            Assert.Contains("Total=\"7723.83\"", xml);
            Assert.Contains("(SIETE MIL SETECIENTOS VEINTITRES PESOS MEXICANOS 83/100 MXN)", xml);
            // The request's addenda goes into the receipt with it.
            Assert.Contains("notas=\"Pago quincenal\"", xml);
            Assert.Contains("valor=\"Docencia\"", xml);
            Record cfdi = null;
            fx.Sql(dk => cfdi = dk.GetRecord("SELECT * FROM rh_cfdi WHERE ref_detalle_nomina=@r", new Record("r", recibo)));
            // Folio 2 of series N (the serie is normalized), the error kept with it, no UUID.
            Assert.Equal("N2", cfdi["referencia"]);
            Assert.True(Convert.ToBoolean(cfdi["error_al_timbrar"]));
            Assert.Equal(error, cfdi["MsgError"]);
            Assert.Null(cfdi["uuid"]);
            fx.Sql(dk => Assert.Equal(3, dk.GetInt("SELECT ultimo FROM rh_folios_recibos WHERE serie='N'", null)));
        }

        [Fact]
        public void CancelarRecibosMarksTheReceiptCancelledAndRefusesItAgain()
        {
            const string uuid = "5E2A7C41-9B3D-4F6A-8C1E-2D4B6F8A0C13";
            // A space or a trailing separator in the list is no UUID of its own.
            Assert.True(fx.Pack().CancelarRecibos(" " + uuid + ", "));
            Record cfdi = null;
            fx.Sql(dk => cfdi = dk.GetRecord("SELECT cancelado, fcancelacion FROM rh_cfdi WHERE uuid=@u", new Record("u", uuid)));
            Assert.True(Convert.ToBoolean(cfdi["cancelado"]));
            Assert.NotNull(cfdi["fcancelacion"]);
            // Once cancelled it is no longer found.
            var ex = Assert.Throws<DKException>(() => fx.Pack().CancelarRecibos(uuid));
            Assert.Contains("No se encontro el documento", ex.Message);
        }

        [Fact]
        public void HarmlessMistakesAreReported()
        {
            // An unknown contract: the payroll ends in status 99 with the contract named in its log.
            int pk = fx.Pack().ProcesarNomina(Hoja("C-999", "E-999", 15m, 0m));
            Record estado = fx.EsperaNomina(pk);
            Assert.Equal(99, Convert.ToInt32(estado["status"]));
            Assert.StartsWith("C-999", (string)estado["error_log"]);
            Assert.EndsWith("|E-999", (string)estado["error_log"]);
            fx.Sql(dk => Assert.Equal(0, dk.GetInt("SELECT COUNT(*) FROM rh_detalle_nomina WHERE ref_nomina=@n", new Record("n", pk))));
            // An empty request to cancel.
            var ex = Assert.Throws<DKException>(() => fx.Pack().CancelarRecibos(" "));
            Assert.Equal("La lista de UUIDs está vacía", ex.Message);
        }

        [Fact]
        public void BetweenFindsTheRowOfACalculationTable()
        {
            var dk = new talnoza.API.DB.Devkron(PayrollFixture.QName, fx.Session());
            talnoza.SE.RH.BackEnd_V40.Funciones.dk = dk;
            Func<decimal, decimal> tasa = v =>
            {
                var engine = new talnoza.Formulas.Engine("BETWEEN(\"ISR_QUINCENAL\", x, \"limite_inferior\", \"limite_superior\", \"tasa\")", true, true);
                talnoza.SE.RH.BackEnd_V40.Funciones.AgregarFunciones(engine);
                engine.Core.setNumericVar("x", v);
                var r = engine.EVal();
                Assert.False(r.IsError, r.Message);
                return r.NumericValue;
            };
            // Both bounds are inclusive; a value between two rows, or outside the table, gives 0.
            Assert.Equal(1.92m, tasa(368.10m));
            Assert.Equal(6.40m, tasa(368.11m));
            Assert.Equal(6.40m, tasa(3124.35m));
            Assert.Equal(0m, tasa(368.105m));
            Assert.Equal(35.00m, tasa(1000000m));
            Assert.Equal(0m, tasa(0m));
            dk.Close();
        }

        [Fact]
        public void NumerosEnLetrasSpellsAmounts()
        {
            var tipo = typeof(talnoza.SE.RH.BackEnd.Nomina).Assembly.GetType("talnoza.SE.RH.BackEnd_V40.NumerosEnLetras");
            Func<decimal, string> entera = v => (string)tipo.GetMethod("ParteEntera", new[] { typeof(decimal) }).Invoke(null, new object[] { v });
            Func<decimal, string> fraccion = v => (string)tipo.GetMethod("ParteDecimal", new[] { typeof(decimal) }).Invoke(null, new object[] { v });
            Assert.Equal("SIETE MIL SETECIENTOS VEINTITRES", entera(7723.83m));
            Assert.Equal("83/100", fraccion(7723.83m));
            Assert.Equal("", fraccion(100m));
            Assert.Equal("DIECISEIS", entera(16m));
            Assert.Equal("CIENTO UNO", entera(101m));
            Assert.Equal("QUINIENTOS CINCUENTA Y CINCO", entera(555m));
            Assert.Equal("MIL UNO", entera(1001.99m));
            Assert.Equal("DOSCIENTOS MIL", entera(200000m));
            Assert.Equal("UN MILLON NOVECIENTOS", entera(1000900m));
            Assert.Equal("CERO", entera(0.5m));
            Assert.Equal("50/100", fraccion(0.5m));
        }
    }
}
