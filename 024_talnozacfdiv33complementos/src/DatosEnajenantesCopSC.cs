/*
 * Models a DatosEnajenantesCopSC container that collects DatosEnajenanteCopSC entries added
 * through addDatosEnajenanteCopSC. Each entry holds Nombre, ApellidoPaterno, ApellidoMaterno, RFC,
 * CURP and Porcentaje attributes, registered as null and exposed through matching properties.
 */
using System;
using talnoza.cfdi.v33;
namespace talnoza.cfdi.v33.complementos{
public class DatosEnajenantesCopSC : ElementCFDI {
public DatosEnajenantesCopSC() {
Prefix = "notariospublicos";
Id = "DatosEnajenantesCopSC"; }
public void addDatosEnajenanteCopSC(DatosEnajenanteCopSC datos){
// Each entry is keyed by a new GUID written as 32 hex digits without hyphens. The key therefore
// carries no position and does not depend on how many children already exist.
Childs.Add(Guid.NewGuid().ToString("N"), datos);}
}
public class DatosEnajenanteCopSC : ElementCFDI {
public DatosEnajenanteCopSC() {
Prefix = "notariospublicos";
Id = "DatosEnajenanteCopSC";
Attributes.Add("Nombre", null);
Attributes.Add("ApellidoPaterno", null);
Attributes.Add("ApellidoMaterno", null);
Attributes.Add("RFC", null);
Attributes.Add("CURP", null);
Attributes.Add("Porcentaje", null); }
public string Nombre { get { return Attributes["Nombre"]; } set { Attributes["Nombre"] = value; }}
public string ApellidoPaterno { get { return Attributes["ApellidoPaterno"]; } set { Attributes["ApellidoPaterno"] = value; }}
public string ApellidoMaterno { get { return Attributes["ApellidoMaterno"]; } set { Attributes["ApellidoMaterno"] = value; }}
public string RFC { get { return Attributes["RFC"]; } set { Attributes["RFC"] = value; }}
public string CURP { get { return Attributes["CURP"]; } set { Attributes["CURP"] = value; }}
public string Porcentaje { get { return Attributes["Porcentaje"]; } set { Attributes["Porcentaje"] = value; }}
public override string ToString() { 
// Porcentaje follows a literal % sign, so a Porcentaje of 50 ends the text in %50. Unset
// attributes appear as empty text.
return Nombre + " " +  ApellidoPaterno + " " +  ApellidoMaterno + " " +  RFC  + " " +  CURP + " %" +  Porcentaje;}
}
}
