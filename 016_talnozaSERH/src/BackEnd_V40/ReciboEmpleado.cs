/*
 * Computes an employee's payroll receipt by evaluating one formula per concept, then saves it as a
 * master row with detail rows. NuevoRecibo refills the static name-to-formula map from rh_variable
 * and loads the contract whose referencia is in the preliminares row. For each concept, in the
 * order given, it rebuilds the variables from contract fields, period data, the row's columns and
 * running totals, so a formula sees only the totals of earlier concepts. Undefined names are
 * resolved through Core_OnGetVar from rh_variable formulas, with a per-thread cycle guard.
 */
using System;
using System.Collections.Generic;
using System.Data;
using talnoza.API.DB;
using talnoza.Formulas;
using serie.e;

namespace talnoza.SE.RH.BackEnd_V40
{
    public class ReciboEmpleado
    {
        /// <summary>
        /// Static map from rh_variable nombre to formula, shared by every call. NuevoRecibo refills
        /// it and Core_OnGetVar reads it.
        /// </summary>
        private static Dictionary<string, string> dicVars = new Dictionary<string, string>();
        /// <summary>
        /// Most contract and period values are set twice, under a short name and a longer one, so
        /// formulas may use either name.
        /// </summary>
        private static Record Variables(rh_contrato_empleado contrato, DataRow fila, IDictionary<string, object> generales, IDictionary<string, decimal> var_acumuladas)
        {
            Record variables = new Record();
            variables["@sueldo_mensual"] = contrato.sueldomensualbruto;
            variables["@fdi"] = contrato.fdi;
            variables["@sbc"] = contrato.sbc;
            variables["@sueldo"] = contrato.sueldoxunidaddepago;
            variables["@septimo_dia"] = contrato.septimodia.GetValueOrDefault() ? 1 : 0;
            variables["@dias_xsemana"] = contrato.diasxsemana;
            variables["@horas_promxdia"] = contrato.promediohorasdia;
            variables["@DPN"] = fila["dias"];
            DateTime t1 = Convert.ToDateTime(generales["inicio"]);
            // Dates become yyyyMMdd integers so that later dates are larger numbers.
            variables["@FI"] = Convert.ToInt32(t1.ToString("yyyyMMdd"));
            DateTime t2 = Convert.ToDateTime(generales["fin"]);
            variables["@FF"] = Convert.ToInt32(t2.ToString("yyyyMMdd"));
            variables["@DiasSemana"] = 7;
            variables["@TipoNomina_Sys_PK"] = generales["sys_pk_tipo"];
            variables["@Contrato_Sys_PK"] = contrato.referencia;
            variables["@Empleado_Sys_PK"] = contrato.ref_empleado;
            DateTime t3 = Convert.ToDateTime(contrato.fechainicio);
            // Seniority runs from the contract start to the current clock, not to the period end,
            // so @AGD and @Antiguedad depend on the day the receipt is computed. For example, 500
            // days gives @Antiguedad 1.37.
            var Antiguedad = DateTime.Now.Subtract(t3.Date);
            variables["@AGD"] = Antiguedad.Days;
            // The unit is JORNADA only when pagoxhora is false, and HORA otherwise.
            variables["@unidad"] = contrato.pagoxhora == false ? "JORNADA" : "HORA";
            variables["@SueldoMensBru"] = contrato.sueldomensualbruto;
            variables["@FactordIntegra"] = contrato.fdi;
            variables["@SueldoxUni"] = contrato.sueldoxunidaddepago;
            variables["@SeptimoDia"] = contrato.septimodia.GetValueOrDefault() ? 1 : 0;
            variables["@DiasLabxSem"] = contrato.diasxsemana;
            variables["@PromHrsxDia"] = contrato.promediohorasdia;
            variables["@DiasPerioNomi"] = generales["dias"];
            variables["@FechaIniPerio"] = Convert.ToDateTime(generales["inicio"]);
            variables["@FechaFinPerio"] = Convert.ToDateTime(generales["fin"]);
            variables["@Dias1Semana"] = 7;
            variables["@TipoNomina"] = generales["sys_pk_tipo"];
            variables["@Contrato"] = contrato.referencia;
            variables["@Empleado"] = contrato.ref_empleado;
            // Antiguedad.Days / 365m keeps the fraction of a year before rounding to two places.
            variables["@Antiguedad"] = Math.Round(Convert.ToDecimal(Antiguedad.Days / 365m), 2);
            variables["@Nomina"] = fila.Table.TableName;
            variables["@SalarioBaseCot"] = contrato.sbc;
            // Values are written in this order: general values, then the running totals, then the
            // row's columns with an "@" prefix. The totals use the indexer, so they replace any
            // same-named entry written before them.
            variables.AddFrom(generales, "@");
            foreach (var v in var_acumuladas)
                variables[v.Key] = v.Value;
            variables.AddFrom(Utils.RowToRecord(fila), "@");
            return variables;
        }

