/*
 * Defines the sys_session entity: an integer iuser column and a 64-character clientinfo string.
 * Each is exposed through a property over the field of the same name.
 */
using talnoza.Data.DataModel;
namespace talnoza.Login.Model
{
  public  class sys_session : Entity
    {
        public sys_session()
        {
            this.name = "sys_session";
            addField(fieldTypes.Int, "iuser", true, false, false);
            // clientinfo, like iuser, gets true as the third argument.
            addField(fieldTypes.String, "clientinfo", true, false, false);
            ((stringField)this["clientinfo"]).size = 64;
        }
		#region properties
		public int? iuser { get { return ((intField)this["iuser"]).value; } set { ((intField)this["iuser"]).value = value; } }
		public string clientinfo { get { return ((stringField)this["clientinfo"]).value; } set { ((stringField)this["clientinfo"]).value = value; } }
		#endregion properties
        #region Methods........................................
        public override object clone()
        {
            return base.clone(new sys_session());
        }
        public override object clone(object newobject)
        {
            return base.clone(newobject);
        }
        #endregion
    }
}
