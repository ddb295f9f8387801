/*
 * Drives journal entries through AccFixture.Call with the same kind of data the client sends.
 * Poliza turns a list of lines into a serialized dkl.DataTable. Tests send that table either as
 * plain text with Encoded "false", or as Base64 of its UTF-8 text with Encoded "true". Entries are
 * then addressed by a key of the form "guid:" plus the GUID without hyphens. Each test checks the
 * service's reply strings and then reads balances and row counts straight from the database to
 * confirm what the packs did.
 */
using System;
using System.Data;
using System.Text;
using Xunit;

namespace Accounting.Tests
{
    /// <summary>
    /// Journal entries (pólizas) through the accounting packs (007 ServicioPoliza,
    /// NuevoServicioPoliza) as the service calls them: save, read, post and reverse with the
    /// balances rolled up the account tree, audit, delete, and the refusals their order rests on.
    /// </summary>
    [Collection("acc")]
    public class PolizaTests
    {
        private readonly AccFixture fx;
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with no entries and
        /// every balance at zero.
        /// </summary>
        public PolizaTests(AccFixture fx) { this.fx = fx; fx.Reset(); }

        /// <summary>
        /// An entry of period 3 (March) as the client sends it: header values as typed properties,
        /// one row per line (account code, debit, credit, rate, department, SAT attachments).
        /// </summary>
        public static string Poliza(string guid, params object[] lines)
        {
            dkl.DataTable t = new dkl.DataTable();
            t.Columns.Add("NumeroCuenta", typeof(string));
            t.Columns.Add("ConceptosMovimiento", typeof(string));
            t.Columns.Add("Debe", typeof(decimal));
            t.Columns.Add("Haber", typeof(decimal));
            t.Columns.Add("TipoCambio", typeof(decimal));
            t.Columns.Add("Departamento", typeof(string));
            t.Columns.Add("DetalleSAT", typeof(string));
            decimal debe = 0, haber = 0;
            // Lines come in triples of (account code, debit, credit). For example, ("1101", 1000m,
            // 0m, "4101", 0m, 1000m) gives two rows and header totals of 1000 each side. The
            // amounts must be boxed decimals, because of the casts below.
            for (int i = 0; i < lines.Length; i += 3)
            {
                // Only the first line carries a SAT attachment; the other lines send an empty
                // DetalleSAT.
                t.Rows.Add(lines[i], "Movimiento " + lines[i], lines[i + 1], lines[i + 2], 1m, "Ventas", i == 0 ? Comprobante() : "");
                debe += (decimal)lines[i + 1];
                haber += (decimal)lines[i + 2];
            }
            t.Properties["GUID"] = guid;
            // The reference uses the first six characters of the GUID, so guid must be at least
            // six characters long.
            t.Properties["Referencia"] = "REF-" + guid.Substring(0, 6);
            t.Properties["Concepto"] = "Venta de contado";
            t.Properties["Fecha"] = new DateTime(2026, 3, 15);
            t.Properties["Tipo"] = 2;
            t.Properties["Periodo"] = 3;
            t.Properties["ejercicio"] = "2026";
            // The header Debe and Haber are the sums over the lines, so an entry built here is
            // always balanced.
            t.Properties["Debe"] = debe;
            t.Properties["Haber"] = haber;
            return t.ToString();
        }

        /// <summary>
        /// One invoice attachment (Comprobante) as the DetalleSAT text of a line.
        /// </summary>
        private static string Comprobante()
        {
            dkl.DataTable d = new dkl.DataTable();
            d.Columns.Add("TipoDocumento", typeof(string));
            d.Columns.Add("uuid", typeof(string));
            d.Columns.Add("uf_guid", typeof(string));
            d.Columns.Add("RFC", typeof(string));
            d.Columns.Add("Monto", typeof(decimal));
            // uf_guid is new on every call, so each attachment built here differs from every other
            // one; copying a table's text, as one test does, copies the same uf_guid.
            d.Rows.Add("Comprobante", "6F1C2E2A-0B7E-4C1E-9F9B-1A2B3C4D5E6F", Guid.NewGuid().ToString("N").ToUpper(), "AAA010101AAA", 1160m);
            // DetalleSAT carries the nested table as Base64 of its UTF-8 text, and it is decoded
            // the same way when read back.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(d.ToString()));
        }

