using System;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace ModulSolution.Function
{
    /// <summary>
    /// Шифрование паролей стратегий ключом RSA этого компьютера (контейнер ключей TerminalZenravo).
    /// Без дополнения: один и тот же текст всегда дает один и тот же шифр, поэтому сохраненный
    /// шифр пароля сравнивается с шифром введенного.
    /// </summary>
    public static class RsaCrypt
    {
        private static readonly RSAParameters Key = LoadKey();

        private static RSAParameters LoadKey()
        {
            using (var rsa = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = "TerminalZenravo" }))
                return rsa.ExportParameters(true);
        }

        public static string Encrypt(string text)
        {
            var value = new BigInteger(Encoding.UTF8.GetBytes(text).Concat(new byte[] { 0 }).ToArray());
            return Convert.ToBase64String(BigInteger.ModPow(value, ToInteger(Key.Exponent), ToInteger(Key.Modulus)).ToByteArray());
        }

        public static string Decrypt(string text)
        {
            var value = BigInteger.ModPow(new BigInteger(Convert.FromBase64String(text)), ToInteger(Key.D), ToInteger(Key.Modulus));
            return Encoding.UTF8.GetString(value.ToByteArray()).TrimEnd('\0');
        }

        /// <summary>
        /// Число из байтов RSAParameters (старший байт первым)
        /// </summary>
        private static BigInteger ToInteger(byte[] bytes)
        {
            return new BigInteger(Enumerable.Reverse(bytes).Concat(new byte[] { 0 }).ToArray());
        }
    }
}
