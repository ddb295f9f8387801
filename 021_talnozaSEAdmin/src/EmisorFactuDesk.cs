/*
 * Loads the billing identity for a customer database. Given a catalog id, it reads the owning NIC,
 * then that customer's RFC and name from the catalog. It then opens the FactuDesk database named
 * after the RFC and reads two configuration values into CTI and CTI_PWD. Each stage wraps its
 * failure in its own exception, and only the FactuDesk stage can be suppressed.
 */
using System;
using System.Linq;
using talnoza.API.DB;
using System.Data;
using ApiDatabase = talnoza.API.DB.Database;

namespace talnoza.SE.Admin
{
    public class EmisorFactuDesk
    {
        public string RFC { get; set; }
        public string Nombre { get; set; }
        public string NIC { get; set; }
        /// <summary>
        /// CTI and CTI_PWD stay null when the FactuDesk stage fails with ignoreErrorUVA set, or
        /// when the configuration rows are absent.
        /// </summary>
        public string CTI { get; set; }
        public string CTI_PWD { get; set; }
        public string SEDBID { get; set; }

        /// <summary>
        /// Example: var_se_cnn_repo "repo" and RFC "ABC123" give "repo/z_abc123@uvav2". A blank
        /// repo gives "z_abc123@uvav2".
        /// </summary>
        public string UVAFullQName()
        {
            string s = DB.Config.var_se_cnn_repo.Trim();
            if (!string.IsNullOrWhiteSpace(s)) s += "/";
            return s + "z_" + RFC.ToLower() + "@uvav2";
        }

        /// <summary>
        /// The steps must run in order: NIC before RFC, and RFC before UVAFullQName.
        /// </summary>
        public EmisorFactuDesk(string SEDataBaseId, bool ignoreErrorUVA = false)
        {
            ApiDatabase EpifaniaDB = null;
            try
            {
                EpifaniaDB = new ApiDatabase(DB.Config.var_qname_epifania);
                NIC = EpifaniaDB.GetStr("Select nic from epifania.serie_dbs where id=@id", new Record { {"id",SEDataBaseId} });
                SEDBID = SEDataBaseId;
            }
            catch (Exception ex)
            {
                throw new Exception("Error durante la conexión a Epifanía", ex);
            }
            // An id with no catalog row, or a row with a blank nic, stops here.
            if (string.IsNullOrWhiteSpace(NIC)) throw new Exception("El ID de base de datos no está relacionado con ningún NIC");

            try
            {
                Record rFact = EpifaniaDB.GetRecord("Select rfc,nombre from epifania.cliente where codigo=@nic;", new Record { { "nic", NIC } });
                RFC = rFact["rfc"].ToString();
                Nombre = rFact["nombre"].ToString();
            } catch(Exception ex)
            {
                throw new Exception("No se pudieron recuperar datos del NIC "+ NIC, ex);
            }

            try
            {
                ApiDatabase fdesk = new ApiDatabase(UVAFullQName());
                DataTable vars = fdesk.GetTable("select varname, varvalue from configuraciones where varname='FXCuentaCFDI' or varname='FXPWDCuentaCFDI';", null);
                // Variable names are compared case-insensitively. A null value becomes an empty
                // string.
                foreach (DataRow r in vars.Rows)
                {
                    if (r["varname"].ToString().ToLower() == "FXCuentaCFDI".ToLower()) CTI = (r["varvalue"] ?? "").ToString();
                    if (r["varname"].ToString().ToLower() == "FXPWDCuentaCFDI".ToLower()) CTI_PWD = (r["varvalue"] ?? "").ToString();
                }
            }
            catch (Exception ex)
            {
                if(!ignoreErrorUVA) throw new Exception("No se pudo establecer una conexión con la base de datos de FactuDesk", ex);
            }
        }
    }
}
