/*
 * Wraps one row as a Record dictionary with a single typed property, nombre, which reads through
 * ContainsKey and a string cast and writes back under the same key. ToString returns nombre as is,
 * so it is null when nombre is unset.
 */
using System.Collections.Generic;
using System.Data.Common;
using dkl.Data;
using talnoza.API.DB;

namespace serie.e
{
  public class rh_grupo_conceptos: Record, IDictionary<string,object>
  {
    public override string ToString() {
      return nombre;
    }

    public string nombre {
      get { return ContainsKey("nombre") ? (string) this["nombre"] : null; }
      set { this["nombre"] = value; }
    }

    public static new string _Sys_Fields {
      get { return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver"; }
    }

    public static new string _Updatable_Fields {
      get { return "nombre"; }
    }

    public static new string _ReadOnly_Fields {
      get { return ""; }
    }
  }
}
