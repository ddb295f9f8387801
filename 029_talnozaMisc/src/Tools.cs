using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;

namespace talnoza.Misc
{
    public static class Tools
    {
        /// <summary>
        /// Reads a settings file: one JSON object whose members are the settings, typed by how
        /// they are written ("text" gives string, 25 gives int, true gives bool). A bare file
        /// name (e.g. "serie.e.config") is looked up in the machine configs folder
        /// (talnoza.Machine.Paths.Configs); a path is used as given. A missing file throws
        /// FileNotFoundException, so callers can retry the load later.
        /// </summary>
        public static Dictionary<string, object> getConfig(string nameOrPath)
        {
            string path = nameOrPath;
            if (Path.GetFileName(nameOrPath) == nameOrPath)
                path = Path.Combine(talnoza.Machine.Paths.Configs, nameOrPath);
            if (!File.Exists(path))
                throw new FileNotFoundException("No existe el archivo de configuración: " + path, path);
            object data = new JavaScriptSerializer().DeserializeObject(File.ReadAllText(path));
            Dictionary<string, object> result = data as Dictionary<string, object>;
            if (result == null)
                throw new FormatException("El archivo de configuración no contiene un objeto JSON: " + path);
            return result;
        }
    }
}
