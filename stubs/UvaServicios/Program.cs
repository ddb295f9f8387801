// Stand-in for two outside services that the payroll pack (016_talnozaSERH) calls: the UVA
// certificate web service (SOAP uva.asmx, ObtenerCertificado) and the PAC's cancellation REST
// endpoint (POST comprobantes/cancelaciones/solicitar/). Starts Servidor on 127.0.0.1 and serves
// until stopped:
//   mono UvaServicios.exe [--port 8934] [--certs folder-with-<name>.cer/.key/.pwd] [--uva-pwd clave]
using System;
using System.Threading;

namespace UvaServicios
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int puerto = 8934;
            string carpeta = "certs";
            string uvaPwd = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": puerto = int.Parse(args[i + 1]); break;
                    case "--certs": carpeta = args[i + 1]; break;
                    case "--uva-pwd": uvaPwd = args[i + 1]; break;
                    default: Console.Error.WriteLine("Opción desconocida: " + args[i]); return 2;
                }
            }
            var certificados = new Certificados(carpeta) { ClaveUva = uvaPwd };
            using (var servidor = new Servidor(certificados, new Cancelaciones(certificados)))
            {
                servidor.Iniciar(puerto);
                Console.WriteLine("UvaServicios escuchando en " + servidor.UrlUva + " y " + servidor.UrlCancelacion);
                var fin = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; fin.Set(); };
                fin.WaitOne();
            }
            return 0;
        }
    }
}
