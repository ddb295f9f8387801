/*
 * Gives a Record typed access to three text fields, nombre, formula and notas, each stored in the
 * record's string-keyed dictionary. It also publishes comma-separated lists of the system,
 * updatable and read-only field names.
 */
using talnoza.API.DB;
using System.Collections;
using System.Collections.Generic;

namespace serie.e
{
    public class rh_variable : Record, IDictionary<string, object>
    {
        public rh_variable() : base()
        {
        }

        public string nombre
        {
            // Checking ContainsKey first makes an unset field read as null instead of going to the
            // indexer; a stored value that is not a string fails the cast.
            get
            {
                if ((this as IDictionary<string, object>).ContainsKey("nombre"))
                    return (string)(this as IDictionary<string, object>)["nombre"];
                return null;
            }
            set { (this as IDictionary<string, object>)["nombre"] = value; }
        }
        public string formula
        {
            get
            {
                if ((this as IDictionary<string, object>).ContainsKey("formula"))
                    return (string)(this as IDictionary<string, object>)["formula"];
                return null;
            }
            set { (this as IDictionary<string, object>)["formula"] = value; }
        }
        public string notas
        {
            get
            {
                if ((this as IDictionary<string, object>).ContainsKey("notas"))
                    return (string)(this as IDictionary<string, object>)["notas"];
                return null;
            }
            set { (this as IDictionary<string, object>)["notas"] = value; }
        }
        /// <summary>
        /// The new modifier hides the base member of the same name, so only a lookup through
        /// rh_variable gets this list.
        /// </summary>
        public static new string _Sys_Fields
        {
            get { return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver"; }
        }
        public static new string _Updatable_Fields
        {
            get { return "nombre,formula,notas"; }
        }

        public static new string _ReadOnly_Fields
        {
            get { return ""; }
        }
    }
}
