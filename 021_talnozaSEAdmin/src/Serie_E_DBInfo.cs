/*
 * Holds one Serie E database's name, id, owning NIC and StatusDB status code.
 */
namespace talnoza.SE.Admin
{
    public class Serie_E_DBInfo
    {
        public string nombre { get; set; }
        public string id { get; set; }
        public string nic { get; set; }
        public int status { get; set; }
    }
}