        [Fact]
        public void SavedEntryIsReadBackThenPostingRollsBalancesUpTheTreeAndReversingUndoesIt()
        {
            string guid = Guid.NewGuid().ToString().ToUpper();
            // The GUID is sent with hyphens but the key drops them, so the lookup must match
            // regardless of hyphens.
            string key = "guid:" + guid.Replace("-", "");
            Assert.Equal("Se guardó la póliza exitosamente", fx.Call("ServicioPoliza_ActualizarPoliza",
                "Data", Poliza(guid, "1101", 1000m, 0m, "1102", 160m, 0m, "4101", 0m, 1160m), "Encoded", "false"));
            // Saving again replaces it (same GUID, two lines now).
            string data = Poliza(guid, "1101", 1000m, 0m, "4101", 0m, 1000m);
            // The same GUID now comes Base64-encoded with Encoded "true" and two lines instead of
            // three; the reply "actualizó" rather than "guardó" shows the entry was replaced, not
            // duplicated.
            Assert.Equal("Se actualizó la póliza exitosamente", fx.Call("ServicioPoliza_ActualizarPoliza",
                "Data", Convert.ToBase64String(Encoding.UTF8.GetBytes(data)), "Encoded", "true"));

            dkl.DataTable read = new dkl.DataTable();
            read.FromString((string)fx.Call("ServicioPoliza_ObtenerPoliza", "Key", key, "Encoded", "false"));
            Assert.Equal(2, read.Rows.Count);
            DataRow banco = read.Select("NumeroCuenta='1101'")[0];
            Assert.Equal(1000m, Convert.ToDecimal(banco["Debe"]));
            // The header's Concepto comes back on each line row.
            Assert.Equal("Venta de contado", banco["Concepto"]);
            dkl.DataTable sat = new dkl.DataTable();
            sat.FromString(Encoding.UTF8.GetString(Convert.FromBase64String((string)banco["DetalleSAT"])));
            // The attachment comes back with lowercase column names (rfc, monto), not the names it
            // was sent with.
            Assert.Equal("AAA010101AAA", sat.Rows[0]["rfc"]);
            Assert.Equal(1160m, sat.Rows[0]["monto"]);

            Assert.Equal("La póliza se aplicó correctamente.", fx.Call("ServicioPoliza_AplicarPoliza", "Key", key));
            // A debit on a deudora detail account climbs to 110 and 100; a credit on an acreedora
            // one climbs to 400. Months after March carry the balance.
            foreach (string c in new[] { "1101", "110", "100" })
            {
                // Trace: a 1000 debit on 1101 in period 3 gives D03 = 1000 and S03 = 1000 at 1101,
                // 110 and 100, while S02 stays 0 and SFinal carries the 1000 forward.
                Assert.Equal(1000m, fx.Saldo(c, "D03"));
                Assert.Equal(0m, fx.Saldo(c, "S02"));
                Assert.Equal(1000m, fx.Saldo(c, "S03"));
                Assert.Equal(1000m, fx.Saldo(c, "SFinal"));
            }
            Assert.Equal(1000m, fx.Saldo("400", "H03"));
            Assert.Equal(1000m, fx.Saldo("400", "S12"));
            // 1102 was only on the first version of the entry, so a zero here shows that the
            // replaced lines were not posted.
            Assert.Equal(0m, fx.Saldo("1102", "SFinal"));
            Assert.Equal("La póliza ya está aplicada, para volvela a aplicar debe desaplicarla primero.", fx.Call("ServicioPoliza_AplicarPoliza", "Key", key));
            // Once posted, the entry refuses both a second posting and an update, so it must be
            // reversed first.
            Assert.StartsWith("No se puede actualizar una póliza que ya ha sido aplicada", (string)fx.Call("ServicioPoliza_ActualizarPoliza", "Data", data, "Encoded", "false"));

            Assert.Equal("La póliza se desaplicó correctamente.", fx.Call("ServicioPoliza_DesaplicarPoliza", "Key", key));
            foreach (string c in new[] { "1101", "110", "100", "4101", "400" })
            {
                // Reversing must clear both the debit and the credit of March and the final
                // balance on every account the posting touched, including the parents.
                Assert.Equal(0m, fx.Saldo(c, "D03") + fx.Saldo(c, "H03"));
                Assert.Equal(0m, fx.Saldo(c, "SFinal"));
            }
            // A second reversal is refused as well.
            Assert.Equal("La póliza ya está desaplicada.", fx.Call("ServicioPoliza_DesaplicarPoliza", "Key", key));
        }

