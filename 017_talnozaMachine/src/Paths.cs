/*
 * Works out a machine's folder layout from a key/value file next to the executing assembly,
 * falling back to folders under the common application data folder. ReloadConfig parses 'key >
 * value' lines into a shared case-insensitive dictionary and copies five known keys into the
 * static path fields. Each path property loads that file once on first use. It then either expands
 * '$' in its configured value to the assembly directory or builds a default from another property,
 * so Tools, Log and Configs default beneath Machine, which defaults beneath Talnoza. Resolve fills
 * in %tokens% from Talnoza and the machine's _paths.xml, and Redir lets a folder point elsewhere.
 * All state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

namespace talnoza.Machine
{
    public static class Paths
    {
        static string TalnozaPath = "";
        static string SchemasPath = "";
        /// <summary>
        /// Set by the first ReloadConfig; LoadConfig then does nothing until ReloadConfig is called
        /// again directly.
        /// </summary>
        static bool loaded = false;

        /// <summary>
        /// Replaces %Talnoza%, then each %id% from machine\_paths.xml in file order, then applies
        /// one redirect. A token inside a substituted value is replaced only if a later entry
        /// matches it.
        /// </summary>
        public static string Resolve(string path)
        {
            try
            {
                // Loading first ensures Talnoza reflects paths.cfg before it is used in both the
                // token and the _paths.xml location.
                LoadConfig(); // load configured paths to properties
                path = path.Replace("%Talnoza%", Talnoza);
                string pathsXmlFile = System.IO.Path.Combine(Talnoza, "machine", "_paths.xml");
                // Without _paths.xml only %Talnoza% is substituted.
                if (!System.IO.File.Exists(pathsXmlFile)) return Redir(path);
                // load paths configuration
                talnoza_paths paths = talnoza_paths.LoadFromFile(pathsXmlFile);
                // enumerate configured paths
                foreach (t_path p in paths.path) 
                    path = path.Replace("%" + p.id + "%", p.path);
                return Redir(path);
            } catch(System.Exception) {
                // Any failure, such as malformed XML, returns path as it stood at that point, so
                // substitutions already applied are kept.
                return path;
            }
        }

        /// <summary>
        /// Checks if there's a redirection set on the _dir.redir file (for the given path).
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string Redir(string path) {
            LoadConfig(); // load paths data
            // The redirect file is looked up inside the given folder itself, e.g. a path of
            // C:\data looks for C:\data\_dir.redir.
            string redirFilePath = System.IO.Path.Combine(path, "_dir.redir");
            if (System.IO.File.Exists(redirFilePath)) {
                string r = System.IO.File.ReadAllText(redirFilePath);
                if (!string.IsNullOrWhiteSpace(r)) {
                    r = r.Trim();
                    // A redirect whose target folder does not exist is ignored and the original
                    // path is returned; the target is not checked for a further _dir.redir.
                    if (System.IO.Directory.Exists(r)) {
                        // if the redir'ed path exists, we'll use it
                        path = r;
                    }
                }
            }
            return path;
        }

        static string ConfigsPath = "";
        static string ToolsPath = "";
        static string LogPath = "";
        static string MachinePath = "";

        /// <summary>
        /// Filled by ReloadConfig with every parsed pair, including keys that no property reads.
        /// </summary>
        static Dictionary<string, string> _pairs = null;
        
        public static IDictionary<string, string> KeyValues {
            get {
                LoadConfig();
                // Callers receive the live dictionary, so entries they add or change are what
                // ResolveKeyValue later sees.
                if (_pairs == null) _pairs = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                return _pairs;
            }
        }

        static string pathsConfigFile;

        public static string PathsConfigFile
        {
            get
            {
                // Changing this after the first load has no effect until ReloadConfig is called.
                if (!string.IsNullOrWhiteSpace(pathsConfigFile)) return pathsConfigFile;
                return System.IO.Path.Combine(AssemblyDirectory, "paths.cfg");
            }
            set
            {
                pathsConfigFile = value;
            }
        }

        public static void LoadConfig() {
            if (!loaded) ReloadConfig();
        }

        public static void ReloadConfig() {
            string cfg = PathsConfigFile;
            // if it's stored in the executable directory
            loaded = true;
            if (System.IO.File.Exists(cfg)) {
                try {
                    string[] lines = System.IO.File.ReadAllLines(cfg);
                    if (lines != null) {
                        foreach(string l in lines) {
                            if (string.IsNullOrWhiteSpace(l)) continue; // skip empty lines
                            // Splitting on '>' turns 'tools > $\bin' into key 'tools' and value
                            // '$\bin'; text after a second '>' is dropped.
                            string[] pair = l.Trim().Split(new char[] { '>' }); // separate key-value
                            if (pair != null) if (pair.Length > 1) {
                                string k = pair[0].Trim();
                                string s = pair[1].Trim();
                                if (string.IsNullOrWhiteSpace(k)) continue; // skip empty keys
                                // Only a '#' after the first character of the key causes the line
                                // to be skipped.
                                if (k.IndexOf('#') > 0) continue; // skip comments
                                if (_pairs == null) _pairs = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                                // Later lines overwrite earlier ones with the same key, and pairs
                                // from a previous load stay unless overwritten.
                                _pairs[k] = s;
                            }
                        }
                    }
                    // Only these five keys set path properties; the raw values are stored and '$'
                    // is expanded later by each getter.
                    if (_pairs.ContainsKey("talnoza")) Talnoza = _pairs["talnoza"];
                    if (_pairs.ContainsKey("schemas")) Schemas = _pairs["schemas"];
                    if (_pairs.ContainsKey("configs")) Configs = _pairs["configs"];
                    if (_pairs.ContainsKey("machine")) Machine = _pairs["machine"];
                    if (_pairs.ContainsKey("tools")) Tools = _pairs["tools"];
                } catch(System.Exception) { }
            }
            // set defaults
            if (_pairs == null) _pairs = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            // Ensures this key always resolves, mapping to its own name unless the file configures
            // it.
            if (!_pairs.ContainsKey("server.devkron")) _pairs["server.devkron"] = "server.devkron";
        }

        /// <summary> Talnoza folder path. If not set, will default to the Talnoza folder inside the common application data folder</summary>
        public static string Talnoza {
            get {
                LoadConfig();
                if (!string.IsNullOrWhiteSpace(TalnozaPath)) {
                    // With an assembly directory of C:\app, a value of '$\data' becomes
                    // C:\app\data; trailing slashes are trimmed first to avoid doubling them.
                    return TalnozaPath.Replace("$", AssemblyDirectory.TrimEnd(new char[] { '\\' }).TrimEnd(new char[] { '/' }));
                } else {
                    // commont application data
                    string ret = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Talnoza");
                    return ret;
                }
            }
            // Stores the value unexpanded; also called by ReloadConfig when the file sets
            // 'talnoza'.
            set {TalnozaPath = value;}
        }

        public static string AssemblyDirectory {
            get {
                // CodeBase is a URI, so its path is unescaped before taking the directory, turning
                // %20 back into spaces.
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                System.UriBuilder uri = new System.UriBuilder(codeBase);
                string path = System.Uri.UnescapeDataString(uri.Path);
                return System.IO.Path.GetDirectoryName(path);
            }
        }

        public static string Tools {
            get { 
                LoadConfig();
                if (!string.IsNullOrWhiteSpace(ToolsPath)) {
                    return ToolsPath.Replace("$", AssemblyDirectory.TrimEnd(new char[] { '\\' }).TrimEnd(new char[] { '/' })); 
                } else
                    return System.IO.Path.Combine(Machine, "tools"); 
            }
            set {ToolsPath = value;}
        }

        /// <summary>
        /// Directly pick a folder path by a key in the paths pairs (the strings before the > sign).
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string ResolveKeyValue(string key) {
            LoadConfig();
            // Lookup is case-insensitive because the dictionary was created with an invariant
            // ignore-case comparer.
            if (!_pairs.ContainsKey(key)) return string.Empty;
            // A key present with a blank value also yields empty, so callers cannot tell it apart
            // from a missing key.
            if (!string.IsNullOrWhiteSpace(_pairs[key])) {
                return _pairs[key].Replace("$", AssemblyDirectory.TrimEnd(new char[] { '\\' }).TrimEnd(new char[] { '/' })); 
            }
            // if not configured, return empty
            return string.Empty;
        }

        public static string Log {
            get { 
                LoadConfig();
                if (!string.IsNullOrWhiteSpace(LogPath)) {
                    return LogPath.Replace("$", AssemblyDirectory.TrimEnd(new char[] { '\\' }).TrimEnd(new char[] { '/' })); 
                } else
                    return System.IO.Path.Combine(Machine, "log"); 
            }
            set {LogPath = value;}
        }

        public static string Configs {
            get { 
                LoadConfig();
                if (!string.IsNullOrWhiteSpace(ConfigsPath)) {
                    return ConfigsPath.Replace("$", AssemblyDirectory.TrimEnd(new char[] { '\\' }).TrimEnd(new char[] { '/' })); 
                } else
                    return System.IO.Path.Combine(Machine, "configs"); 
            }
            set {ConfigsPath = value;}
        }

        public static string Machine {
            get { 
                LoadConfig();
                if (!string.IsNullOrWhiteSpace(MachinePath)) {
                    return MachinePath.Replace("$", AssemblyDirectory.TrimEnd(new char[] { '\\' }).TrimEnd(new char[] { '/' })); 
                } else
                    return System.IO.Path.Combine(Talnoza, "machine"); 
            }
            set { MachinePath = value; }
        }

        public static string Schemas {
            get { 
                LoadConfig();
                if (!string.IsNullOrWhiteSpace(SchemasPath)) {
                    return SchemasPath.Replace("$", AssemblyDirectory.TrimEnd(new char[] { '\\' }).TrimEnd(new char[] { '/' })); 
                } else {
                    // Unlike the others, this default ignores the Talnoza setting and passes
                    // through Redir.
                    string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Talnoza", "machine", "schemas");
                    return Redir(path);
                }
            }
            set {SchemasPath = value;}
        }
    }
}
