using System;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using talnoza.cfdi.v33;

namespace talnoza.cfdi.addenda
{
	/// <summary>
	/// Clase para contener las etiquetas de la addenda
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlType(AnonymousType=true, Namespace="http://dev.talnoza.net/xsd/cfdi/addendas/addendabasica.xsd")]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.34230")]
	[DebuggerStepThrough]
	public class addendaEtiqueta
	{
		private string _id;

	  /// <summary>
	  /// Propiedad para definir el atributo id de etiqueta
	  /// </summary>
	  [XmlAttribute()]
	  public string id
	  {
        get { return this._id; }
        set { this._id = value; }
      }

      private string _titulo;

	  /// <summary>
	  /// Propiedad para definir el atributo titulo de etiqueta
	  /// </summary>
	  [XmlAttribute()]
	  public string titulo
	  {
        get { return this._titulo; }
        set { this._titulo = value; }
      }

      private string _subtitulo;

	  /// <summary>
	  /// Propiedad para definir el atributo subtitulo de etiqueta
	  /// </summary>
	  [XmlAttribute()]
	  public string subtitulo
	  {
        get { return this._subtitulo; }
        set { this._subtitulo = value; }
      }

      private string _valor;

	  /// <summary>
	  /// Propiedad para definir el atributo valor de etiqueta
	  /// </summary>
	  [XmlAttribute()]
	  public string valor
	  {
        get { return this._valor; }
        set { this._valor = value; }
      }

      private string _valor2;

	  /// <summary>
	  /// Propiedad para definir el atributo valor2 de etiqueta
	  /// </summary>
	  [XmlAttribute()]
	  public string valor2
	  {
        get { return this._valor2; }
        set { this._valor2 = value; }
      }

      private string _valor3;

	  /// <summary>
	  /// Propiedad para definir el atributo valor3 de etiqueta
	  /// </summary>
	  [XmlAttribute()]
	  public string valor3
	  {
        get { return this._valor3; }
        set { this._valor3 = value; }
      }


     
    /// <summary>
    /// Propiedad para definir la instancia de serializador
    /// </summary>
    private static XmlSerializer serializer;
    /// <summary>
    /// Propiedad para definir la propiedad del serializador
    /// </summary>
    private static XmlSerializer Serializer
    {
      get
      {
        if ((serializer == null))
        {
          serializer = new XmlSerializerFactory().CreateSerializer(typeof(addendaEtiqueta));
        }
        return serializer;
      }
      
    }

    

    /// <summary>
    /// Metodos para serializar los datos del objeto para usar en cfdi
    /// </summary>
    /// <returns>contenido a serializar</returns>
    public virtual string Serialize()
		{
			StreamReader sr = null;
			MemoryStream ms = null;
			try
			{
				ms = new MemoryStream();
				XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = false;
				XmlWriter xw = XmlWriter.Create(ms, settings);
				Serializer.Serialize(xw, this);
				ms.Seek(0, SeekOrigin.Begin);
				sr = new StreamReader(ms);
				string xmlout = sr.ReadToEnd();
				return xmlout;
			}
			finally
			{
				if (sr != null)
				{
					sr.Dispose();
				}
				if (ms != null)
				{
					ms.Dispose();
				}
			}
		}


    /// <summary>
    /// Metodos para deserializar  un objeto
    /// </summary>
    /// <param name="input">cadena a deserializar</param>
    /// <param name="obj">ojeto deserializado</param>
    /// <param name="exception">Excepcion a detectar</param>
    /// <returns></returns>
    public static bool Deserialize(string input, out addendaEtiqueta obj, out System.Exception exception)
		{
			exception = null;
			obj = null;
			try
			{
				obj = Deserialize(input);
				return true;
			}
			catch (System.Exception ex)
			{
				exception = ex;
				return false;
			}
		}

    /// <summary>
    /// Sobrecarga de método para deserializar  un objeto
    /// </summary>
    /// <param name="input"></param>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static bool Deserialize(string input, out addendaEtiqueta obj)
		{
			System.Exception exception = null;
			return Deserialize(input, out obj, out exception);
		}

    /// <summary>
    /// Sobrecarga de método para deserializar  un objeto
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static addendaEtiqueta Deserialize(string input)
		{
			StringReader stringReader = null;
			try
			{
				stringReader = new StringReader(input);
				return ((addendaEtiqueta)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
			}
			finally
			{
				if (stringReader != null)
				{
					stringReader.Dispose();
				}
			}
		}

    /// <summary>
    /// Sobrecarga de método para deserializar  un objeto
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static addendaEtiqueta Deserialize(System.IO.Stream s)
		{
			return ((addendaEtiqueta)(Serializer.Deserialize(s)));
		}

    /// <summary>
    /// Métodos para guardar  un objeto en archivo
    /// </summary>
    /// <param name="fileName">nomnre del archivo</param>
    /// <param name="exception"></param>
    /// <returns></returns>
    public virtual bool SaveToFile(string fileName, out System.Exception exception)
		{
			exception = null;
			try
			{
				SaveToFile(fileName);
				return true;
			}
			catch (System.Exception e)
			{
				exception = e;
				return false;
			}
		}

    /// <summary>
    /// Sobrecarga de método para guardar  un objeto en archivo
    /// </summary>
    /// <param name="fileName">nomnre del archivo</param>
    public virtual void SaveToFile(string fileName)
		{
			StreamWriter sw = null;
			try
			{
				string xmlout = Serialize();
				FileInfo fi = new FileInfo(fileName);
				sw = fi.CreateText();
				sw.WriteLine(xmlout);
				sw.Close();
			}
			finally
			{
				if (sw != null) 
				{
					sw.Dispose();
				}
			}
		}

    /// <summary>
    /// Sobrecarga de método para cargar objeto a partir de un archivo
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="obj"></param>
    /// <param name="exception"></param>
    /// <returns></returns>
    public static bool LoadFromFile(string fileName, out addendaEtiqueta obj, out System.Exception exception)
		{
			exception = null;
			obj = null;
			try
			{
				obj = LoadFromFile(fileName);
				return true;
			}
			catch (System.Exception ex)
			{
				exception = ex;
				return false;
			}
		}

    public static bool LoadFromFile(string fileName, out addendaEtiqueta obj)
		{
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}

    public static addendaEtiqueta LoadFromFile(string fileName)
		{
			System.IO.FileStream fs = null;
			System.IO.StreamReader sr = null;
			try
			{
				fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				sr = new StreamReader(fs);
				string xmlin = sr.ReadToEnd();
				sr.Close();
				fs.Close();
				return Deserialize(xmlin);
			}
			finally
			{
				if (fs != null) 
				{
					fs.Dispose();
				}
				if (sr != null) 
				{
					sr.Dispose();
				}
			}
		}
	}
    /// <summary>
    /// Clase para contener data para generar la addenda
    /// </summary>
    public class infoAddenda
    {
        private string _ns;
        String _data;
        /// <summary>
        /// Espacio de nombres y contenido de la addenda
        /// </summary>
        public string ns { get => _ns; set => _ns = value; }
        public string data { get => _data; set => _data = value; }
        /// <summary>
        /// Constructor por omisión
        /// </summary>
        public infoAddenda() {

           ns = null;
           data = null;
          
        }
        public infoAddenda(String a_ns, String a_data)
        {
            ns = a_ns;
            data = a_data;
        }
        public infoAddenda(Object a_ns, Object a_data)
        {
           ns = null;
           data = null;

            
               if (a_ns != null)
                {
                if (a_ns != DBNull.Value)
                    ns = a_ns.ToString();

            }
            if (a_data != null)
            {
                    if (a_data != DBNull.Value)
                        data = a_data.ToString();

                }
        }

    }

    /// <summary>
    /// Clase que representa una addenda con un listado de etiquetas id +	titulo +	subtitulo + valor + valor2 + valor3
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.34230")]
    [XmlRoot(Namespace = "http://dev.talnoza.net/xsd/cfdi/addendas/addendabasica.xsd", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "http://dev.talnoza.net/xsd/cfdi/addendas/addendabasica.xsd")]
    public class addenda
    {
        private System.Collections.Generic.List<addendaEtiqueta> _etiqueta;
        /// <summary>
        /// Propiedad para asociar objetos hijo de tipo addendaEtiqueta
        /// </summary>
        [XmlElement("etiqueta")]
        public System.Collections.Generic.List<addendaEtiqueta> etiqueta
        {
            get { return this._etiqueta; }
            set { this._etiqueta = value; }
        }
        private string _notas;
        /// <summary>
        /// Propiedad para asociar atributo notas
        /// </summary>
        [XmlAttribute()]
        public string notas
        {
            get { return this._notas; }
            set { this._notas = value; }
        }
        private string _id;
        /// <summary>
        /// Propiedad para asociar atributo id
        /// </summary>
        [XmlAttribute()]
        public string id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        /// <summary>
        /// Constructor por omisión
        /// </summary>
        public addenda()
        {
            this._etiqueta = new List<addendaEtiqueta>();
        }

        /// <summary>
        /// Propiedad para definir la instancia de serializador
        /// </summary>
        private static XmlSerializer serializer;
        /// <summary>
        /// Propiedad para asociar el serealizador a la variable
        /// </summary>
        private static XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    serializer = new XmlSerializerFactory().CreateSerializer(typeof(addenda));
                }
                return serializer;
            }

        }
        /// <summary>
        /// Método para serealizar un archivo
        /// </summary>
        /// <returns>archivo serializado</returns>
        public virtual string Serialize()
        {
            StreamReader sr = null;
            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = false;
                XmlWriter xw = XmlWriter.Create(ms, settings);
                Serializer.Serialize(xw, this);
                ms.Seek(0, SeekOrigin.Begin);
                sr = new StreamReader(ms);
                string xmlout = sr.ReadToEnd();
                return xmlout;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Dispose();
                }
                if (ms != null)
                {
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        /// Método para deserealizar    un archivo
        /// </summary>
        /// <param name="input">cadena por ser deserealizada</param>
        /// <param name="obj">objeto deserealizado</param>
        /// <param name="exception">Excepción a crear</param>
        /// <returns>booleano</returns>
        public static bool Deserialize(string input, out addenda obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(input);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }
        /// <summary>
        ///  Sobrecarga del método para deserealizar    un archivo
        /// </summary>
        /// <param name="input"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool Deserialize(string input, out addenda obj)
        {
            System.Exception exception = null;
            return Deserialize(input, out obj, out exception);
        }
        /// <summary>
        /// Sobrecarga del método para deserealizar    un archivo
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static addenda Deserialize(string input)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(input);
                return ((addenda)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally
            {
                if (stringReader != null)
                {
                    stringReader.Dispose();
                }
            }
        }

        /// <summary>
        /// Sobrecarga del método para deserealizar    un archivo
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static addenda Deserialize(System.IO.Stream s)
        {
            return ((addenda)(Serializer.Deserialize(s)));
        }
        /// <summary>
        /// Método para guardar un objeto en un archivo
        /// </summary>
        /// <param name="fileName">nombre del archivo a guardar</param>
        /// <param name="exception">error a generar</param>
        /// <returns>booleano</returns>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }
        /// <summary>
        /// Sobrecarga del método para guardar un objeto en un archivo
        /// </summary>
        /// <param name="fileName">nombre del archivo a guardar</param>
        public virtual void SaveToFile(string fileName)
        {
            StreamWriter sw = null;
            try
            {
                string xmlout = Serialize();
                FileInfo fi = new FileInfo(fileName);
                sw = fi.CreateText();
                sw.WriteLine(xmlout);
                sw.Close();
            }
            finally
            {
                if (sw != null)
                {
                    sw.Dispose();
                }
            }
        }
        /// <summary>
        /// Método para leer un objeto de un archivo
        /// </summary>
        /// <param name="fileName">Nombre del archivo por leer</param>
        /// <param name="obj">objeto deserealizado</param>
        /// <param name="exception">error por crear</param>
        /// <returns>booleano</returns>
        public static bool LoadFromFile(string fileName, out addenda obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }
        /// <summary>
        /// Sobrecarga del método para leer un objeto de un archivo
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool LoadFromFile(string fileName, out addenda obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        /// <summary>
        /// Sobrecarga del método para leer un objeto de un archivo
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static addenda LoadFromFile(string fileName)
        {
            System.IO.FileStream fs = null;
            System.IO.StreamReader sr = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs);
                string xmlin = sr.ReadToEnd();
                sr.Close();
                fs.Close();
                return Deserialize(xmlin);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                }
                if (sr != null)
                {
                    sr.Dispose();
                }
            }
        }

        public static ElementCFDI GetElementCFDI(addenda AddendaTalnozaBasica)
        {
            ElementCFDI nodoAddenda = new ElementCFDI();


            nodoAddenda.Prefix = "talnoza";
            nodoAddenda.Id = "addenda";
            nodoAddenda.Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            nodoAddenda.Attributes.Add("xsi:schemaLocation", "http://dev.talnoza.net/xsd/cfdi/addendas/addendabasica.xsd http://dev.talnoza.net/xsd/cfdi/addendas/addendabasica.xsd");
            nodoAddenda.Attributes.Add("xmlns:talnoza", "http://dev.talnoza.net/xsd/cfdi/addendas/addendabasica.xsd");
            nodoAddenda.Attributes.Add("notas", AddendaTalnozaBasica.notas);
            nodoAddenda.Attributes.Add("id", AddendaTalnozaBasica.id);
            foreach (addendaEtiqueta addendaEtiqueta in AddendaTalnozaBasica.etiqueta)
            {
                /// agregar nodo por nodo
                ElementCFDI nodoEtiqueta = new ElementCFDI();
                nodoEtiqueta.Prefix = "talnoza";
                nodoEtiqueta.Id = "etiqueta";
                nodoEtiqueta.Attributes.Add("id", addendaEtiqueta.id);
                nodoEtiqueta.Attributes.Add("titulo", addendaEtiqueta.titulo);
                nodoEtiqueta.Attributes.Add("subtitulo", addendaEtiqueta.subtitulo);
                nodoEtiqueta.Attributes.Add("valor", addendaEtiqueta.valor);
                nodoEtiqueta.Attributes.Add("valor2", addendaEtiqueta.valor2);
                nodoEtiqueta.Attributes.Add("valor3", addendaEtiqueta.valor3);
                
                nodoAddenda.Childs.Add(Guid.NewGuid().ToString("N").ToUpper(),nodoEtiqueta);
            }
           
           return nodoAddenda;
        }

    }
}
