/*
 * Adds a BETWEEN function to a formula engine that looks a value up in a stored range table. The
 * function loads the table by name, walks its rows in order, and returns the chosen column from
 * the first row whose start and end values enclose the searched value. The static dk field must be
 * assigned before any formula calls BETWEEN, because the lookup reads through it.
 */
using System;
using System.Data;
using talnoza.API.DB;
using talnoza.Formulas;
using talnoza.SE.Admin.DB;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Xml.Serialization;
using talnoza.cfdi.v40;

namespace talnoza.SE.RH.BackEnd_V40
{
    public class Funciones
    {

        public static API.DB.Devkron dk;
        public static Record p;

        /// <summary>
        /// Gives the engine a typed five-argument signature, so formulas can call between by name.
        /// </summary>
        internal delegate decimal fbetween(object nombTabla, object valorBuscar, object columnaIni, object columnaFin, object colDevolver);
        public static void AgregarFunciones(talnoza.Formulas.Engine engine)
        {
            engine.Core.RegisterFunction("BETWEEN", new fbetween(between));
        }
      
        /// <summary>
        /// Both bounds are inclusive. With rows (0, 100, 5) and (100, 200, 10), a value of 100
        /// returns 5 because the first match wins, 150 returns 10, and 250 matches no row and
        /// returns 0.
        /// </summary>
        public static decimal between(object nombTabla, object valorBuscar, object columnaIni, object columnaFin, object colDevolver)
        {
            decimal valorBuscarDec = Convert.ToDecimal(valorBuscar);
            Record p = new Record();
            p.Add("@nomTable", nombTabla);
            string temp_tb_rhtablacalculo = dk.GetStr("select datos from rh_tabla_calculo where nombre = @nomTable;", p);
            dkl.DataTable dtTablaCalculos = (dkl.DataTable)dkl.DataTable.CreateFromString(temp_tb_rhtablacalculo);
            // Columns are resolved once by name, so each row is read by position.
            int ordnalColIni = dtTablaCalculos.Columns[columnaIni.ToString()].Ordinal;
            int ordnalColFin = dtTablaCalculos.Columns[columnaFin.ToString()].Ordinal;
            int ordnalColDevolver = dtTablaCalculos.Columns[colDevolver.ToString()].Ordinal;
            foreach (System.Data.DataRow dr in dtTablaCalculos.Rows)
            {
                // Each cell goes through its string form before conversion, so a non-numeric cell
                // throws instead of being skipped.
                decimal valorColIni = Convert.ToDecimal(dr[ordnalColIni].ToString());
                decimal valorColFin = Convert.ToDecimal(dr[ordnalColFin].ToString());
                decimal valorColDevolver = Convert.ToDecimal(dr[ordnalColDevolver].ToString());
                if (valorBuscarDec >= valorColIni && valorBuscarDec <= valorColFin)
                {
                    return valorColDevolver;
                }
            }
            return decimal.Zero;
        }
    }
}
