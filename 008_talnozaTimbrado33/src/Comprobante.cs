using talnoza.Timbrado33.ws_timbrado33;
using System;
using System.Linq;

namespace talnoza.Timbrado33
{
    /// <summary>
    /// Permite timbrar, consultar y cancelar comprobantes fiscales
    /// </summary>
    public static class Comprobante
    {

        /// <summary>
        /// Devuelve un objeto que describe los datos contenidos en un documento XML.
        /// </summary>
        /// <param name="xmlOrFilePath">Contenido XML del documento o rura completa del archivo.</param>
        public static MetaCFDI MetaDatos(string xmlOrFilePath) {
            return new MetaCFDI(xmlOrFilePath);
        }

        /// <summary>
        /// Obtiene el documento xml timbrado(CFDI) almacenado en los servidores de Talnoza basado en su UUID
        /// </summary>
        /// <param name="IdCTI">Su id en Talnoza</param>
        /// <param name="PwdCTI">Clave de acceso al servicio</param>
        /// <param name="rfc_emisor">El RFC del emisor del documento, para identificar el carpeta dende se aloja el documento</param>
        /// <param name="uuid">Valor UUID generado por el PAC para el documento.</param>
        public static string ObtenerCFDI(string IdCTI, string PwdCTI, string rfc_emisor, string uuid)
        {
            // Each call creates a new web service proxy; null results and unsuccessful responses
            // both surface as exceptions.
            talnoza.Timbrado33.ws_timbrado33.Timbrar service = new talnoza.Timbrado33.ws_timbrado33.Timbrar();

            var res = service.ConsultarCFDI(talnoza.Timbrado33.ws_timbrado33.TipoDocSAT.CFDI, IdCTI, PwdCTI, uuid, rfc_emisor);

            if (res == null)
            {
                throw new Exception("Ocurrió un error durante la invocación del servicio Web de Talnoza");
            }
            if (!res.Success)
            {
                throw new Exception(res.Message);
            }
            return res.Data;
        }



        /// <summary>
        /// Obtiene el documento que contiene el acuse de recibo del SAT del CFDI en el SAT.
        /// </summary>
        /// <param name="IdCTI">Su id en Talnoza.</param>
        /// <param name="PwdCTI">Se clave de acceso al servicio.</param>
        /// <param name="rfc_emisor">El RFC del emisor del documento, para identificar el carpeta dende se aloja el documento.</param>
        /// <param name="uuid">Valor UUID generado por el PAC para el documento.</param>
        public static string ObtenerCR(string IdCTI, string PwdCTI, string rfc_emisor, string uuid)
        {
            talnoza.Timbrado33.ws_timbrado33.Timbrar service = new talnoza.Timbrado33.ws_timbrado33.Timbrar();

            var res = service.ConsultarCFDI(talnoza.Timbrado33.ws_timbrado33.TipoDocSAT.CR, IdCTI, PwdCTI, uuid, rfc_emisor);

            if (res == null)
            {
                throw new Exception("Ocurrió un error durante la invocación del servicio Web de Talnoza");
            }
            if (!res.Success)
            {
                throw new Exception(res.Message);
            }

            return res.Data;
        }
        
        
        /// <summary>
        /// Selecciona un certificado y su llave privada del almacén de Talnoza correspondiente
        /// al número de certificado indicado y firma y timbra el documento, devolviendo en UUID del documento timbrado.
        /// </summary>
        /// <param name="IdCTI">Su id en Talnoza</param>
        /// <param name="PwdCTI">Se clave de acceso al servicio</param>
        /// <param name="xml">Xml del documento a timbrar</param>
        public static IdComprobante Timbrar(string IdCTI, string PwdCTI, byte[] xml)
        {
            return Comprobante.TimbrarEx(IdCTI, PwdCTI, xml, "");
        }

