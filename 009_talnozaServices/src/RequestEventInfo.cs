/*
 * Plain mutable holder for one request's type, entity, action id, parameters and session, with
 * Cancel, Message and Result slots; it has no logic.
 */
using System;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;

namespace talnoza.Services
{
   public class RequestEventInfo
   {
      public RequestType Type { get; set; }
      public Entity Entity { get; set; }
      public string ActionId { get; set; }
      public Parameters Parameters { get; set; }
      public bool Cancel { get; set; }
      public string Message { get; set; }
      public SessionInfo Session { get; set; }
      public ActionResult Result { get; set; }
      /// <summary>
      /// Both verification values are held as strings, not booleans.
      /// </summary>
      public String UserVerified { get; set; }
      public String PermissionVerified { get; set; }

   }
}
