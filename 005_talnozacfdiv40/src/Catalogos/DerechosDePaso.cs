/*
 * Right-of-way catalog entry exposing three extra string attributes read through GetAtt, so each
 * reads as null when missing.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class DerechosDePaso : Base<DerechosDePaso>
    {
        public DerechosDePaso() : base() { }
        public DerechosDePaso(string clave, string valor) : base(clave, valor) { }
        // Atributos especiales
        public string Entre { get { return GetAtt("entre"); } set { Dictionary["entre"] = value.ToString(); } }
        public string Hasta { get { return GetAtt("hasta"); } set { Dictionary["hasta"] = value.ToString(); } }
        /// <summary>
        /// The JSON key uses an underscore, "otorga_recibe", unlike the property name.
        /// </summary>
        public string OtorgaRecibe { get { return GetAtt("otorga_recibe"); } set { Dictionary["otorga_recibe"] = value.ToString(); } }
    }
}
