/*
 * Stores one rh_detalle_nomina_concepto row, which ties two references, ref_detalle_nomina and
 * ref_concepto, to a text leyenda and a nullable decimal importe. Properties read and write by
 * column name through the inherited Record indexer, and static lists name the sys_ and updatable
 * columns.
 */
using System;
//--------------------
using talnoza.API.DB;
//--------------------
namespace serie.e {
public class rh_detalle_nomina_concepto: Record //tabla=rh_detalle_nomina_concepto (campos: 6)
{
//Campos Sys
public new static String _Sys_Fields {get{return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver";}} //tabla=rh_detalle_nomina_concepto
//Campos Actualizables
public new static String _Updatable_Fields {get{return "ref_detalle_nomina,ref_concepto,leyenda,importe";}} //tabla=rh_detalle_nomina_concepto
//Campos ReadOnly
public new static String _ReadOnly_Fields {get{return "";}} //tabla=rh_detalle_nomina_concepto

//Campo:ref_detalle_nomina
public Int32 ref_detalle_nomina
{
get
{
if(ContainsKey("ref_detalle_nomina")) return (Int32)this["ref_detalle_nomina"];
return 0;
}
set
{
this["ref_detalle_nomina"]=value;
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
}
//Campo:leyenda
public System.String leyenda
{
get
{
if(ContainsKey("leyenda")) return (System.String)this["leyenda"];
return null;
}
set
{
this["leyenda"]=value;
}
}
//Campo:importe
public Nullable<System.Decimal> importe
{
get
{
// Summing importe across rows needs null handling, because adding a null Nullable<Decimal> makes
// the total null; for example, 10 plus null gives null.
if(ContainsKey("importe")) return (Nullable<System.Decimal>)this["importe"];
return null;
}
set
{
this["importe"]=value;
}
} //importe
} //clase: rh_detalle_nomina_concepto (campos: 6)
} //namespace serie.e
