/*
 * Entity for sys_batch_log: an Int sys_batch, start and finish timestamps, an Int batch_state tied
 * to the sys_batch_state enumeration, an Int batch_log_previous, and a batch_os_id string of size
 * 32. All properties go through typed casts of the base indexer.
 */
using talnoza.Data.DataModel;
using System;

namespace talnoza.Login.Model
{
public class sys_batch_log : Entity
{
	public sys_batch_log()
	{
		this.name = "sys_batch_log";
		base.addField(fieldTypes.Int, "sys_batch", false, false, false);
		base.addField(fieldTypes.DateTime, "batch_start_at", false, false, false);
		base.addField(fieldTypes.DateTime, "batch_finish_at", false, false, false);
		// Stored as an Int but tagged with the sys_batch_state enumeration, the same one used by
		// sys_batch.batch_previous_state.
		base.addField(fieldTypes.Int, "batch_state", true, false, false);
		((intFieldDef)this["batch_state"]).enumeration = "sys_batch_state";
		base.addField(fieldTypes.Int, "batch_log_previous", false, false, false);
		base.addField(fieldTypes.String, "batch_os_id", false, false, false);
		((stringFieldDef)(stringField)this["batch_os_id"]).size = 32;
	}

	public int? sys_batch { get { return ((intField)this["sys_batch"]).value; } set { ((intField)this["sys_batch"]).value = value; } }
	public DateTime? batch_start_at { get { return ((datetimeField)this["batch_start_at"]).value; } set { ((datetimeField)this["batch_start_at"]).value = value; } }
	public DateTime? batch_finish_at { get { return ((datetimeField)this["batch_finish_at"]).value; } set { ((datetimeField)this["batch_finish_at"]).value = value; } }
	/// <summary>
	/// A null int becomes a null state. Other ints are cast unchecked to sys_batch_state, and the
	/// setter stores the underlying int.
	/// </summary>
	public sys_batch_state? batch_state { get { int? n = ((intField)this["batch_state"]).value; return n == null ? (sys_batch_state?)null : (sys_batch_state)n; } set { ((intField)this["batch_state"]).value = value == null ? (int?)null : (int)value; } }
	public int? batch_log_previous { get { return ((intField)this["batch_log_previous"]).value; } set { ((intField)this["batch_log_previous"]).value = value; } }
	public string batch_os_id { get { return ((stringField)this["batch_os_id"]).value; } set { ((stringField)this["batch_os_id"]).value = value; } }
	
	/// <summary>
	/// Passes a new sys_batch_log to the base clone, so the copy keeps the derived type.
	/// </summary>
	public override object clone() {
		return base.clone(new sys_batch_log());
	}

	public override object clone(object newobject) {	
		return base.clone(newobject);
	}

}
}
