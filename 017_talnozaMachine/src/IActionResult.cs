/*
 * Read-only contract for a result carrying data, message, success flag, response code and id.
 */
namespace talnoza.Machine
{
    public interface IActionResult
    {
        string Data { get; }
        string Message { get; }
        bool Success { get; }
        int ResponseCode { get; }
        string Id { get; }
    }
}
