using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace talnoza.Connections.Adapters
{
    /// <summary>
    /// Finds the implementation of a data-access contract for an engine. An engine's adapter is
    /// the namespace talnoza.Connections.Adapters.ENGINE (for example MY_SQL) in this assembly or
    /// in the assembly file given.
    /// </summary>
    public static class AdaptersManager
    {
        /// <summary>
        /// A new instance of the public class of engineName's adapter that derives from or
        /// implements typeName (e.g. "talnoza.Data.DataAccess.Engine") and is built without
        /// arguments (Engine, Access), or null when the adapter has none.
        /// assemblyFile, when not empty, is an assembly searched before this one.
        /// </summary>
        public static object ImplementationOf(string engineName, string typeName, string assemblyFile)
        {
            if (string.IsNullOrWhiteSpace(engineName)) return null;
            List<Assembly> asms = new List<Assembly>();
            if (!string.IsNullOrWhiteSpace(assemblyFile)) asms.Add(Assembly.LoadFrom(assemblyFile));
            asms.Add(typeof(AdaptersManager).Assembly);
            string ns = "talnoza.Connections.Adapters." + engineName;
            foreach (Assembly asm in asms)
                foreach (Type t in asm.GetTypes())
                    if (t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null
                        && string.Equals(t.Namespace, ns, StringComparison.OrdinalIgnoreCase) && Is(t, typeName))
                        return Activator.CreateInstance(t);
            return null;
        }

        private static bool Is(Type t, string typeName)
        {
            for (Type b = t; b != null; b = b.BaseType)
                if (b.FullName == typeName) return true;
            foreach (Type i in t.GetInterfaces())
                if (i.FullName == typeName) return true;
            return false;
        }

        /// <summary>
        /// The UTF-8 bytes of the text in Base64; the form in which engine properties travel to
        /// IConnectionSet.AddConnection.
        /// </summary>
        public static string EncryptBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? ""));
        }

        internal static string DecryptBase64(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text ?? ""));
        }
    }
}
