/*
 * Exception for a license needing activation; its Message returns activationMessage alone, with no
 * fallback to the base exception text.
 */
using System;

namespace cynolor.Controls.Adapters
{
    public class NeedLicenseActivation : Exception
    {
        private readonly string activationMessage;

        public NeedLicenseActivation(string message)
        {
        }

        public override string Message
        {
            get
            {
                return activationMessage;
            }
        }
    }
}
