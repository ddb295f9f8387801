/*
 * Wraps one payroll-related row as read-only typed properties. There are no setters, so values can
 * only enter through the inherited Record indexer. Every getter follows one pattern: check
 * ContainsKey for the column name, then cast the stored object to the declared type, or return
 * null if the key is missing. Because every type here is nullable or a reference type, a missing
 * column and a stored null read the same. Each key is the exact string written in its getter, so
 * renaming a property does not rename its key.
 */
using System;
//--------------------
using talnoza.API.DB;
//--------------------
namespace serie.e {
public class RW_s_rh_nomina_ordinaria: Record //tabla=s_rh_nomina_ordinaria
{
/// <summary>
/// The cast to Nullable&lt;Int32&gt; accepts only a boxed int or null, so a key holding a boxed
/// long, for example, makes this getter throw InvalidCastException.
/// </summary>
public System.Nullable<System.Int32> sys_pk //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_pk")) return (System.Nullable<System.Int32>)this["sys_pk"];
return null;
}
}
/// <summary>
/// Unboxing to Nullable&lt;DateTime&gt; needs a boxed DateTime; a date stored as a string under
/// this key throws instead of being parsed.
/// </summary>
public System.Nullable<System.DateTime> sys_timestamp //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_timestamp")) return (System.Nullable<System.DateTime>)this["sys_timestamp"];
return null;
}
}
public System.String sys_guid //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_guid")) return (System.String)this["sys_guid"];
return null;
}
}
public System.Nullable<System.DateTime> sys_dtcreated //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_dtcreated")) return (System.Nullable<System.DateTime>)this["sys_dtcreated"];
return null;
}
}
public System.String sys_user //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_user")) return (System.String)this["sys_user"];
return null;
}
}
public System.String sys_lastuser //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_lastuser")) return (System.String)this["sys_lastuser"];
return null;
}
}
/// <summary>
/// Callers get three states here: true, false, and null for a missing key or a stored null. A test
/// written as == true treats null as false.
/// </summary>
public System.Nullable<System.Boolean> sys_exported //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_exported")) return (System.Nullable<System.Boolean>)this["sys_exported"];
return null;
}
}
public System.Nullable<System.DateTime> sys_dtexported //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_dtexported")) return (System.Nullable<System.DateTime>)this["sys_dtexported"];
return null;
}
}
public System.String sys_info //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_info")) return (System.String)this["sys_info"];
return null;
}
}
public System.Nullable<System.Int32> sys_recver //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_recver")) return (System.Nullable<System.Int32>)this["sys_recver"];
return null;
}
}
public System.Nullable<System.Boolean> sys_deleted //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_deleted")) return (System.Nullable<System.Boolean>)this["sys_deleted"];
return null;
}
}
public System.Nullable<System.Int32> sys_lock //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sys_lock")) return (System.Nullable<System.Int32>)this["sys_lock"];
return null;
}
}
/// <summary>
/// status and tipo come back as raw integers; this class gives no meaning to any particular number.
/// </summary>
public System.Nullable<System.Int32> status //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("status")) return (System.Nullable<System.Int32>)this["status"];
return null;
}
}
/// <summary>
/// The amount columns use Nullable&lt;Decimal&gt;, so lifted arithmetic yields null when either
/// operand is null; for example, sueldomensualbruto null plus 100 gives null, not 100.
/// </summary>
public System.Nullable<System.Decimal> sueldomensualbruto //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sueldomensualbruto")) return (System.Nullable<System.Decimal>)this["sueldomensualbruto"];
return null;
}
}
public System.Nullable<System.Decimal> sdi //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sdi")) return (System.Nullable<System.Decimal>)this["sdi"];
return null;
}
}
public System.Nullable<System.Decimal> fdi //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("fdi")) return (System.Nullable<System.Decimal>)this["fdi"];
return null;
}
}
/// <summary>
/// A null here covers two cases: a row with no value, and a result set that lacks the fechabaja
/// column.
/// </summary>
public System.Nullable<System.DateTime> fechabaja //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("fechabaja")) return (System.Nullable<System.DateTime>)this["fechabaja"];
return null;
}
}
public System.String notabaja //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("notabaja")) return (System.String)this["notabaja"];
return null;
}
}
public System.Nullable<System.DateTime> fechainicio //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("fechainicio")) return (System.Nullable<System.DateTime>)this["fechainicio"];
return null;
}
}
public System.Nullable<System.Int32> tipo //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("tipo")) return (System.Nullable<System.Int32>)this["tipo"];
return null;
}
}
public System.Nullable<System.Decimal> diasppinformativo //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("diasppinformativo")) return (System.Nullable<System.Decimal>)this["diasppinformativo"];
return null;
}
}
/// <summary>
/// ref_empleado and ref_puesto are Nullable&lt;Int32&gt;, unlike the Int32 ref_ properties of the
/// writable record classes, which return 0 when absent.
/// </summary>
public System.Nullable<System.Int32> ref_empleado //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("ref_empleado")) return (System.Nullable<System.Int32>)this["ref_empleado"];
return null;
}
}
public System.Nullable<System.Int32> ref_puesto //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("ref_puesto")) return (System.Nullable<System.Int32>)this["ref_puesto"];
return null;
}
}
public System.String notas //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("notas")) return (System.String)this["notas"];
return null;
}
}
public System.String idarchivo //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("idarchivo")) return (System.String)this["idarchivo"];
return null;
}
}
public System.Nullable<System.DateTime> fechavencimiento //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("fechavencimiento")) return (System.Nullable<System.DateTime>)this["fechavencimiento"];
return null;
}
}
public System.String sat_banco //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sat_banco")) return (System.String)this["sat_banco"];
return null;
}
}
/// <summary>
/// clabe and referencia are returned exactly as stored, with no trimming or format check.
/// </summary>
public System.String clabe //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("clabe")) return (System.String)this["clabe"];
return null;
}
}
public System.String referencia //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("referencia")) return (System.String)this["referencia"];
return null;
}
}
public System.Nullable<System.DateTime> ffirma //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("ffirma")) return (System.Nullable<System.DateTime>)this["ffirma"];
return null;
}
}
/// <summary>
/// horasvariables, activo, pagoxhora and septimodia follow the same three-state bool rule as
/// sys_exported.
/// </summary>
public System.Nullable<System.Boolean> horasvariables //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("horasvariables")) return (System.Nullable<System.Boolean>)this["horasvariables"];
return null;
}
}
public System.Nullable<System.Boolean> activo //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("activo")) return (System.Nullable<System.Boolean>)this["activo"];
return null;
}
}
public System.Nullable<System.Decimal> promediohorasdia //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("promediohorasdia")) return (System.Nullable<System.Decimal>)this["promediohorasdia"];
return null;
}
}
public System.Nullable<System.Boolean> pagoxhora //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("pagoxhora")) return (System.Nullable<System.Boolean>)this["pagoxhora"];
return null;
}
}
public System.Nullable<System.Decimal> sueldoxunidaddepago //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("sueldoxunidaddepago")) return (System.Nullable<System.Decimal>)this["sueldoxunidaddepago"];
return null;
}
}
/// <summary>
/// diasxsemana is decimal rather than int, so fractional values such as 5.5 pass through unchanged.
/// </summary>
public System.Nullable<System.Decimal> diasxsemana //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("diasxsemana")) return (System.Nullable<System.Decimal>)this["diasxsemana"];
return null;
}
}
public System.Nullable<System.Boolean> septimodia //tabla=s_rh_nomina_ordinaria
{
get
{
if(ContainsKey("septimodia")) return (System.Nullable<System.Boolean>)this["septimodia"];
return null;
}
}
/// <summary>
/// Tagged Temporal rather than s_rh_nomina_ordinaria, like nombre_empleado below. The key is the
/// exact string codido_empleado, so a source column spelled any other way leaves this property
/// null.
/// </summary>
public System.String codido_empleado //tabla=Temporal
{
get
{
if(ContainsKey("codido_empleado")) return (System.String)this["codido_empleado"];
return null;
}
}
public System.String nombre_empleado //tabla=Temporal
{
get
{
if(ContainsKey("nombre_empleado")) return (System.String)this["nombre_empleado"];
return null;
}
}
}
} //namespace serie.e
