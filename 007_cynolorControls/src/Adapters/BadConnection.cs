using System;

namespace cynolor.Controls.Adapters
{
    /// <summary>
    /// Raised when the service cannot be reached; Message returns this class's own field instead of
    /// the base exception text.
    /// </summary>
    public class BadConnection : Exception
    {
        private readonly string message;

        public override string Message
        {
            get
            {
                return message;
            }
        }

        public BadConnection()
        {
        }
    }
}
