using System;

namespace cynolor.Controls.Adapters
{
    /// <summary>
    /// Raised when required input fields are empty; Message returns this class's own field instead
    /// of the base exception text.
    /// </summary>
    public class EmptyFields : Exception
    {
        private readonly string message;

        public override string Message
        {
            get
            {
                return message;
            }
        }

        public EmptyFields()
        {
        }
    }
}
