/*
 * Defines the usergroup entity of four string columns, each sized in the constructor. description
 * and groupid get true as the third argument, and notes and uf_hidetoolbar get false. Each
 * property reads and writes the field of the same name.
 */
using talnoza.Data.DataModel;
namespace talnoza.Login.Model
{
  public  class usergroup : Entity
    {
        public usergroup()
        {
            this.name = "usergroup";
            addField(fieldTypes.String, "description", true, false, false);
            ((stringField)this["description"]).size = 80;
            // groupid is limited to 15 characters, much shorter than the 80 allowed for
            // description.
            addField(fieldTypes.String, "groupid", true, false, false);
            ((stringField)this["groupid"]).size = 15;
            addField(fieldTypes.String, "notes", false, false, false);
            ((stringField)this["notes"]).size = 10000;
            // uf_hidetoolbar is a one-character string rather than a bool field, so its property
            // returns a string.
            addField(fieldTypes.String, "uf_hidetoolbar", false, false, false);
            ((stringField)this["uf_hidetoolbar"]).size = 1;
        }
		#region properties
		public string description { get { return ((stringField)this["description"]).value; } set { ((stringField)this["description"]).value = value; } }
		public string groupid { get { return ((stringField)this["groupid"]).value; } set { ((stringField)this["groupid"]).value = value; } }
		public string notes { get { return ((stringField)this["notes"]).value; } set { ((stringField)this["notes"]).value = value; } }
		public string uf_hidetoolbar { get { return ((stringField)this["uf_hidetoolbar"]).value; } set { ((stringField)this["uf_hidetoolbar"]).value = value; } }
		#endregion properties
        #region Methods........................................
        /// <summary>
        /// Passes a new usergroup to base.clone, so the copy is built as a usergroup.
        /// </summary>
        public override object clone()
        {
            return base.clone(new usergroup());
        }
        public override object clone(object newobject)
        {
            return base.clone(newobject);
        }
        #endregion
    }
}
