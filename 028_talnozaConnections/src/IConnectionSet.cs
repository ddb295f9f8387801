using System.Collections.Generic;
using talnoza.Data.DataAccess;

namespace talnoza.Connections
{
    /// <summary>
    /// A set of named connections grouped by application; a qualified name (QName) is
    /// "connection@application".
    /// </summary>
    public interface IConnectionSet
    {
        /// <summary>
        /// A connected Access for the QName (errors of the connection are in its LastException),
        /// or null when the set has no such connection or engine.
        /// </summary>
        Access NewAccess(string qname);
        /// <summary>
        /// The engine of the QName with its properties set, or null when there is no such
        /// connection or engine.
        /// </summary>
        Engine NewEngine(string qname);
        List<string> Connections(string app);
        List<string> Applications();
        bool AddApplication(string app, string description);
        /// <summary>
        /// properties is the engine's GetProperties() text in Base64 (AdaptersManager.EncryptBase64).
        /// An existing connection of the same name is replaced.
        /// </summary>
        bool AddConnection(string app, string name, bool readOnly, string engine, string properties, string notes);
        bool DelConnection(string qname);
    }
}
