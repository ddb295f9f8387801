/*
 * Entity for sys_batch_task: an Int sys_batch and a batch_task_syntax string of size 4096 are
 * declared first. They are followed by an optional cursor source string, a result flag, a
 * description of size 1024, a decimal percent, a fatal flag and an Int order. Sizes, precision and
 * scale are set right after each addField by fetching the new field by name and casting it to its
 * definition type. Properties read and write the same named fields as nullable values.
 */
using talnoza.Data.DataModel;

namespace talnoza.Login.Model
{
public class sys_batch_task : Entity
{
	public sys_batch_task()
	{
		this.name = "sys_batch_task";
		base.addField(fieldTypes.Int, "sys_batch", true, false, false);
		base.addField(fieldTypes.String, "batch_task_syntax", true, false, false);
		((stringFieldDef)(stringField)this["batch_task_syntax"]).size = 4096;
		base.addField(fieldTypes.String, "batch_task_cursor_source", false, false, false);
		((stringFieldDef)(stringField)this["batch_task_cursor_source"]).size = 4096;
		base.addField(fieldTypes.Bool, "batch_task_result", false, false, false);
		base.addField(fieldTypes.String, "batch_task_description", false, false, false);
		((stringFieldDef)(stringField)this["batch_task_description"]).size = 1024;
		// Precision 6 with scale 2 allows six digits in all, two after the point, for example
		// 1234.56 or 100.00.
		base.addField(fieldTypes.Decimal, "batch_task_percent", false, false, false);
		((decimalFieldDef)(decimalField)this["batch_task_percent"]).precision = 6;
		((decimalFieldDef)(decimalField)this["batch_task_percent"]).scale = 2;
		base.addField(fieldTypes.Bool, "batch_task_fatal", false, false, false);
		base.addField(fieldTypes.Int, "batch_task_order", false, false, false);
	}

	public int? sys_batch { get { return ((intField)this["sys_batch"]).value; } set { ((intField)this["sys_batch"]).value = value; } }
	public string batch_task_syntax { get { return ((stringField)this["batch_task_syntax"]).value; } set { ((stringField)this["batch_task_syntax"]).value = value; } }
	public string batch_task_cursor_source { get { return ((stringField)this["batch_task_cursor_source"]).value; } set { ((stringField)this["batch_task_cursor_source"]).value = value; } }
	public bool? batch_task_result { get { return ((boolField)this["batch_task_result"]).value; } set { ((boolField)this["batch_task_result"]).value = value; } }
	public string batch_task_description { get { return ((stringField)this["batch_task_description"]).value; } set { ((stringField)this["batch_task_description"]).value = value; } }
	/// <summary>
	/// Returns the decimalField value as a nullable decimal, null when the field holds no value.
	/// </summary>
	public decimal? batch_task_percent { get { return ((decimalField)this["batch_task_percent"]).value; } set { ((decimalField)this["batch_task_percent"]).value = value; } }
	public bool? batch_task_fatal { get { return ((boolField)this["batch_task_fatal"]).value; } set { ((boolField)this["batch_task_fatal"]).value = value; } }
	public int? batch_task_order { get { return ((intField)this["batch_task_order"]).value; } set { ((intField)this["batch_task_order"]).value = value; } }
	
	/// <summary>
	/// Passes a new sys_batch_task to the base clone, so the copy keeps the derived type.
	/// </summary>
	public override object clone() {
		return base.clone(new sys_batch_task());
	}

	public override object clone(object newobject) {	
		return base.clone(newobject);
	}

}
}