        private static decimal EjecutarFormula(string formula, IDictionary<string, object> variables)
        {
            Engine engine = new Engine(formula, true, true);
            Funciones.AgregarFunciones(engine);
            engine.Core.OnGetVar += Core_OnGetVar;

            foreach (KeyValuePair<string, object> v in variables)
            {
                // A null value is skipped, so its name stays undefined and reaches Core_OnGetVar.
                if (v.Value == null)
                    continue;
                else if (v.Value is string)
                {
                    engine.Core.setStringVar(v.Key, v.Value.ToString());
                }
                else if (v.Value is DateTime)
                {
                    DateTime dtf = (DateTime)v.Value;
                    // DateTime values use the same yyyyMMdd encoding as Variables, so
                    // @FechaIniPerio and @FI hold the same number.
                    engine.Core.setNumericVar(v.Key, Convert.ToDecimal((dtf.Year * 10000) + (dtf.Month * 100) + dtf.Day));
                }
                else
                {
                    // Every other value, bools and ints included, goes through Convert.ToDecimal.
                    // A value it cannot convert throws here.
                    engine.Core.setNumericVar(v.Key, Convert.ToDecimal(v.Value));
                }
            }

            DataItem result = engine.EVal();
            // The exception carries the formula text and the engine message. Nothing here catches
            // it, so it ends NuevoRecibo.
            if (result.IsError)
                throw new Exception("Error en: " + formula + " (" + result.Message + ")");
            return result.NumericValue;
        }

        private static decimal EjecutarFormula(string formula, IDictionary<string, DataItem> variables)
        {
            Formulas.Engine engine = new Formulas.Engine(formula, true, true);
            Funciones.AgregarFunciones(engine);
            engine.Core.OnGetVar += Core_OnGetVar;

            foreach (KeyValuePair<string, DataItem> v in variables)
            {
                // Only numeric variables are passed on, so a nested rh_variable formula cannot
                // read its caller's string values.
                if (v.Value.Type == DataTypes.Numeric)
                    engine.Core.setNumericVar(v.Key, v.Value.NumericValue);
            }

            DataItem result = engine.EVal();
            if (result.IsError)
                throw new Exception("Error en: " + formula + " (" + result.Message + ")");
            return result.NumericValue;
        }

        /// <summary>
        /// Names of rh_variable formulas currently being evaluated on this thread.
        /// </summary>
        [ThreadStatic]
        private static HashSet<string> varsEnEvaluacion;

        /// <summary>
        /// Resolves an unknown name from the rh_variable formulas by evaluating it recursively; a
        /// variable that refers to itself raises an error.
        /// </summary>
        private static void Core_OnGetVar(object sender, EventGetVar e)
        {
            if (e.IsUndefined)
            {
                if (dicVars.ContainsKey(e.VarName))
                {
                    // A ThreadStatic field is null on each new thread, so the set is created on
                    // first use here.
                    if (varsEnEvaluacion == null)
                        varsEnEvaluacion = new HashSet<string>();
                    // Add returns false when the name is already in progress: if A uses B and B
                    // uses A, the second request for A throws.
                    if (!varsEnEvaluacion.Add(e.VarName))
                        throw new Exception("Referencia circular en: " + e.VarName);
                    try
                    {
                        // The nested formula receives the Vars of the solver that raised the
                        // event, so it sees that solver's numeric values.
                        e.VarValue.NumericValue = EjecutarFormula(dicVars[e.VarName], ((Formulas.eSolver)sender).Vars);
                    }
                    finally
                    {
                        // Removing the name in finally lets the same variable be evaluated again
                        // later, as in B + B, and clears it after an error.
                        varsEnEvaluacion.Remove(e.VarName);
                    }
                }
            }
        }

