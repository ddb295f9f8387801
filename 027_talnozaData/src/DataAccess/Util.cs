/*
 * Holds small data carriers for the data-access layer: a Session record of token, login and
 * last-ping times and a close flag, an AccessException wrapper around any object, a Parameters map
 * from names to values, and a sqlDictionary that loads SQL statements keyed by id from XML. Both
 * maps overwrite on a repeated key instead of throwing, and their string indexers return null for
 * unknown keys.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace talnoza.Data.DataAccess
{
    public class Session
    {
        private int pTokenKey;
        public string Token
        {
            get { return pToken;}
            set { pToken = value; }
        }
        private string pToken;
        public int TokenKey
        {
            get { return pTokenKey;}
            set { pTokenKey = value; }
        }
        private DateTime pLogIn;
        public DateTime LogIn
        {
            get { return pLogIn;}
            set { pLogIn = value; }
        }
        private DateTime pLastPing;
        public DateTime LastPing
        {
            get { return pLastPing;}
            set { pLastPing = value; }
        }
        private bool pClose;
        public bool Close
        {
            get { return pClose; }
            set { pClose = value; }
        }
    }

    public class AccessException
    {
        public object Exception
        {
            get { return pException; }
            set { pException = value; }
        }
        private object pException = null;
    }

    public class Parameters
    {
        private Dictionary<string, object> pParams;

        public Parameters()
        {
            pParams = new Dictionary<string, object>();
        }
        public bool ContainsKey(string key)
        {
            return pParams.ContainsKey(key);
        }
        /// <summary>
        /// Adding an existing name replaces its value, so the last add for a name wins and count
        /// does not grow.
        /// </summary>
        public void add(string name, object value)
        {
            if (pParams.ContainsKey(name))
                pParams[name] = value;
            else
                pParams.Add(name, value);
        }

        public void clear()
        {
            pParams.Clear();
        }

        public int count
        {
            get { return pParams.Count; }
        }

        /// <summary>
        /// Yields boxed KeyValuePair&lt;string, object&gt; items, so a foreach over Parameters sees
        /// each key and value together.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, object> s in pParams)
            {
                yield return s;
            }
        }

        public object this[string key]
        {
            get
            {
                if (!pParams.ContainsKey(key)) return null;
                return pParams[key];
            }
        }

        /// <summary>
        /// Returns the inner dictionary itself, so changes made through it show up in this object.
        /// </summary>
        public IDictionary<string, object> GetDictionary()
        {
            return pParams;
        }
        
    }
    
    public class sqlDictionary
    {
        Dictionary<string, string> SQLcol;

        public sqlDictionary()
        {
            init();
        }
        /// <summary>
        /// Keeps entries already present, because init only creates the dictionary when it is
        /// missing; a load failure of any kind returns silently and adds nothing.
        /// </summary>
        public void sqlAddDictionary(string dataXML_or_fileXML)
        {
            init();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                // Any '<' in the argument means XML text, so "<root><sql id='a'>...</sql></root>"
                // is parsed directly while "queries.xml" is loaded as a file path.
                if (dataXML_or_fileXML.IndexOf("<") >= 0)
                    doc.LoadXml(dataXML_or_fileXML);
                else
                    doc.Load(dataXML_or_fileXML);
            }
            catch (Exception) { return; }
            // Every sql element at any depth counts; elements without an id attribute are skipped,
            // and a repeated id keeps the last text.
            foreach (XmlElement elem in doc.GetElementsByTagName("sql"))
            {
                if (elem.Attributes["id"] != null)
                    add(elem.Attributes["id"].InnerText, elem.InnerText);
            }
        }
        public sqlDictionary(string dataXML_or_fileXML)
        {
            sqlAddDictionary(dataXML_or_fileXML);
        }
        private void init()
        {
            if (SQLcol == null)
                SQLcol = new Dictionary<string, string>();
        }

        public void add(string name, string value)
        {
            if (SQLcol.ContainsKey(name))
                SQLcol[name] = value;
            else
                SQLcol.Add(name, value);
        }

        public void clear()
        {
            SQLcol.Clear();
        }

        public int count
        {
            get { return SQLcol.Count; }
        }

        /// <summary>
        /// Unlike Parameters, this yields only the SQL texts, not their ids.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, string> s in SQLcol)
            {
                yield return s.Value;
            }
        }

        public string this[string key]
        {
            get
            {
                if (!SQLcol.ContainsKey(key)) return null;
                return SQLcol[key];
            }
        }
    }
}
