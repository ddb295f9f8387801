/*
 * Wraps a position row as a Record dictionary, exposing each column as a typed property that reads
 * through ContainsKey and a cast and writes back under the same key. Text columns read null when
 * absent, the nullable numbers read null, and escolaridad reads 0. The updatable list at the end
 * holds each of the 16 property keys in declaration order, so adding a property means adding its
 * key there too.
 */
using System.Collections.Generic;
using System.Data.Common;
using dkl.Data;
using talnoza.API.DB;

namespace serie.e
{
  public class rh_puesto_org: Record, IDictionary<string,object>
  {
    /// <summary>
    /// With codigo P10 and no descripcion this returns "[P10] ", and with both parts null it
    /// returns "[] ". Unlike rh_empleado_org, there is no Normalize call.
    /// </summary>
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

    public string sat_riesgopuesto {
      get { return ContainsKey("sat_riesgopuesto") ? (string) this["sat_riesgopuesto"] : null; }
      set { this["sat_riesgopuesto"] = value; }
    }

    public string perfil {
      get { return ContainsKey("perfil") ? (string) this["perfil"] : null; }
      set { this["perfil"] = value; }
    }

    public string responsabilidades {
      get { return ContainsKey("responsabilidades") ? (string) this["responsabilidades"] : null; }
      set { this["responsabilidades"] = value; }
    }

    public string funciones {
      get { return ContainsKey("funciones") ? (string) this["funciones"] : null; }
      set { this["funciones"] = value; }
    }

    public string beneficios {
      get { return ContainsKey("beneficios") ? (string) this["beneficios"] : null; }
      set { this["beneficios"] = value; }
    }

    /// <summary>
    /// salariomensualbruto and smbofrecidos unbox to decimal?, so the stored object must be a boxed
    /// decimal or null. A double or an int placed under these keys throws InvalidCastException.
    /// </summary>
    public decimal? salariomensualbruto {
      get { return ContainsKey("salariomensualbruto") ? (decimal?) this["salariomensualbruto"] : null; }
      set { this["salariomensualbruto"] = value; }
    }

    public string divisa {
      get { return ContainsKey("divisa") ? (string) this["divisa"] : null; }
      set { this["divisa"] = value; }
    }

    public int? ref_jefe {
      get { return ContainsKey("ref_jefe") ? (int?) this["ref_jefe"] : null; }
      set { this["ref_jefe"] = value; }
    }

    public int? ref_unidad_org {
      get { return ContainsKey("ref_unidad_org") ? (int?) this["ref_unidad_org"] : null; }
      set { this["ref_unidad_org"] = value; }
    }

    public string notas {
      get { return ContainsKey("notas") ? (string) this["notas"] : null; }
      set { this["notas"] = value; }
    }

    /// <summary>
    /// This property is non-nullable, so a stored null throws on unboxing. A missing key reads 0,
    /// which cannot be told apart from a stored 0.
    /// </summary>
    public int escolaridad {
      get { return ContainsKey("escolaridad") ? (int) this["escolaridad"] : 0; }
      set { this["escolaridad"] = value; }
    }

    public int? plazas_previstas {
      get { return ContainsKey("plazas_previstas") ? (int?) this["plazas_previstas"] : null; }
      set { this["plazas_previstas"] = value; }
    }

    public string link {
      get { return ContainsKey("link") ? (string) this["link"] : null; }
      set { this["link"] = value; }
    }

    public decimal? smbofrecidos {
      get { return ContainsKey("smbofrecidos") ? (decimal?) this["smbofrecidos"] : null; }
      set { this["smbofrecidos"] = value; }
    }

    /// <summary>
    /// Lists seven sys_ columns that have no typed property, so they are reachable only through the
    /// indexer.
    /// </summary>
    public static new string _Sys_Fields {
      get { return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver"; }
    }

    public static new string _Updatable_Fields {
      get { return "codigo,descripcion,sat_riesgopuesto,perfil,responsabilidades,funciones,beneficios,salariomensualbruto,divisa,ref_jefe,ref_unidad_org,notas,escolaridad,plazas_previstas,link,smbofrecidos"; }
    }

    public static new string _ReadOnly_Fields {
      get { return ""; }
    }
  }
}
