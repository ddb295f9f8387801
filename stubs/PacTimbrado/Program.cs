// Stand-in for the PAC (the CFDI stamping web service that 008_talnozaTimbrado33 calls through
// ws_timbrado33.Timbrar): starts ServidorPac on 127.0.0.1 and serves until stopped.
//   mono PacTimbrado.exe [--port 8933] [--xslt path/to/cadenaoriginal_4_0.xslt] [--rfc-pac RFC]
// Without --port it uses the appSettings key "puerto" of PacTimbrado.exe.config, else 8933.
using System;
using System.Configuration;
using System.Threading;

namespace PacTimbrado
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int puerto = 8933;
            string conf = ConfigurationManager.AppSettings["puerto"];
            if (!string.IsNullOrEmpty(conf)) puerto = int.Parse(conf);
            string xslt = ConfigurationManager.AppSettings["xslt"];
            string rfcPac = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": puerto = int.Parse(args[i + 1]); break;
                    case "--xslt": xslt = args[i + 1]; break;
                    case "--rfc-pac": rfcPac = args[i + 1]; break;
                    default: Console.Error.WriteLine("Opción desconocida: " + args[i]); return 2;
                }
            }
            var timbrador = new Timbrador(string.IsNullOrEmpty(xslt) ? null : new CadenaOriginal(xslt));
            if (rfcPac != null) timbrador.RfcProvCertif = rfcPac;
            using (var servidor = new ServidorPac(timbrador))
            {
                servidor.Iniciar(puerto);
                Console.WriteLine("PacTimbrado escuchando en " + servidor.Url);
                var fin = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; fin.Set(); };
                fin.WaitOne();
            }
            return 0;
        }
    }
}
