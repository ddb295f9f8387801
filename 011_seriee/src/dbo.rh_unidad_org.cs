/*
 * Wraps one row as a Record dictionary with typed properties for code, description, an int?
 * superior, notes and link. Each property reads through ContainsKey plus a cast and writes back
 * under the same key. ToString gives "[codigo] descripcion", with null parts shown as empty text.
 */
using System.Collections.Generic;
using System.Data.Common;
using dkl.Data;
using talnoza.API.DB;

namespace serie.e
{
  public class rh_unidad_org: Record, IDictionary<string,object>
  {
    public override string ToString() {
      return "[" + codigo + "] " + descripcion;
    }

    public string codigo {
      get { return ContainsKey("codigo") ? (string) this["codigo"] : null; }
      set { this["codigo"] = value; }
    }

    public string descripcion {
      get { return ContainsKey("descripcion") ? (string) this["descripcion"] : null; }
      set { this["descripcion"] = value; }
    }

    /// <summary>
    /// Returns null both when the key is absent and when it holds null. A boxed value that is not
    /// an int throws.
    /// </summary>
    public int? superior {
      get { return ContainsKey("superior") ? (int?) this["superior"] : null; }
      set { this["superior"] = value; }
    }

    public string notas {
      get { return ContainsKey("notas") ? (string) this["notas"] : null; }
      set { this["notas"] = value; }
    }

    public string link {
      get { return ContainsKey("link") ? (string) this["link"] : null; }
      set { this["link"] = value; }
    }

    public static new string _Sys_Fields {
      get { return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver"; }
    }

    public static new string _Updatable_Fields {
      get { return "codigo,descripcion,superior,notas,link"; }
    }

    public static new string _ReadOnly_Fields {
      get { return ""; }
    }
  }
}
