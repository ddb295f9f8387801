/*
 * Carries an action's outcome: success flag, message, numeric code and string data.
 */
namespace talnoza.Data.DataAccess
{
    public class ActionResult
    { 
        public bool Success { get; set; }
        public string Message { get; set; }
        public int ResponseCode { get; set; }
        public string Data { get; set; }
    }
}
