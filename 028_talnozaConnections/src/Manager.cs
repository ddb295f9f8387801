using System;
using System.IO;

namespace talnoza.Connections
{
    /// <summary>
    /// Process-wide holder of the connection set. Storage is built on first use from
    /// TypeConnection (and QNameStorage, SqlDicPath), so set those after ResetStorage and before
    /// reading Storage.
    /// </summary>
    public static class Manager
    {
        private static IConnectionSet pStorage = null;
        private static eConnecction pType = eConnecction.Local;

        public static eConnecction TypeConnection
        {
            get { return pType; }
            set { pType = value; }
        }

        /// <summary>
        /// QName ("connection@application", found in the local connections file) of the database
        /// that holds the connections in the sqldic, Native and AccessThroughAPIREST modes.
        /// </summary>
        public static string QNameStorage { get; set; }

        /// <summary>
        /// SQL dictionary of the connections database: an XML file, or a folder holding
        /// ENGINE.xml. Empty means sql_dic/dk.operative/dk.connections in the machine folder.
        /// </summary>
        public static string SqlDicPath { get; set; }

        public static IConnectionSet Storage
        {
            get
            {
                if (pStorage == null)
                {
                    switch (pType)
                    {
                        case eConnecction.Local:
                        case eConnecction.AMS_Access:
                            pStorage = new LocalConnectionSet();
                            break;
                        default:
                            string dic = SqlDicPath;
                            if (string.IsNullOrWhiteSpace(dic))
                                dic = Path.Combine(talnoza.Machine.Paths.Machine, "sql_dic", "dk.operative", "dk.connections");
                            pStorage = new DBConnectionSet(QNameStorage, dic);
                            break;
                    }
                }
                return pStorage;
            }
        }

        public static void ResetStorage()
        {
            pStorage = null;
        }

        /// <summary>
        /// Makes the given set the one that Storage returns until the next ResetStorage.
        /// </summary>
        public static void setConnectionSet(IConnectionSet cnn)
        {
            pStorage = cnn;
        }
    }
}
