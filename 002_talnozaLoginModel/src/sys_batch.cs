/*
 * Entity for sys_batch: a batch_name string of size 32, flags, a timestamp, four Int settings and
 * two Int fields linked to enumerations. Driver registers a unique index on batch_name for this
 * entity. The two enum-backed properties store plain ints and convert to and from sys_batch_state
 * and sys_batch_schedule on each access. Every property reads or writes a field found by name, so
 * a renamed field must be changed in both the addField call and the property.
 */
using talnoza.Data.DataModel;
using System;

namespace talnoza.Login.Model
{
public class sys_batch : Entity
{
	public sys_batch()
	{
		this.name = "sys_batch";
		base.addField(fieldTypes.String, "batch_name", true, false, false);
		((stringFieldDef)(stringField)this["batch_name"]).size = 32;
		base.addField(fieldTypes.Bool, "batch_enabled", false, false, false);
		base.addField(fieldTypes.DateTime, "batch_enabled_at", false, false, false);
		base.addField(fieldTypes.String, "batch_previous", false, false, false);
		((stringFieldDef)(stringField)this["batch_previous"]).size = 32;
		// The enumeration name sys_batch_state matches an enum type whose table CreateAllTables
		// creates before any entity table.
		base.addField(fieldTypes.Int, "batch_previous_state", false, false, false);
		((intFieldDef)this["batch_previous_state"]).enumeration = "sys_batch_state";
		base.addField(fieldTypes.Int, "batch_worktimebegin", false, false, false);
		base.addField(fieldTypes.Int, "batch_worktimeend", false, false, false);
		base.addField(fieldTypes.Int, "batch_timeout", false, false, false);
		// Linked to sys_batch_schedule, another enum whose table CreateAllTables creates.
		base.addField(fieldTypes.Int, "batch_scheduled", false, false, false);
		((intFieldDef)this["batch_scheduled"]).enumeration = "sys_batch_schedule";
		base.addField(fieldTypes.Int, "batch_last_execution", false, false, false);
	}

	public string batch_name { get { return ((stringField)this["batch_name"]).value; } set { ((stringField)this["batch_name"]).value = value; } }
	public bool? batch_enabled { get { return ((boolField)this["batch_enabled"]).value; } set { ((boolField)this["batch_enabled"]).value = value; } }
	public DateTime? batch_enabled_at { get { return ((datetimeField)this["batch_enabled_at"]).value; } set { ((datetimeField)this["batch_enabled_at"]).value = value; } }
	public string batch_previous { get { return ((stringField)this["batch_previous"]).value; } set { ((stringField)this["batch_previous"]).value = value; } }
	/// <summary>
	/// A null stored int gives a null state. Any other int is cast directly, so a stored 2 becomes
	/// (sys_batch_state)2 even if no member has that value, since C# enum casts do not check. The
	/// setter writes the enum's underlying int, or null.
	/// </summary>
	public sys_batch_state? batch_previous_state { get { int? n = ((intField)this["batch_previous_state"]).value; return n == null ? (sys_batch_state?)null : (sys_batch_state)n; } set { ((intField)this["batch_previous_state"]).value = value == null ? (int?)null : (int)value; } }
	public int? batch_worktimebegin { get { return ((intField)this["batch_worktimebegin"]).value; } set { ((intField)this["batch_worktimebegin"]).value = value; } }
	public int? batch_worktimeend { get { return ((intField)this["batch_worktimeend"]).value; } set { ((intField)this["batch_worktimeend"]).value = value; } }
	public int? batch_timeout { get { return ((intField)this["batch_timeout"]).value; } set { ((intField)this["batch_timeout"]).value = value; } }
	/// <summary>
	/// Uses the same int-to-enum conversion as batch_previous_state, for sys_batch_schedule.
	/// </summary>
	public sys_batch_schedule? batch_scheduled { get { int? n = ((intField)this["batch_scheduled"]).value; return n == null ? (sys_batch_schedule?)null : (sys_batch_schedule)n; } set { ((intField)this["batch_scheduled"]).value = value == null ? (int?)null : (int)value; } }
	public int? batch_last_execution { get { return ((intField)this["batch_last_execution"]).value; } set { ((intField)this["batch_last_execution"]).value = value; } }
	
	/// <summary>
	/// Passes a new sys_batch to the base clone, so the copy keeps the derived type.
	/// </summary>
	public override object clone() {
		return base.clone(new sys_batch());
	}

	public override object clone(object newobject) {	
		return base.clone(newobject);
	}

}
}
