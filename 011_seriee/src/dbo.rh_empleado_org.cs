/*
 * Wraps one employee row as a dictionary keyed by column name, exposed through Record and
 * IDictionary<string,object>, with typed properties layered on top. Every getter checks
 * ContainsKey first and then casts the stored object, and every setter writes straight back under
 * the same key. A column that was never loaded therefore reads as null, or as 0 or
 * default(DateTime) for the non-nullable types. The static strings at the end name the columns in
 * comma-separated groups.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using dkl.Data;
using talnoza.API.DB;

namespace serie.e
{
  public class rh_empleado_org: Record, IDictionary<string,object>
  {
    /// <summary>
    /// Seeds the birth date so a fresh record never reads fnacimiento as default(DateTime). The
    /// value is the current local time minus 18 years, keeping the time of day, and AddYears turns
    /// a leap-day creation time into 28 February.
    /// </summary>
    public rh_empleado_org()
    {
      fnacimiento = System.DateTime.Now.AddYears(-18);
    }

    /// <summary>
    /// Null parts concatenate as empty strings, so codigo E01, apellido1 Pérez, no apellido2 and
    /// nombre Ana give "[E01] Pérez  Ana" with a double space. Normalize applies Unicode form C, so
    /// accents stored as combining marks come out as precomposed characters.
    /// </summary>
    public override string ToString()
    {
      return ("[" + codigo + "] " + apellido1 + " " + apellido2 + " " + nombre).Normalize();
    }

    /// <summary>
    /// The string casts here and in the other text properties need the stored object to be a string
    /// or null. A DBNull or any other type under the key throws InvalidCastException instead of
    /// returning null.
    /// </summary>
    public string codigo {
      get { return ContainsKey("codigo") ? (string) this["codigo"] : null; }
      set { this["codigo"] = value; }
    }

    /// <summary>
    /// sat_cp is listed in _Updatable_Fields, so values assigned here are persisted with the
    /// record.
    /// </summary>
    public string sat_cp {
      get { return ContainsKey("sat_cp") ? (string) this["sat_cp"] : null; }
      set { this["sat_cp"] = value; }
    }

    public string nombre {
      get { return ContainsKey("nombre") ? (string) this["nombre"] : null; }
      set { this["nombre"] = value; }
    }

    public string apellido1 {
      get { return ContainsKey("apellido1") ? (string) this["apellido1"] : null; }
      set { this["apellido1"] = value; }
    }

    public string apellido2 {
      get { return ContainsKey("apellido2") ? (string) this["apellido2"] : null; }
      set { this["apellido2"] = value; }
    }

    public string rfc {
      get { return ContainsKey("rfc") ? (string) this["rfc"] : null; }
      set { this["rfc"] = value; }
    }

    public string curp {
      get { return ContainsKey("curp") ? (string) this["curp"] : null; }
      set { this["curp"] = value; }
    }

    /// <summary>
    /// Unboxing to a plain DateTime throws if the key holds null. An absent key falls back to
    /// default(DateTime), but the constructor has already stored a value.
    /// </summary>
    public DateTime fnacimiento {
      get { return ContainsKey("fnacimiento") ? (DateTime) this["fnacimiento"] : default(DateTime); }
      set { this["fnacimiento"] = value; }
    }

    /// <summary>
    /// Casting to DateTime? accepts both a boxed DateTime and null, so unlike fnacimiento a stored
    /// null reads back as null.
    /// </summary>
    public DateTime? fingreso {
      get { return ContainsKey("fingreso") ? (DateTime?) this["fingreso"] : null; }
      set { this["fingreso"] = value; }
    }

    public DateTime? fcontratacion {
      get { return ContainsKey("fcontratacion") ? (DateTime?) this["fcontratacion"] : null; }
      set { this["fcontratacion"] = value; }
    }

    public string nss {
      get { return ContainsKey("nss") ? (string) this["nss"] : null; }
      set { this["nss"] = value; }
    }

    public string sat_regimenfiscal {
      get { return ContainsKey("sat_regimenfiscal") ? (string) this["sat_regimenfiscal"] : null; }
      set { this["sat_regimenfiscal"] = value; }
    }

    public string foto {
      get { return ContainsKey("foto") ? (string) this["foto"] : null; }
      set { this["foto"] = value; }
    }

    public DateTime? factualizacionfoto {
      get { return ContainsKey("factualizacionfoto") ? (DateTime?) this["factualizacionfoto"] : null; }
      set { this["factualizacionfoto"] = value; }
    }

    public string nacionalidad {
      get { return ContainsKey("nacionalidad") ? (string) this["nacionalidad"] : null; }
      set { this["nacionalidad"] = value; }
    }

    /// <summary>
    /// Unboxing needs an exact boxed int, so a stored long, short or null throws instead of
    /// converting. An absent key reads as 0, the same as a stored 0.
    /// </summary>
    public int edocivil {
      get { return ContainsKey("edocivil") ? (int) this["edocivil"] : 0; }
      set { this["edocivil"] = value; }
    }

    public string conyuge {
      get { return ContainsKey("conyuge") ? (string) this["conyuge"] : null; }
      set { this["conyuge"] = value; }
    }

    public int? depeconomicos {
      get { return ContainsKey("depeconomicos") ? (int?) this["depeconomicos"] : null; }
      set { this["depeconomicos"] = value; }
    }

    public int? hijos {
      get { return ContainsKey("hijos") ? (int?) this["hijos"] : null; }
      set { this["hijos"] = value; }
    }

    public bool? pension {
      get { return ContainsKey("pension") ? (bool?) this["pension"] : null; }
      set { this["pension"] = value; }
    }

    /// <summary>
    /// Unboxing to decimal? likewise needs a boxed decimal or null, so a double stored under this
    /// key throws.
    /// </summary>
    public decimal? ingresonecesario {
      get { return ContainsKey("ingresonecesario") ? (decimal?) this["ingresonecesario"] : null; }
      set { this["ingresonecesario"] = value; }
    }

    public int? tipovivienda {
      get { return ContainsKey("tipovivienda") ? (int?) this["tipovivienda"] : null; }
      set { this["tipovivienda"] = value; }
    }

    public decimal? gastofamiliarmensual {
      get { return ContainsKey("gastofamiliarmensual") ? (decimal?) this["gastofamiliarmensual"] : null; }
      set { this["gastofamiliarmensual"] = value; }
    }

    public decimal? aportaciongasto {
      get { return ContainsKey("aportaciongasto") ? (decimal?) this["aportaciongasto"] : null; }
      set { this["aportaciongasto"] = value; }
    }

    public DateTime? fechaestudiosocioe {
      get { return ContainsKey("fechaestudiosocioe") ? (DateTime?) this["fechaestudiosocioe"] : null; }
      set { this["fechaestudiosocioe"] = value; }
    }

    /// <summary>
    /// As with edocivil, a missing value and a stored 0 cannot be told apart through this getter.
    /// </summary>
    public int escolaridad {
      get { return ContainsKey("escolaridad") ? (int) this["escolaridad"] : 0; }
      set { this["escolaridad"] = value; }
    }

    public string titulos {
      get { return ContainsKey("titulos") ? (string) this["titulos"] : null; }
      set { this["titulos"] = value; }
    }

    public string competencias {
      get { return ContainsKey("competencias") ? (string) this["competencias"] : null; }
      set { this["competencias"] = value; }
    }

    public int? estrellas {
      get { return ContainsKey("estrellas") ? (int?) this["estrellas"] : null; }
      set { this["estrellas"] = value; }
    }

    public int? cerebros {
      get { return ContainsKey("cerebros") ? (int?) this["cerebros"] : null; }
      set { this["cerebros"] = value; }
    }

    public int? focos {
      get { return ContainsKey("focos") ? (int?) this["focos"] : null; }
      set { this["focos"] = value; }
    }

    public int? tachas {
      get { return ContainsKey("tachas") ? (int?) this["tachas"] : null; }
      set { this["tachas"] = value; }
    }

    public string notas {
      get { return ContainsKey("notas") ? (string) this["notas"] : null; }
      set { this["notas"] = value; }
    }

    public int? totalmiembrosfam {
      get { return ContainsKey("totalmiembrosfam") ? (int?) this["totalmiembrosfam"] : null; }
      set { this["totalmiembrosfam"] = value; }
    }

    public string obs_socio {
      get { return ContainsKey("obs_socio") ? (string) this["obs_socio"] : null; }
      set { this["obs_socio"] = value; }
    }

    public int? ref_categoria {
      get { return ContainsKey("ref_categoria") ? (int?) this["ref_categoria"] : null; }
      set { this["ref_categoria"] = value; }
    }

    /// <summary>
    /// Names the seven sys_ columns. None of them has a typed property here, so they are reached
    /// only through the dictionary indexer. Being static, the list is read through the type name
    /// rather than through a record instance.
    /// </summary>
    public static new string _Sys_Fields {
      get { return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver"; }
    }

    /// <summary>
    /// Holds all 36 property keys of this class as one comma-separated string with no spaces.
    /// sat_cp comes last here although it is declared second. A new property only appears in this
    /// list once its exact key is added.
    /// </summary>
    public static new string _Updatable_Fields {
      get { return "codigo,nombre,apellido1,apellido2,rfc,curp,fnacimiento,fingreso,fcontratacion,nss,sat_regimenfiscal,foto,factualizacionfoto,nacionalidad,edocivil,conyuge,depeconomicos,hijos,pension,ingresonecesario,tipovivienda,gastofamiliarmensual,aportaciongasto,fechaestudiosocioe,escolaridad,titulos,competencias,estrellas,cerebros,focos,tachas,notas,totalmiembrosfam,obs_socio,ref_categoria,sat_cp"; }
    }

    public static new string _ReadOnly_Fields {
      get { return ""; }
    }
  }
}
