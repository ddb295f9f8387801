/// <summary>
/// Catálogo de comandos y parámetros de llamadas HTTP POST
/// al servicio remoto.
/// </summary>

namespace talnoza.Services
{
    /// <summary>
    /// Command names sent in the "cmd" form field. The request methods in RemoteServices write the
    /// same text as literals, while the completion handler compares the echoed command against
    /// these constants, so changing a value here without changing the matching literal stops that
    /// reply from being decoded.
    /// </summary>
    public static class CmdRemote
    {
        public const string get_result = "get_result";
        public const string get_entity = "get_entity";
        public const string put_entity = "put_entity";
        public const string put_action = "put_action";
        public const string del_entity = "del_entity";
        public const string Connect = "connect";
        public const string CheckPermission = "check_permission";
        /// <summary>
        /// AddPermission holds "get_temp_permission", which is the command AddTempPermission sends.
        /// </summary>
        public const string AddPermission = "get_temp_permission";
        public const string BurnPermission = "burn_temp_permission";

        /// <summary>
        /// The name and the text differ here; the text "new_entity" is what goes on the wire.
        /// </summary>
        public const string get_new_entity = "new_entity";
        public const string select_scalar = "select_scalar";
        public const string select_rows = "select_rows";
        public const string get_upload_path = "get_upload_path";
        public const string pull_file = "pull_file";
        public const string get_file_url = "get_file_url";
        public const string get_report_url = "get_report_url";
        public const string get_file_in_progress = "get_file_in_progress";
        public const string get_alternative_id = "get_alternative_id";

        public const string Disconnect = "disconnect";

        public const string getSession = "get_session";
    }
    /// <summary>
    /// Form field names for the POST body. RemoteServices writes the same strings as literals in
    /// its request dictionaries, so a rename must be made in both places.
    /// </summary>
    public static class HttpPost
    {
        public const string App = "app";
        /// <summary>
        /// Callers do not fill DB and App themselves; Post adds both by splitting Account at its
        /// last "@".
        /// </summary>
        public const string DB = "db";
        public const string Command = "cmd";
        public const string IdSession = "idses";
        public const string IdQuery = "qry";
        public const string Parameters = "params";
        public const string ResultType = "restype";
        public const string Expression = "exp";
        public const string Action = "act";
        public const string Type = "typ";
        public const string PkEntity = "pk";
        public const string Account = "acc";
        public const string User = "user";
        public const string Pwd = "pwd";
        public const string Entidad = "entity";
        public const string Permission = "permission";
        public const string GuidPermission = "guid";
        public const string AuthUser = "auth";
        public const string Msg = "msg";
        public const string DelFisico = "delfis";
        public const string LoadLevel = "loadLevel";
        public const string cmdSQL = "sql";
        public const string id_file = "id_file";
        public const string id_group = "id_group";
        public const string inout = "inout";
        public const string attributes = "attributes";
        public const string storage = "storage";
        public const string qnz = "qnz";
        public const string idz = "idz";
    }
}
