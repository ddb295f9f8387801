/*
 * Holds one formula value tagged as null, string, numeric or error. Each setter or state method
 * sets the tag and clears the other slots, so only the slot that matches Type carries meaning. A
 * new item starts as Null.
 */
using System;

namespace talnoza.Formulas
{
    public class DataItem
    {
        private decimal num = 0;
        private string str = "";
        private DataTypes ptype = DataTypes.Null;
        private string msg = "";
        public DataItem()
        {
        }

        public string StringValue
        {
            get { return str; }
            set { ptype = DataTypes.String; str = value; num = 0; msg = "";  }
        }

        public decimal NumericValue
        {
            get { return num; }
            set { ptype = DataTypes.Numeric; num = value; str = ""; msg = ""; }
        }
   
        public DataTypes Type
        {
            get { return ptype; }
        }

        public bool IsNull
        {
            get
            {
                if (ptype == DataTypes.Null)
                    return true;
               else
                    return false;
            }
        }

        public void Null() { ptype = DataTypes.Null; str = ""; num = 0; msg = ""; }

        public bool IsError
        {
            get
            {
                if (ptype == DataTypes.Error)
                    return true;
                else
                    return false;
            }
        }

        public string Message { get { return msg; } }
        public void Error() { Error("Desconocido"); }
        /// <summary>
        /// Turns the item into an error carrying message m and clears both values; the overload
        /// with no argument uses "Desconocido" as the message.
        /// </summary>
        public void Error(string m) { ptype = DataTypes.Error; str = ""; num = 0; msg = m; }
    }
}
