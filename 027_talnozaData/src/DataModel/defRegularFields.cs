/*
 * Implements the value-carrying field for each scalar type, each pairing its definition class with
 * IField. Every class keeps a nullable value and a dirty flag and raises isdirtyChange with its
 * name. The value setter marks the field dirty and notifies when the value differs, setValue(v)
 * loads a value as clean and still notifies, the three-argument setValue sets both value and flag
 * and notifies only on request, and clone copies settings, value and flag without notifying.
 * binaryField's setter skips the comparison, and the date and time fields spell it out branch by
 * branch.
 */
using System;

namespace talnoza.Data.DataModel
{
    /// <summary>
    /// Nullable bool field that reports every change of its value to isdirtyChange subscribers.
    /// </summary>
    public class boolField : boolFieldDef, IField
    {
        private bool? p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        public boolField()
        {
            init();
        }
        /// <summary>
        /// Runs init first, then applies the definition settings; field is left unset and so
        /// resolves to pname.
        /// </summary>
        public boolField(            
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

		/// <summary>
		/// Reads the event into a local, so a handler removed between the null check and the call
		/// cannot cause a null invocation; subclasses may override it to intercept notifications.
		/// </summary>
		protected virtual void OnisdirtyChange(isdistyEventArgs e)
        {
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		/// <summary>
		/// Goes through setValue, so clearing leaves the field clean and still raises
		/// isdirtyChange.
		/// </summary>
		public void clear()
		{
			setValue(null);
		}

		public object getValue()
		{
			// Boxing a bool? with no value yields a null reference and one with a value yields a
			// boxed bool, so callers see null or a plain bool, never a boxed Nullable.
			return (object) p_value;
		}

        /// <summary>
        /// Returns the field object itself, not its value; getValue returns the value.
        /// </summary>
        public Object getObject()
        {
            return this;
        }

        /// <summary>
        /// Loading path: the value is stored as clean and the event is raised even if nothing
        /// changed, so loading true over true still notifies.
        /// </summary>
        internal void setValue(bool? v)
        {
            p_value = v;
            p_isdirty = false;
            OnisdirtyChange(new isdistyEventArgs(name));
		}

		/// <summary>
		/// Lets the caller choose the dirty flag, as clone does when copying state; with
		/// fireIsdirtyEvent false no handler hears of the change.
		/// </summary>
		internal void setValue(bool? current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            if (fireIsdirtyEvent)
            OnisdirtyChange(new isdistyEventArgs(name));
	    }

		// Actual value.
		public bool? value
        {
            get 
            { 
                return p_value; 
            }
            set
            {
                // The lifted comparison treats null and null as equal but null and false as
                // different: going from null to false marks dirty and notifies, while setting true
                // over true does nothing.
                if (p_value != value)
                {
					p_value = value;
                    // The setter only ever sets the flag: changing true to false and back to true
                    // leaves it dirty and raises the event twice.
                    p_isdirty = true;
                    OnisdirtyChange(new isdistyEventArgs(name));
				}
            }
        }

        public bool isdirty 
        {
            get
            {
                return p_isdirty;
            }
        }
        /// <summary>
        /// True only when no value is held; false is a value, so a field holding false is not null.
        /// </summary>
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
        /// <summary>
        /// Besides setValue, the only way to clear the dirty flag; it raises no event.
        /// </summary>
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }
        /// <summary>
        /// The copy is built with the same settings and its own empty handler list, then given this
        /// value and dirty flag without notifying.
        /// </summary>
        public Object clone()
        {
            boolField e = new boolField(name, required, unique, onlyread);
            // Copies the resolved field, so when none was set the copy stores the name explicitly,
            // and renaming the copy later no longer changes its field.
            e.field = field;

            e.setValue(value, isdirty, false);

            return e;
        }
    }

