namespace talnoza.Engines.strMarks
{
    /// <summary>
    /// כקוע חלןמ'ץ
    /// </summary>
    public class SourceObject
    {
        /// <summary>
        /// מ'ךּוֹ הכקוע
        /// </summary>
        public SourceObject Parent { get; set; }

        /// <summary>
        /// רובאקגץ הכקוע
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> Properties;

        /// <summary>
        /// כקוִעוס חצטגףאוצשוכוםחס
        /// </summary>
        public System.Collections.Generic.Dictionary<string, SourceObject> Objects;

        /// <summary>
        /// חק'כ-חגק'עץ
        /// </summary>
        internal System.Collections.Generic.Dictionary<string, default_property> default_property_values;

        /// <summary>
        /// ס'ףוެ
        /// </summary>
        public SourceObject()
        {
            // Every collection starts empty rather than null, so lookups and loops over
            // Properties, Objects and defaults need no null checks. Objects holds the children
            // that a foreach mark repeats a sub-template for, in dictionary order.
            // default_property_values is filled only by default directives while a template is
            // applied to this object, so a default declared in one template stays on the object
            // for later lookups.
            Properties = new System.Collections.Generic.Dictionary<string, string>();
            Objects = new System.Collections.Generic.Dictionary<string, SourceObject>();
            default_property_values = new System.Collections.Generic.Dictionary<string, default_property>();
        }

    }
    /// <summary>
    /// צרש'רײד
    /// </summary>
    internal class default_property
    {
        /// <summary>
        /// 'םֿגע
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 'רלא
        /// </summary>
        public string value { get; set; }

        /// <summary>
        /// אוי קכאג
        /// </summary>
        public bool is_constant { get; set; }
    }
}
