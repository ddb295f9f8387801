/*
 * Event argument types for looking up a variable or a function by name. Each carries the name, a
 * slot for the resulting DataItem, and RiseError with an ErrorMessage.
 */
using System;
using System.Collections.Generic;

namespace talnoza.Formulas
{
    public class EventGetVar : EventArgs
    {
        public string VarName { get; set; }
        public bool IsUndefined { get; set; }
        public DataItem VarValue { get; set; }
        public bool RiseError { get; set; } = false;
        public string ErrorMessage { get; set; }
    }

    public class EventGetFunction : EventArgs
    {
        public string FuncName { get; set; }
        public List<object> Parameters { get; set; }
        public DataItem ReturnValue { get; set; }
        public bool RiseError { get; set; } = false;
        public string ErrorMessage { get; set; }
        public bool Done { get; set; }
        /// <summary>
        /// Starts with an empty parameter list and a Null DataItem, so a handler can add parameters
        /// and set the result without null checks.
        /// </summary>
        public EventGetFunction()
        {
            Parameters = new List<object>();
            ReturnValue = new DataItem();
        }
    }
}
