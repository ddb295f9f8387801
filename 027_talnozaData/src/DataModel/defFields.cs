/*
 * Declares the settings shared by every field kind: FieldDef holds the name, storage field name
 * and the unique, required and read-only flags, and each subclass reports its fieldTypes member
 * and, where needed, sizing defaults. The value-carrying field classes derive from these
 * definitions. The type properties are plain members on each subclass rather than virtual ones, so
 * code holding only a FieldDef reference cannot read them.
 */
using System;


namespace talnoza.Data.DataModel
{
    // Field definitions
    public abstract class FieldDef
    {
        /// <summary>
        /// The class is abstract, so these settings only exist inside a typed definition; it holds
        /// no value and no dirty state.
        /// </summary>
        private string p_name;
        private bool p_unique;
        private bool p_required;
        private string p_field;
        private bool p_onlyread;

        public string name 
        {
            get
            {
                return p_name;
            }
            set
            {
                p_name = value;
            }
        }
        // If field is not specified, the value is equal to the name.
        public string field
        {
            // Falls back to name when the stored value is null or empty: with name "Price" and
            // nothing assigned, field returns "Price", and assigning "" restores that fallback.
            get
            {
                if (p_field == null || p_field == "") return p_name;
                else return p_field;
            }
            set
            {
                p_field = value;
            }
        }
        public bool unique
        {
            get
            {
                return p_unique;
            }
            set
            {
                p_unique = value;
            }
        }
        public bool required
        {
            get
            {
                return p_required;
            }
            set
            {
                p_required = value;
            }
        }

        /// <summary>
        /// Like unique and required, onlyread is only stored here; nothing in these definitions
        /// enforces it.
        /// </summary>
        public bool onlyread
        {
            get
            {
                return p_onlyread;
            }
            set
            {
                p_onlyread = value;
            }
        }
    }

    // boolean definition
    public class boolFieldDef : FieldDef
    {
        public fieldTypes type
        {
            get { return fieldTypes.Bool; }
        }
    }

    // short definition
    public class shortFieldDef : FieldDef
    {
        public fieldTypes type
        {
            get { return fieldTypes.Short; }
        }
    }

    // int definition
    public class intFieldDef : FieldDef
    {
        /// <summary>
        /// Besides the type, intFieldDef carries an optional enumeration name, which this class
        /// only stores and never checks values against.
        /// </summary>
        public fieldTypes type
        {
            get { return fieldTypes.Int; }
        }
        // Optional name of an enumeration.
        public string enumeration { get; set; }

	}

	// long definition
	public class longFieldDef : FieldDef
	{
        public fieldTypes type
        {
            get { return fieldTypes.Long; }
        }
    }

    // decimal definition
    public class decimalFieldDef : FieldDef
    {
        private byte p_precision;
        private byte p_scale;

        /// <summary>
        /// Precision 19 and scale 8 apply until overwritten; being bytes, either can go up to 255.
        /// </summary>
        public decimalFieldDef()
        {
            p_precision = (byte)19;
            p_scale = (byte)8;
        }

        public fieldTypes type
        {
            get { return fieldTypes.Decimal; }
        }

        public byte precision
        {
            get
            {
                return p_precision;
            }
            set
            {
                p_precision = value;
            }
        }

        public byte scale
        {
            get
            {
                return p_scale;
            }
            set
            {
                p_scale = value;
            }
        }
    }

    // string definition
    public class stringFieldDef : FieldDef
    {
        private int p_size;

        /// <summary>
        /// The size defaults to 150; the setter accepts any int, including zero or negative values,
        /// without checks.
        /// </summary>
        public stringFieldDef()
        {
            p_size = 150;
        }
        
        public int size
        {
            get
            {
                return p_size;
            }
            set
            {
                p_size = value;
            }
        }
        public fieldTypes type
        {
            get { return fieldTypes.String; }
        }
    }

    // binary definition
    public class binaryFieldDef : FieldDef
    {
        private int p_size;

        /// <summary>
        /// Binary definitions default to a size of 32000, with the same unchecked setter as
        /// stringFieldDef.
        /// </summary>
        public binaryFieldDef()
        {
            p_size = 32000;
        }
        
        public int size
        {
            get
            {
                return p_size;
            }
            set
            {
                p_size = value;
            }
        }
        public fieldTypes type
        {
            get { return fieldTypes.Binary; }
        }
    }

    // DateTime definition
    public class datetimeFieldDef : FieldDef
    {
        /// <summary>
        /// The datetime, date and time definitions differ only in the fieldTypes member they
        /// report; their field classes all store a DateTime?.
        /// </summary>
        public fieldTypes type
        {
            get { return fieldTypes.DateTime; }
        }
    }

    // Date definition
    public class dateFieldDef : FieldDef
    {
        public fieldTypes type
        {
            get { return fieldTypes.Date; }
        }
    }

    // Time definition
    public class timeFieldDef : FieldDef
    {
        public fieldTypes type
        {
            get { return fieldTypes.Time; }
        }
    }
}