        [Fact]
        public void NewEntryWhoseHeaderOrFolioFailsIsReportedAsAnError()
        {
            dkl.DataTable t = new dkl.DataTable();
            t.FromString(Poliza(Guid.NewGuid().ToString("N").ToUpper(), "120", 500m, 0m, "2101", 0m, 500m));
            // A header Tipo that is not a number must make the save fail with a message that names
            // the field, and no line rows may remain in cdpoliza.
            t.Properties["Tipo"] = "x";
            string error = (string)fx.Call("NuevoServicioPoliza_ActualizarPoliza", "Data", t.ToString(), "Encoded", "false");
            Assert.StartsWith("Ocurrió un error", error);
            Assert.Contains("Tipo", error);
            var db = fx.Open();
            Assert.Equal(0, db.GetInt("SELECT COUNT(*) FROM cdpoliza", null));
            db.Close();

            // A new GUID keeps this attempt apart from the first one; "2.5", which is not an
            // integer, must be refused too.
            t.Properties["GUID"] = Guid.NewGuid().ToString("N").ToUpper();
            t.Properties["Tipo"] = "2.5";
            Assert.StartsWith("Ocurrió un error", (string)fx.Call("NuevoServicioPoliza_ActualizarPoliza", "Data", t.ToString(), "Encoded", "false"));
        }

        [Fact]
        public void UpdatedEntryKeepsItsSatAttachmentOnItsNewLine_AndAFailedAttachmentIsRolledBack()
        {
            string data = Poliza(Guid.NewGuid().ToString("N").ToUpper(), "120", 500m, 0m, "2101", 0m, 500m);
            Assert.Equal("Se guardó la póliza exitosamente", fx.Call("NuevoServicioPoliza_ActualizarPoliza", "Data", data, "Encoded", "false"));
            // Saving the same data twice turns the second save into an update.
            Assert.Equal("Se actualizó la póliza exitosamente", fx.Call("NuevoServicioPoliza_ActualizarPoliza", "Data", data, "Encoded", "false"));
            var db = fx.Open();
            // After the update there is still one attachment, and it joins to an existing cdpoliza
            // row, so it was moved to the new line rather than left on a deleted one.
            Assert.Equal(1, db.GetInt("SELECT COUNT(*) FROM ut_sat_comprobante", null));
            Assert.Equal(1, db.GetInt("SELECT COUNT(*) FROM ut_sat_comprobante s JOIN cdpoliza d ON d.Sys_PK = s.FK_DPoliza", null));

            // Another entry with the same attachment on its last line: that insert fails and leaves
            // no lock behind.
            dkl.DataTable t = new dkl.DataTable();
            t.FromString(data);
            t.Properties["GUID"] = Guid.NewGuid().ToString("N").ToUpper();
            // The copy keeps the same text, and so the same uf_guid, for its attachment but puts
            // it on the second line of a new entry; the save is still reported as done.
            t.Rows[1]["DetalleSAT"] = t.Rows[0]["DetalleSAT"];
            t.Rows[0]["DetalleSAT"] = "";
            Assert.Equal("Se guardó la póliza exitosamente", fx.Call("NuevoServicioPoliza_ActualizarPoliza", "Data", t.ToString(), "Encoded", "false"));
            // If the failed insert had left a row lock open, this DELETE would wait on it; the
            // one-second timeout keeps such a wait short instead of stalling the test.
            db.Execute("SET innodb_lock_wait_timeout=1");
            db.Execute("DELETE FROM ut_sat_comprobante");
            db.Close();
        }

