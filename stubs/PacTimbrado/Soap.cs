// Part of the stand-ins of stubs/ that answer SOAP over HttpListener on 127.0.0.1 (PacTimbrado,
// and UvaServicios, which compiles this file too): the SOAP 1.1 fault and the writing of a reply.
using System.Net;
using System.Text;
using System.Xml;

namespace PacTimbrado
{
    internal static class Soap
    {
        private const string NS_SOAP = "http://schemas.xmlsoap.org/soap/envelope/";

        public static string Falla(string mensaje)
        {
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", NS_SOAP);
                w.WriteStartElement("soap", "Body", NS_SOAP);
                w.WriteStartElement("soap", "Fault", NS_SOAP);
                w.WriteElementString("faultcode", "soap:Client");
                w.WriteElementString("faultstring", mensaje);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + sb;
        }

        public static void Responder(HttpListenerContext ctx, int estado, string tipo, string cuerpo)
        {
            byte[] datos = new UTF8Encoding(false).GetBytes(cuerpo);
            ctx.Response.StatusCode = estado;
            ctx.Response.ContentType = tipo;
            ctx.Response.ContentLength64 = datos.Length;
            ctx.Response.OutputStream.Write(datos, 0, datos.Length);
            ctx.Response.OutputStream.Close();
        }
    }
}
