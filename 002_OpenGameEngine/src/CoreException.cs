using System;
using System.Text;

namespace OpenGameEngine 
{
    /// <summary>
    /// This was developed in sync with the OpenGameEngine, so it's obviously a gameengine runtime exception
    /// </summary>
    public class CoreException : Exception
    {
        public string Module { get; private set; }
        public CoreException(string msg, string module, Exception inner)
            : base(msg, inner)
        {
            // A null or empty module becomes "Unknown", so Module is never null or empty.
            Module = "Unknown";
            if (!string.IsNullOrEmpty(module))
                Module = module;
        }

        /// <summary>
        /// gets the inner message property with hresult greater if we need AND with the module where the exception was thrown
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // This replaces the default text, so the stack trace and inner exception are not
            // included in the output.
            sb.AppendLine("HRESULT: [" + HResult.ToString() + "]");
            sb.AppendLine("Module: [" + Module + "]");
            sb.AppendLine("Message: [" + Message + "]");
            return sb.ToString();
        }
    }
}
