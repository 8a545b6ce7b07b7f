using System;

namespace cynolor.Controls.Adapters
{
    /// <summary>
    /// Raised when required input fields are empty; Message returns this class's own field when set,
    /// otherwise the base exception text.
    /// </summary>
    public class EmptyFields : Exception
    {
        private readonly string message;

        public override string Message
        {
            get
            {
                return message ?? base.Message;
            }
        }

        public EmptyFields()
        {
        }
    }
}
