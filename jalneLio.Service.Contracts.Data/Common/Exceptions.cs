using System;
using System.Net;

namespace jalneLio.Common.Exceptions
{
    /// <summary>
    /// A business rule refused the operation: Message is for the log, EndUserMessage for the user.
    /// </summary>
    public class BusinessProcessException : Exception
    {
        public BusinessProcessException(string message, string endUserMessage)
            : base(message)
        {
            EndUserMessage = endUserMessage;
        }

        public string EndUserMessage { get; }
    }

    public class ApiException : Exception
    {
        public ApiException(string message, HttpStatusCode statusCode)
            : base(message)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
