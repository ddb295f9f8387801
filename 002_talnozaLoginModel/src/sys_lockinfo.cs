/*
 * Defines the sys_lockinfo entity of three integer columns and one boolean column. Each column has
 * a nullable property that reads and writes the registered field by name.
 */
using talnoza.Data.DataModel;
namespace talnoza.Login.Model
{
  public  class sys_lockinfo : Entity
    {
        public sys_lockinfo()
        {
            this.name = "sys_lockinfo";
            // All three integer columns get true as the third argument and sys_active gets false.
            // No sizes are set because none of these are string or decimal fields.
            addField(fieldTypes.Int, "sys_table", true, false, false);
            addField(fieldTypes.Int, "sys_row", true, false, false);
            addField(fieldTypes.Int, "sys_token", true, false, false);
            addField(fieldTypes.Bool, "sys_active", false, false, false);
        }
		#region properties
		public int? sys_table { get { return ((intField)this["sys_table"]).value; } set { ((intField)this["sys_table"]).value = value; } }
		public int? sys_row { get { return ((intField)this["sys_row"]).value; } set { ((intField)this["sys_row"]).value = value; } }
		public int? sys_token { get { return ((intField)this["sys_token"]).value; } set { ((intField)this["sys_token"]).value = value; } }
		/// <summary>
		/// The property is bool?, so callers must handle null as a third case besides true and
		/// false.
		/// </summary>
		public bool? sys_active { get { return ((boolField)this["sys_active"]).value; } set { ((boolField)this["sys_active"]).value = value; } }
		#endregion properties
        #region Methods........................................
        public override object clone()
        {
            return base.clone(new sys_lockinfo());
        }
        public override object clone(object newobject)
        {
            return base.clone(newobject);
        }
        #endregion
    }
}
