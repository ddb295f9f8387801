/*
 * Resolves the service's file paths and URLs from the settings exposed by ConfigServicesBase,
 * replacing the %ProgramData% token with the machine's common application data folder.
 * DevkronServerFile first looks for a file beside the executing assembly, then uses the configured
 * value, then uses the machine folder. BaseFolder falls back to the schemas folder when the
 * configured directory is blank. Every method reads ConfigServicesBase properties, and those load
 * the config file on first use.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.IO;
using System.Reflection;

namespace talnoza.Devkron.Config {
    public class ConfigDevkronServices {

        public static IDictionary<string, object> Data { get { return ConfigServicesBase.Data; } }

        public static string sqlDicOperative() {
            string ret;

            ret = ConfigServicesBase.var_dk_svc_path_sqldic_operative;
            // The folder is trimmed of a trailing backslash so the separator that follows the
            // token in the configured value is the only one.
            ret = ret.Replace(@"%ProgramData%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).TrimEnd(new char[] { '\\' }));

            return ret;
        }

        public static string sqlDicConnections() {
            string ret;

            ret = ConfigServicesBase.var_dk_svc_path_sqldic_connections;
            ret = ret.Replace(@"%ProgramData%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).TrimEnd(new char[] { '\\' }));

            return ret;
        }

        public static string DevkronServerFile() {
            string fileServer;

            // The key value is combined with the assembly's own folder; if it is already a rooted
            // path, Path.Combine returns it unchanged.
            fileServer = Path.Combine(AssemblyDirectory, talnoza.Machine.Paths.KeyValues["server.devkron"]);
            if (File.Exists(fileServer))
                return fileServer;
            else {
                fileServer = ConfigServicesBase.var_server_devkron;
                // Unlike the other methods, this also trims a trailing forward slash.
                fileServer = fileServer.Replace(@"%ProgramData%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).TrimEnd(new char[] { '\\' }).TrimEnd(new char[] { '/' }));
                // A blank result can only come from a configured blank value, because
                // var_server_devkron supplies a machine-folder default when the key is absent.
                if (String.IsNullOrWhiteSpace(fileServer))
                    return Path.Combine(talnoza.Machine.Paths.Machine, talnoza.Machine.Paths.KeyValues["server.devkron"]);
                else
                    return fileServer;
            }
        }

        public static string AssemblyDirectory {
            get {
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                // The code base is a file URI, so escaped characters are restored; for example,
                // %20 becomes a space before the directory is taken.
                string path = Uri.UnescapeDataString(uri.Path);

                return Path.GetDirectoryName(path);
            }
        }

        public static string EXEReport(string defValue = null) {
            string path = ConfigServicesBase.var_dk_tool_report;
            path = path.Replace(@"%ProgramData%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).TrimEnd(new char[] { '\\' }));

            return path;
        }

        public static string QNameAsFolder() {
            return "qname";
        }

        public static string BaseFolder() {
            string baseFolder = ConfigServicesBase.var_dk_files_dir;
            baseFolder = baseFolder.Replace(@"%ProgramData%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).TrimEnd(new char[] { '\\' }));

            // var_dk_files_dir throws when the key is missing, so this fallback only applies when
            // the key is present but blank.
            if(String.IsNullOrWhiteSpace(baseFolder))
                return talnoza.Machine.Paths.Schemas;
            else
                return baseFolder;
        }

        public static string URLDownload(string defValue = null) {
            // The URL is returned as configured, without %ProgramData% expansion, and the call
            // throws when neither the config file nor the machine key values define it.
            return ConfigServicesBase.var_dk_files_url_download;
        }

        public static string URLUpload(string defValue = null) {
            return ConfigServicesBase.var_dk_files_url_upload;
        }
    }
}
