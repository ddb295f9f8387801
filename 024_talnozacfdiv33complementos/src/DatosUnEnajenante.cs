/*
 * Models a single DatosUnEnajenante element whose five attributes (Nombre, ApellidoPaterno,
 * ApellidoMaterno, RFC and CURP) are registered as null. Each has a property that reads or writes
 * its Attributes entry by name.
 */
using talnoza.cfdi.v33;
namespace talnoza.cfdi.v33.complementos{
public class DatosUnEnajenante : ElementCFDI {
public DatosUnEnajenante() {
Prefix = "notariospublicos";
Id = "DatosUnEnajenante";
Attributes.Add("Nombre", null);
Attributes.Add("ApellidoPaterno", null);
Attributes.Add("ApellidoMaterno", null);
Attributes.Add("RFC", null);
Attributes.Add("CURP", null); }
public string Nombre { get { return Attributes["Nombre"]; } set { Attributes["Nombre"] = value; }}
public string ApellidoPaterno { get { return Attributes["ApellidoPaterno"]; } set { Attributes["ApellidoPaterno"] = value; }}
public string ApellidoMaterno { get { return Attributes["ApellidoMaterno"]; } set { Attributes["ApellidoMaterno"] = value; }}
public string RFC { get { return Attributes["RFC"]; } set { Attributes["RFC"] = value; }}
public string CURP { get { return Attributes["CURP"]; } set { Attributes["CURP"] = value; }}
public override string ToString() { 
// The text joins the five values with single spaces, and a null value adds nothing but its
// surrounding space.
return Nombre + " " +  ApellidoPaterno + " " +  ApellidoMaterno + " " +  RFC  + " " +  CURP ;}
}
}
