/*
 * Exception carrying a technical message for the base class plus a separate text meant for end
 * users.
 */
using System;

namespace jalneLio.Common.Hibernate.Exceptions
{
    public class DataAccessException : Exception
    {
        public DataAccessException(string message, string endUserMessage)
            : base(message)
        {
            EndUserMessage = endUserMessage;
        }

        public string EndUserMessage { get; }
    }
}
