using System;

namespace Epic.OnlineServices
{
    /// <summary>
    /// An exception thrown when hooking a dynamic binding fails.
    /// </summary>
    internal class DynamicBindingException : Exception
    {
        /// <summary>
        /// The message gives the name of the binding that could not be hooked.
        /// </summary>
        public DynamicBindingException(string bindingName) : base($"Failed to hook dynamic binding for '{bindingName}'")
        {
        }
    }
}
