/*
 * Wraps one row as a Record dictionary with typed properties over the column keys, each reading
 * through ContainsKey plus a cast and writing back under the same key. ToString is the only member
 * that combines values: it joins the name, the sat_tiponomina code and the rounded day count into
 * one label.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using dkl.Data;
using talnoza.API.DB;

namespace serie.e
{
  public class rh_tipo_nomina: Record, IDictionary<string,object>
  {
    /// <summary>
    /// Math.Round on a decimal rounds half to even, so dias 15.125 shows 15.12 and 15.135 shows
    /// 15.14. The number is then formatted with the current culture's decimal separator. With
    /// nombre Semanal, sat_tiponomina X and dias 7 the label is "Semanal [X, 7 días de pago]", and
    /// an unset dias shows 0.
    /// </summary>
    public override string ToString() {
      return nombre + " [" + sat_tiponomina + ", " + Math.Round(dias, 2) +" días de pago]";
    }

    public string nombre {
      get { return ContainsKey("nombre") ? (string) this["nombre"] : null; }
      set { this["nombre"] = value; }
    }

    /// <summary>
    /// dias is a non-nullable decimal, so an absent key reads 0m and a stored null throws on
    /// unboxing.
    /// </summary>
    public decimal dias {
      get { return ContainsKey("dias") ? (decimal) this["dias"] : 0m; }
      set { this["dias"] = value; }
    }

    public string sat_tiponomina {
      get { return ContainsKey("sat_tiponomina") ? (string) this["sat_tiponomina"] : null; }
      set { this["sat_tiponomina"] = value; }
    }

    public string sat_periodicidad {
      get { return ContainsKey("sat_periodicidad") ? (string) this["sat_periodicidad"] : null; }
      set { this["sat_periodicidad"] = value; }
    }

    public int? ref_grupo_conceptos {
      get { return ContainsKey("ref_grupo_conceptos") ? (int?) this["ref_grupo_conceptos"] : null; }
      set { this["ref_grupo_conceptos"] = value; }
    }

    public bool? sel_manual_empleados {
      get { return ContainsKey("sel_manual_empleados") ? (bool?) this["sel_manual_empleados"] : null; }
      set { this["sel_manual_empleados"] = value; }
    }

    public string var_general {
      get { return ContainsKey("var_general") ? (string) this["var_general"] : null; }
      set { this["var_general"] = value; }
    }

    public string var_empleado {
      get { return ContainsKey("var_empleado") ? (string) this["var_empleado"] : null; }
      set { this["var_empleado"] = value; }
    }

    public static new string _Sys_Fields {
      get { return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver"; }
    }

    public static new string _Updatable_Fields {
      get { return "nombre,dias,sat_tiponomina,sat_periodicidad,ref_grupo_conceptos,sel_manual_empleados,var_general,var_empleado"; }
    }

    public static new string _ReadOnly_Fields {
      get { return ""; }
    }
  }
}
