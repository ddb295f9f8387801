/*
 * Defines the sys_temp_permissions entity: four string columns with fixed sizes and one boolean.
 * Each column is read and written through a property over the field of the same name. The clone
 * overrides hand base.clone a new instance of this type.
 */
using talnoza.Data.DataModel;
namespace talnoza.Login.Model
{
  public  class sys_temp_permissions : Entity
    {
        public sys_temp_permissions()
        {
            this.name = "sys_temp_permissions";
            // Every column here gets false for all three flags. Each other entity in this model
            // marks at least one column true in the third argument.
            addField(fieldTypes.String, "currUser", false, false, false);
            ((stringField)this["currUser"]).size = 120;
            addField(fieldTypes.String, "authUser", false, false, false);
            ((stringField)this["authUser"]).size = 120;
            // permission is limited to 32 characters, shorter than the 120 allowed for currUser
            // and authUser.
            addField(fieldTypes.String, "permission", false, false, false);
            ((stringField)this["permission"]).size = 32;
            addField(fieldTypes.Bool, "used", false, false, false);
            // message is capped at 500 characters, so longer text exceeds the declared size.
            addField(fieldTypes.String, "message", false, false, false);
            ((stringField)this["message"]).size = 500;
        }
		#region properties
		public string currUser { get { return ((stringField)this["currUser"]).value; } set { ((stringField)this["currUser"]).value = value; } }
		public string authUser { get { return ((stringField)this["authUser"]).value; } set { ((stringField)this["authUser"]).value = value; } }
		public string permission { get { return ((stringField)this["permission"]).value; } set { ((stringField)this["permission"]).value = value; } }
		/// <summary>
		/// used is bool?, so code that tests it must decide how null is treated, apart from true
		/// and false.
		/// </summary>
		public bool? used { get { return ((boolField)this["used"]).value; } set { ((boolField)this["used"]).value = value; } }
		public string message { get { return ((stringField)this["message"]).value; } set { ((stringField)this["message"]).value = value; } }
		#endregion properties
        #region Methods........................................
        public override object clone()
        {
            return base.clone(new sys_temp_permissions());
        }
        public override object clone(object newobject)
        {
            return base.clone(newobject);
        }
        #endregion
    }
}
