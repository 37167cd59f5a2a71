/*
 * Exception that carries a message plus a set of Modulr bad-request errors, built on
 * BrireToException.
 */
using System;
using System.Collections.Generic;
using BrireTo.Exceptions;

namespace BrireTo.Model.Entities.Banks.Modulr.Exceptions
{
    public class ModulrBadRequestException : BrireToException
    {
        /// <summary>
        /// Only the message-and-errors constructor fills this, so other constructors leave it null
        /// unless a caller sets it.
        /// </summary>
        public IEnumerable<ModulrBadRequestError> Errors { get; set; }
        public ModulrBadRequestException()
        {
        }

        public ModulrBadRequestException(string message, IEnumerable<ModulrBadRequestError> errors) : base(message)
        {
            Errors = errors;
        }
        
        /// <summary>
        /// Wraps another exception without attaching any errors.
        /// </summary>
        public ModulrBadRequestException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
