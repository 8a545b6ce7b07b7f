using System;

namespace BelbeNor.Account
{
    /// <summary>
    /// Пользователь программы
    /// </summary>
    public class Account
    {
        public static Account Instance { get; } = new Account();

        /// <summary>
        /// Defaults to the login name of the user running the process.
        /// </summary>
        public string Name { get; set; } = Environment.UserName;
    }
}
