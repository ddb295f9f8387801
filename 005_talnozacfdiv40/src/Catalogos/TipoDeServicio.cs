/*
 * Service-type catalog entry exposing "contenedor" as an int parsed on every read, so a missing or
 * non-numeric value throws.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    using System.Collections.Generic;
    public class TipoDeServicio : Base<TipoDeServicio>
    {
        public TipoDeServicio() : base() { }
        public TipoDeServicio(string clave, string valor) : base(clave, valor) { }
        // Atributos especiales
        public int Contenedor { get { return int.Parse(GetAtt("contenedor")); } set { Dictionary["contenedor"] = value.ToString(); } }
    }
}
