using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace talnoza.Descriptors.RMD
{
    /// <summary>
    /// <para>Enumeração de elementos de um enumerado descritor de interface</para>
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34230")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://dev.schemas.example/xsd/riamodule.xsd")]
    public class t_item
    {
        private System.String _value;
        private System.String _text;
        private static XmlSerializer serializer;

        public t_item()
        {
        }

        /// <summary>
        /// <para>Código do texto a ser exibido</para>
        /// </summary>
        [XmlAttribute()]
        public System.String value {
            get {
                return _value;
            } set {
                _value = value;
            }
        }

        /// <summary>
        /// <para>Texto a ser exibido</para>
        /// </summary>
        [XmlAttribute()]
        public System.String text {
            get {
                return _text;
            } set {
                _text = value;
            }
        }

        private static XmlSerializer Serializer {
            get {
                if (serializer == null)
                {
                    serializer = new XmlSerializerFactory().CreateSerializer(typeof(t_item));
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

        public static bool Deserialize(string input, out t_item obj, out Exception exception)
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

        public static bool Deserialize(string input, out t_item obj)
        {
            Exception exception;
            return Deserialize(input, out obj, out exception);
        }

        public static t_item Deserialize(string input)
        {
            using (StringReader reader = new StringReader(input))
            {
                return (t_item)Serializer.Deserialize(XmlReader.Create(reader));
            }
        }

        public static t_item Deserialize(Stream s)
        {
            return (t_item)Serializer.Deserialize(s);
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

        public static bool LoadFromFile(string fileName, out t_item obj, out Exception exception)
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

        public static bool LoadFromFile(string fileName, out t_item obj)
        {
            Exception exception;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static t_item LoadFromFile(string fileName)
        {
            string xml;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (StreamReader reader = new StreamReader(stream))
            {
                xml = reader.ReadToEnd();
            }
            return Deserialize(xml);
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(value)) return "[" + value + "] " + text;
            else return text ?? string.Empty;
        }
    }

    /// <summary>
    /// <para>Enumerado descritor de interface</para>
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34230")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://dev.schemas.example/xsd/riamodule.xsd")]
    public class t_enum
    {
        private List<t_item> _item;
        private System.String _id;
        private static XmlSerializer serializer;

        public t_enum()
        {
            _item = new List<t_item>();
        }

        /// <summary>
        /// <para>
        /// Opção (de um enumerado descritor de interface), e seu código de texto correspondente
        /// </para>
        /// </summary>
        [XmlElement("Item")]
        public List<t_item> Item {
            get {
                return _item;
            } set {
                _item = value;
            }
        }

        /// <summary>
        /// <para>Identificador do enumerado descritor de interface</para>
        /// </summary>
        [XmlAttribute(DataType = "ID")]
        public System.String id {
            get {
                return _id;
            } set {
                _id = value;
            }
        }

        private static XmlSerializer Serializer {
            get {
                if (serializer == null)
                {
                    serializer = new XmlSerializerFactory().CreateSerializer(typeof(t_enum));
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

        public static bool Deserialize(string input, out t_enum obj, out Exception exception)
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

        public static bool Deserialize(string input, out t_enum obj)
        {
            Exception exception;
            return Deserialize(input, out obj, out exception);
        }

        public static t_enum Deserialize(string input)
        {
            using (StringReader reader = new StringReader(input))
            {
                return (t_enum)Serializer.Deserialize(XmlReader.Create(reader));
            }
        }

        public static t_enum Deserialize(Stream s)
        {
            return (t_enum)Serializer.Deserialize(s);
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

        public static bool LoadFromFile(string fileName, out t_enum obj, out Exception exception)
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

        public static bool LoadFromFile(string fileName, out t_enum obj)
        {
            Exception exception;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static t_enum LoadFromFile(string fileName)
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
    /// <para>Constantes (Listas e Enums) para interface gráfica</para>
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34230")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://dev.schemas.example/xsd/riamodule.xsd")]
    public class RIAModuleConstants
    {
        private List<t_enum> _enum;
        private List<t_list> _list;
        private static XmlSerializer serializer;

        public RIAModuleConstants()
        {
            _list = new List<t_list>();
            _enum = new List<t_enum>();
        }

        /// <summary>
        /// <para>Enumerados descritores de interface</para>
        /// </summary>
        [XmlElement("Enum")]
        public List<t_enum> Enum {
            get {
                return _enum;
            } set {
                _enum = value;
            }
        }

        /// <summary>
        /// <para>Listas</para>
        /// </summary>
        [XmlElement("List")]
        public List<t_list> List {
            get {
                return _list;
            } set {
                _list = value;
            }
        }

        private static XmlSerializer Serializer {
            get {
                if (serializer == null)
                {
                    serializer = new XmlSerializerFactory().CreateSerializer(typeof(RIAModuleConstants));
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

        public static bool Deserialize(string input, out RIAModuleConstants obj, out Exception exception)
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

        public static bool Deserialize(string input, out RIAModuleConstants obj)
        {
            Exception exception;
            return Deserialize(input, out obj, out exception);
        }

        public static RIAModuleConstants Deserialize(string input)
        {
            using (StringReader reader = new StringReader(input))
            {
                return (RIAModuleConstants)Serializer.Deserialize(XmlReader.Create(reader));
            }
        }

        public static RIAModuleConstants Deserialize(Stream s)
        {
            return (RIAModuleConstants)Serializer.Deserialize(s);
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

        public static bool LoadFromFile(string fileName, out RIAModuleConstants obj, out Exception exception)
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

        public static bool LoadFromFile(string fileName, out RIAModuleConstants obj)
        {
            Exception exception;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static RIAModuleConstants LoadFromFile(string fileName)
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
