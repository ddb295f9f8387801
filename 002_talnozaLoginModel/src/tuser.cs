/*
 * Defines the tuser entity: one boolean and six string columns, each given a size in the
 * constructor. Each column is exposed through a property that reads and writes the field of the
 * same name. The property casts must match the field types registered here, or the lookup cast
 * fails at run time.
 */
using talnoza.Data.DataModel;
namespace talnoza.Login.Model
{
  public  class tuser : Entity
    {
        public tuser()
        {
            this.name = "tuser";
            // Only userid and username get true as the third argument. locked, message, notes, pwd
            // and pwdmd5 get false.
            addField(fieldTypes.Bool, "locked", false, false, false);
            addField(fieldTypes.String, "message", false, false, false);
            ((stringField)this["message"]).size = 255;
            addField(fieldTypes.String, "notes", false, false, false);
            ((stringField)this["notes"]).size = 10000;
            // pwd is sized 32 and pwdmd5 is sized 64. Each value must fit its own column's size.
            addField(fieldTypes.String, "pwd", false, false, false);
            ((stringField)this["pwd"]).size = 32;
            addField(fieldTypes.String, "userid", true, false, false);
            ((stringField)this["userid"]).size = 120;
            addField(fieldTypes.String, "username", true, false, false);
            ((stringField)this["username"]).size = 120;
            addField(fieldTypes.String, "pwdmd5", false, false, false);
            ((stringField)this["pwdmd5"]).size = 64;
        }
		#region properties
		/// <summary>
		/// locked is bool?, so callers must handle null separately from false.
		/// </summary>
		public bool? locked { get { return ((boolField)this["locked"]).value; } set { ((boolField)this["locked"]).value = value; } }
		public string message { get { return ((stringField)this["message"]).value; } set { ((stringField)this["message"]).value = value; } }
		public string notes { get { return ((stringField)this["notes"]).value; } set { ((stringField)this["notes"]).value = value; } }
		public string pwd { get { return ((stringField)this["pwd"]).value; } set { ((stringField)this["pwd"]).value = value; } }
		public string userid { get { return ((stringField)this["userid"]).value; } set { ((stringField)this["userid"]).value = value; } }
		public string username { get { return ((stringField)this["username"]).value; } set { ((stringField)this["username"]).value = value; } }
		public string pwdmd5 { get { return ((stringField)this["pwdmd5"]).value; } set { ((stringField)this["pwdmd5"]).value = value; } }
		#endregion properties
        #region Methods........................................
        /// <summary>
        /// Passes a new tuser to base.clone, so the copy is created as a tuser.
        /// </summary>
        public override object clone()
        {
            return base.clone(new tuser());
        }
        public override object clone(object newobject)
        {
            return base.clone(newobject);
        }
        #endregion
    }
}
