/*
 * Represents one rh_detalle_tabla_calculo row: an Int32 ref_tabla plus ten nullable decimal
 * columns, col1 to col10, each read and written by its exact column name through the inherited
 * Record indexer. Getters cast the stored object back, giving 0 for a missing ref_tabla and null
 * for a missing colN. Setters store whatever is assigned, including null. The static lists name
 * the seven sys_ columns and the eleven updatable ones in column order.
 */
using System;
//--------------------
using talnoza.API.DB;
//--------------------
namespace serie.e {
public class rh_detalle_tabla_calculo: Record //tabla=rh_detalle_tabla_calculo (campos: 11)
{
//Campos Sys
public new static String _Sys_Fields {get{return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver";}} //tabla=rh_detalle_tabla_calculo
//Campos Actualizables
public new static String _Updatable_Fields {get{return "ref_tabla,col1,col2,col3,col4,col5,col6,col7,col8,col9,col10";}} //tabla=rh_detalle_tabla_calculo
//Campos ReadOnly
public new static String _ReadOnly_Fields {get{return "";}} //tabla=rh_detalle_tabla_calculo

//Campo:ref_tabla
public Int32 ref_tabla
{
get
{
if(ContainsKey("ref_tabla")) return (Int32)this["ref_tabla"];
return 0;
}
set
{
this["ref_tabla"]=value;
}
}
//Campo:col1
public Nullable<System.Decimal> col1
{
get
{
// Only a boxed decimal or null can be read back here. The setter always stores one of these, but
// an int such as 5 written straight through the indexer under col1 makes this cast throw
// InvalidCastException.
if(ContainsKey("col1")) return (Nullable<System.Decimal>)this["col1"];
return null;
}
set
{
this["col1"]=value;
}
}
//Campo:col2
public Nullable<System.Decimal> col2
{
get
{
if(ContainsKey("col2")) return (Nullable<System.Decimal>)this["col2"];
return null;
}
set
{
this["col2"]=value;
}
}
//Campo:col3
public Nullable<System.Decimal> col3
{
get
{
if(ContainsKey("col3")) return (Nullable<System.Decimal>)this["col3"];
return null;
}
set
{
this["col3"]=value;
}
}
//Campo:col4
public Nullable<System.Decimal> col4
{
get
{
if(ContainsKey("col4")) return (Nullable<System.Decimal>)this["col4"];
return null;
}
set
{
this["col4"]=value;
}
}
//Campo:col5
public Nullable<System.Decimal> col5
{
get
{
if(ContainsKey("col5")) return (Nullable<System.Decimal>)this["col5"];
return null;
}
set
{
this["col5"]=value;
}
}
//Campo:col6
public Nullable<System.Decimal> col6
{
get
{
if(ContainsKey("col6")) return (Nullable<System.Decimal>)this["col6"];
return null;
}
set
{
this["col6"]=value;
}
}
//Campo:col7
public Nullable<System.Decimal> col7
{
get
{
if(ContainsKey("col7")) return (Nullable<System.Decimal>)this["col7"];
return null;
}
set
{
this["col7"]=value;
}
}
//Campo:col8
public Nullable<System.Decimal> col8
{
get
{
if(ContainsKey("col8")) return (Nullable<System.Decimal>)this["col8"];
return null;
}
set
{
this["col8"]=value;
}
}
//Campo:col9
public Nullable<System.Decimal> col9
{
get
{
if(ContainsKey("col9")) return (Nullable<System.Decimal>)this["col9"];
return null;
}
set
{
this["col9"]=value;
}
}
//Campo:col10
public Nullable<System.Decimal> col10
{
get
{
if(ContainsKey("col10")) return (Nullable<System.Decimal>)this["col10"];
return null;
}
set
{
this["col10"]=value;
}
} //col10
} //clase: rh_detalle_tabla_calculo (campos: 11)
} //namespace serie.e
