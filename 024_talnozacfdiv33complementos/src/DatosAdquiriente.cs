/*
 * Builds a DatosAdquiriente element with a CoproSocConyugalE attribute that starts as null. It
 * also creates two children up front, a DatosUnAdquiriente and a DatosAdquirientesCopSC, stored
 * under fixed keys that the typed properties read and replace.
 */
using talnoza.cfdi.v33;
namespace talnoza.cfdi.v33.complementos{
public class DatosAdquiriente : ElementCFDI {
public DatosAdquiriente() {
Prefix = "notariospublicos";
Id = "DatosAdquiriente";
Attributes.Add("CoproSocConyugalE", null);
var datosUnAdquirienteChild = new DatosUnAdquiriente();
var datosAdquirientesCopSC = new DatosAdquirientesCopSC();
datosAdquirientesCopSC.Prefix = "notariospublicos";
datosAdquirientesCopSC.Id = "DatosAdquirientesCopSC";
Childs.Add("DatosUnAdquiriente", datosUnAdquirienteChild);
Childs.Add("DatosAdquirientesCopSC", datosAdquirientesCopSC);}
public string CoproSocConyugalE { get { return Attributes["CoproSocConyugalE"]; } set { Attributes["CoproSocConyugalE"] = value; }}
/// <summary>
/// The getter casts the child stored under its fixed key. The setter overwrites that same key, so a
/// replacement takes the place of the child the constructor created.
/// </summary>
public DatosUnAdquiriente datosUnAdquiriente { get{ return (DatosUnAdquiriente)Childs["DatosUnAdquiriente"]; } set{ Childs["DatosUnAdquiriente"] = value; } }
public DatosAdquirientesCopSC datosAdquirientesCopSC { get{ return (DatosAdquirientesCopSC)Childs["DatosAdquirientesCopSC"]; } set{ Childs["DatosAdquirientesCopSC"] = value; } }
}
}
