/*
 * Event arguments for a finished async command; fields default to empty, null or false.
 */
using System;

namespace talnoza.Services
{
   public class CompletedAsyncCommand: EventArgs
   {
      public string Token = "";
      public object Response = null;
      public string Command = "";
      public bool Success = false;
      public string ResultType = "";
   }
}