        /// <summary>
        /// Selecciona un certificado y su llave privada del almacén de Talnoza correspondiente
        /// al número de certificado indicado y firma y timbra el documento, devolviendo en UUID del documento timbrado.
        /// </summary>
        /// <param name="IdCTI">Su id en Talnoza</param>
        /// <param name="PwdCTI">Se clave de acceso al servicio</param>
        /// <param name="xml">Xml del documento a timbrar</param>
        /// <param name="scode">Código del proyecto</param>
        public static IdComprobante TimbrarEx(string IdCTI, string PwdCTI, byte[] xml, string scode)
        {
            // A fresh 32-character hex GUID without dashes is used as the document Id, since
            // Timbrar rejects a blank Id.
            string refer = Guid.NewGuid().ToString("N");
            string data = Comprobante.Timbrar(IdCTI, PwdCTI, xml, refer, scode);
            return new IdComprobante(data, refer);
        }


        /// <summary>
        /// Selecciona un certificado y su llave privada del almacén de Talnoza correspondiente
        /// al número de certificado indicado y firma y timbra el documento, devolviendo en UUID del documento timbrado.
        /// </summary>
        /// <param name="IdCTI">Su id en Talnoza</param>
        /// <param name="PwdCTI">Se clave de acceso al servicio</param>
        /// <param name="xml">Xml del documento a timbrar</param>
        /// <param name="Id">Id del documento a timbrar: Es el identificador </param>
        public static string Timbrar(string IdCTI, string PwdCTI, byte[] xml, string Id)
        {
            return Timbrar(IdCTI, PwdCTI, xml, Id, "");
        }

        /// <summary>
        /// Selecciona un certificado y su llave privada del almacén de Talnoza correspondiente
        /// al número de certificado indicado y firma y timbra el documento, devolviendo en UUID del documento timbrado.
        /// </summary>
        /// <param name="IdCTI">Su id en Talnoza</param>
        /// <param name="PwdCTI">Se clave de acceso al servicio</param>
        /// <param name="xml">Xml del documento a timbrar</param>
        /// <param name="Id">Id del documento a timbrar: Es el identificador </param>
        /// <param name="scode">Código del proyecto</param>
        public static string Timbrar(string IdCTI, string PwdCTI, byte[] xml, string Id,string scode)
        {
            // Checked before any network call so the service is never invoked without an Id.
            if (String.IsNullOrWhiteSpace(Id)) {
                throw new Exception("Debe indicar un Id para el documento antes de invocar el servicio de timbrado");
            }

            talnoza.Timbrado33.ws_timbrado33.Timbrar service = new talnoza.Timbrado33.ws_timbrado33.Timbrar();
            talnoza.Timbrado33.ws_timbrado33.ActionResult res = null;

            // A non-blank project code selects TimbrarXD; blank or whitespace falls back to the
            // standard call.
            if (!String.IsNullOrWhiteSpace(scode))
            {
                res = service.TimbrarXD(IdCTI, PwdCTI, xml, Id, scode);
            }
            else {
                res = service.TimbrarStd(IdCTI, PwdCTI, xml, Id);
            }
            
            if (res == null)
            {
                throw new Exception("Ocurrió un error durante la invocación del servicio Web de Talnoza");
            }
            if (!res.Success)
            {
                throw new Exception(res.Message);
            }
            return res.Data;
        }

        /// <summary>
        /// Expects Data shaped as uuid|status|date|info, optionally followed by text after a slash
        /// or backslash that is discarded. Fewer than four fields throws IndexOutOfRange.
        /// </summary>
        private static infoCancelacion prepareInfoCancelacion(ActionResult r)
        {
            infoCancelacion ret = new infoCancelacion();
            // Falls back to 99 when the status field is empty or not numeric, which maps to
            // NoEncontrado.
            int status = 99;
            char[] sepChars = "/\\".ToArray();

            // Splitting on slashes first means a date containing '/' inside the first segment
            // would be cut, leaving fewer pipe fields.
            string[] infos = r.Data.Split(sepChars)[0].Split('|');

            if (!int.TryParse(infos[1], out status)) status = 99;

            switch (status)
            {
                case 0:
                    ret.Status = statusCancelacion.Cancelado;
                    break;
                case 1:
                    ret.Status = statusCancelacion.EnProceso;
                    break;
                case 50:
                    ret.Status = statusCancelacion.Denegado;
                    break;
                case 98:
                    ret.Status = statusCancelacion.Error;
                    break;
                default:
                    ret.Status = statusCancelacion.NoEncontrado;
                    break;
            }

            DateTime check = DateTime.Now;
            if (!DateTime.TryParse(infos[2], out check))
            {
                ret.FechaCancelacion = DateTime.Now;
            }
            else
            {
                ret.FechaCancelacion = check;
            }

            ret.UUID = infos[0];
            ret.Data = infos[3];

            return ret;
        }

