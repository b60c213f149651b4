using System;

namespace Epic.OnlineServices
{
    /// <summary>
    /// Exception thrown when attempting to allocate memory over externally allocated memory.
    /// </summary>
    internal class ExternalAllocationException : AllocationException
    {
        /// <summary>
        /// The address is written in hexadecimal, so an address of 4096 shows up as "1000".
        /// </summary>
        public ExternalAllocationException(IntPtr address, Type type) : base($"Attempting to allocate '{type}' over externally allocated memory at {address.ToString("X")}")
        {
        }
    }
}
