/*
 * Models the detallista:entityType node. Both constructors call Init, which sets only the tag
 * name, so any attributes come from the dictionary passed to the base constructor.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.detallista
{
    public class entityType : Element
    {
        #region tagName
        public static string tagName
        {
            get
            {
                return "detallista:entityType";
            }
        }
        #endregion
        #region Constructores

        #region entityType
        public entityType()
        {
            Init();
        }

        public entityType(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        /// <summary>
        /// Runs after the base constructor in both constructors.
        /// </summary>
        public override void Init()
        {
            TagName = tagName;
        }

        #endregion

        #endregion Constructores
    }
}
