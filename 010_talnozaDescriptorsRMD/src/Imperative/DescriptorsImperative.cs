using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace talnoza.Descriptors.RMD.Imperative
{
    /// <summary>
    /// <para>Framework/middleware</para>
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34230")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://dev.schemas.example/xsd/uiframework.xsd")]
    [XmlRoot(Namespace = "http://dev.schemas.example/xsd/uiframework.xsd", IsNullable = false)]
    public class framework
    {
        [XmlIgnore()]
        public string fileName { get; set; }

        /// <summary>
        /// <para>Get a template text</para>
        /// </summary>
        public string getTemplate(string id)
        {
            foreach (t_template t in template) if (t.name == id) return t.getText();
            return string.Empty;
        }

        private List<t_template> _template;
        private List<t_member> _file;
        private List<t_class> _class;
        private string _id;
        private string _lang;
        private string _caption;
        private static XmlSerializer serializer;

        public framework()
        {
            _class = new List<t_class>();
            _file = new List<t_member>();
            _template = new List<t_template>();
        }

        /// <summary>
        /// <para>Text template</para>
        /// </summary>
        [XmlElement("template")]
        public List<t_template> template {
            get {
                return _template;
            } set {
                _template = value;
            }
        }

        /// <summary>
        /// <para>A code file member</para>
        /// </summary>
        [XmlElement("file")]
        public List<t_member> file {
            get {
                return _file;
            } set {
                _file = value;
            }
        }

        /// <summary>
        /// <para>A class code file member</para>
        /// </summary>
        [XmlElement("class")]
        public List<t_class> @class {
            get {
                return _class;
            } set {
                _class = value;
            }
        }

        /// <summary>
        /// <para>value to identifies the framework</para>
        /// </summary>
        [XmlAttribute()]
        public string id {
            get {
                return _id;
            } set {
                _id = value;
            }
        }

        /// <summary>
        /// <para>Language</para>
        /// </summary>
        [XmlAttribute()]
        public string lang {
            get {
                return _lang;
            } set {
                _lang = value;
            }
        }

        /// <summary>
        /// <para>Caption</para>
        /// </summary>
        [XmlAttribute()]
        public string caption {
            get {
                return _caption;
            } set {
                _caption = value;
            }
        }

        private static XmlSerializer Serializer {
            get {
                if (serializer == null)
                {
                    serializer = new XmlSerializerFactory().CreateSerializer(typeof(framework));
                }
                return serializer;
            }
        }

        public virtual string Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, this);
                stream.Seek(0, SeekOrigin.Begin);
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public static bool Deserialize(string input, out framework obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(input);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string input, out framework obj)
        {
            Exception exception;
            return Deserialize(input, out obj, out exception);
        }

        public static framework Deserialize(string input)
        {
            using (StringReader reader = new StringReader(input))
            {
                return (framework)Serializer.Deserialize(XmlReader.Create(reader));
            }
        }

        public static framework Deserialize(Stream s)
        {
            return (framework)Serializer.Deserialize(s);
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            string xml = Serialize();
            using (StreamWriter writer = new FileInfo(fileName).CreateText())
            {
                writer.WriteLine(xml);
            }
        }

        public static bool LoadFromFile(string fileName, out framework obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out framework obj)
        {
            Exception exception;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static framework LoadFromFile(string fileName)
        {
            string xml;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (StreamReader reader = new StreamReader(stream))
            {
                xml = reader.ReadToEnd();
            }
            return Deserialize(xml);
        }
    }

    /// <summary>
    /// <para>Tipo de execução da programação gerada</para>
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34230")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlRoot(Namespace = "http://dev.schemas.example/xsd/uicodesnip.xsd", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "http://dev.schemas.example/xsd/uicodesnip.xsd")]
    public class code
    {
        [XmlIgnore()]
        public string fileName { get; set; }

        public void changeObjectName(string oldName, string newName)
        {
            foreach (t_snip s in snip)
            {
                s.id = s.id.Replace(oldName, newName);
                s.target = s.target.Replace(oldName, newName);
            }
        }

        public bool AddSnip(t_snip sn)
        {
            foreach (t_snip s in snip)
            {
                if (s.id == sn.id) return false;
            }
            snip.Add(sn);
            return true;
        }

        public t_snip Get(string id)
        {
            foreach (t_snip s in snip)
            {
                if (s.id == id) return s;
            }
            return null;
        }

        public void Del(string id)
        {
            for (int i = snip.Count - 1; i >= 0; i--)
            {
                if (snip[i].id == id)
                {
                    snip.RemoveAt(i);
                    return;
                }
            }
        }

        private List<t_snip> _snip;
        private System.String _lang;
        private System.String _framework;
        private System.String _module;
        private static XmlSerializer serializer;

        public code()
        {
            _snip = new List<t_snip>();
        }

        /// <summary>
        /// <para>Elemento de programação</para>
        /// </summary>
        [XmlElement("snip")]
        public List<t_snip> snip {
            get {
                return _snip;
            } set {
                _snip = value;
            }
        }

        /// <summary>
        /// <para>Linguagem de programação</para>
        /// </summary>
        [XmlAttribute()]
        public System.String lang {
            get {
                return _lang;
            } set {
                _lang = value;
            }
        }

        /// <summary>
        /// <para>Framework</para>
        /// </summary>
        [XmlAttribute()]
        public System.String framework {
            get {
                return _framework;
            } set {
                _framework = value;
            }
        }

        /// <summary>
        /// <para>Módulo da aplicação</para>
        /// </summary>
        [XmlAttribute()]
        public System.String module {
            get {
                return _module;
            } set {
                _module = value;
            }
        }

        private static XmlSerializer Serializer {
            get {
                if (serializer == null)
                {
                    serializer = new XmlSerializerFactory().CreateSerializer(typeof(code));
                }
                return serializer;
            }
        }

        public virtual string Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, this);
                stream.Seek(0, SeekOrigin.Begin);
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public static bool Deserialize(string input, out code obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(input);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string input, out code obj)
        {
            Exception exception;
            return Deserialize(input, out obj, out exception);
        }

        public static code Deserialize(string input)
        {
            using (StringReader reader = new StringReader(input))
            {
                return (code)Serializer.Deserialize(XmlReader.Create(reader));
            }
        }

        public static code Deserialize(Stream s)
        {
            return (code)Serializer.Deserialize(s);
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            string xml = Serialize();
            using (StreamWriter writer = new FileInfo(fileName).CreateText())
            {
                writer.WriteLine(xml);
            }
        }

        public static bool LoadFromFile(string fileName, out code obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out code obj)
        {
            Exception exception;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static code LoadFromFile(string fileName)
        {
            string xml;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (StreamReader reader = new StreamReader(stream))
            {
                xml = reader.ReadToEnd();
            }
            return Deserialize(xml);
        }
    }

    /// <summary>
    /// <para>Um membro de código de um código de programação</para>
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34230")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://dev.schemas.example/xsd/uiframework.xsd")]
    public class t_member
    {
        private string _name;
        private string _template;
        private string _caption;
        private static XmlSerializer serializer;

        public t_member()
        {
        }

        [XmlIgnore()]
        public codeMemberTypes MemberType { get; set; }

        /// <summary>
        /// <para>Um texto a ser apresentado quando esta instância for convertida num texto</para>
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(caption)) return name;
            else return caption;
        }

        /// <summary>
        /// <para>Nome base, independente da linguagem de programação destino</para>
        /// </summary>
        [XmlAttribute()]
        public string name {
            get {
                return _name;
            } set {
                _name = value;
            }
        }

        /// <summary>
        /// <para>Nome do arquivo ou da classe, com possíveis placeholders</para>
        /// </summary>
        [XmlAttribute()]
        public string template {
            get {
                return _template;
            } set {
                _template = value;
            }
        }

        /// <summary>
        /// <para>Texto a ser apresentado ao usuário</para>
        /// </summary>
        [XmlAttribute()]
        public string caption {
            get {
                return _caption;
            } set {
                _caption = value;
            }
        }

        private static XmlSerializer Serializer {
            get {
                if (serializer == null)
                {
                    serializer = new XmlSerializerFactory().CreateSerializer(typeof(t_member));
                }
                return serializer;
            }
        }

        public virtual string Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, this);
                stream.Seek(0, SeekOrigin.Begin);
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public static bool Deserialize(string input, out t_member obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(input);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string input, out t_member obj)
        {
            Exception exception;
            return Deserialize(input, out obj, out exception);
        }

        public static t_member Deserialize(string input)
        {
            using (StringReader reader = new StringReader(input))
            {
                return (t_member)Serializer.Deserialize(XmlReader.Create(reader));
            }
        }

        public static t_member Deserialize(Stream s)
        {
            return (t_member)Serializer.Deserialize(s);
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            string xml = Serialize();
            using (StreamWriter writer = new FileInfo(fileName).CreateText())
            {
                writer.WriteLine(xml);
            }
        }

        public static bool LoadFromFile(string fileName, out t_member obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out t_member obj)
        {
            Exception exception;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static t_member LoadFromFile(string fileName)
        {
            string xml;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (StreamReader reader = new StreamReader(stream))
            {
                xml = reader.ReadToEnd();
            }
            return Deserialize(xml);
        }
    }
}
