/*
 * Exception whose message is the ErrorMessage text of an RspError response.
 */
using System;

namespace BrireTo.FIN
{
    class ErrorResponseException : ApplicationException
    {
        public ErrorResponseException(RspError error) : base(error.ErrorMessage)
        {

        }
    }
}
