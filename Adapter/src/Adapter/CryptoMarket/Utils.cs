using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.CompilerServices;

namespace Adapter.CryptoMarket
{
    public static class Utils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Int32 ToTimeStamp(DateTime dt)
        {

            DateTime Time1970 = new System.DateTime(1970, 1, 1);
            // DateTime subtraction ignores Kind, so a local dt gives local seconds and not UTC
            // seconds. Convert.ToInt32 rounds to the nearest second and throws OverflowException
            // for dates after 2038.
            return Convert.ToInt32((dt - Time1970).TotalSeconds);

        }

        /// <summary>
        /// Конвертируем из wpf Timestamp в  DateTime
        /// </summary>
        /// <param name="mlsec">Целочисленой значение</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ToDateTimeFromMlsec(long mlsec)
        {
            //Создаем переменную для конвертации  mlsec в DateTime

            DateTime myDate = new DateTime(1970, 1, 1, 10, 0, 0);
            // The base is 1 January 1970 at 10:00 and not at midnight, so every result is shifted
            // 10 hours from UTC.
            DateTime newDate = myDate.AddTicks(TytanKit.Lib.TimeConverter.FromUnitToTicks(mlsec, true));

            return newDate;
        }

        /// <summary>
        /// Конвертируем из секунд Timestamp в  DateTime
        /// </summary>
        /// <param name="sec">Целочисленой значение</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ToDateTimeFromSec(long sec)
        {
            //Создаем переменную для конвертации  sec в DateTime

            DateTime myDate = new DateTime(1970, 1, 1, 10, 0, 0);
            DateTime newDate = myDate.AddTicks(TytanKit.Lib.TimeConverter.FromUnitToTicks(sec, false));

            return newDate;
        }

        /// <summary>
        /// Конвертируем из секунд Timestamp в  DateTime
        /// </summary>
        /// <param name="sec">Касательно секундный формат с числами после запятой</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ToDateTimeFromSec(double sec)
        {
            //Создаем переменную для конвертации  sec в DateTime

            double wholeSeconds = Math.Truncate(sec);
            long fractionTicks = (long)Math.Round((sec - wholeSeconds) * TimeSpan.TicksPerSecond);

            DateTime myDate = new DateTime(1970, 1, 1, 10, 0, 0);
            DateTime newDate = myDate.AddTicks(TytanKit.Lib.TimeConverter.FromUnitToTicks((long)wholeSeconds, false) + fractionTicks);

            return newDate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] CreateMD5(string str)
        {
            //md5 Hash
            return MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] CreateSHA256(string str)
        {
            return SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(str));

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] CreateHMACSHA256(byte[] keyByte, byte[] inputBytes)
        {
            // The hash object is not disposed, and the same is true in CreateHMACSHA512. A key
            // longer than the block size is hashed first, as HMAC requires.
            var hash = new HMACSHA256(keyByte);
            return hash.ComputeHash(inputBytes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] CreateHMACSHA512(byte[] keyByte, byte[] inputBytes)
        {
            var hash = new HMACSHA512(keyByte);
            return hash.ComputeHash(inputBytes);
        }

        /// <summary>
        /// Путь запроса из имени метода API: '#' в нем - часть пути, а не начало фрагмента адреса
        /// </summary>
        public static string UrlPath(string endpoint)
        {
            return endpoint.Replace("#", "%23");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ByteArrayToHexString(byte[] ba)
        {
            // Gives lowercase hex with no separators, two characters per byte. For example {0xAB,
            // 0x01} gives "ab01".
            return BitConverter.ToString(ba).Replace("-", "").ToLower();
        }
    }
}
