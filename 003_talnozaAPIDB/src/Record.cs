/*
 * Provides a string-keyed record of field values that ignores key case, plus helpers to read,
 * search, merge and compare such records. The static helpers accept any IDictionary<string,
 * object> and treat both null and a Nothing instance as absent, returning null. The instance
 * members work on the dictionary itself: Differences and AddFrom move values between records.
 * ToString, Equals and GetHashCode read the optional DisplayField, NullText and KeyField
 * properties, so set those before the record is displayed or placed in a hash collection. Nothing
 * is a marker object that carries display text and stands in for an empty choice.
 */
using talnoza.Data.DataModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace talnoza.API.DB
{

    /// <summary>
    /// Keys compare with OrdinalIgnoreCase, so "Name" and "NAME" address the same entry in every
    /// member below.
    /// </summary>
    [Serializable]
    public class Record : Dictionary<string, Object>, IRecord
    {
        public Record() : base( StringComparer.OrdinalIgnoreCase ) { }
        /// <summary>
        /// These convenience constructors fill the record through the indexer, so a repeated key
        /// does not throw, even when it differs only in case; the later value wins.
        /// </summary>
        public Record(string key1, Object value1) : base(StringComparer.OrdinalIgnoreCase)
        {
            this[key1] = value1;
        }
        public Record(string key1, Object value1, string key2, Object value2) : base(StringComparer.OrdinalIgnoreCase)
        {
            this[key1] = value1;
            this[key2] = value2;
        }
        public Record(string key1, Object value1, string key2, Object value2, string key3, Object value3) : base(StringComparer.OrdinalIgnoreCase)
        {
            this[key1] = value1;
            this[key2] = value2;
            this[key3] = value3;
        }
        public Record(string key1, Object value1, string key2, Object value2, string key3, Object value3, string key4, Object value4) : base(StringComparer.OrdinalIgnoreCase)
        {
            this[key1] = value1;
            this[key2] = value2;
            this[key3] = value3;
            this[key4] = value4;
        }
        public Record(string key1, Object value1, string key2, Object value2, string key3, Object value3, string key4, Object value4, string key5, Object value5) : base(StringComparer.OrdinalIgnoreCase)
        {
            this[key1] = value1;
            this[key2] = value2;
            this[key3] = value3;
            this[key4] = value4;
            this[key5] = value5;
        }
        /// <summary>
        /// Returns null when rec is null, is a Nothing, is not a string-keyed dictionary, or lacks
        /// field. The lookup uses the dictionary's own comparer, so it ignores case only when rec
        /// is a Record.
        /// </summary>
        public static Object GetFieldValue(Object rec, string field)
        {
            if (rec == null) return null;
            if (rec is Nothing) return null;
            if (rec is IDictionary<string, object>)
            {
                IDictionary<string, object> d = (IDictionary<string, object>)rec;
                if (d.ContainsKey(field))
                {
                    return d[field];
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the first dictionary, in enumeration order, whose field value matches by
        /// Object.Equals; items that are not dictionaries are skipped. Object.Equals needs equal
        /// runtime types, so a boxed 1 does not match 1L.
        /// </summary>
        public static IDictionary<string, Object> Find(ICollection col, string field, Object value)
        {
            if (col == null) return null;
            if (value == null) return null;
            if (value is Nothing) return null;
            foreach (Object o in col)
            {
                if (o is IDictionary<string, object>)
                {
                    IDictionary<string, object> d = (IDictionary<string, object>)o;
                    if (d.ContainsKey(field))
                    {
                        if (Object.Equals(d[field], value))
                        {
                            return d;
                        }
                    }
                }
            }
            return null;
        }

        #region IRecord Members
        public string ParameterPrefix { get; set; }

        /// <summary>
        /// Returns the entries of rec that this record lacks, or holds with a different runtime
        /// type or value; keys present only here are ignored. Example: this {a:1, b:2} and rec
        /// {a:1L, b:3, c:4} give {a:1L, b:3, c:4}. Two nulls count as equal.
        /// </summary>
        public Record Differences(Record rec)
        {
            Record res = new Record();
            foreach (KeyValuePair<string, Object> kv in rec)
            {
                if (this.ContainsKey(kv.Key))
                {
                    if (kv.Value?.GetType() != this[kv.Key]?.GetType())
                    {
                        res.Add(kv.Key, kv.Value);
                    }
                    else
                    {
                        if (!Object.Equals(kv.Value, this[kv.Key]))
                        {
                            res.Add(kv.Key, kv.Value);
                        }
                    }
                }
                else
                {
                    res.Add(kv.Key, kv.Value);
                }
            }
            return res;
        }

        public void AddFrom(IDictionary<string, Object> rec)
        {
            // A call with one argument binds to this overload rather than to the one with the
            // optional parameter, so both paths copy with an empty prefix.
            AddFrom(rec, "");
        }
        public void AddFrom(IDictionary<string, Object> rec, string prefix = "")
        {
            foreach (KeyValuePair<string, Object> kv in rec)
            {
                // The indexer overwrites existing keys; prefix "p_" with key "id" writes "p_id".
                this[prefix+kv.Key] = kv.Value;
            }
        }

        /// <summary>
        /// Keeps any existing value, including one stored under a key that differs only in case.
        /// </summary>
        public void AddIfNotExist(string key, Object value)
        {
            if (!ContainsKey(key))
            {
                Add(key,value);
            }
        }

        public Entity ToEntity(string EntityName)
        {
            // The cast throws InvalidCastException if the returned object is not an Entity.
            return (Entity)Utils.RecordToEntity(EntityName, this);
        }
        #endregion

        #region Simple IRecord
        public string KeyField {get; set;}
        public string DisplayField { get; set; } = null;
        public string NullText { get; set; } = null;
        /// <summary>
        /// Falls back to the default type name when DisplayField is blank or is not a key. When the
        /// field holds null, it returns NullText, or "&lt;NULL&gt;" if NullText is unset.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(this.DisplayField)) return base.ToString();
            if (!this.ContainsKey(this.DisplayField)) return base.ToString();
            if (this[this.DisplayField] != null) return this[this.DisplayField].ToString();
            if (this.NullText == null) return "<NULL>";
            return this.NullText;
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Requires exactly the same runtime type, not just any Record.
            if (obj.GetType().FullName != this.GetType().FullName) return false;
            Record r = ((Record)obj);
            // The checks run in a fixed order and the first one that applies decides: this
            // record's KeyField, then sys_guid compared as text, then sys_pk, then all entries.
            // With KeyField set, a record lacking that key is unequal, with no fallback to the
            // later checks.
            if (!string.IsNullOrWhiteSpace(this.KeyField))
            {
                if ((this.ContainsKey(this.KeyField)) && (r.ContainsKey(this.KeyField)))
                {
                    if (Object.Equals(this[this.KeyField], r[this.KeyField]))
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            if ((this.ContainsKey("sys_guid")) && (r.ContainsKey("sys_guid")))
            {
                if (this["sys_guid"]?.ToString() == r["sys_guid"]?.ToString())
                {
                    return true;
                }
                return false;
            }
            if ((this.ContainsKey("sys_pk")) && (r.ContainsKey("sys_pk")))
            {
                // Both sys_pk values must be boxed ints or null, or the cast throws
                // InvalidCastException.
                if (((int?)this["sys_pk"]) == ((int?)r["sys_pk"]))
                {
                    return true;
                }
                return false;
            }
            // Records compared entry by entry must have the same count and matching values for
            // every key.
            if (this.Count != r.Count) return false;
            EqualityComparer<Object> valueComparer = EqualityComparer<Object>.Default;
            foreach (KeyValuePair<string, object> kvp in this)
            {
                object value;
                if (!r.TryGetValue(kvp.Key, out value))
                {
                    return false;
                }
                if (!valueComparer.Equals(kvp.Value, value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hashes what Equals compares, in its order: the KeyField value, sys_guid as text, sys_pk,
        /// else every value; so records equal by value share a hash set or dictionary entry.
        /// </summary>
        public override int GetHashCode()
        {
            if (!string.IsNullOrWhiteSpace(this.KeyField))
                return this.ContainsKey(this.KeyField) ? (this[this.KeyField]?.GetHashCode() ?? 0) : 0;
            if (this.ContainsKey("sys_guid")) return (this["sys_guid"]?.ToString() ?? "").GetHashCode();
            if (this.ContainsKey("sys_pk")) return this["sys_pk"]?.GetHashCode() ?? 0;
            int hash = this.Count;
            foreach (object value in this.Values) hash ^= value?.GetHashCode() ?? 0;
            return hash;
        }

        /// <summary>
        /// Returns 0 for a missing field, a null value, or any conversion failure, such as overflow
        /// or text that cannot be parsed. Convert.ToInt32 rounds fractions to the even number, so
        /// 2.5 gives 2 and 3.5 gives 4, while "12" gives 12.
        /// </summary>
        public int defaultInt(string field)
        {
            int value;
            if (this.ContainsKey(field))
            {
                if (this[field] == null) return 0;
                try
                {
                    value = Convert.ToInt32(this[field]);
                }
                catch
                {
                    value = 0;
                }
            }
            else
            {
                return 0;
            }
            return value;
        }

        public string KeyList(string delimiter)
        {
            string str = "";
            foreach (string key in this.Keys)
            {
                str = str + key + delimiter;
            }
            // Trim removes the delimiter's characters, taken as a set, from both ends. So keys a
            // and b with ", " give "a, b", and an empty record gives "".
            return str.Trim(delimiter.ToCharArray());
        }

        #endregion


    }

    /// <summary>
    /// Marker object used in place of null; GetFieldValue, Find and Is treat any instance as no
    /// value.
    /// </summary>
    public sealed class Nothing
    {
        public Nothing()
        {
            this.Text = "Ninguno";
        }
        public Nothing(string txt)
        {
            this.Text = txt;
        }
        public String Text { get; set; }
        public override string ToString()
        {
            return this.Text;
        }
        /// <summary>
        /// Maps null and any Nothing to null and passes every other value through unchanged.
        /// </summary>
        public static Object Is(Object v)
        {
            if (v == null) return null;
            if (v is Nothing) return null;
            return v;
        }
    }

}
