using System;

namespace BrireTo.Exceptions
{
    /// <summary>
    /// An error of the platform's own rules, as opposed to a fault of the runtime.
    /// </summary>
    public class BrireToException : Exception
    {
        public BrireToException()
        {
        }

        public BrireToException(string message) : base(message)
        {
        }

        public BrireToException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>
        /// False for the faults a handler must never swallow: out of memory, stack overflow,
        /// thread abort and access violations.
        /// </summary>
        public static bool IsNotCritical(this Exception exception)
        {
            return !(exception is OutOfMemoryException
                || exception is StackOverflowException
                || exception is System.Threading.ThreadAbortException
                || exception is AccessViolationException);
        }
    }
}
