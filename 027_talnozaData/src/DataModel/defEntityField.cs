/*
 * Defines a field whose value is another entity object, plus the event-args type every field uses
 * to report changes. entityFieldDef adds the referenced entity name and key field to the shared
 * FieldDef settings, and entityField holds the value, a dirty flag and an isdirtyChange event.
 * setValue(v) and clear store a value as clean, while the value setter marks it dirty. clone
 * copies the settings and either clones the held entity or takes a supplied one.
 */
using System;

namespace talnoza.Data.DataModel
{
    /// <summary>
    /// Carries the name of the field whose value or dirty state changed; the setter lets a handler
    /// overwrite it.
    /// </summary>
    public class isdistyEventArgs : EventArgs
    {
        private string p_fieldname;

        public isdistyEventArgs(string field)
        {
            p_fieldname = field;
        }

        public string fieldname
        {
            get
            {
                return p_fieldname;
            }
            set
            {
                p_fieldname = value;
            }
        }
    }

    // Entityfield definition
    public class entityFieldDef : FieldDef
    {
        string p_entity;
        string p_keyfield;

        public entityFieldDef()
        {
            p_entity = "";
            p_keyfield = "";
        }

        /// <summary>
        /// Fixed at fieldTypes.Entity; it is not an override, since FieldDef declares no type
        /// member.
        /// </summary>
        public fieldTypes type
        {
            get { return fieldTypes.Entity; }
        }

        public string entity
        {
            get
            {
                return p_entity;
            }
            set
            {
                p_entity = value;
            }
        }

        public string keyfield
        {
            get
            {
                return p_keyfield;
            }
            set
            {
                p_keyfield = value;
            }
        }
    }

    public class entityField : entityFieldDef, IField
    {
        private Object p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        /// <summary>
        /// Reads LoadLevel from the held value, so it needs a non-null value that is an Entity;
        /// otherwise the cast or the member access throws.
        /// </summary>
        public loadLevel loadLevel
        {
            get
            {
                return ((Entity)p_value).LoadLevel;
            }
        }

        public entityField()
        {
            init();
        }

        public entityField(
            string pname, 
            bool prequired,
            bool punique,
            bool ponlyread = false)
        {
            init();
            name = pname;
            required = prequired;
            unique = punique;
            onlyread = ponlyread;
        }

        private void init()
        {
            p_value = null;
            p_isdirty = false;
        }

        protected virtual void FireisdirtyChange(isdistyEventArgs e)
        {
            // Copies the delegate first, so an unsubscribe between the null check and the call
            // cannot leave a null handler to invoke.
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnIsDirtyChange(object sender, isdistyEventArgs e)
        {
            if (((Entity) sender).isdirty != p_isdirty)
            {
                p_isdirty = ((Entity)sender).isdirty;
                FireisdirtyChange(new isdistyEventArgs(name));
            }
        }

		public void clear()
		{
			setValue(null);
		}

		public object getValue()
		{
			return p_value;
		}
		public Object getObject()
        {
            return this;
        }

        /// <summary>
        /// Unlike the typed fields' setValue, this raises no isdirtyChange; clear uses it, so
        /// clearing an entity field is silent and leaves it clean.
        /// </summary>
        internal void setValue(object v)
        {
            p_value = v;
            p_isdirty = false;
        }

		internal void setValue(object current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            // The event fires only for a non-null value, even when fireIsdirtyEvent is true.
            if (p_value != null)
            {
                if (fireIsdirtyEvent)
					FireisdirtyChange(new isdistyEventArgs(name));
            }
        }

        public bool isdirty 
        { 
            get
            {
                return p_isdirty;
            }
        }
        public bool isnull
		{
			get
			{
				if (p_value == null)
					return true;
				else
					return false;
			}
        }

		// Actual value.
		public Object value
        {
            get 
            { 
                return p_value; 
            }
            set
            {
                // Dirty unless null is replaced by null; there is no equality check, so
                // reassigning the same entity still marks it dirty. Assigning null marks it dirty
                // but raises no event.
                if (p_value != null || value != null)
                    p_isdirty = true;

                p_value = value;
                if (p_value != null)
                {
                    FireisdirtyChange(new isdistyEventArgs(name));
                }
            }
        }

        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }

        public Object clone()
        {
            entityField e = new entityField(name, required, unique, onlyread);
            e.field = field;
            e.keyfield = keyfield;
            e.entity = entity;

            // The held entity is cloned through its own clone method and the dirty flag is copied;
            // no event is raised.
            e.setValue(value != null ? ((Entity)value).clone() : null, isdirty, false);
            
            return e;
        }

        /// <summary>
        /// Builds a copy that holds the supplied entity as a clean value, skipping the entity clone
        /// done by the public clone.
        /// </summary>
        internal Object clone(Entity pvalue)
        {
            entityField e = new entityField(name, required, unique, onlyread);
            e.field = field;
            e.keyfield = keyfield;
            e.entity = entity;

            e.setValue(pvalue, false, false);

            return e;
        }
    }
}
