/*
 * Represents one record: a set of system control values (primary key, guid, creation and timestamp
 * dates, record version, lock and deleted flags) plus a dictionary of named field objects. Every
 * field stored through addFieldObject has its isdirtyChange wired to this entity, which recomputes
 * its own dirty flag from the fields and passes changes upward through its own event. addField
 * builds the field object for a fieldTypes value. clone deep-copies control values and fields
 * through copyin, handling Childs and entityField fields so copied children point at the right
 * parent. The protected Parse helpers turn strings into nullable dates.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace talnoza.Data.DataModel
{
    public class Entity
    {
      
        private int p_sys_pk;
        private string p_sys_guid;
        private DateTime p_sys_dtcreated; 
        private DateTime p_sys_timestamp;
        private int p_recver;
        private int p_lock;
        private bool p_deleted;
        private bool p_isdirty;
        private string p_name;
        private string p_table;
        private Dictionary<string, object> FieldsCol;
        private loadLevel ploadlevel;
        private bool pReadOnly;
        /// <summary>
        /// Optional factory used by NewObjectByType; when it is null a plain Entity is created
        /// instead.
        /// </summary>
        public NewObjectByType NewObjectbyType
        { 
            get { return pNewObject; }
            set { pNewObject = value; }

        }
        internal Entity internal_parent = null;
        internal string internal_parent_field_name = "";
        private NewObjectByType pNewObject=null;
        /// <summary>
        /// Without a factory, the result is a bare Entity whose name is the type name and which has
        /// no fields.
        /// </summary>
        public object NewObjectByType(string stypename)
        {
            if (pNewObject == null)
            {
                Entity obj = new Entity();
                obj.name = stypename;
                return obj;
            }
            else
                return pNewObject(stypename);
        }

        public Entity()
        {
            init();
        }
        public Entity(string pname)
        {
            init();
            p_name = pname;
        }
        public Entity(string pname, string ptable)
        {
            init();
            p_name = pname;
            p_table = ptable;
        }
        /// <summary>
        /// FieldsCol must exist before clearControlFields runs, because that method calls
        /// setIsdirty, which walks the fields.
        /// </summary>
        private void init()
        {

            FieldsCol = new Dictionary<string, Object>();
            p_name = "";
            p_table = "";
            clearControlFields();
        }

        public loadLevel LoadLevel
        {
            get { return ploadlevel; }
        }
        
        public void setLoadLevel(loadLevel pvalue)
        {
            ploadlevel = pvalue;
        }

        /// <summary>
        /// Resets the entity to a new, unsaved state: sys_pk 0 (which Childs treats as unsaved), a
        /// fresh guid of 32 lowercase hex characters with the dashes removed, both dates set to the
        /// current local time, and version, lock and deleted cleared. It also clears the dirty flag
        /// of every non-collection, non-entity field and fires isdirtyChange.
        /// </summary>
        public void clearControlFields()
        {
            p_sys_pk = 0;
            p_sys_guid = System.Guid.NewGuid().ToString().Replace("-", "").ToLower().Substring(0, 32);
            p_sys_dtcreated = System.DateTime.Now;
            p_sys_timestamp = System.DateTime.Now;
            p_recver = 0;
            p_lock =0;
            p_deleted = false;
            setIsdirty(false);
            ploadlevel = loadLevel.NewObject;
    }

        public event EventHandler<isdistyEventArgs> isdirtyChange;
        protected virtual void FireisdirtyChange(isdistyEventArgs e)
        {
            if (isdirtyChange != null)
                isdirtyChange(this, e);
        }

        /// <summary>
        /// Recomputes the flag from scratch: it is true when any field reports dirty, and the event
        /// is raised only when the result differs from the previous value.
        /// </summary>
        private void OnIsDirtyChange(object sender, isdistyEventArgs e)
        {
            bool vOld = p_isdirty;
            p_isdirty = false;
                foreach (KeyValuePair<string, object> s in FieldsCol)
                {
                    IField fld=(IField)s.Value;
                    if (fld.isdirty)
                    {
                        p_isdirty = true;
                        break;
                    }
                }

            if (p_isdirty != vOld)
                FireisdirtyChange(new isdistyEventArgs(this.name));
        }

        public bool isdirty
        {
            get { return p_isdirty; }
        }
        /// <summary>
        /// Gives the entity a new guid and a zero key as well as clearing every field, so a cleared
        /// entity counts as a new record.
        /// </summary>
        public void clear()
        {
           
            clearControlFields();

            foreach (KeyValuePair<string, object> s in FieldsCol)
            {
                IField fld = (IField)s.Value;
                fld.clear();
            }

        }

        /// <summary>
        /// Maps each fieldTypes value to its field class and registers it under the name. Fixed
        /// sizes apply: Binary 32000, String 150 and MEMO 65535. TIMESTAMP shares datetimeField
        /// with DateTime, and INT8 shares longField with Long. A Collection gets a Childs owned by
        /// this entity with no child type or foreign key yet, so those must be set before its add
        /// is used.
        /// </summary>
        public object addField(fieldTypes typ, string name, bool required, bool unique, bool onlyread=false)
        {
            object objret = null; 
            switch (typ)
            {
                        case fieldTypes.Binary:
                            objret = new binaryField(name, required, unique, 32000, onlyread);
                            break;
                        case fieldTypes.Bool:
                            objret = new boolField(name, required, unique, onlyread);
                            break;
                        case fieldTypes.Collection:
                            objret = new Childs(this, name);
                            break;
                        case fieldTypes.Date:
                            objret = new dateField(name, required, unique, onlyread);
                            break;
                        case fieldTypes.TIMESTAMP:
                        case fieldTypes.DateTime:
                            objret = new datetimeField(name, required, unique, onlyread);
                            break;
                        case fieldTypes.Decimal:
                             objret = new decimalField(name, required, unique, onlyread);
                            break;
                        case fieldTypes.Entity:
                             objret = new entityField(name, required, unique, onlyread);
                            break;
                        case fieldTypes.Int:
                             objret = new intField(name, required, unique, onlyread);
                            break;
                        case fieldTypes.INT8:
                        case fieldTypes.Long:
                             objret = new longField(name, required, unique, onlyread);
                            break;
                        case fieldTypes.Short:
                             objret = new shortField(name, required, unique, onlyread);
                            break;
                        case fieldTypes.String:
                             objret = new stringField(name, required, unique, 150, onlyread);
                            break;
                        case fieldTypes.MEMO:
                             objret = new stringField(name, required, unique, 65535, onlyread);
                            break;
                        case fieldTypes.Time:
                             objret = new timeField(name, required, unique, onlyread);
                            break;
               
            }
            addFieldObject(name, objret);
            return objret;
        }

        /// <summary>
        /// Short form that callers use: the field is neither unique nor read-only.
        /// </summary>
        public object addField(fieldTypes typ, string name, bool required = false)
        {
            return addField(typ, name, required, false);
        }

        /// <summary>
        /// Subscribes to the field's dirty events before storing it; a field with an existing name
        /// replaces the old object under that key.
        /// </summary>
        internal void addFieldObject(string sname,object  obj)
        {
            ((IField)obj).isdirtyChange += new EventHandler<isdistyEventArgs>(OnIsDirtyChange);
            if (FieldsCol.ContainsKey(sname))
                FieldsCol[sname] = obj;
            else
                FieldsCol.Add(sname, obj);
        }

        public bool FieldExists(string fldName)
        {
            return FieldsCol.ContainsKey(fldName);
        }

        /// <summary>
        /// Reverse lookup from a field's field value to its dictionary key, returning an empty
        /// string when nothing matches. With OnlyLower both sides are lowercased, so "Id" finds a
        /// field whose field is "ID". Every stored value must be a FieldDef.
        /// </summary>
        public string NameOfField(string fld, bool OnlyLower = false)
        {
            foreach (KeyValuePair<string, object> s in FieldsCol)
            {
                if (OnlyLower)
                { 
                    if (((FieldDef)s.Value).field.ToLower() == fld.ToLower())
                        return s.Key;
                }
                else
                {
                    if (((FieldDef)s.Value).field == fld)
                        return s.Key;
                }
            }
            return "";
        }

        /// <summary>
        /// Returns false for an unknown key.
        /// </summary>
        public bool removeField(string key)
        {
            if (!FieldsCol.ContainsKey(key)) return false;
            FieldsCol.Remove(key);
            return true;

        }

        public int countFields
        {
            get
            {
                return FieldsCol.Count;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, object> s in FieldsCol)
            {
                yield return s.Value;
            }
        }

        /// <summary>
        /// Fails on the first required field whose getValue returns null; an entity with no fields,
        /// or no required ones, passes.
        /// </summary>
        public bool validateRequiredFields()
        {
            foreach (KeyValuePair<string, object> s in FieldsCol)
            {
                if (((IField)s.Value).required)
                {
                    if (((IField)s.Value).getValue() == null)
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Overwrites all control values without touching the dirty flag or load level, and always
        /// returns true; copyin uses it so a clone carries the same sys_pk and guid.
        /// </summary>
        public bool setControlFields(int psys_pk, string psys_guid, DateTime psys_dtcreated, DateTime psys_timestamp,
                                            int psys_recver, int psys_lock, bool psys_deleted)
        {
            p_sys_pk = psys_pk;
            p_sys_guid = psys_guid;
            p_sys_dtcreated = psys_dtcreated;
            p_sys_timestamp = psys_timestamp;
            p_recver = psys_recver;
            p_lock = psys_lock;
            p_deleted = psys_deleted;
            return true;
        }
        public string name
        {
            get { return p_name; }
            set { p_name = value; }
        }
        /// <summary>
        /// An empty or null table falls back to the entity name, so new Entity("Customer") reports
        /// table Customer.
        /// </summary>
        public string table
        {
            get {
                if (p_table == null || p_table == "") return p_name;
                return p_table;
            }
            set { p_table = value; }
        }
        public int sys_pk
        {
            get { return p_sys_pk;}
        }
        public int sys_recver
        {
            get { return p_recver; }
        }
        public int sys_lock
        {
            get { return p_lock; }
        }
        public bool sys_deleted
        {
            get { return p_deleted; }
        }
        public string sys_guid
        {
            get { return p_sys_guid; }
        }
        public DateTime sys_dtcreated
        {
            get { return p_sys_dtcreated; }
        }
        public DateTime sys_timestamp
        {
            get { return p_sys_timestamp; }
        }
        /// <summary>
        /// Returns the field object itself, not its value, or null for an unknown key.
        /// </summary>
        public object this[string key]
        {
            get
            {
                if (!FieldsCol.ContainsKey(key)) return null;
                return FieldsCol[key];
            }
        }
        
        public bool readOnly
        {
            get { return pReadOnly; }
            set { pReadOnly = value; }
        }
        /// <summary>
        /// Collection and Entity fields are skipped and keep their own flags; the event fires even
        /// when the value is unchanged.
        /// </summary>
        public void setIsdirty(bool value)
        {
            foreach (KeyValuePair<string, object> s in FieldsCol)
            {
                IField f=(IField)s.Value;
                if (f.type != fieldTypes.Collection && f.type!=fieldTypes.Entity)
                    f.setIsdirty(value); // entityField es un entity, entonces se procesa aparte
            }
            p_isdirty = value;
            FireisdirtyChange(new isdistyEventArgs(this.name));
        }

        public virtual object clone()
        {
            Entity o = new Entity(name, table);
            copyin(o);
            return o;
        }

        /// <summary>
        /// Copies this entity's control values and fields into the given object, which must be an
        /// Entity, and returns that same object.
        /// </summary>
        public virtual object clone(object inobject)
        {
            copyin(inobject);
            return inobject;
        }

        /// <summary>
        /// Because the guid is copied, a clone and its source share a sys_guid. Collections are
        /// cloned with the copy as their new parent. An entityField is cloned against
        /// internal_parent only when Childs.cloneitems has tagged this entity and the key equals
        /// internal_parent_field_name; otherwise it is cloned on its own. Adding the copies through
        /// addFieldObject wires their dirty events to the copy, and setIsdirty then gives the copy
        /// this entity's flag.
        /// </summary>
        private void copyin(object obj)
        {

            Entity e = (Entity)obj;
            e.setControlFields(p_sys_pk, p_sys_guid, p_sys_dtcreated, p_sys_timestamp,
                               p_recver, p_lock, p_deleted);
            foreach (KeyValuePair<string, object> s in FieldsCol)
            {
                object objtmp;
                if (((IField)s.Value).type == fieldTypes.Collection)
                {
                    objtmp = ((Childs)s.Value).clone(e);
                }
                else if (((IField)s.Value).type == fieldTypes.Entity)
                    if (internal_parent == null)
                        objtmp = ((entityField)s.Value).clone();
                    else
                        if (internal_parent_field_name == s.Key)
                        objtmp = ((entityField)s.Value).clone(internal_parent);
                    else
                        objtmp = ((entityField)s.Value).clone();
                else
                    objtmp = ((IField)s.Value).clone();
                e.addFieldObject(s.Key, objtmp);
            }
            e.setIsdirty(isdirty);

        }
        /// <summary>
        /// Returns null when the string cannot be converted; conversion follows Convert.ToDateTime
        /// and so uses the current culture.
        /// </summary>
        protected DateTime? ParseDatetime(string stfecha)
        {
            try
            {
                DateTime fe = Convert.ToDateTime(stfecha);
                return fe;
            }
            catch (Exception )
            {
                return null;
            }
        }
        /// <summary>
        /// Uses the same conversion as ParseDatetime but keeps only the date part, so a value at
        /// 18:30 becomes midnight of the same day.
        /// </summary>
        protected DateTime? ParseDate(string stfecha)
        {
            try
            {
                DateTime fe = Convert.ToDateTime(stfecha);
                DateTime? d = fe.Date;
                return d;
            }
            catch (Exception )
            {
                return null;
            }
        }
        /// <summary>
        /// Keeps the hour, minute and second of the parsed value, dropping fractions, and places
        /// them on the fixed date written below, so "14:05:09.750" yields 14:05:09 on that date;
        /// returns null on any failure.
        /// </summary>
        protected DateTime? ParseTime(string stfecha) // hh:mm:ss
        {
            try
            {
                DateTime ti = Convert.ToDateTime(stfecha);
                DateTime? t = Convert.ToDateTime("1753-01-01T" + ti.Hour.ToString("00") + ":" + ti.Minute.ToString("00") + ":" + ti.Second.ToString("00"));
                return t;
            }
            catch (Exception )
            {
                return null;
            }
        }
       
    }
}
