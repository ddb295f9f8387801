/*
 * Checks that Tools.getConfig reads a JSON config into a dictionary of strings, ints and booleans,
 * and that it throws FileNotFoundException naming the path once the file is gone. Also checks that
 * the Devkron services settings load from the repository's machine/configs folder after
 * Paths.Configs is pointed there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using talnoza.Devkron.Config;
using talnoza.Misc;
using Xunit;

namespace Core.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void GetConfigReadsTypedValuesAndReportsMissingFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "cfg_" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(file, "{ \"se_app_name\": \"serie.e\", \"PWD_App\": \"0123\", \"correo_puerto\": 587, \"Correo_UsarSSL\": true }");
            try
            {
                Dictionary<string, object> c = Tools.getConfig(file);
                Assert.Equal("serie.e", (string)c["se_app_name"]);
                Assert.Equal("0123", (string)c["PWD_App"]);
                // The cast unboxes, so it passes only if the number is stored as a boxed int, not
                // as long or double.
                Assert.Equal(587, (int)c["correo_puerto"]);
                Assert.True((bool)c["Correo_UsarSSL"]);
            }
            finally { File.Delete(file); }
            FileNotFoundException ex = Assert.Throws<FileNotFoundException>(() => Tools.getConfig(file));
            Assert.Contains(file, ex.Message);
        }

        [Fact]
        public void DevkronConfigReadsTheShippedFile()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Enterprise.sln"))) root = Path.GetDirectoryName(root);
            // Set before Load so the shipped files are the ones read.
            talnoza.Machine.Paths.Configs = Path.Combine(root, "machine", "configs");
            ConfigServicesBase.Load();

            Assert.StartsWith("http://127.0.0.1:", ConfigDevkronServices.URLUpload());
            Assert.StartsWith("http://127.0.0.1:", ConfigDevkronServices.URLDownload());
            Assert.Equal("machine/files/", ConfigDevkronServices.BaseFolder());
            Assert.Equal("machine/sql_dic/dk.operative/", ConfigDevkronServices.sqlDicOperative());
        }
    }
}
