/*
 * Calls the ServicioPoliza entry points with string arguments, as the service passes them, after
 * seeding balances with direct SQL. Then checks the stored balances, the report table and the rate
 * text they leave. The worked totals below show how debits, credits and children roll up into
 * parents.
 */
using System;
using System.Data;
using talnoza.API.DB;
using Xunit;
using Record = talnoza.API.DB.Record;

namespace Accounting.Tests
{
    /// <summary>
    /// Balances, the account report and the exchange rate through ServicioPoliza as the service
    /// calls it.
    /// </summary>
    [Collection("acc")]
    public class SaldosTests
    {
        private readonly AccFixture fx;
        /// <summary>
        /// xUnit builds a new instance of this class for every test, so Reset runs before each one.
        /// </summary>
        public SaldosTests(AccFixture fx) { this.fx = fx; fx.Reset(); }

        [Fact]
        public void OpeningBalancesFromJsonGoToDetailAccountsAndRollUpWhileBadLinesAreReported()
        {
            string errores = (string)fx.Call("ServicioPoliza_EstablecerSaldosIniciales",
                "jsonArr", "[{\"cuenta\":\"1101\",\"saldo\":\"500.50\"},{\"cuenta\":\"1102\",\"saldo\":\"250\"},{\"cuenta\":\"2101\",\"saldo\":\"300\"},"
                + "{\"cuenta\":\"110\",\"saldo\":\"1\"},{\"cuenta\":\"999\",\"saldo\":\"1\"},{\"cuenta\":\"120\",\"saldo\":\"mil\"}]",
                "cerosOmitidos", "false");
            // Each bad line is reported as its code and reason on a line of its own, in input
            // order, while the three valid lines are still applied.
            Assert.Equal(" 110 : No es una cuenta de detalle\n 999 : No existe en el destino\n 120 : Valor de saldo no numérico\n", errores);
            Assert.Equal(500.50m, fx.Saldo("1101", "SInicial"));
            // Roll-up: 1101's 500.50 plus 1102's 250 gives 750.50 in parent 110, and the same
            // total reaches 100's final balance.
            Assert.Equal(750.50m, fx.Saldo("110", "SInicial"));
            Assert.Equal(750.50m, fx.Saldo("100", "SFinal"));
            // 2101's opening 300 is carried into month six of its parent 200.
            Assert.Equal(300m, fx.Saldo("200", "S06"));

            // With cerosOmitidos every account left out of the list goes back to zero.
            Assert.Equal("", fx.Call("ServicioPoliza_EstablecerSaldosIniciales", "jsonArr", "[{\"cuenta\":\"1102\",\"saldo\":\"10\"}]", "cerosOmitidos", "true"));
            Assert.Equal(0m, fx.Saldo("1101", "SInicial"));
            // Only 1102's 10 is left under 100, and 200 is back to zero because 2101 was omitted
            // from the list.
            Assert.Equal(10m, fx.Saldo("100", "SFinal"));
            Assert.Equal(0m, fx.Saldo("200", "SFinal"));
        }

        [Fact]
        public void RecomputingRebuildsParentTotalsFromTheirChildren()
        {
            Database db = fx.Open();
            db.Execute("UPDATE ccontable SET SInicial=100, D02=40, H05=15 WHERE Codigo='1101'");
            db.Execute("UPDATE ccontable SET SInicial=999, SFinal=999, D02=7 WHERE Codigo IN ('110','100')");
            db.Close();

            Assert.Null(fx.Call("ServicioPoliza_ReestructurarSaldos"));
            // S02 = 100 opening + 40 debit of month two = 140; SFinal then takes off the 15 credit
            // of month five, giving 125.
            Assert.Equal(140m, fx.Saldo("1101", "S02"));
            Assert.Equal(125m, fx.Saldo("1101", "SFinal"));
            foreach (string c in new[] { "110", "100" })
            {
                // The planted 999 and 7 give way to the sums from below.
                Assert.Equal(100m, fx.Saldo(c, "SInicial"));
                Assert.Equal(40m, fx.Saldo(c, "D02"));
                Assert.Equal(125m, fx.Saldo(c, "SFinal"));
            }

            db = fx.Open();
            db.Execute("UPDATE ccontable SET D01=5 WHERE Codigo='1102'");
            int pk = db.GetInt("SELECT Sys_PK FROM ccontable WHERE Codigo='1102'", null);
            db.Close();
            Assert.Equal("Completado", fx.Call("ServicioPoliza_ReestructurarSaldosCuenta", "sys_pk", pk.ToString()));
            Assert.Equal(5m, fx.Saldo("1102", "SFinal"));
            // The parent is refreshed as well: 125 from 1101 plus 5 from 1102 makes 130.
            Assert.Equal(130m, fx.Saldo("100", "SFinal"));
        }

