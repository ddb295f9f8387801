using System;
//--------------------
using talnoza.API.DB;
//--------------------
namespace serie.e {
/// <summary>
/// Link row placing a concept in a group. Membership is just a pair of keys, and no uniqueness is
/// enforced here.
/// </summary>
public class rh_detalle_grupo_conceptos: Record //tabla=rh_detalle_grupo_conceptos (campos: 4)
{
//Campos Sys
public new static String _Sys_Fields {get{return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver";}} //tabla=rh_detalle_grupo_conceptos
//Campos Actualizables
public new static String _Updatable_Fields {get{return "ref_grupo,ref_concepto";}} //tabla=rh_detalle_grupo_conceptos
//Campos ReadOnly
public new static String _ReadOnly_Fields {get{return "";}} //tabla=rh_detalle_grupo_conceptos

//Campo:ref_grupo
public Int32 ref_grupo
{
get
{
// Returns 0 when the column was not loaded. If the stored value is null, the unbox throws instead.
if(ContainsKey("ref_grupo")) return (Int32)this["ref_grupo"];
return 0;
}
set
{
this["ref_grupo"]=value;
}
}
//Campo:ref_concepto
public Int32 ref_concepto
{
get
{
if(ContainsKey("ref_concepto")) return (Int32)this["ref_concepto"];
return 0;
}
set
{
this["ref_concepto"]=value;
}
} //ref_concepto
} //clase: rh_detalle_grupo_conceptos (campos: 4)
} //namespace serie.e
