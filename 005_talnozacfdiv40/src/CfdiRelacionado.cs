/*
 * Wraps a cfdi:CfdiRelacionado node whose only attribute, UUID, is stored without validation;
 * setting null removes it.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class CfdiRelacionado : Element
    {
        public static string tagName { get { return "cfdi:CfdiRelacionado"; } }
        public CfdiRelacionado()
        {
            Init();
        }

        public CfdiRelacionado(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }

        #region UUID
        /// <summary>
        /// The getter returns null when the attribute is absent.
        /// </summary>
        public string UUID
        {
            get { return GetAttribute("UUID", null); }
            set { SetAttribute("UUID", value); }
        }
        #endregion
    }
}
