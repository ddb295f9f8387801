namespace talnoza.Machine {
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.example/xsd/paths.xsd")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.example/xsd/paths.xsd", IsNullable=false)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34230")]
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class talnoza_paths {
        
        private global::System.Collections.Generic.List<t_path> _path;

        /// <remarks/>
        public talnoza_paths() {
            _path = new global::System.Collections.Generic.List<t_path>();
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("path")]
        public global::System.Collections.Generic.List<t_path> path {
            get {
                return this._path;
            }
            set {
                this._path = value;
            }
        }

        private static global::System.Xml.Serialization.XmlSerializer serializer;
        
        private static global::System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new global::System.Xml.Serialization.XmlSerializerFactory().CreateSerializer(typeof(talnoza_paths));
                }
                return serializer;
            }
        }


        #region Serialize/Deserialize

        /// <summary>
        /// Serializes current talnoza_paths object into an XML document
        /// </summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize() {
            global::System.IO.StreamReader streamReader = null;
            global::System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new global::System.IO.MemoryStream();
                global::System.Xml.XmlWriterSettings xmlWriterSettings = new global::System.Xml.XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                global::System.Xml.XmlWriter xmlWriter = global::System.Xml.XmlWriter.Create(memoryStream, xmlWriterSettings);
                Serializer.Serialize(xmlWriter, this);
                memoryStream.Seek(0, global::System.IO.SeekOrigin.Begin);
                streamReader = new global::System.IO.StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally {
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
                if ((memoryStream != null)) {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes workflow markup into an talnoza_paths object
        /// </summary>
        /// <param name="input">string workflow markup to deserialize</param>
        /// <param name="obj">Output talnoza_paths object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string input, out talnoza_paths obj, out global::System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(input);
                return true;
            }
            catch (global::System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string input, out talnoza_paths obj) {
            global::System.Exception exception = null;
            return Deserialize(input, out obj, out exception);
        }
        
        public static talnoza_paths Deserialize(string input) {
            global::System.IO.StringReader stringReader = null;
            try {
                stringReader = new global::System.IO.StringReader(input);
                return ((talnoza_paths)(Serializer.Deserialize(global::System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }
        
        public static talnoza_paths Deserialize(global::System.IO.Stream s) {
            return ((talnoza_paths)(Serializer.Deserialize(s)));
        }
        #endregion

        #region Save/Load
        public virtual bool SaveToFile(string fileName, out global::System.Exception exception) {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (global::System.Exception e) {
                exception = e;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName) {
            global::System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = Serialize();
                global::System.IO.FileInfo xmlFile = new global::System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally {
                if ((streamWriter != null)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        public static bool LoadFromFile(string fileName, out talnoza_paths obj, out global::System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (global::System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out talnoza_paths obj) {
            global::System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static talnoza_paths LoadFromFile(string fileName) {
            global::System.IO.FileStream file = null;
            global::System.IO.StreamReader sr = null;
            try {
                file = new global::System.IO.FileStream(fileName, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read);
                sr = new global::System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally {
                if ((file != null)) {
                    file.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
        #endregion
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.example/xsd/paths.xsd")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34230")]
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class t_path {
        
        private string _id;
        
        private string _path;
        
        private string _rem;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string path {
            get {
                return this._path;
            }
            set {
                this._path = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string rem {
            get {
                return this._rem;
            }
            set {
                this._rem = value;
            }
        }

        private static global::System.Xml.Serialization.XmlSerializer serializer;
        
        private static global::System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new global::System.Xml.Serialization.XmlSerializerFactory().CreateSerializer(typeof(t_path));
                }
                return serializer;
            }
        }

        #region Serialize/Deserialize

        /// <summary>
        /// Serializes current t_path object into an XML document
        /// </summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize() {
            global::System.IO.StreamReader streamReader = null;
            global::System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new global::System.IO.MemoryStream();
                global::System.Xml.XmlWriterSettings xmlWriterSettings = new global::System.Xml.XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                global::System.Xml.XmlWriter xmlWriter = global::System.Xml.XmlWriter.Create(memoryStream, xmlWriterSettings);
                Serializer.Serialize(xmlWriter, this);
                memoryStream.Seek(0, global::System.IO.SeekOrigin.Begin);
                streamReader = new global::System.IO.StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally {
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
                if ((memoryStream != null)) {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes workflow markup into an t_path object
        /// </summary>
        /// <param name="input">string workflow markup to deserialize</param>
        /// <param name="obj">Output t_path object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string input, out t_path obj, out global::System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(input);
                return true;
            }
            catch (global::System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string input, out t_path obj) {
            global::System.Exception exception = null;
            return Deserialize(input, out obj, out exception);
        }
        
        public static t_path Deserialize(string input) {
            global::System.IO.StringReader stringReader = null;
            try {
                stringReader = new global::System.IO.StringReader(input);
                return ((t_path)(Serializer.Deserialize(global::System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }
        
        public static t_path Deserialize(global::System.IO.Stream s) {
            return ((t_path)(Serializer.Deserialize(s)));
        }
        #endregion

        #region Save/Load
        public virtual bool SaveToFile(string fileName, out global::System.Exception exception) {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (global::System.Exception e) {
                exception = e;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName) {
            global::System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = Serialize();
                global::System.IO.FileInfo xmlFile = new global::System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally {
                if ((streamWriter != null)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        public static bool LoadFromFile(string fileName, out t_path obj, out global::System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (global::System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out t_path obj) {
            global::System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static t_path LoadFromFile(string fileName) {
            global::System.IO.FileStream file = null;
            global::System.IO.StreamReader sr = null;
            try {
                file = new global::System.IO.FileStream(fileName, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read);
                sr = new global::System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally {
                if ((file != null)) {
                    file.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
        #endregion
    }
}
