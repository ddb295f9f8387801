/*
 * Entity with a description string of size 250, an itemid string of size 32 and an Int itemparent.
 * Each property reads and writes its field through a typed cast of the base indexer.
 */
using talnoza.Data.DataModel;

namespace talnoza.Login.Model
{
    public class sitem : Entity
    {
        public sitem()
        {
            this.name = "sitem";
            // A string size is set right after addField by fetching the field by name and casting
            // it to stringFieldDef. The field must already exist for that lookup.
            base.addField(fieldTypes.String, "description", false, false, false);
            ((stringFieldDef)(stringField)this["description"]).size = 250;
            base.addField(fieldTypes.String, "itemid", true, false, false);
            ((stringFieldDef)(stringField)this["itemid"]).size = 32;
            base.addField(fieldTypes.Int, "itemparent", false, false, false);
        }

        public string description
        {
            get { return ((stringField)this["description"]).value; }
            set { ((stringField)this["description"]).value = value; }
        }

        public string itemid
        {
            get { return ((stringField)this["itemid"]).value; }
            set { ((stringField)this["itemid"]).value = value; }
        }

        public int? itemparent
        {
            get { return ((intField)this["itemparent"]).value; }
            set { ((intField)this["itemparent"]).value = value; }
        }

        /// <summary>
        /// Passes a new sitem to the base clone, so the copy keeps the derived type.
        /// </summary>
        public override object clone()
        {
            return base.clone(new sitem());
        }

        public override object clone(object newobject)
        {
            return base.clone(newobject);
        }

    }
}
