/*
 * Thin wrappers over fastJSON that serialize any object to JSON text, with fastJSON extensions off
 * unless the caller asks for them, and parse JSON text into an untyped object.
 */
namespace talnoza.SE.ERP.ServiciosContabilidad
{
    public class JSON
    {
        public static string To(object rec)
        {
            fastJSON.JSONParameters c = new fastJSON.JSONParameters() { UseExtensions = false };
            return fastJSON.JSON.ToJSON(rec, c);
        }

        public static string To(object rec, bool useext)
        {
            fastJSON.JSONParameters c = new fastJSON.JSONParameters() { UseExtensions = useext };
            return fastJSON.JSON.ToJSON(rec, c);
        }

        public static object From(string data)
        {
            // Returns fastJSON's generic parse result rather than an instance of a caller-chosen
            // type.
            return fastJSON.JSON.Parse(data);
        }
    }
}