        [Fact]
        public void ReportListsTheAccountsOfItsRubrosForThePeriodAndTheirTotal()
        {
            Database db = fx.Open();
            db.Execute("UPDATE ccontable SET S03=700 WHERE Codigo='1101'");
            db.Execute("UPDATE ccontable SET S03=300 WHERE Codigo='1102'");
            db.Execute("UPDATE ccontable SET S03=50 WHERE Codigo='120'");
            db.Insert("crubro", new Record("Codigo", "BAN"));
            db.Insert("crubro", new Record("Codigo", "CLI"));
            db.Execute("INSERT INTO ccontable_crubro_ (cuentas, rubros) SELECT c.Sys_PK, r.sys_pk FROM ccontable c, crubro r WHERE c.Codigo IN ('1101','1102') AND r.Codigo='BAN'");
            db.Execute("INSERT INTO ccontable_crubro_ (cuentas, rubros) SELECT c.Sys_PK, r.sys_pk FROM ccontable c, crubro r WHERE c.Codigo='120' AND r.Codigo='CLI'");
            // The contenido is expected to read as follows: a quoted title line, then a rubro
            // listed account by account, then one account after #, then a total of rubros after +
            // with its label after the bar. For period 3 that gives the rows Activo, 1101, 1102,
            // 120 and TOTAL = 700 + 300 + 50 = 1050.
            db.Insert("se_repconta", new Record("nombre", "Activo circulante", "contenido", "\"Activo\"\nBAN\n#120\n+BAN+CLI|\"TOTAL\"", "saldo", 1));
            int pk = db.GetInt("SELECT sys_pk FROM se_repconta", null);
            db.Close();

            dkl.DataTable r = new dkl.DataTable();
            r.FromString((string)fx.Call("ServicioPoliza_GenerarReporte", "ReportPk", pk.ToString(), "periodo", "3"));
            Assert.Equal("Activo circulante", r.Properties["titulo"]);
            Assert.Equal(new[] { "sys_pk", "Codigo", "Descripcion", "S03" }, new[] { r.Columns[0].ColumnName, r.Columns[1].ColumnName, r.Columns[2].ColumnName, r.Columns[3].ColumnName });
            Assert.Equal(5, r.Rows.Count);
            Assert.Equal("Activo", r.Rows[0]["Codigo"]);
            Assert.Equal("1101", r.Rows[1]["Codigo"]);
            Assert.Equal(700m, Convert.ToDecimal(r.Rows[1]["S03"]));
            Assert.Equal("120", r.Rows[3]["Codigo"]);
            Assert.Equal("TOTAL", r.Rows[4]["Codigo"]);
            Assert.Equal(1050m, Convert.ToDecimal(r.Rows[4]["S03"]));

            // Written with Windows line ends, and a header of two titles (Codigo, Descripcion).
            db = fx.Open();
            db.Insert("se_repconta", new Record("nombre", "Clientes", "contenido", "\"Cuenta\"|\"Nombre\"\r\n#120\r\n", "saldo", 1));
            // Two reports exist now, so the newest key is taken with MAX.
            pk = db.GetInt("SELECT MAX(sys_pk) FROM se_repconta", null);
            db.Close();
            r = new dkl.DataTable();
            r.FromString((string)fx.Call("ServicioPoliza_GenerarReporte", "ReportPk", pk.ToString(), "periodo", "3"));
            Assert.Equal(2, r.Rows.Count);
            // The second title lands in Descripcion, and the Windows line ends still split the
            // text into two rows.
            Assert.Equal("Nombre", r.Rows[0]["Descripcion"]);
            Assert.Equal(50m, Convert.ToDecimal(r.Rows[1]["S03"]));
        }

        [Fact]
        public void ExchangeRateComesWithADotAndAnUnknownCurrencySaysSo()
        {
            // The rate comes back as text; an unknown currency gives a message text instead of an
            // exception.
            Assert.Equal("17.2500", fx.Call("ServicioPoliza_TipoDeCambio", "iDivisa", "2"));
            Assert.Equal("No se encontró el tipo de cambio", fx.Call("ServicioPoliza_TipoDeCambio", "iDivisa", "77"));
        }
    }
}
