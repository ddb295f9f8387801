/*
 * Defines the user_usergroup_ entity as a pair of integer columns, groups and users. Both are
 * registered with true as the third argument and exposed as nullable integers.
 */
using talnoza.Data.DataModel;
namespace talnoza.Login.Model
{
  public  class user_usergroup_ : Entity
    {
        public user_usergroup_()
        {
            this.name = "user_usergroup_";
            addField(fieldTypes.Int, "groups", true, false, false);
            addField(fieldTypes.Int, "users", true, false, false);
        }
		#region properties
		/// <summary>
		/// Both properties are int?, so callers must handle null separately from zero.
		/// </summary>
		public int? groups { get { return ((intField)this["groups"]).value; } set { ((intField)this["groups"]).value = value; } }
		public int? users { get { return ((intField)this["users"]).value; } set { ((intField)this["users"]).value = value; } }
		#endregion properties
        #region Methods........................................
        public override object clone()
        {
            return base.clone(new user_usergroup_());
        }
        public override object clone(object newobject)
        {
            return base.clone(newobject);
        }
        #endregion
    }
}