    public class shortField : shortFieldDef, IField
    {
        private short? p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        public shortField()
        {
            init();
        }
        /// <summary>
        /// onlyread defaults to false when the last argument is omitted.
        /// </summary>
        public shortField(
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

        protected virtual void OnisdirtyChange(isdistyEventArgs e)
        {
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		public void clear()
		{
			setValue(null);
		}

		public object getValue()
		{
			return (object)p_value;
		}

        public Object getObject()
        {
            return this;
        }

        internal void setValue(short? v)
        {
            p_value = v;
            p_isdirty = false;
            OnisdirtyChange(new isdistyEventArgs(name));
		}

		/// <summary>
		/// Passing pisdirty true with fireIsdirtyEvent false marks the field dirty without telling
		/// any subscriber.
		/// </summary>
		internal void setValue(short? current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            if (fireIsdirtyEvent)
            OnisdirtyChange(new isdistyEventArgs(name));
	}

		// Actual value.
		public short? value
        {
            get 
            { 
                return p_value; 
            }
            set
            {
                // The comparison goes through int?, which gives the same result as comparing the
                // shorts; 0 against null still counts as a change.
                if ((int?)p_value != (int?)value)
                {
					p_value = value;
                    p_isdirty = true;
                    OnisdirtyChange(new isdistyEventArgs(name));
				}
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
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }
        /// <summary>
        /// short? is a value type, so the copy shares nothing with the original.
        /// </summary>
        public Object clone()
        {
            shortField e = new shortField(name, required, unique, onlyread);
            e.field = field;

            e.setValue(value, isdirty, false);

            return e;
        }
    }

    public class intField : intFieldDef, IField
    {
        private int? p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        public intField()
        {
            init();
        }
        public intField(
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

		protected virtual void OnisdirtyChange(isdistyEventArgs e)
        {
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		public void clear()
		{
			setValue(null);
		}

		public object getValue()
		{
			return (object)p_value;
		}

        public Object getObject()
        {
            return this;
        }

        /// <summary>
        /// Used by clear with null: the field ends null and clean, and handlers still run even when
        /// it was already null.
        /// </summary>
        internal void setValue(int? v)
        {
            p_value = v;
            p_isdirty = false;
            OnisdirtyChange(new isdistyEventArgs(name));
		}

		/// <summary>
		/// Neither this nor setValue(v) compares old and new values, so loading the same number
		/// again still replaces it and can notify.
		/// </summary>
		internal void setValue(int? current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            if (fireIsdirtyEvent)
            OnisdirtyChange(new isdistyEventArgs(name));
	}

		// Actual value.
		public int? value
        {
            get 
            { 
                return p_value; 
            }
            set
            {
                // Changing 5 to 6 and then 6 back to 5 raises the event twice and leaves the field
                // dirty, although the value ends where it began.
                if (p_value != value)
                {
					p_value = value;
                    p_isdirty = true;
                    OnisdirtyChange(new isdistyEventArgs(name));
				}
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
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }
        public Object clone()
        {
            intField e = new intField(name, required, unique, onlyread);
            e.field = field;

            e.setValue(value, isdirty, false);

            return e;
        }
    }

    public class longField : longFieldDef, IField
    {
        private long? p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        public longField()
        {
            init();
        }
        public longField(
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

		protected virtual void OnisdirtyChange(isdistyEventArgs e)
        {
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		public void clear()
		{
			setValue(null);
		}

		public object getValue()
		{
			return (object)p_value;
		}

        public Object getObject()
        {
            return this;
        }

        internal void setValue(long? v)
        {
            p_value = v;
            p_isdirty = false;
            OnisdirtyChange(new isdistyEventArgs(name));
		}

		internal void setValue(long? current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            if (fireIsdirtyEvent)
            OnisdirtyChange(new isdistyEventArgs(name));
	}

		// Actual value.
		public long? value
        {
            get 
            { 
                return p_value; 
            }
            set
            {
                // The casts to long? match the declared types, so this is the ordinary lifted
                // comparison.
                if ((long?)p_value != (long?)value)
                {
					p_value = value;
                    p_isdirty = true;
                    OnisdirtyChange(new isdistyEventArgs(name));
				}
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
        /// <summary>
        /// Raises no event, so subscribers hear nothing when the flag is set or cleared this way.
        /// </summary>
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }
        public Object clone()
        {
            longField e = new longField(name, required, unique, onlyread);
            e.field = field;

            e.setValue(value, isdirty, false);

            return e;
        }
    }

    public class decimalField : decimalFieldDef, IField
    {
        private decimal? p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        public decimalField()
        {
            init();
        }
        /// <summary>
        /// Leaves precision and scale at init's 19 and 8.
        /// </summary>
        public decimalField(
            string pname,
            bool prequired,
            bool punique,
            bool ponlyread = false
            )
        {
            init();
            name = pname;
            required = prequired;
            unique = punique;
            onlyread = ponlyread;
        }
        /// <summary>
        /// Precision and scale are assigned after init, which would otherwise leave them at 19 and
        /// 8.
        /// </summary>
        public decimalField(string pname,
            bool prequired,
            bool punique,
            byte pprecision,
            byte pscale,
            bool ponlyread = false)
        {
            init();
            name = pname;
            required = prequired;
            unique = punique;
            precision = pprecision;
            scale = pscale;
            onlyread = ponlyread;
        }

        /// <summary>
        /// Resets precision and scale to 19 and 8, repeating the base constructor's defaults; the
        /// five-argument constructor overwrites them afterwards.
        /// </summary>
        private void init()
        {
            p_value = null;
            p_isdirty = false;
            precision = (byte)19;
            scale = (byte)8;
        }

		protected virtual void OnisdirtyChange(isdistyEventArgs e)
        {
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		public void clear()
		{
			setValue(null);
		}

		public object getValue()
		{
			return (object)p_value;
		}

        public Object getObject()
        {
            return this;
        }

        internal void setValue(decimal? v)
        {
            p_value = v;
            p_isdirty = false;
            OnisdirtyChange(new isdistyEventArgs(name));
		}

		internal void setValue(decimal? current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            if (fireIsdirtyEvent)
            OnisdirtyChange(new isdistyEventArgs(name));
	}

		// Actual value.
		public decimal? value
        {
            get 
            { 
                return p_value; 
            }
            set
            {
                // Decimal equality ignores trailing zeros: with 1.0 stored, setting 1.00 compares
                // equal, so the stored 1.0 keeps its scale and the field stays clean.
                if (p_value != value)
                {
					p_value = value;
                    p_isdirty = true;
                    OnisdirtyChange(new isdistyEventArgs(name));
				}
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
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }
        /// <summary>
        /// The four-argument constructor resets precision and scale to the defaults, so they are
        /// copied explicitly afterwards.
        /// </summary>
        public Object clone()
        {
            decimalField e = new decimalField(name, required, unique, onlyread);
            e.field = field;
            e.precision = precision;
            e.scale = scale;

            e.setValue(value, isdirty, false);

            return e;
        }
    }

    public class stringField : stringFieldDef, IField
    {
        private string p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        public stringField()
        {
            init();
        }
        /// <summary>
        /// Leaves name null, and field therefore also returns null until a name is set.
        /// </summary>
        public stringField(int size)
        {
            init();
            this.size = size;
        }
        /// <summary>
        /// size is assigned last, after init has put in 150.
        /// </summary>
        public stringField(
            string pname,
            bool prequired,
            bool punique,
            int size,
            bool ponlyread = false)
        {
            init();
            name = pname;
            required = prequired;
            unique = punique;
            onlyread = ponlyread;
            this.size = size;
        }

        /// <summary>
        /// Sets size to 150, so constructors that take a size must assign it after calling init, as
        /// both do.
        /// </summary>
        private void init()
        {
            p_value = null;
            p_isdirty = false;
            size = 150;
        }

		protected virtual void OnisdirtyChange(isdistyEventArgs e)
        {
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		public void clear()
		{
			setValue(null);
		}

		public object getValue()
		{
			return (object)p_value;
		}

        public Object getObject()
        {
            return this;
        }

        /// <summary>
        /// Loads a value such as "abc" as clean and notifies; the size setting is not checked
        /// against the string's length.
        /// </summary>
        internal void setValue(string v)
        {
            p_value = v;
            p_isdirty = false;
            OnisdirtyChange(new isdistyEventArgs(name));
		}

		internal void setValue(string current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            if (fireIsdirtyEvent)
            OnisdirtyChange(new isdistyEventArgs(name));
	}

		// Actual value.
		public string value
        {
            get 
            { 
                return p_value; 
            }
            set
            {
                // String inequality compares contents, not references, so assigning an equal
                // string built elsewhere is not a change; null and the empty string do differ.
                if (p_value != value)
                {
					p_value = value;
                    p_isdirty = true;
                    OnisdirtyChange(new isdistyEventArgs(name));
				}
            }
        }
        public bool isdirty 
        {
            get
            {
                return p_isdirty;
            }
        }
        /// <summary>
        /// Only null counts as null; an empty string is a value.
        /// </summary>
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
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }
        public Object clone()
        {
            // Strings cannot be modified, so the copy shares the same reference.
            stringField e = new stringField(name, required, unique, size, onlyread);
            e.field = field;

            e.setValue(value, isdirty, false);

            return e;
        }
    }

    /// <summary>
    /// There is no init method here; each constructor clears the value and flag itself, and the
    /// parameterless one sets size 32000.
    /// </summary>
    public class binaryField : binaryFieldDef, IField
    {
        private byte[] p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        public binaryField()
        {
            p_value = null;
            p_isdirty = false;
            size = 32000;
        }
        /// <summary>
        /// Leaves name null, as stringField(int) does.
        /// </summary>
        public binaryField(int size)
        {
            p_value = null;
            p_isdirty = false;
            this.size = size;
        }
        public binaryField(
            string pname,
            bool prequired,
            bool punique,
            int psize,
            bool ponlyread = false)
        {
            p_value = null;
            p_isdirty = false;
            size = psize;
            name = pname;
            required = prequired;
            unique = punique;
            onlyread = ponlyread;
        }

		protected virtual void OnisdirtyChange(isdistyEventArgs e)
        {
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		public void clear()
		{
			setValue(null);
		}

		public object getValue()
		{
			// Returns the stored array itself, so a caller writing into it changes this field's
			// bytes without marking it dirty.
			return (object)p_value;
		}

        public Object getObject()
        {
            return this;
        }

        /// <summary>
        /// Like the other fields, this loads a value as clean and still raises the event, so
        /// loading or clearing does not mark the field dirty.
        /// </summary>
        internal void setValue(byte[] v)
        {
            p_value = v;
            p_isdirty = false;
            OnisdirtyChange(new isdistyEventArgs(name));
		}

		internal void setValue(byte[] current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            if (fireIsdirtyEvent)
            OnisdirtyChange(new isdistyEventArgs(name));
	}

		// Actual value.
		public byte[] value
        {
            get
            { 
                return p_value; 
            }
            set
            {
				// No equality check: any assignment, including the same array or null over null,
				// marks dirty and raises the event. Changing bytes inside the array returned by
				// value does neither.
				p_value = value;
                p_isdirty = true;
                OnisdirtyChange(new isdistyEventArgs(name));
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
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }
        public Object clone()
        {
            binaryField e = new binaryField(name, required, unique, size, onlyread);
            e.field = field;

            // The array is copied with Array.Clone, so the original and the copy can be edited
            // separately; null stays null.
            e.setValue(value != null ? (byte[]) value.Clone() : null,
                isdirty, 
                false);

            return e;
        }
    }

    public class datetimeField : datetimeFieldDef, IField
    {
        private DateTime? p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        public datetimeField()
        {
            init();
        }
        public datetimeField(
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

		protected virtual void OnisdirtyChange(isdistyEventArgs e)
        {
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		public void clear()
		{
			setValue(null);
		}

		public object getValue()
		{
			return (object)p_value;
		}

        public Object getObject()
        {
            return this;
        }

        /// <summary>
        /// Accepts any DateTime of any Kind as given, without conversion.
        /// </summary>
        internal void setValue(DateTime? v)
        {
            p_value = v;
            p_isdirty = false;
            OnisdirtyChange(new isdistyEventArgs(name));
		}

		internal void setValue(DateTime? current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            if (fireIsdirtyEvent)
            OnisdirtyChange(new isdistyEventArgs(name));
	}

		// Actual value.
		public DateTime? value
        {
            get 
            { 
                return p_value; 
            }
            set
            {
                // Together the three branches fire exactly when the value differs: null to
                // non-null, non-null to null, or two different DateTimes. DateTime equality
                // compares ticks only, so the same instant with a different Kind counts as
                // unchanged and the old Kind is kept.
                if (value != null)
                {
                    if (p_value == null)
                    {
                        p_value = value;
                        p_isdirty = true;
                        OnisdirtyChange(new isdistyEventArgs(name));
                    }
                    else
                    if (p_value != (DateTime) value)
                    {
                        // Reached only when both values are non-null and differ; the (DateTime)
                        // cast above cannot throw because the outer branch excluded null.
                        p_value = value;
                        p_isdirty = true;
                        OnisdirtyChange(new isdistyEventArgs(name));
                    }
                }
                else
                {
                    // Clearing through the setter marks the field dirty, unlike clear(), which
                    // goes through setValue and leaves it clean.
                    if (p_value != null)
                    {
                        p_value = value;
                        p_isdirty = true;
                        OnisdirtyChange(new isdistyEventArgs(name));
                    }
                }
            }
        }
        public bool isdirty
        {
            get
            {
                return p_isdirty;
            }
        }
        /// <summary>
        /// True only when no DateTime is held; DateTime.MinValue still counts as a value.
        /// </summary>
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
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }
        public Object clone()
        {
            datetimeField e = new datetimeField(name, required, unique, onlyread);
            e.field = field;

            // DateTime? is a value type, so the copy carries its own value.
            e.setValue(value, isdirty, false);
   
            return e;
        }
    }

    /// <summary>
    /// Holds a full DateTime?; nothing in this class strips the time part, so two values on the
    /// same day with different times count as a change.
    /// </summary>
    public class dateField : dateFieldDef, IField
    {
        private DateTime? p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        public dateField()
        {
            init();
        }
        public dateField(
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

		protected virtual void OnisdirtyChange(isdistyEventArgs e)
        {
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		public void clear()
		{
			setValue(null);
		}

		public object getValue()
		{
			return (object)p_value;
		}

        public Object getObject()
        {
            return this;
        }

        /// <summary>
        /// A loaded value is kept as given, time of day included.
        /// </summary>
        internal void setValue(DateTime? v)
        {
            p_value = v;
            p_isdirty = false;
            OnisdirtyChange(new isdistyEventArgs(name));
		}

		internal void setValue(DateTime? current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            if (fireIsdirtyEvent)
            OnisdirtyChange(new isdistyEventArgs(name));
	}

		// Actual value.
		public DateTime? value
        {
            get 
            { 
                return p_value; 
            }
            set
            {
                // Same three-way comparison as in datetimeField, over the whole DateTime.
                if (value != null)
                {
                    if (p_value == null)
                    {
                        p_value = value;
                        p_isdirty = true;
                        OnisdirtyChange(new isdistyEventArgs(name));
                    }
                    else
                    if (p_value != (DateTime) value)
                    {
                        p_value = value;
                        p_isdirty = true;
                        OnisdirtyChange(new isdistyEventArgs(name));
                    }
                }
                else
                {
                    // Setting null over null changes nothing and raises no event.
                    if (p_value != null)
                    {
                        p_value = value;
                        p_isdirty = true;
                        OnisdirtyChange(new isdistyEventArgs(name));
                    }
                }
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
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }
        public Object clone()
        {
            dateField e = new dateField(name, required, unique, onlyread);
            e.field = field;

            e.setValue(value, isdirty, false);

            return e;
        }
    }

    /// <summary>
    /// Also stores a full DateTime?; nothing here drops the date part, so equal times on different
    /// days compare as different.
    /// </summary>
    public class timeField : timeFieldDef, IField
    {
        private DateTime? p_value;
        private bool p_isdirty;

        public event EventHandler<isdistyEventArgs> isdirtyChange;

        public timeField()
        {
            init();
        }
        public timeField(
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

		protected virtual void OnisdirtyChange(isdistyEventArgs e)
        {
            var handler = isdirtyChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

		public void clear()
		{
			setValue(null);
		}
		public object getValue()
		{
			return (object)p_value;
		}
		public Object getObject()
        {
            return this;
        }

        /// <summary>
        /// The loaded value keeps its date part as well as its time.
        /// </summary>
        internal void setValue(DateTime? v)
        {
            p_value = v;
            p_isdirty = false;
            OnisdirtyChange(new isdistyEventArgs(name));
		}

		internal void setValue(DateTime? current, bool pisdirty, bool fireIsdirtyEvent)
        {
            p_value = current;
            p_isdirty = pisdirty;
            if (fireIsdirtyEvent)
            OnisdirtyChange(new isdistyEventArgs(name));
	}

		// Actual value.
		public DateTime? value
        {
            get 
            { 
                return p_value; 
            }
            set
            {
                // A value whose time matches but whose date differs is treated as a change,
                // because the whole DateTime is compared.
                if (value != null)
                {
                    if (p_value == null)
                    {
                        p_value = value;
                        p_isdirty = true;
                        OnisdirtyChange(new isdistyEventArgs(name));
                    }
                    else
                    if (p_value != (DateTime) value)
                    {
                        p_value = value;
                        p_isdirty = true;
                        OnisdirtyChange(new isdistyEventArgs(name));
                    }
                }
                else
                {
                    if (p_value != null)
                    {
                        p_value = value;
                        p_isdirty = true;
                        OnisdirtyChange(new isdistyEventArgs(name));
                    }
                }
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
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
        }
        /// <summary>
        /// Cloning copies the whole DateTime, date part included, along with the dirty flag.
        /// </summary>
        public Object clone()
        {
            timeField e = new timeField(name, required, unique, onlyread);
            e.field = field;

            e.setValue(value, isdirty, false);

            return e;
        }
    }
}
