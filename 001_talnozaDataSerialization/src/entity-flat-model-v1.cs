namespace talnoza.Data.Serialization {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.talnoza.net/xsd/entity-flat-model-v1.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("Entity", Namespace="http://www.talnoza.net/xsd/entity-flat-model-v1.xsd", IsNullable=false)]
    public class t_entity {
        
        private System.Collections.Generic.List<t_field> _field;
        
        private System.Collections.Generic.List<t_ref_field> _reference;
        
        private System.Collections.Generic.List<t_collection> _collection;
        
        private string _type;
        
        private int _loadlevel;
        
        private bool _isdirty;
        
        private System.Nullable<int> _sys_pk;
        
        private string _sys_guid;
        
        private string _sys_dtcreated;
        
        private string _sys_timestamp;
        
        private System.Nullable<bool> _sys_deleted;
        
        private System.Nullable<int> _sys_lock;
        
        private System.Nullable<int> _sys_recver;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        public t_entity()
        {
            this._collection = new System.Collections.Generic.List<t_collection>();
            this._reference = new System.Collections.Generic.List<t_ref_field>();
            this._field = new System.Collections.Generic.List<t_field>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Field")]
        public System.Collections.Generic.List<t_field> Field {
            get {
                return this._field;
            }
            set {
                this._field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Reference")]
        public System.Collections.Generic.List<t_ref_field> Reference {
            get {
                return this._reference;
            }
            set {
                this._reference = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Collection")]
        public System.Collections.Generic.List<t_collection> Collection {
            get {
                return this._collection;
            }
            set {
                this._collection = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type {
            get {
                return this._type;
            }
            set {
                this._type = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("load-level")]
        public int loadlevel {
            get {
                return this._loadlevel;
            }
            set {
                this._loadlevel = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("is-dirty")]
        public bool isdirty {
            get {
                return this._isdirty;
            }
            set {
                this._isdirty = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int sys_pk {
            get {
                if (this._sys_pk.HasValue) {
                    return this._sys_pk.Value;
                } else {
                    return 0;
                }
            }
            set {
                this._sys_pk = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sys_pkSpecified {
            get {
                return this._sys_pk.HasValue;
            }
            set {
                if ((value == false)) {
                    this._sys_pk = default;
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sys_guid {
            get {
                return this._sys_guid;
            }
            set {
                this._sys_guid = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sys_dtcreated {
            get {
                return this._sys_dtcreated;
            }
            set {
                this._sys_dtcreated = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sys_timestamp {
            get {
                return this._sys_timestamp;
            }
            set {
                this._sys_timestamp = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool sys_deleted {
            get {
                if (this._sys_deleted.HasValue) {
                    return this._sys_deleted.Value;
                } else {
                    return false;
                }
            }
            set {
                this._sys_deleted = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sys_deletedSpecified {
            get {
                return this._sys_deleted.HasValue;
            }
            set {
                if ((value == false)) {
                    this._sys_deleted = default;
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int sys_lock {
            get {
                if (this._sys_lock.HasValue) {
                    return this._sys_lock.Value;
                } else {
                    return 0;
                }
            }
            set {
                this._sys_lock = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sys_lockSpecified {
            get {
                return this._sys_lock.HasValue;
            }
            set {
                if ((value == false)) {
                    this._sys_lock = default;
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int sys_recver {
            get {
                if (this._sys_recver.HasValue) {
                    return this._sys_recver.Value;
                } else {
                    return 0;
                }
            }
            set {
                this._sys_recver = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sys_recverSpecified {
            get {
                return this._sys_recver.HasValue;
            }
            set {
                if ((value == false)) {
                    this._sys_recver = default;
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializerFactory().CreateSerializer(typeof(t_entity));
                }
                return serializer;
            }
        }
        
        public virtual string Serialize()
        {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(memoryStream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }
        
        public static bool Deserialize(string input, out t_entity obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(input);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string input, out t_entity obj)
        {
            System.Exception exception = null;
            return Deserialize(input, out obj, out exception);
        }
        
        public static t_entity Deserialize(string input)
        {
            using (System.IO.StringReader stringReader = new System.IO.StringReader(input))
            {
                return ((t_entity)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
        }
        
        public static t_entity Deserialize(System.IO.Stream s)
        {
            return ((t_entity)(Serializer.Deserialize(s)));
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName)
        {
            string xmlString = Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            using (System.IO.StreamWriter streamWriter = xmlFile.CreateText())
            {
                streamWriter.WriteLine(xmlString);
            }
        }
        
        public static bool LoadFromFile(string fileName, out t_entity obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out t_entity obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static t_entity LoadFromFile(string fileName)
        {
            string xmlString;
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(file))
            {
                xmlString = streamReader.ReadToEnd();
            }
            return Deserialize(xmlString);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.talnoza.net/xsd/entity-flat-model-v1.xsd")]
    public class t_field {
        
        private string _name;
        
        private string _value;
        
        private bool _isdirty;
        
        private bool _readonly;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        public t_field()
        {
            this._readonly = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("is-dirty")]
        public bool isdirty {
            get {
                return this._isdirty;
            }
            set {
                this._isdirty = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool @readonly {
            get {
                return this._readonly;
            }
            set {
                this._readonly = value;
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializerFactory().CreateSerializer(typeof(t_field));
                }
                return serializer;
            }
        }
        
        public virtual string Serialize()
        {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(memoryStream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }
        
        public static bool Deserialize(string input, out t_field obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(input);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string input, out t_field obj)
        {
            System.Exception exception = null;
            return Deserialize(input, out obj, out exception);
        }
        
        public static t_field Deserialize(string input)
        {
            using (System.IO.StringReader stringReader = new System.IO.StringReader(input))
            {
                return ((t_field)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
        }
        
        public static t_field Deserialize(System.IO.Stream s)
        {
            return ((t_field)(Serializer.Deserialize(s)));
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName)
        {
            string xmlString = Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            using (System.IO.StreamWriter streamWriter = xmlFile.CreateText())
            {
                streamWriter.WriteLine(xmlString);
            }
        }
        
        public static bool LoadFromFile(string fileName, out t_field obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out t_field obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static t_field LoadFromFile(string fileName)
        {
            string xmlString;
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(file))
            {
                xmlString = streamReader.ReadToEnd();
            }
            return Deserialize(xmlString);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.talnoza.net/xsd/entity-flat-model-v1.xsd")]
    public class t_collection {
        
        private System.Collections.Generic.List<t_entity> _entity;
        
        private System.Collections.Generic.List<t_entity> _removed;
        
        private bool _isdirty;
        
        private string _itemstype;
        
        private string _itemsfk;
        
        private int _loadlevel;
        
        private int _count;
        
        private string _name;
        
        private static System.Xml.Serialization.XmlSerializer serializer;

        public t_collection()
        {
            this._removed = new System.Collections.Generic.List<t_entity>();
            this._entity = new System.Collections.Generic.List<t_entity>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Entity")]
        public System.Collections.Generic.List<t_entity> Entity {
            get {
                return this._entity;
            }
            set {
                this._entity = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Removed")]
        public System.Collections.Generic.List<t_entity> Removed {
            get {
                return this._removed;
            }
            set {
                this._removed = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("is-dirty")]
        public bool isdirty {
            get {
                return this._isdirty;
            }
            set {
                this._isdirty = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("items-type")]
        public string itemstype {
            get {
                return this._itemstype;
            }
            set {
                this._itemstype = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("items-fk")]
        public string itemsfk {
            get {
                return this._itemsfk;
            }
            set {
                this._itemsfk = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("load-level")]
        public int loadlevel {
            get {
                return this._loadlevel;
            }
            set {
                this._loadlevel = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int count {
            get {
                return this._count;
            }
            set {
                this._count = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializerFactory().CreateSerializer(typeof(t_collection));
                }
                return serializer;
            }
        }
        
        public virtual string Serialize()
        {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(memoryStream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }
        
        public static bool Deserialize(string input, out t_collection obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(input);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string input, out t_collection obj)
        {
            System.Exception exception = null;
            return Deserialize(input, out obj, out exception);
        }
        
        public static t_collection Deserialize(string input)
        {
            using (System.IO.StringReader stringReader = new System.IO.StringReader(input))
            {
                return ((t_collection)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
        }
        
        public static t_collection Deserialize(System.IO.Stream s)
        {
            return ((t_collection)(Serializer.Deserialize(s)));
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName)
        {
            string xmlString = Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            using (System.IO.StreamWriter streamWriter = xmlFile.CreateText())
            {
                streamWriter.WriteLine(xmlString);
            }
        }
        
        public static bool LoadFromFile(string fileName, out t_collection obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out t_collection obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static t_collection LoadFromFile(string fileName)
        {
            string xmlString;
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(file))
            {
                xmlString = streamReader.ReadToEnd();
            }
            return Deserialize(xmlString);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.talnoza.net/xsd/entity-flat-model-v1.xsd")]
    public class t_ref_field {
        
        private t_entity _entity;
        
        private string _name;
        
        private string entityField1;
        
        private string _key;
        
        private string _keyvalue;
        
        private bool _isdirty;
        
        private int _loadlevel;
        
        private bool _readonly;
        
        private static System.Xml.Serialization.XmlSerializer serializer;

        public t_ref_field()
        {
            this._entity = new t_entity();
            this._readonly = false;
        }
        
        public t_entity Entity {
            get {
                return this._entity;
            }
            set {
                this._entity = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string entity {
            get {
                return this.entityField1;
            }
            set {
                this.entityField1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key {
            get {
                return this._key;
            }
            set {
                this._key = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("key-value")]
        public string keyvalue {
            get {
                return this._keyvalue;
            }
            set {
                this._keyvalue = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("is-dirty")]
        public bool isdirty {
            get {
                return this._isdirty;
            }
            set {
                this._isdirty = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("load-level")]
        public int loadlevel {
            get {
                return this._loadlevel;
            }
            set {
                this._loadlevel = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool @readonly {
            get {
                return this._readonly;
            }
            set {
                this._readonly = value;
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializerFactory().CreateSerializer(typeof(t_ref_field));
                }
                return serializer;
            }
        }
        
        public virtual string Serialize()
        {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(memoryStream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }
        
        public static bool Deserialize(string input, out t_ref_field obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(input);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string input, out t_ref_field obj)
        {
            System.Exception exception = null;
            return Deserialize(input, out obj, out exception);
        }
        
        public static t_ref_field Deserialize(string input)
        {
            using (System.IO.StringReader stringReader = new System.IO.StringReader(input))
            {
                return ((t_ref_field)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
        }
        
        public static t_ref_field Deserialize(System.IO.Stream s)
        {
            return ((t_ref_field)(Serializer.Deserialize(s)));
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName)
        {
            string xmlString = Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            using (System.IO.StreamWriter streamWriter = xmlFile.CreateText())
            {
                streamWriter.WriteLine(xmlString);
            }
        }
        
        public static bool LoadFromFile(string fileName, out t_ref_field obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out t_ref_field obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static t_ref_field LoadFromFile(string fileName)
        {
            string xmlString;
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(file))
            {
                xmlString = streamReader.ReadToEnd();
            }
            return Deserialize(xmlString);
        }
    }
}