        /// <summary>
        /// Calcula el recibo de un empleado.
        /// </summary>
        /// <param name="preliminares">Arreglo de analisis preliminar de un empleado.</param>
        public static ReciboEmpleado NuevoRecibo(talnoza.API.DB.Devkron dk, IEnumerable<rh_concepto_nomina> conceptos, DataRow preliminares, IDictionary<string, object> generales)
        {
            ReciboEmpleado recibo = new ReciboEmpleado();
            rh_contrato_empleado contrato = new rh_contrato_empleado();

            DataTable dt = dk.GetTable("select nombre,formula from rh_variable", null);
            // If the query returns no table, the previous map stays in place. A duplicate nombre
            // makes Dictionary.Add throw.
            if (dt != null)
            {
                dicVars.Clear();
                foreach (DataRow r in dt.Rows)
                {
                    dicVars.Add(r["nombre"].ToString(), r["formula"].ToString());
                }
            }

            // The contract is found by referencia, and its sys_pk becomes the master's
            // ref_contrato.
            contrato.AddFrom(dk.GetRecord("Select * From rh_contrato_empleado Where referencia=@p_ref", new Record("p_ref", preliminares["contrato"])));

            recibo.Master = new rh_detalle_nomina();
            recibo.Master.ref_contrato = Convert.ToInt32(contrato["sys_pk"]);

            // This is a static assignment shared by all receipts, and it is set before any formula
            // runs.
            Funciones.dk = dk;

            Dictionary<string, decimal> acumuladas = new Dictionary<string, decimal>();
            // The short total names start at zero. The long aliases are written only at the end of
            // each iteration, so the first concept's formula sees just the short names.
            acumuladas["@TPG"] = 0;
            acumuladas["@TPNG"] = 0;
            acumuladas["@TPE"] = 0;
            acumuladas["@TP"] = 0;
            acumuladas["@TD"] = 0;
            acumuladas["@TOB"] = 0;
            acumuladas["@TIND"]=0;

            foreach (rh_concepto_nomina c in conceptos)
            {
                rh_detalle_nomina_concepto p = new rh_detalle_nomina_concepto();
                p.ref_concepto = Convert.ToInt32(c["sys_pk"]);
                // The variables are rebuilt for each concept so they carry the totals as they
                // stand after all earlier concepts.
                p.importe = EjecutarFormula(c.formula, Variables(contrato, preliminares, generales, acumuladas));

                // Example: a gravable percepción of 1000, then a non-gravable especie one of 200,
                // leaves @TPG 1000, @TPNG 200, @TPE 200 and @TP 1200.
                if (c.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._0_Percepci_n))
                {
                    if (c.gravable.GetValueOrDefault())
                        acumuladas["@TPG"] += p.importe.GetValueOrDefault();
                    else
                        acumuladas["@TPNG"] += p.importe.GetValueOrDefault();

                    if (c.especie.GetValueOrDefault())
                        acumuladas["@TPE"] += p.importe.GetValueOrDefault();

                    acumuladas["@TP"] += p.importe.GetValueOrDefault();

                }
                else if (c.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._1_Deducci_n))
                {
                    acumuladas["@TD"] += p.importe.GetValueOrDefault();
                }
                else if (c.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._2_Obligaci_n))
                {
                    acumuladas["@TOB"] += p.importe.GetValueOrDefault();
                }
                else if (c.tipo == Convert.ToInt32(_Enum_rh_tipo_concepto.Enumeration._3_Indicador))
                {
                    acumuladas["@TIND"] += p.importe.GetValueOrDefault();
                }
                acumuladas["@TotalPerGrav"] = acumuladas["@TPG"];
                acumuladas["@TotalPerNoGrav"] = acumuladas["@TPNG"];
                acumuladas["@TotalPerEsp"] = acumuladas["@TPE"];
                acumuladas["@TotalPercep"] = acumuladas["@TP"];
                acumuladas["@TotalDeduc"] = acumuladas["@TD"];
                acumuladas["@TotalObliga"] = acumuladas["@TOB"];
                acumuladas["@TotalIndicador"] = acumuladas["@TIND"];
                // A concept of any other tipo is still added to Detail but changes no total.
                recibo.Detail.Add(p);
            }

            return recibo;
        }

        public rh_detalle_nomina Master { get; set; }

        public List<rh_detalle_nomina_concepto> Detail { get; set; }

        public ReciboEmpleado()
        {
            Detail = new List<rh_detalle_nomina_concepto>();
        }

        public void Insert(talnoza.API.DB.Devkron dk, int pk_nomina)
        {
            // The master is saved first, and each detail takes Master["sys_pk"] as read after that
            // save.
            Master.ref_nomina = pk_nomina;
            dk.Save("rh_detalle_nomina", Master);

            foreach (rh_detalle_nomina_concepto c in Detail)
            {
                c.ref_detalle_nomina = Convert.ToInt32(Master["sys_pk"]);
                dk.Save("rh_detalle_nomina_concepto", c);
            }
        }
    }
}
