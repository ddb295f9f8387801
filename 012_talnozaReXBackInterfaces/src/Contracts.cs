/*
 * Plain data carriers for the admin contract: a server entry, a database description and an
 * id/password pair, holding values without any checks.
 */
using talnoza.Login.Model;
namespace talnoza.ReXBack.Interfaces
{
    public class ServerAvailable
    {
        public ServerAvailable()
        {
            Id = string.Empty;
            Engine = string.Empty;
            Apps = string.Empty;
        }
        public string Id { get; set; }
        public string Engine { get; set; }
        public string Apps { get; set; }
        /// <summary>
        /// Formats as the id followed by the engine in brackets, for example Id "main" and Engine
        /// "sql" give "main [sql]".
        /// </summary>
        public override string ToString()
        {
            return Id + " [" + Engine + "]";
        }
    }

    /// <summary>
    /// Información referente a una base de datos RexBack
    /// </summary>
    public class DBInfo
    {
        public string FullName { get; set; }
        public string Name { get; set; }
        public string Engine { get; set; }
        public string Schema { get; set; }
        public DBInfo()
        {

        }
    }

    public class AuthKey
    {
        public string Id { get; set; }
        public string Pwd { get; set; }
    }
}
