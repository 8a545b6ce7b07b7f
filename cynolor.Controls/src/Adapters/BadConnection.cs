using System;

namespace cynolor.Controls.Adapters
{
    /// <summary>
    /// Raised when the service cannot be reached; Message returns this class's own field when set,
    /// otherwise the base exception text.
    /// </summary>
    public class BadConnection : Exception
    {
        private readonly string message;

        public override string Message
        {
            get
            {
                return message ?? base.Message;
            }
        }

        public BadConnection()
        {
        }
    }
}