        /// <summary>
        /// Sella y timbra el como recibo electrónico de pago con complemento de pagos
        /// el documento suministrado. Este método se utiliza para la emisión de recibos
        /// electrónicos de pago, para la cual se debe expedir una factura global a un dia despues de la emisión de un CFDi.
        /// Talnoza. 
        /// </summary>
        /// <param name="IdCTI">Proporcionado por Talnoza</param>
        /// <param name="PwdCTI">Proporcionado por Talnoza</param>
        /// <param name="xml">documento (CFDI v3.3) para timbrarse, resumen de los pagos recibidos en el dia</param>
        /// <param name="idDoc">Id interno o Folio del documento</param>
        /// <param name="NumCertificado">No. del certificado con el que se signará el documento</param>
        public static IdComprobante SellarYTimbrar(string IdCTI, string PwdCTI, byte[] xml,string idDoc,string NumCertificado)
        {
            // Unlike the other calls, a null result is not checked and fails with
            // NullReferenceException on Success.
            var service = new ws_timbrado33.Timbrar();
            var res = service.SellarYTimbrar(IdCTI, PwdCTI, idDoc, xml, NumCertificado);
            if(!res.Success)
            {
                throw new Timbrado33Exception(res.Message);
            }
            return new IdComprobante(res.Data, idDoc);
        }

        /// <summary>
        /// Aloja un nuevo certificado y su llave (.key) para emitir documentos con su Contpaq i Timbrado 3.3
        /// </summary>
        /// <param name="IdCTI">Proporcionado por Talnoza</param>
        /// <param name="Pwd">Proporcionado por Talnoza</param>
        /// <param name="cer">Contenido del archivo cer</param>
        /// <param name="key">Contenido del archivo .key</param>
        /// <param name="pwd">Clave de emisión del .key:CIEC</param>
        /// <param name="rfc">RCF del emisor del certificado.</param>
        public static void AlojarCertificado(string IdCTI, string Pwd,byte[] cer, byte[] key, string pwd, string rfc)
        {
            // Same as SellarYTimbrar: only Success is checked, a null result throws
            // NullReferenceException.
            var service = new ws_timbrado33.Timbrar();
            var res = service.AlojarCertificado(IdCTI, Pwd, cer, key, pwd, rfc);
            if (!res.Success)
            {
                throw new Timbrado33Exception(res.Message);
            }
            
        }

        /// <summary>
        /// Cancela el documento electronico (CFD) que se indique, utilizando el nuevo método de cancelación.
        /// Devuelve un objeto que describe el resultado de la solicitud de cancelación.
        /// </summary>
        /// <param name="IdCTI">Su id en Talnoza</param>
        /// <param name="PwdCTI">Se clave de acceso al servicio</param>
        /// <param name="RFC">RFC del cliente que hace la solicitud</param>
        /// <param name="UUID">Identificador único del comprobante emitido</param>
        /// <param name="NumCertificado">Número de certificado del emisor del comprobante a cancelar</param>
        public static infoCancelacion Cancelar(string IdCTI,string PwdCTI,string RFC,string UUID,string NumCertificado)
        {
            var service = new Timbrar();
            // Note the service expects UUID before RFC, the reverse of this method's parameter
            // order.
            ActionResult res = service.CancelarStd(IdCTI, PwdCTI, UUID, RFC, NumCertificado);
            
            if (res == null)
            {
                throw new Timbrado33Exception("Ocurrió un error durante la invocación del servicio Web de Talnoza");
            }
            if (!res.Success)
            {
                throw new Timbrado33Exception(res.Message);
            }
            return prepareInfoCancelacion(res);
        }
    }
}
