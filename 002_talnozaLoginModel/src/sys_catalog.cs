/*
 * Defines the sys_catalog entity of three string columns. Each column is registered with a size in
 * the constructor and exposed through a string property that reads and writes the field of the
 * same name.
 */
using talnoza.Data.DataModel;
namespace talnoza.Login.Model
{
  public  class sys_catalog : Entity
    {
        public sys_catalog()
        {
            this.name = "sys_catalog";
            // objectname and objecttype get true as the third argument and a size of 64
            // characters. objectdescription gets false and 4096.
            addField(fieldTypes.String, "objectname", true, false, false);
            ((stringField)this["objectname"]).size = 64;
            addField(fieldTypes.String, "objectdescription", false, false, false);
            ((stringField)this["objectdescription"]).size = 4096;
            addField(fieldTypes.String, "objecttype", true, false, false);
            ((stringField)this["objecttype"]).size = 64;
        }
		#region properties
		public string objectname { get { return ((stringField)this["objectname"]).value; } set { ((stringField)this["objectname"]).value = value; } }
		public string objectdescription { get { return ((stringField)this["objectdescription"]).value; } set { ((stringField)this["objectdescription"]).value = value; } }
		public string objecttype { get { return ((stringField)this["objecttype"]).value; } set { ((stringField)this["objecttype"]).value = value; } }
		#endregion properties
        #region Methods........................................
        /// <summary>
        /// Supplies a new sys_catalog as the target for base.clone, so the result is of this type
        /// rather than the base type.
        /// </summary>
        public override object clone()
        {
            return base.clone(new sys_catalog());
        }
        public override object clone(object newobject)
        {
            return base.clone(newobject);
        }
        #endregion
    }
}
