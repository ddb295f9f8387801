/*
 * Models a DatosAdquirientesCopSC container that starts with no children and gathers
 * DatosAdquirienteCopSC entries one call at a time through addDatosAdquirienteCopSC. Each entry
 * holds Nombre, ApellidoPaterno, ApellidoMaterno, RFC, CURP and Porcentaje attributes, registered
 * as null and read through matching properties.
 */
using talnoza.cfdi.v33;
namespace talnoza.cfdi.v33.complementos{
public class DatosAdquirientesCopSC : ElementCFDI {
public DatosAdquirientesCopSC() {
Prefix = "notariospublicos";
Id = "DatosAdquirientesCopSC"; }
public void addDatosAdquirienteCopSC(DatosAdquirienteCopSC datos){
// The key comes from the child count at call time: the first entry gets DatosAdquirienteCopSC_0
// and the second gets DatosAdquirienteCopSC_1.
Childs.Add(string.Format("DatosAdquirienteCopSC_{0}", this.Childs.Count), datos);}
}
public class DatosAdquirienteCopSC : ElementCFDI {
public DatosAdquirienteCopSC() {
Prefix = "notariospublicos";
Id = "DatosAdquirienteCopSC";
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
// Null attributes concatenate as empty text, so an entry with only Nombre set still keeps its
// separators and ends in a bare %.
return Nombre + " " +  ApellidoPaterno + " " +  ApellidoMaterno + " " +  RFC  + " " +  CURP + " %" +  Porcentaje;}
}
}
