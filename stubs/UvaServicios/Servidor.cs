// Part of stubs/UvaServicios, the stand-in for the UVA certificate web service and the PAC's
// cancellation REST endpoint that 016 calls: the HTTP side on 127.0.0.1. A POST to .../uva.asmx is
// the UVA SOAP 1.1 service (document/literal, wrapped, namespace http://tempuri.org/, as 016's UVAWS
// proxy calls it; ObtenerCertificado only, the operation the payroll pack uses); a POST to
// .../comprobantes/cancelaciones/solicitar/ is the cancellation endpoint (JSON).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Newtonsoft.Json;

namespace UvaServicios
{
    public class Servidor : IDisposable
    {
        private const string NS_SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string NS_SERVICIO = "http://tempuri.org/";
        public const string RutaCancelacion = "/comprobantes/cancelaciones/solicitar/";

        private readonly Certificados certificados;
        private readonly Cancelaciones cancelaciones;
        private HttpListener listener;

        public string UrlUva { get; private set; }
        public string UrlCancelacion { get; private set; }

        public Servidor(Certificados certificados, Cancelaciones cancelaciones)
        {
            this.certificados = certificados;
            this.cancelaciones = cancelaciones;
        }

        public void Iniciar(int puerto)
        {
            string raiz = "http://127.0.0.1:" + puerto;
            UrlUva = raiz + "/uvaws/uva.asmx";
            UrlCancelacion = raiz + RutaCancelacion;
            listener = new HttpListener();
            listener.Prefixes.Add(raiz + "/");
            listener.Start();
            new Thread(Escuchar) { IsBackground = true, Name = "UvaServicios" }.Start();
        }

        private void Escuchar()
        {
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { break; }
                ThreadPool.QueueUserWorkItem(_ => Atender(ctx));
            }
        }

        private void Atender(HttpListenerContext ctx)
        {
            string ruta = ctx.Request.Url.AbsolutePath;
            try
            {
                if (ctx.Request.HttpMethod != "POST")
                    PacTimbrado.Soap.Responder(ctx, 200, "text/plain; charset=utf-8", "UvaServicios: servicio de certificados (uva.asmx) y cancelaciones (" + RutaCancelacion + "), sustitutos locales");
                else if (ruta.EndsWith(RutaCancelacion, StringComparison.OrdinalIgnoreCase) || ruta.EndsWith(RutaCancelacion.TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
                    Cancelar(ctx);
                else if (ruta.EndsWith(".asmx", StringComparison.OrdinalIgnoreCase))
                    Soap(ctx);
                else
                    PacTimbrado.Soap.Responder(ctx, 404, "text/plain; charset=utf-8", "No existe " + ruta);
            }
            catch (Exception ex)
            {
                try { PacTimbrado.Soap.Responder(ctx, 500, "text/plain; charset=utf-8", ex.Message); } catch (Exception) { }
            }
        }

        private void Cancelar(HttpListenerContext ctx)
        {
            string cuerpo;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) cuerpo = r.ReadToEnd();
            KeyValuePair<bool, string> res;
            try
            {
                var p = JsonConvert.DeserializeObject<Dictionary<string, object>>(cuerpo);
                res = cancelaciones.Solicitar(p == null ? null : new Dictionary<string, object>(p, StringComparer.OrdinalIgnoreCase));
            }
            catch (JsonException ex)
            {
                res = new KeyValuePair<bool, string>(false, "La solicitud no es JSON válido: " + ex.Message);
            }
            string json = JsonConvert.SerializeObject(new Dictionary<string, object> { { "success", res.Key }, { "message", res.Value } });
            PacTimbrado.Soap.Responder(ctx, 200, "application/json; charset=utf-8", json);
        }

        private void Soap(HttpListenerContext ctx)
        {
            int estado = 200;
            string respuesta;
            try
            {
                var doc = new XmlDocument();
                doc.Load(ctx.Request.InputStream);
                var nsm = new XmlNamespaceManager(doc.NameTable);
                nsm.AddNamespace("soap", NS_SOAP);
                var op = doc.SelectSingleNode("/soap:Envelope/soap:Body/*", nsm) as XmlElement;
                if (op == null) throw new InvalidOperationException("La solicitud no trae un cuerpo SOAP");
                // This stub serves only ObtenerCertificado; any other operation of the UVA
                // service, which the real service would carry out, gets a SOAP fault with HTTP 500
                // here.
                if (op.LocalName != "ObtenerCertificado") throw new InvalidOperationException("Operación no disponible en el sustituto: " + op.LocalName);
                Csd csd = certificados.Obtener(Parametro(op, "rfc"), Parametro(op, "numero"), Parametro(op, "uva_pwd"));
                respuesta = Envolver(csd);
            }
            catch (Exception ex)
            {
                estado = 500;
                respuesta = PacTimbrado.Soap.Falla(ex.Message);
            }
            PacTimbrado.Soap.Responder(ctx, estado, "text/xml; charset=utf-8", respuesta);
        }

        private static string Parametro(XmlElement op, string nombre)
        {
            foreach (XmlNode n in op.ChildNodes)
                if (n is XmlElement e && e.LocalName == nombre) return e.InnerText;
            return null;
        }

        private static string Envolver(Csd csd)
        {
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", NS_SOAP);
                w.WriteStartElement("soap", "Body", NS_SOAP);
                w.WriteStartElement("ObtenerCertificadoResponse", NS_SERVICIO);
                w.WriteStartElement("ObtenerCertificadoResult", NS_SERVICIO);
                w.WriteElementString("cer", NS_SERVICIO, Convert.ToBase64String(csd.Cer));
                w.WriteElementString("key", NS_SERVICIO, Convert.ToBase64String(csd.Key));
                w.WriteElementString("pwd", NS_SERVICIO, csd.Pwd);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + sb;
        }

        public void Dispose()
        {
            HttpListener l = listener;
            listener = null;
            if (l != null) l.Close();
        }
    }
}
