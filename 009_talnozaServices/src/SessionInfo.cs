/*
 * Read-only record of a session's user, id and application space, stamped with its creation time.
 */
using System;

namespace talnoza.Services
{
   public class SessionInfo
   {
      private DateTime pSince;
      public DateTime Since
      {
         get { return pSince; }
      }

      private string pUserID;
      public string UserID
      {
         get { return pUserID; }
      }

      private string pID;
      public string ID
      {
         get { return pID; }
      }

      private string pAppSpace;
      public string AppSpace
      {
         get { return pAppSpace; }
      }

      public SessionInfo(string user, string session, string appspace)
      {
         // Since takes local time from DateTime.Now at construction, and no member can change it
         // afterwards.
         pSince = DateTime.Now;
         pUserID = user;
         pID = session;
         pAppSpace = appspace;
      }
   }
}
