/*
 * Maps one rh_cfdi row to typed read-write properties kept in the inherited Record key-value
 * store, plus static comma-separated column lists. Each setter writes its value under the column
 * name, and each getter casts it back. Getters return null when the key is absent, or 0 for the
 * Int32 ref_detalle_nomina. The nine names in _Updatable_Fields match the nine properties here,
 * while the seven sys_ columns have no properties.
 */
using System;
//--------------------
using talnoza.API.DB;
//--------------------
namespace serie.e {
public class rh_cfdi: Record //tabla=rh_cfdi (campos: 9)
{
//Campos Sys
public new static String _Sys_Fields {get{return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver";}} //tabla=rh_cfdi
//Campos Actualizables
public new static String _Updatable_Fields {get{return "cancelado,fcancelacion,ref_detalle_nomina,referencia,ftimbrado,uuid,MsgError,error_al_timbrar,num_cert";}} //tabla=rh_cfdi
//Campos ReadOnly
public new static String _ReadOnly_Fields {get{return "";}} //tabla=rh_cfdi

//Campo:cancelado
public Nullable<System.Boolean> cancelado
{
get
{
if(ContainsKey("cancelado")) return (Nullable<System.Boolean>)this["cancelado"];
return null;
}
set
{
this["cancelado"]=value;
}
}
//Campo:fcancelacion
public Nullable<System.DateTime> fcancelacion
{
get
{
if(ContainsKey("fcancelacion")) return (Nullable<System.DateTime>)this["fcancelacion"];
return null;
}
set
{
this["fcancelacion"]=value;
}
}
//Campo:ref_detalle_nomina
public Int32 ref_detalle_nomina
{
get
{
// Returning 0 for a missing key means callers cannot tell an unset reference from one set to 0. A
// null stored under this key makes the (Int32) cast throw.
if(ContainsKey("ref_detalle_nomina")) return (Int32)this["ref_detalle_nomina"];
return 0;
}
set
{
this["ref_detalle_nomina"]=value;
}
}
//Campo:referencia
public System.String referencia
{
get
{
if(ContainsKey("referencia")) return (System.String)this["referencia"];
return null;
}
set
{
this["referencia"]=value;
}
}
//Campo:ftimbrado
public Nullable<System.DateTime> ftimbrado
{
get
{
if(ContainsKey("ftimbrado")) return (Nullable<System.DateTime>)this["ftimbrado"];
return null;
}
set
{
this["ftimbrado"]=value;
}
}
//Campo:uuid
public System.String uuid
{
get
{
if(ContainsKey("uuid")) return (System.String)this["uuid"];
return null;
}
set
{
this["uuid"]=value;
}
}
//Campo:MsgError
public System.String MsgError
{
get
{
if(ContainsKey("MsgError")) return (System.String)this["MsgError"];
return null;
}
set
{
this["MsgError"]=value;
}
}
//Campo:error_al_timbrar
public Nullable<System.Boolean> error_al_timbrar
{
get
{
if(ContainsKey("error_al_timbrar")) return (Nullable<System.Boolean>)this["error_al_timbrar"];
return null;
}
set
{
this["error_al_timbrar"]=value;
}
}
//Campo:num_cert
public System.String num_cert
{
get
{
if(ContainsKey("num_cert")) return (System.String)this["num_cert"];
return null;
}
set
{
this["num_cert"]=value;
}
} //num_cert
} //clase: rh_cfdi (campos: 9)
} //namespace serie.e
