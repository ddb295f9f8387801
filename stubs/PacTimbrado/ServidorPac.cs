// Part of the PAC stand-in (stubs/PacTimbrado): the SOAP 1.1 endpoint (document/literal, wrapped,
// namespace http://tempuri.org/) of the operations that 008 ws_timbrado33.Timbrar calls:
// ConsultarCFDI, TimbrarXD, TimbrarStd, SellarYTimbrar, AlojarCertificado, CancelarStd.
// HttpListener on 127.0.0.1 only; any path answers.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace PacTimbrado
{
    public class ServidorPac : IDisposable
    {
        private const string NS_SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string NS_SERVICIO = "http://tempuri.org/";

        private readonly Timbrador timbrador;
        private HttpListener listener;
        private Thread hilo;

        public string Url { get; private set; }

        public ServidorPac(Timbrador timbrador)
        {
            this.timbrador = timbrador;
        }

        public void Iniciar(int puerto)
        {
            Url = "http://127.0.0.1:" + puerto + "/Timbrar.asmx";
            listener = new HttpListener();
            // The prefix takes every path on the port, so a request to any path reaches the
            // operations, whereas an ASP.NET .asmx service answers only at its own address.
            listener.Prefixes.Add("http://127.0.0.1:" + puerto + "/");
            listener.Start();
            hilo = new Thread(Escuchar) { IsBackground = true, Name = "PacTimbrado" };
            hilo.Start();
        }

        private void Escuchar()
        {
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(_ => Atender(ctx));
            }
        }

        private void Atender(HttpListenerContext ctx)
        {
            int estado = 200;
            string respuesta;
            try
            {
                if (ctx.Request.HttpMethod != "POST")
                {
                    // Every request that is not a POST, a ?WSDL request included, gets only this
                    // plain text, unlike an ASP.NET .asmx service, which answers ?WSDL with its
                    // service description.
                    PacTimbrado.Soap.Responder(ctx, 200, "text/plain; charset=utf-8", "PacTimbrado: servicio SOAP de timbrado (sustituto local)");
                    return;
                }
                var doc = new XmlDocument();
                doc.Load(ctx.Request.InputStream);
                var nsm = new XmlNamespaceManager(doc.NameTable);
                nsm.AddNamespace("soap", NS_SOAP);
                var op = doc.SelectSingleNode("/soap:Envelope/soap:Body/*", nsm) as XmlElement;
                if (op == null) throw new InvalidOperationException("La solicitud no trae un cuerpo SOAP");
                Resultado r = Invocar(op);
                respuesta = Envolver(op.LocalName, r);
            }
            catch (Exception ex)
            {
                estado = 500;
                respuesta = PacTimbrado.Soap.Falla(ex.Message);
            }
            PacTimbrado.Soap.Responder(ctx, estado, "text/xml; charset=utf-8", respuesta);
        }

        private Resultado Invocar(XmlElement op)
        {
            Func<string, string> s = n => Parametro(op, n);
            Func<string, byte[]> b = n => { string v = Parametro(op, n); return v == null ? null : Convert.FromBase64String(v); };
            switch (op.LocalName)
            {
                case "TimbrarStd": return timbrador.Timbrar(s("IdCTI"), s("PwdCTI"), b("xml"), s("Id"), "");
                case "TimbrarXD": return timbrador.Timbrar(s("IdCTI"), s("PwdCTI"), b("xml"), s("Id"), s("scode"));
                case "SellarYTimbrar": return timbrador.SellarYTimbrar(s("IdCTI"), s("PwdCTI"), s("idDoc"), b("xml"), s("NumCertificado"));
                case "AlojarCertificado": return timbrador.AlojarCertificado(s("IdCTI"), s("PwdCTI"), b("cer"), b("key"), s("pwd"), s("rfc"));
                case "ConsultarCFDI": return timbrador.ConsultarCFDI(s("tipo"), s("IdCTI"), s("PwdCTI"), s("uuid"), s("rfc_emisor"));
                case "CancelarStd": return timbrador.CancelarStd(s("IdCTI"), s("PwdCTI"), s("UUID"), s("RFC"), s("NumCertificado"));
                default: throw new InvalidOperationException("Operación desconocida: " + op.LocalName);
            }
        }

        private static string Parametro(XmlElement op, string nombre)
        {
            foreach (XmlNode n in op.ChildNodes)
                if (n is XmlElement e && e.LocalName == nombre) return e.InnerText;
            return null;
        }

        private static string Envolver(string operacion, Resultado r)
        {
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", NS_SOAP);
                w.WriteStartElement("soap", "Body", NS_SOAP);
                w.WriteStartElement(operacion + "Response", NS_SERVICIO);
                w.WriteStartElement(operacion + "Result", NS_SERVICIO);
                w.WriteElementString("Success", NS_SERVICIO, r.Success ? "true" : "false");
                if (r.Message != null) w.WriteElementString("Message", NS_SERVICIO, r.Message);
                if (r.Data != null) w.WriteElementString("Data", NS_SERVICIO, r.Data);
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
