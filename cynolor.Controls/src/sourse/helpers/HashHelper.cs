using System;
using System.Security.Cryptography;
using System.Text;

namespace cynolor.Controls.sourse
{
    public static class HashHelper
    {
        // SHA-512 от строки в UTF-8, 128 шестнадцатеричных символов в верхнем регистре
        public static string ComputeHash(string value)
        {
            using (SHA512 sha = SHA512.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(value))).Replace("-", "");
            }
        }
    }
}

namespace cynolor.Controls.sourse.helpers
{
}