        [Fact]
        public void AuditAndDeleteGoInTheirOrderAndAnUnknownEntryIsRefused()
        {
            string guid = Guid.NewGuid().ToString("N").ToUpper();
            string key = "guid:" + guid;
            Assert.Equal("Se guardó la póliza exitosamente", fx.Call("NuevoServicioPoliza_ActualizarPoliza",
                "Data", Poliza(guid, "120", 500m, 0m, "2101", 0m, 500m), "Encoded", "false"));

            // Auditing needs a posted entry, so it is refused first.
            Assert.Equal("No se puede auditar una póliza que no haya sido aplicada previamente.", fx.Call("ServicioPoliza_AuditarPoliza", "Key", key));
            Assert.Equal("La póliza se aplicó correctamente.", fx.Call("ServicioPoliza_AplicarPoliza", "Key", key));
            // The 500 credit on 2101, an acreedora account, climbs to its parent 200.
            Assert.Equal(500m, fx.Saldo("200", "SFinal"));
            Assert.Equal("La póliza se auditó correctamente.", fx.Call("ServicioPoliza_AuditarPoliza", "Key", key));
            // While the entry is audited, deletion returns false and reversal is refused; it must
            // be unaudited first.
            Assert.Equal(false, fx.Call("ServicioPoliza_EliminarPoliza", "Key", key, "Encoded", "false"));
            Assert.Equal("La póliza ya está auditada, para desaplicarla debe desauditarla primero.", fx.Call("ServicioPoliza_DesaplicarPoliza", "Key", key));
            Assert.Equal("La póliza se desauditó correctamente.", fx.Call("ServicioPoliza_DesauditarPoliza", "Key", key));
            Assert.Equal("La póliza ya está desauditada.", fx.Call("ServicioPoliza_DesauditarPoliza", "Key", key));
            // After unauditing, deletion still returns false because the entry is still posted.
            Assert.Equal(false, fx.Call("ServicioPoliza_EliminarPoliza", "Key", key, "Encoded", "false"));
            Assert.Equal("La póliza se desaplicó correctamente.", fx.Call("ServicioPoliza_DesaplicarPoliza", "Key", key));
            Assert.Equal(0m, fx.Saldo("200", "SFinal"));

            // Only an entry that is unaudited and reversed can be deleted; afterwards
            // ObtenerPoliza returns "".
            Assert.Equal(true, fx.Call("ServicioPoliza_EliminarPoliza", "Key", key, "Encoded", "false"));
            Assert.Equal("", fx.Call("ServicioPoliza_ObtenerPoliza", "Key", key, "Encoded", "false"));
            var db = fx.Open();
            // Deletion must leave no lines, folios or SAT attachments behind; the sum of the three
            // counts must be zero.
            Assert.Equal(0, db.GetInt("SELECT COUNT(*) FROM cdpoliza", null) + db.GetInt("SELECT COUNT(*) FROM foliospolizas", null) + db.GetInt("SELECT COUNT(*) FROM ut_sat_comprobante", null));
            db.Close();

            foreach (string s in new[] { "ServicioPoliza_AplicarPoliza", "ServicioPoliza_DesaplicarPoliza", "ServicioPoliza_AuditarPoliza", "ServicioPoliza_DesauditarPoliza" })
                Assert.Equal("La póliza no existe", fx.Call(s, "Key", key));
        }
    }
}
