/*
 * Defines the sys_batch_task_log entity. The constructor registers each column by name and type,
 * then sets its size, precision or scale. Each typed property reads and writes the field of the
 * same name through the indexer, cast to that field's class. The name strings in addField and in
 * the properties must match exactly, and so must the field classes, or the indexer lookup or the
 * cast fails at run time.
 */
using talnoza.Data.DataModel;
using System;
namespace talnoza.Login.Model
{
  public  class sys_batch_task_log : Entity
    {
        public sys_batch_task_log()
        {
            this.name = "sys_batch_task_log";
            // batch_log, task_sys_batch_task and task_state get true as the third argument. The
            // text, date and decimal columns get false there.
            addField(fieldTypes.Int, "batch_log", true, false, false);
            addField(fieldTypes.Int, "task_sys_batch_task", true, false, false);
            addField(fieldTypes.String, "task_sentence", false, false, false);
            ((stringField)this["task_sentence"]).size = 4096;
            addField(fieldTypes.DateTime, "task_start_at", false, false, false);
            addField(fieldTypes.DateTime, "task_finish_at", false, false, false);
            // The enumeration name links this integer column to sys_task_state. The task_state
            // property below converts between the two.
            addField(fieldTypes.Int, "task_state", true, false, false);
            ((intField)this["task_state"]).enumeration = "sys_task_state";
            addField(fieldTypes.String, "task_message", false, false, false);
            ((stringField)this["task_message"]).size = 10000;
            // Precision 5 with scale 2 leaves three digits before the point, so the largest value
            // this column describes is 999.99. That is room for 100.00 percent.
            addField(fieldTypes.Decimal, "task_percent_progress", false, false, false);
            ((decimalField)this["task_percent_progress"]).precision = 5;
            ((decimalField)this["task_percent_progress"]).scale = 2;
            // The same 5,2 bounds as the percent column apply here, so a progress value above
            // 999.99 exceeds the declared size.
            addField(fieldTypes.Decimal, "task_progress", false, false, false);
            ((decimalField)this["task_progress"]).precision = 5;
            ((decimalField)this["task_progress"]).scale = 2;
        }
		#region properties
		public int? batch_log { get { return ((intField)this["batch_log"]).value; } set { ((intField)this["batch_log"]).value = value; } }
		public int? task_sys_batch_task { get { return ((intField)this["task_sys_batch_task"]).value; } set { ((intField)this["task_sys_batch_task"]).value = value; } }
		public string task_sentence { get { return ((stringField)this["task_sentence"]).value; } set { ((stringField)this["task_sentence"]).value = value; } }
		public DateTime? task_start_at { get { return ((datetimeField)this["task_start_at"]).value; } set { ((datetimeField)this["task_start_at"]).value = value; } }
		public DateTime? task_finish_at { get { return ((datetimeField)this["task_finish_at"]).value; } set { ((datetimeField)this["task_finish_at"]).value = value; } }
		/// <summary>
		/// The getter casts a stored integer to sys_task_state without a range check. A stored 7,
		/// for example, yields an unnamed enum value rather than an error. Null passes through
		/// unchanged in both directions.
		/// </summary>
		public sys_task_state? task_state { get { int? v = ((intField)this["task_state"]).value; return v == null ? null : (sys_task_state?)((int)v); } set { ((intField)this["task_state"]).value = value == null ? null : (int?)(int)value; } }
		public string task_message { get { return ((stringField)this["task_message"]).value; } set { ((stringField)this["task_message"]).value = value; } }
		public decimal? task_percent_progress { get { return ((decimalField)this["task_percent_progress"]).value; } set { ((decimalField)this["task_percent_progress"]).value = value; } }
		public decimal? task_progress { get { return ((decimalField)this["task_progress"]).value; } set { ((decimalField)this["task_progress"]).value = value; } }
		#endregion properties
        #region Methods........................................
        /// <summary>
        /// Hands base.clone a new sys_batch_task_log as the target, so the copy is built on this
        /// type. The overload below forwards a caller-supplied target as is.
        /// </summary>
        public override object clone()
        {
            return base.clone(new sys_batch_task_log());
        }
        public override object clone(object newobject)
        {
            return base.clone(newobject);
        }
        #endregion
    }
}
