/*
 * Loads one payroll receipt for the detalle row with the given sys_pk. A header query copies
 * employee, contract, position, period and bank fields into the record itself. A second query
 * reads the receipt's concepts and sorts them into four lists. Percepciones, Deducciones and
 * Indicadores keep only rows with a positive importe, while OtrosPagos keeps rows with
 * sat_elemento 2 whatever the amount. Each call to Load replaces all four lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using talnoza.API.DB;
using talnoza.Devkron;

namespace talnoza.SE.RH.BackEnd_V40
{
    public class ReciboCFDI : Record
    {
        /// <summary>
        /// The four lists stay null until Load fills them.
        /// </summary>
        public List<Record> Percepciones { get; set; }
        public List<Record> Deducciones { get; set; }
        public List<Record> OtrosPagos { get; set; }
        public List<Record> Indicadores { get; set; }

        public void Load(talnoza.API.DB.Devkron dk, int sys_pk)
        {
            // ifnull gives missing contract flags false, missing codes '' and missing sbc or sdi
            // 0, so those header fields are never null.
            string sql = @"select ifnull(c.asimiladosal,false) asimiladosal, e.nss,concat(e.nombre,' ',e.apellido1,' ',e.apellido2) nombre_empleado,e.sat_cp ,e.rfc, c.referencia,n.inicio fechainicialpago,n.fin fechafinalpago, n.fpago fechapago, n.dias diaspagados, tn.sat_tiponomina tiponomina, e.curp curp, e.sys_pk empleado_sys_pk, c.fechainicio inicio_contrato, tc.sat_tipocontrato tipocontrato, ifnull(c.sat_tipojornada,'') tipojornada, e.sat_regimenfiscal tiporegimen, ifnull(c.sat_sindicalizado,false) sindicalizado, e.codigo numempleado, u.descripcion departamento, p.descripcion puesto,ifnull(p.sat_riesgopuesto,'') riesgopuesto, tn.sat_periodicidad periodicidadpago, c.sat_banco banco, c.clabe cuentabancaria, ifnull(c.sbc,0) sbc, ifnull(c.sdi,0) sdi, n.sat_entidad entidad_federativa from rh_detalle_nomina d inner join rh_contrato_empleado c on d.ref_contrato=c.sys_pk inner join rh_empleado_org e on c.ref_empleado=e.sys_pk inner join rh_puesto_org p on c.ref_puesto=p.sys_pk inner join rh_unidad_org u on p.ref_unidad_org=u.sys_pk inner join rh_nomina n on d.ref_nomina=n.sys_pk inner join rh_tipo_nomina tn on n.ref_tipo=tn.sys_pk inner join rh_tipo_contrato tc on c.tipo=tc.sys_pk where d.sys_pk=@pk;";

            this.AddFrom(dk.GetRecord(sql, new Record("pk", sys_pk)));

            // Only concepts with tipo 0, 1 or 3 are read, so no other tipo reaches the switch
            // below.
            sql = @"select c.sat_clave tipoconcepto, c.codigo clave, c.descripcion concepto, ifnull(c.gravable, false) gravado,dnc.importe, c.sat_elemento, c.tipo from rh_detalle_nomina_concepto dnc inner join rh_concepto_nomina c on dnc.ref_concepto=c.sys_pk where dnc.ref_detalle_nomina=@pk and (c.tipo=0 or c.tipo=1 or c.tipo=3);";
            DataTable t = dk.GetTable(sql, new Record("pk", sys_pk));
            // The message reads referencia from the header loaded above, so the header query must
            // run before this check.
            if (t == null)
                throw new DKException("El recibo del contrato '" + this["referencia"].ToString() + "' no contiene un detalle de conceptos");

            Percepciones = new List<Record>();
            Deducciones = new List<Record>();
            OtrosPagos = new List<Record>();
            Indicadores = new List<Record>();

            foreach (DataRow r in t.Rows)
            {
                Record x = Utils.RowToRecord(r);
                switch (Convert.ToInt32(x["tipo"]))
                {
                    case 0:
                        // A tipo 0 row needs both tipoconcepto and sat_elemento. Value 0 goes to
                        // Percepciones when positive, value 2 goes to OtrosPagos even at zero, and
                        // any other value is dropped.
                        if (x["tipoconcepto"] != null && x["sat_elemento"] != null)
                        {
                            switch (Convert.ToInt32(x["sat_elemento"]))
                            {
                                case 0:
                                    // A null importe counts as 0, so a missing or zero amount is
                                    // left out.
                                    if (Convert.ToDecimal(x["importe"] ?? 0) > 0)
                                        Percepciones.Add(x);
                                    break;
                                case 2:
                                    OtrosPagos.Add(x);
                                    break;
                            }
                        }
                        break;
                    case 1:
                        // Deductions keep only tipo 1 rows with sat_elemento 1 and a positive
                        // importe.
                        if (x["tipoconcepto"] != null && x["sat_elemento"] != null)
                            if (Convert.ToInt32(x["sat_elemento"]) == 1)
                                if (Convert.ToDecimal(x["importe"] ?? 0) > 0)
                                    Deducciones.Add(x);
                        break;
                    case 3:
                        // Indicators skip the tipoconcepto and sat_elemento checks and need only a
                        // positive importe.
                        if (Convert.ToDecimal(x["importe"] ?? 0) > 0)
                            Indicadores.Add(x);
                        break;
                }
            }
        }
    }
}
