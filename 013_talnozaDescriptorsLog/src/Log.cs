/*
 * Appends timestamped or raw text to a log file and creates the file's folder on first write.
 * LogBase holds the target path and line ending. The two derived classes only pick a path under
 * the common application data folder when they are constructed: one path per schema name, and one
 * per day of construction. Each write opens the file, appends, flushes and closes it, and any
 * exception inside the write is silently discarded.
 */
using System;
using System.IO;

namespace talnoza.Descriptors.Log {
    public class LogBase {
        public string FileName { get; set; }
        public string EndLine { get; set; }
        public LogBase() {
            // The default ending is CRLF on every platform, and FileName stays null until AddText
            // chooses one.
            EndLine = "\r\n";
        }
        public LogBase(string fileName) {
            FileName = fileName;
            EndLine = "\r\n";
        }
        public void AddLine(string txt) {
            // The timestamp uses the current culture's default date-time format.
            AddText("[" + DateTime.Now.ToString() + "] " + txt + EndLine);
        }
        public void AddText(string text) {
            StreamWriter w = null;
            try {
                if (String.IsNullOrWhiteSpace(FileName)) {
                    // A random GUID-named file is chosen once and stored, so later calls on the
                    // same instance append to that same file.
                    FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "talnoza", "machine", "log", Guid.NewGuid().ToString("N") + ".log");
                }
                // The folder is created only when the file is missing and the path has a directory
                // part, so a bare file name is written relative to the working directory.
                if (!File.Exists(FileName) && !String.IsNullOrWhiteSpace(Path.GetDirectoryName(FileName)) && !Directory.Exists(Path.GetDirectoryName(FileName))) {
                    Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                }
                w = File.AppendText(FileName);
                w.Write(text);
                w.Flush();
            } catch (Exception) {
            } finally {
                // Close also runs after a failed write, which releases the handle.
                if (w != null) {
                    w.Close();
                }
            }
        }
    }
    public class LogSchema: LogBase {
        public LogSchema(string qname) {
            // Each instance built without a name gets its own GUID file.
            init(qname, Guid.NewGuid().ToString("N"), "log");
        }
        public LogSchema(string qname, string ext) {
            init(qname, Guid.NewGuid().ToString("N"), ext);
        }
        public LogSchema(string qname, string name, string ext) {
            init(qname, name, ext);
        }
        private void init(string qname, string name, string ext) {
            FileName = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "talnoza", "machine", "schemas", qname, "log",
                        name + "." + ext
                        );
        }
    }
    public class LogByDay : LogBase {
        public LogByDay() {
            init(Guid.NewGuid().ToString("N"), "log");
        }
        public LogByDay(string ext) {
            init(Guid.NewGuid().ToString("N"), ext);
        }
        public LogByDay(string name, string ext) {
            init(name, ext);
        }
        private void init(String name, String ext) {
            // The day folder is fixed at construction, so an instance that lives past midnight
            // keeps writing to the earlier day's folder.
            FileName = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "talnoza", "machine", "log", DateTime.Now.ToString("yyyyMMdd"),
                        name + "." + ext
                        );
        }
    }
}
