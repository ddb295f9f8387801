// Part of the stand-in for the PAC's cancellation REST endpoint (stubs/UvaServicios), which 016
// Procesos.CancelarCFDI posts to: JSON {cti, pwd, uuid, motivo, tipo, rfc, ctaTimb}, answered with
// JSON {success, message}. It checks the request as the SAT asks of a cancellation (account, UUID,
// reason 01-04 with the replacing UUID for 01, document kind), needs the issuer's CSD in the
// certificate folder to sign it, and keeps the cancelled UUIDs: a second request for one is refused.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UvaServicios
{
    public class Cancelaciones
    {
        private readonly Certificados certificados;
        private readonly Dictionary<string, DateTime> canceladas = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        private static readonly Regex Uuid = new Regex("^[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}$");
        private static readonly Regex Rfc = new Regex("^[A-ZÑ&]{3,4}[0-9]{6}[A-Z0-9]{3}$");

        public Cancelaciones(Certificados certificados)
        {
            this.certificados = certificados;
        }

        /// <summary>Answers one request: success and the message of the outcome.</summary>
        public KeyValuePair<bool, string> Solicitar(IDictionary<string, object> p)
        {
            Func<string, string> v = n => p != null && p.TryGetValue(n, out object o) && o != null ? o.ToString().Trim() : "";
            string uuid = v("uuid"), rfc = v("rfc").ToUpperInvariant(), motivo = v("motivo"), tipo = v("tipo").ToLowerInvariant();
            if (v("cti") == "" || v("pwd") == "") return No("Cuenta de timbrado o contraseña no indicada");
            if (!Uuid.IsMatch(uuid)) return No("El UUID '" + uuid + "' no es válido");
            if (!Rfc.IsMatch(rfc)) return No("El RFC emisor '" + rfc + "' no es válido");
            if (tipo != "cfdi" && tipo != "retenciones") return No("Tipo de documento desconocido: " + tipo);
            if (motivo != "01" && motivo != "02" && motivo != "03" && motivo != "04") return No("Motivo de cancelación no válido: " + motivo);
            if (motivo == "01" && !Uuid.IsMatch(v("folioSustitucion"))) return No("El motivo 01 requiere el UUID que sustituye al comprobante");
            if (certificados.Busca(rfc, null) == null) return No("No hay un certificado del RFC " + rfc + " para firmar la cancelación");
            lock (canceladas)
            {
                if (canceladas.TryGetValue(uuid, out DateTime cuando))
                    return No("El comprobante " + uuid.ToUpperInvariant() + " ya fue cancelado el " + cuando.ToString("yyyy-MM-ddTHH:mm:ss"));
                canceladas[uuid] = DateTime.Now;
            }
            return new KeyValuePair<bool, string>(true, "Comprobante " + uuid.ToUpperInvariant() + " cancelado (motivo " + motivo + ")");
        }

        private static KeyValuePair<bool, string> No(string mensaje)
        {
            return new KeyValuePair<bool, string>(false, mensaje);
        }
    }
}
