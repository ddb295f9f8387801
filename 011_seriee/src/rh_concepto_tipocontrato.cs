/*
 * Represents one rh_concepto_tipocontrato row that links two integer references, ref_tipocontrato
 * and ref_concepto. Both have getters and setters over the inherited Record store, and static
 * lists name the sys_ and updatable columns.
 */
using System;
//--------------------
using talnoza.API.DB;
//--------------------
namespace serie.e {
public class rh_concepto_tipocontrato: Record //tabla=rh_concepto_tipocontrato (campos: 4)
{
//Campos Sys
public new static String _Sys_Fields {get{return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver";}} //tabla=rh_concepto_tipocontrato
//Campos Actualizables
public new static String _Updatable_Fields {get{return "ref_tipocontrato,ref_concepto";}} //tabla=rh_concepto_tipocontrato
//Campos ReadOnly
public new static String _ReadOnly_Fields {get{return "";}} //tabla=rh_concepto_tipocontrato

//Campo:ref_tipocontrato
public Int32 ref_tipocontrato
{
get
{
// An absent key reads as 0, so assigning 0 and never assigning look the same to callers.
if(ContainsKey("ref_tipocontrato")) return (Int32)this["ref_tipocontrato"];
return 0;
}
set
{
this["ref_tipocontrato"]=value;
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
} //clase: rh_concepto_tipocontrato (campos: 4)
} //namespace serie.e
