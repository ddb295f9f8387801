/*
 * Converts objects to and from XML text with XmlSerializer. SerializeObject uses the object's
 * runtime type, and DoTask uses it to store result tables in a task message. DeserializeObject
 * reads such text back into the type it is given.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace talnoza.ReXBack.ApiBatch
{
    public static class Utils
    {

        public static void MsgBox(String msg)
        {
        }

        public static void DoEvents()
        {
        }

        /// <summary>
        /// Serializar el objeto dado.
        /// </summary>
        /// <param name="Data"></param>
        public static String SerializeObject(Object Data)
        {
            // Null input gives null, so no XML document is produced.
            if (Data == null)
                return null;

            XmlSerializer newXMLSerializer = new XmlSerializer(Data.GetType());
            StringWriter newDataSer = new StringWriter();
            newXMLSerializer.Serialize(newDataSer, Data);
            return newDataSer.ToString();
        }

        /// <summary>
        /// Deserializar el objeto dado.
        /// </summary>
        /// <param name="Data"></param>
        public static Object DeserializeObject(Type TypeObject, String Data)
        {
            // Null or empty text gives null instead of a deserialization error.
            if (String.IsNullOrEmpty(Data))
                return null;

            XmlSerializer newXMLSerializer = new XmlSerializer(TypeObject);
            StringReader newDataDes = new StringReader(Data);
            return newXMLSerializer.Deserialize(newDataDes);
        }
    }
}
