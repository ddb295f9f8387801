/*
 * Defines a ParcialesConstruccion complement carrying Version and NumPerLicoAut attributes and an
 * Inmueble child with nine address attributes that start as null. The parameterless constructor
 * presets prefix, id and Version 1.0 and creates the Inmueble child. The parameterized constructor
 * instead records the namespace declarations, the schema location, stNamespace and stxsd, and adds
 * neither NumPerLicoAut nor an Inmueble child.
 */
using talnoza.cfdi.v33;
namespace talnoza.cfdi.v33.complementos{
public class ParcialesConstruccion : Complemento {
public ParcialesConstruccion() {
Prefix = "servicioparcial";
Id = "parcialesconstruccion";
Attributes.Add("Version", "1.0");
Attributes.Add("NumPerLicoAut", null);
var inmuebleChild = new Inmueble();
Childs.Add("Inmueble", inmuebleChild); }
/// <summary>
/// Both the caller's xmlns and xsd feed the attributes below as well as the stNamespace and stxsd
/// fields.
/// </summary>
public ParcialesConstruccion(string id, string prefix, string version, string xmlns, string xsd) {
Id = id;
Prefix = prefix;
// Same "Version" attribute name as in the default constructor.
Attributes.Add("Version", version);
Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
// The namespace and XSD are joined by one space, so xmlns "a" with xsd "b.xsd" gives "a b.xsd".
Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
// Declares the caller's prefix so that names using that prefix bind to xmlns.
Attributes.Add("xmlns:"+prefix, xmlns);
this.stNamespace = xmlns;
this.stxsd = xsd;}
public string NumPerLicoAut { get { return Attributes["NumPerLicoAut"]; } set { Attributes["NumPerLicoAut"] = value; }}
/// <summary>
/// The setter replaces whatever Inmueble is stored under the fixed key Inmueble.
/// </summary>
public Inmueble inmueble { get{ return (Inmueble)Childs["Inmueble"]; } set{ Childs["Inmueble"] = value; } }
public class Inmueble : ElementCFDI {
public Inmueble() {
Prefix = "servicioparcial";
Id = "Inmueble";
Attributes.Add("Calle", null);
Attributes.Add("NoExterior", null);
Attributes.Add("NoInterior", null);
Attributes.Add("Colonia", null);
Attributes.Add("Localidad", null);
Attributes.Add("Referencia", null);
Attributes.Add("Municipio", null);
Attributes.Add("Estado", null);
Attributes.Add("CodigoPostal", null); }
public string Calle { get { return Attributes["Calle"]; } set { Attributes["Calle"] = value; }}
public string NoExterior { get { return Attributes["NoExterior"]; } set { Attributes["NoExterior"] = value; }}
public string NoInterior { get { return Attributes["NoInterior"]; } set { Attributes["NoInterior"] = value; }}
public string Colonia { get { return Attributes["Colonia"]; } set { Attributes["Colonia"] = value; }}
public string Localidad { get { return Attributes["Localidad"]; } set { Attributes["Localidad"] = value; }}
public string Referencia { get { return Attributes["Referencia"]; } set { Attributes["Referencia"] = value; }}
public string Municipio { get { return Attributes["Municipio"]; } set { Attributes["Municipio"] = value; }}
public string Estado { get { return Attributes["Estado"]; } set { Attributes["Estado"] = value; }}
public string CodigoPostal { get { return Attributes["CodigoPostal"]; } set { Attributes["CodigoPostal"] = value; }}
}
}
}
