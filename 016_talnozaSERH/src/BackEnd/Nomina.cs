/*
 * Exposes three payroll backend operations, all sharing one lazily opened database connection. The
 * first turns a serialized payroll sheet into a saved header record and hands the rest of the
 * generation to a background thread. The second stamps each row of a receipt request and gives
 * each row a sequential folio. The third cancels stamped documents listed by UUID and marks each
 * one cancelled in rh_cfdi. OpenConnection must run before any database call. Every failure
 * reaches the caller as a k.DKException, either the original one or a new one wrapping the caught
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Text;

using dk=talnoza.API.DB;
using k=talnoza.Devkron;
using o=talnoza.SE.Admin;
using p=talnoza.SE.RH.Data;
using e=serie.e;

using Convert=System.Convert;

namespace talnoza.SE.RH.BackEnd
{
  public class Nomina : k.ServicePack
  {
    public string FullQName()
    {
      // Builds the qualified name used to open the database. With repo "srv", Connection "c1" and
      // Application "rh" it returns "srv/c1@rh". With a blank repo it returns "c1@rh".
      string loc_repo = o.DB.Config.var_se_cnn_repo.Trim();
      if(!string.IsNullOrWhiteSpace(loc_repo))loc_repo+="/";
      return loc_repo + Connection+"@"+Application;
    }

    public string Application
    {
      get;
      set;
    }

    public string Connection
    {
      get;
      set;
    }

    public string Session
    {
      get;
      set;
    }

    public string uriClient
    {
      get;
      set;
    }

    public string uriServer
    {
      get;
      set;
    }

    public bool Debug
    {
      get;
      set;
    }

    public string DebugUser
    {
      get;
      set;
    }

    public string DebugPWD
    {
      get;
      set;
    }

    /// <summary>
    /// The connection shared by every operation on this instance. It is created once by
    /// OpenConnection and then reused, including by the background generation thread.
    /// </summary>
    dk.Devkron dkDataBase
    {
      get;
      set;
    }

    void OpenConnection()
    {
      // The connection is built only when none exists, so changing Debug, Connection or Session
      // after the first call does not reconnect. Debug mode logs in with DebugUser and DebugPWD,
      // and normal mode uses the Session token.
      if (dkDataBase == null)
      {
        if (Debug) dkDataBase = new dk.Devkron(FullQName(), DebugUser, DebugPWD);
        else dkDataBase = new dk.Devkron(FullQName(), Session);
      }
    }

    // ===============================PROCESOS==================================

    public int ProcesarNomina(string datos)
    {
      // The thread is started and never joined. The method returns the new header id while
      // generation may still be running.
      Thread t=null;
      try
      {
        dkl.DataTable hoja = (dkl.DataTable)dkl.DataTable.CreateFromString(datos);
        OpenConnection();
        var encabezado = new e.rh_nomina();
        encabezado.nombre = hoja.TableName;
        // These casts need the sheet properties to already hold DateTime values. A missing or
        // differently typed property throws, and the outer catch wraps it.
        encabezado.inicio = (DateTime)hoja.Properties["inicio"];
        encabezado.fin = (DateTime)hoja.Properties["fin"];
        encabezado.fpago = (DateTime)hoja.Properties["fpago"];
        encabezado.dias = Convert.ToDecimal(hoja.Properties["dias"]);
        // A missing entity property becomes an empty string rather than null.
        encabezado.sat_entidad = (hoja.Properties["sat_clave_entidad_federativa"] ?? "").ToString();
        encabezado.status = 1;
        // The payroll type is resolved by name from the sheet's nombre_tipo property into its
        // rh_tipo_nomina key.
        encabezado.ref_tipo = dkDataBase.GetInt("Select sys_pk From rh_tipo_nomina where nombre=@p_nombre;", new dk.Record("p_nombre", hoja.Properties["nombre_tipo"]));
        dkDataBase.Save("rh_nomina", encabezado);

        // The worker receives the same connection, sheet and saved header. Exceptions raised
        // inside GenerarNomina happen on that thread and never reach the catch below.
        t=new Thread(() => talnoza.SE.RH.BackEnd_V40.Procesos.GenerarNomina(dkDataBase,hoja,encabezado));
        t.Start();
        // The returned id is read from the header's sys_pk entry after the Save above.
        return Convert.ToInt32(encabezado["sys_pk"]);
      }
      catch (Exception exce)
      {
        // Rolls back only when a connection exists and a transaction is still open, so failures
        // before OpenConnection skip the rollback.
        if (dkDataBase != null && dkDataBase.IsTransactionInProgress) dkDataBase.RollBack();
        if (exce is k.DKException) throw exce;
        throw new k.DKException(exce);
      }
    }

    public string TimbrarRecibo(string SolicitudReciboCFDI, bool deterAlPrimerError, bool obtenerXML)
    {
      try
      {
        OpenConnection();

        p.SolicitudCFDINomina solicitudRecibocfdi = new p.SolicitudCFDINomina();
        solicitudRecibocfdi.FromString(SolicitudReciboCFDI);
        // A blank series defaults to "N".
        if (string.IsNullOrWhiteSpace(solicitudRecibocfdi.Serie)) solicitudRecibocfdi.Serie = "N";
        // The addenda arrives as base64 UTF-8 and is decoded for stamping. It is re-encoded below
        // so the reply uses the same form.
        if (!string.IsNullOrWhiteSpace(solicitudRecibocfdi.Addenda)) solicitudRecibocfdi.Addenda = Encoding.UTF8.GetString(Convert.FromBase64String(solicitudRecibocfdi.Addenda));

        // The series is normalized by trimming, upper-casing and removing inner spaces, so " n 1 "
        // becomes "N1".
        solicitudRecibocfdi.Serie = solicitudRecibocfdi.Serie.Trim().ToUpper().Replace(" ", "");
        // UltimoFolio starts one below FolioInicial and is increased before each row. With
        // FolioInicial 100 and three rows, the rows get 100, 101 and 102. A row that fails still
        // uses up its folio.
        solicitudRecibocfdi.UltimoFolio = solicitudRecibocfdi.FolioInicial - 1;
        for (int RecibosCFDINominaRenglon = 0; RecibosCFDINominaRenglon < solicitudRecibocfdi.Rows.Count; RecibosCFDINominaRenglon++)
        {
          try
          {
            solicitudRecibocfdi.UltimoFolio++;
            talnoza.SE.RH.BackEnd_V40.Procesos.TimbrarRecibo(dkDataBase,solicitudRecibocfdi,RecibosCFDINominaRenglon,obtenerXML);
          }
          catch (Exception exce)
          {
            // The failure is recorded on the row itself. The loop continues with the next row
            // unless deterAlPrimerError is set, in which case the whole request fails.
            solicitudRecibocfdi.Rows[RecibosCFDINominaRenglon]["error_info"]=exce.Message;
            if (deterAlPrimerError) throw exce;
          }
        }
        if (!string.IsNullOrWhiteSpace(solicitudRecibocfdi.Addenda)) solicitudRecibocfdi.Addenda = Convert.ToBase64String(Encoding.UTF8.GetBytes(solicitudRecibocfdi.Addenda));
        return solicitudRecibocfdi.ToString();
      }
      catch (Exception exce)
      {
        if (exce is k.DKException) throw exce;
        throw new k.DKException(exce);
      }
    }

    public bool CancelarRecibos(string uuids)
    {
      try
      {
        // The emitter is read from Connection before the list is validated or the database is
        // opened.
        o.EmisorFactuDesk loc_emisor = new o.EmisorFactuDesk(Connection,false);
        if (string.IsNullOrWhiteSpace(uuids)) throw new k.DKException("La lista de UUIDs está vacía");
        // Semicolons and commas both separate UUIDs, and spaces are removed, so "a; b,,c" yields
        // a, b and c. A list made only of separators is rejected on the next line.
        string[] loc_uuids = uuids.Replace(";", ",").Replace(" ", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        if (loc_uuids.Length == 0) throw new k.DKException("La lista de UUIDs está vacía");
        OpenConnection();

        foreach (string loc_uuid in loc_uuids)
        {
          var loc_rh_cfdi=new e.rh_cfdi();
          // Only rows not yet marked cancelled are matched, so a UUID that was already cancelled
          // fails here instead of being sent again.
          dk.Record rec=dkDataBase.GetRecord("Select * from rh_cfdi where uuid=@uuid and not ifnull(cancelado,false);",new dk.Record("uuid",loc_uuid));
          if(rec==null)throw new Exception("No se encontro el documento a cancelar o bien ya fue cancelado");
          loc_rh_cfdi.AddFrom(rec);
          if (!loc_rh_cfdi.ContainsKey("sys_pk")) throw new k.DKException("No se pudo recuperar información de " + loc_uuid+" no existe en la base de datos o ya ha sido cancelado");
          // The cancellation request is sent with the emitter's credentials and the RFC in upper
          // case. The reply is a JSON text that is parsed on the next line.
          string cvs_respuesta = talnoza.SE.RH.BackEnd_V40.Procesos.CancelarCFDI(loc_emisor.CTI, loc_emisor.CTI_PWD, loc_emisor.RFC.ToUpper(), loc_uuid, "cfdi", "02");
          var response = (IDictionary<string,object>)global::Devkron.Serialize.JSON.From(cvs_respuesta);
          // A failed reply stops the loop. UUIDs processed earlier in the same call stay saved as
          // cancelled.
          if (!Convert.ToBoolean(response["success"]))
          {
            throw new Exception(response["message"].ToString());  // Genera un error en la respuesta recibida
          }
          // The record is marked cancelled and saved only after the remote service reports
          // success.
          loc_rh_cfdi.fcancelacion = DateTime.Now;
          loc_rh_cfdi.cancelado = true;
          dkDataBase.Save("rh_cfdi",loc_rh_cfdi);
        } 
        // True is returned only when every UUID was cancelled. Any failure surfaces as an
        // exception instead.
        return true;
      }
      catch (Exception exce)
      {
        if (exce is k.DKException) throw exce;
        throw new k.DKException(exce);
      }
    }

  }
}
