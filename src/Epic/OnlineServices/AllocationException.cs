using System;

namespace Epic.OnlineServices
{
    /// <summary>
    /// Exception thrown when encountering an issue during event data allocation.
    /// </summary>
    internal class AllocationException : Exception
    {
        public AllocationException(string message) : base(message)
        {
        }
    }
}
