using System;
using BrireTo.Exceptions;

namespace BrireTo.Model.Entities.Banks.TellMoney.Exceptions
{
    /// <summary>
    /// Catch this before BrireToException, which is its base and would otherwise catch it first.
    /// </summary>
    public class TellMoneyBadRequestException : BrireToException
    {
        public TellMoneyBadRequestException()
        {
        }

        public TellMoneyBadRequestException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying cause for diagnosis.
        /// </summary>
        public TellMoneyBadRequestException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
