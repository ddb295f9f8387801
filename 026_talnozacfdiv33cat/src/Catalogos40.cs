// SiNoOpcional and Ambito are the enums of the 4.0 library's catalogs (talnoza.cfdi.v40.Catalogos).
global using SiNoOpcional = talnoza.cfdi.v40.Catalogos.SiNoOpcional;
global using Ambito = talnoza.cfdi.v40.Catalogos.Ambito;
