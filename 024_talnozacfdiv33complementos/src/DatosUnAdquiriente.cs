/*
 * Models a single DatosUnAdquiriente element with Nombre, ApellidoPaterno, ApellidoMaterno, RFC
 * and CURP attributes. The constructor registers all of them as null, and matching properties read
 * and write them through Attributes.
 */
using talnoza.cfdi.v33;
namespace talnoza.cfdi.v33.complementos{
public class DatosUnAdquiriente : ElementCFDI {
public DatosUnAdquiriente() {
Prefix = "notariospublicos";
Id = "DatosUnAdquiriente";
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
// Unset attributes concatenate as empty strings, so the result keeps all four separating spaces
// even when nothing is filled in.
return Nombre + " " +  ApellidoPaterno + " " +  ApellidoMaterno + " " +  RFC  + " " +  CURP ;}
}
}
