/*
 * Loads a key/value config file from the machine's configs folder on first access and exposes each
 * setting as a static property with its own fallback. The two sqldic paths, the server file and
 * the report tool fall back to paths under the machine folder or to machine key values. The two
 * URLs fall back to machine key values and throw when those are missing too. The files directory
 * and the key have no fallback and throw. All state is the shared dictionary and the loaded flag.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.IO;

namespace talnoza.Devkron.Config {
    public class ConfigServicesBase {

        private static bool _loaded = false;
        private static Dictionary<string, object> _configs;

        /// <summary>
        /// This is null until a property getter or Load has run.
        /// </summary>
        public static IDictionary<string, object> Data { get { return _configs; } }

        #region variables content

        public static string var_server_devkron {
            get {
                // The first getter call loads the file; later calls reuse the same dictionary.
                if (!_loaded) Load();
                if (_configs.ContainsKey("server.devkron"))
                    return (string)_configs["server.devkron"];
                else
                    return Path.Combine(talnoza.Machine.Paths.Machine, talnoza.Machine.Paths.KeyValues["server.devkron"]);
            }
        }

        public static string var_dk_svc_path_sqldic_operative {
            get {
                if (!_loaded) Load();
                if (_configs.ContainsKey("dk.svc.path.sqldic.operative"))
                    return (string)_configs["dk.svc.path.sqldic.operative"];
                else
                    return Path.Combine(talnoza.Machine.Paths.Machine, @"sql_dic\dk.operative\");
            }
        }

        public static string var_dk_svc_path_sqldic_connections {
            get {
                if (!_loaded) Load();
                if (_configs.ContainsKey("dk.svc.path.sqldic.connections"))
                    return (string)_configs["dk.svc.path.sqldic.connections"];
                else
                    if (talnoza.Machine.Paths.KeyValues.ContainsKey("db_cnn_repo_sqldic"))
                        return talnoza.Machine.Paths.ResolveKeyValue("db_cnn_repo_sqldic");
                    else
                        return Path.Combine(talnoza.Machine.Paths.Machine, @"sql_dic\dk.operative\dk.connections\");
            }
        }

        public static string var_dk_tool_report {
            get {
                if (!_loaded) Load();
                if (_configs.ContainsKey("dk.tool.report"))
                    return (string)_configs["dk.tool.report"];
                else
                    return Path.Combine(talnoza.Machine.Paths.Machine, "report.exe");
            }
        }

        public static string var_dk_files_url_upload {
            get {
                if (!_loaded) Load();
                if (_configs.ContainsKey("dk.files.url.upload"))
                    return (string)_configs["dk.files.url.upload"];
                else
                    if(talnoza.Machine.Paths.KeyValues.ContainsKey("dk.files.url.upload"))
                        return talnoza.Machine.Paths.KeyValues["dk.files.url.upload"];
                    else
                        throw new Exception("Se requiere configurar: [dk.files.url.upload] URL de subida");
            }
        }

        public static string var_dk_files_url_download {
            get {
                if (!_loaded) Load();
                if (_configs.ContainsKey("dk.files.url.download"))
                    return (string)_configs["dk.files.url.download"];
                else
                    if(talnoza.Machine.Paths.KeyValues.ContainsKey("dk.files.url.download"))
                        return talnoza.Machine.Paths.KeyValues["dk.files.url.download"];
                    else
                        throw new Exception("Se requiere configurar: [dk.files.url.download] URL de descarga");
            }
        }

        public static string var_dk_files_dir {
            get {
                if (!_loaded) Load();
                if (_configs.ContainsKey("dk.files.dir"))
                    return (string)_configs["dk.files.dir"];
                else
                    throw new Exception("Se requiere configurar: [dk.files.dir] Ubicación de archivos");
            }
        }

        /// <summary>
        /// The key that the service's folder tokens are encrypted with; it has no default.
        /// </summary>
        public static string var_dk_svc_key {
            get {
                if (!_loaded) Load();
                if (_configs.ContainsKey("dk.svc.key"))
                    return (string)_configs["dk.svc.key"];
                else
                    throw new Exception("Se requiere configurar: [dk.svc.key] Clave de cifrado");
            }
        }


        #endregion

        public static void Load() {
            // Calling Load again rereads the file and replaces the dictionary.
            _configs = talnoza.Misc.Tools.getConfig(Path.Combine(talnoza.Machine.Paths.Configs, "devkron.services.config"));
            // The flag is set only after getConfig returns, so if reading fails, the next property
            // access tries to load again.
            _loaded = true;
        }
    }
}
