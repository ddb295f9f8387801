/*
 * Holds one rh_detalle_nomina row: two Int32 references, ref_nomina and ref_contrato, and a notas
 * string. Each is read and written by column name through the inherited Record indexer, and static
 * lists name the sys_ and updatable columns.
 */
using System;
//--------------------
using talnoza.API.DB;
//--------------------
namespace serie.e {
public class rh_detalle_nomina: Record //tabla=rh_detalle_nomina (campos: 5)
{
//Campos Sys
public new static String _Sys_Fields {get{return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver";}} //tabla=rh_detalle_nomina
//Campos Actualizables
public new static String _Updatable_Fields {get{return "ref_nomina,ref_contrato,notas";}} //tabla=rh_detalle_nomina
//Campos ReadOnly
public new static String _ReadOnly_Fields {get{return "";}} //tabla=rh_detalle_nomina

//Campo:ref_nomina
public Int32 ref_nomina
{
get
{
if(ContainsKey("ref_nomina")) return (Int32)this["ref_nomina"];
return 0;
}
set
{
this["ref_nomina"]=value;
}
}
//Campo:ref_contrato
public Int32 ref_contrato
{
get
{
if(ContainsKey("ref_contrato")) return (Int32)this["ref_contrato"];
return 0;
}
set
{
this["ref_contrato"]=value;
}
}
//Campo:notas
public System.String notas
{
get
{
// notas returns null when unset, so code that concatenates it or measures its length must allow
// for that.
if(ContainsKey("notas")) return (System.String)this["notas"];
return null;
}
set
{
this["notas"]=value;
}
} //notas
} //clase: rh_detalle_nomina (campos: 5)
} //namespace serie.e
