using System;

namespace cynolor.Controls.Adapters
{
    /// <summary>
    /// Raised by a request whose required argument is empty.
    /// </summary>
    public class ArgumentFormatException : ArgumentException
    {
        public ArgumentFormatException(object request, string argument)
            : base(string.Format("{0}: параметр {1} не задан", request.GetType().Name, argument), argument)
        {
        }
    }
}
