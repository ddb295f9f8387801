/*
 * Entity pairing two Int fields, item and usergroup, each exposed as a nullable int through a cast
 * of the base indexer.
 */
using talnoza.Data.DataModel;

namespace talnoza.Login.Model
{
public class profile : Entity
{
	public profile()
	{
		this.name = "profile";
		base.addField(fieldTypes.Int, "item", true, false, false);
		base.addField(fieldTypes.Int, "usergroup", true, false, false);
	}

	public int? item
	{
		get { return ((intField)this["item"]).value; }
		set { ((intField)this["item"]).value = value; } 
	}
	
	public int? usergroup
	{
		get { return ((intField)this["usergroup"]).value; }
		set { ((intField)this["usergroup"]).value = value; } 
	}
	
	/// <summary>
	/// Passes a new profile to the base clone, so the copy keeps the derived type.
	/// </summary>
	public override object clone() {
		return base.clone(new profile());
	}

	public override object clone(object newobject) {	
		return base.clone(newobject);
	}

}
}
