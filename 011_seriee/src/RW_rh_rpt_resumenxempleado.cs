/*
 * Exposes one per-employee summary row as typed, read-only properties over the key-value store
 * inherited from Record. Each getter looks up its column name, casts the stored object, and
 * returns null when the key is absent.
 */
using System;
//--------------------
using talnoza.API.DB;
//--------------------
namespace serie.e {
public class RW_rh_rpt_resumenxempleado: Record //tabla=rh_rpt_resumenxempleado
{
public System.String codigo //tabla=rh_rpt_resumenxempleado
{
get
{
if(ContainsKey("codigo")) return (System.String)this["codigo"];
return null;
}
}
public System.String empleado //tabla=rh_rpt_resumenxempleado
{
get
{
if(ContainsKey("empleado")) return (System.String)this["empleado"];
return null;
}
}
public System.String codigo_concepto //tabla=rh_rpt_resumenxempleado
{
get
{
if(ContainsKey("codigo_concepto")) return (System.String)this["codigo_concepto"];
return null;
}
}
public System.String descripcion_concepto //tabla=rh_rpt_resumenxempleado
{
get
{
if(ContainsKey("descripcion_concepto")) return (System.String)this["descripcion_concepto"];
return null;
}
}
public System.Nullable<System.Decimal> total //tabla=rh_rpt_resumenxempleado
{
get
{
// If the value stored under total is neither a boxed decimal nor null, this unboxing cast throws
// InvalidCastException.
if(ContainsKey("total")) return (System.Nullable<System.Decimal>)this["total"];
return null;
}
}
}
} //namespace serie.e
