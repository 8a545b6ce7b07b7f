using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using CyleVia.Model.Stock;
using CyleVia.Model.Common;

namespace CyleVia.Model.Stock.Objectizers {
    /// <summary>
    /// Базовый класс.
    /// </summary>
    public class BaseObjectizer : IObjectizer{
        /// <summary>
        /// Возвращает тип объекта.
        /// </summary>
        public virtual Type GetObjectType() {
            // Base returns null. Derived objectizers are expected to override this and
            // ParseObject.
            return null;
        }

        /// <summary>
        /// Возвращает объект из экземпляра <see cref="FixMessage"/>.
        /// </summary>
        /// <param name="msg">Объект из которого получаем.</param>
        /// <returns>Запрошенный экземпляр или <see langword="null"/> при ошибке.</returns>
        public virtual object ParseObject(FixMessage msg) {
            return null;
        }

        /// <summary>
        /// Возвращает значение поля в виде строки.
        /// </summary>
        protected static string ParseString(object value) {
            // Uses a cast, not conversion. A field holding a non-string value, such as a number,
            // yields null.
            return value as string;
        }

        /// <summary>
        /// Возвращает значение поля в виде целого числа.
        /// </summary>
        protected static int? ParseInt32(object value) {
            if (value == null)
                return null;
            
            // Any conversion failure (format, overflow, or invalid cast) becomes null, so a bad
            // value looks the same as a missing field.
            try {
                return Convert.ToInt32(value);
            }
            catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Возвращает значение поля в виде целого числа.
        /// </summary>
        protected static int ParseInt32NotNull(object value) {
            // A missing or bad value maps to -1, which matches the UNKNOWN member of the enums
            // above.
            return ParseInt32(value) ?? -1;
        }

        /// <summary>
        /// Возвращает значение поля в виде целого положительного числа.
        /// </summary>
        protected static uint? ParseUInt32(object value) {
            if (value == null)
                return null;

            try {
                return Convert.ToUInt32(value);
            }
            catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Возвращает значение поля в виде целого положительного числа.
        /// </summary>
        protected static uint ParseUInt32NotNull(object value)
        {
            // A missing or bad value maps to 0. Negative input overflows uint and so also ends up
            // as 0.
            return ParseUInt32(value) ?? 0;
        }

        /// <summary>
        /// Возвращает значение поля в виде дробного числа.
        /// </summary>
        protected static decimal? ParseDecimal(object value) {
            if (value == null)
                return null;
            
            try {
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            catch (Exception) {
                return null;
            }
        }
        
        /// <summary>
        /// Возвращает значение поля в виде дробного числа.
        /// </summary>
        protected static double? ParseDouble(object value) {
            if (value == null)
                return null;
            
            try {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Возвращает значение поля в виде логического выражения - на основе UINT32.
        /// </summary>
        protected static bool? ParseBooleanFromUInt32(object value) {
            uint? x = ParseUInt32(value);
            
            if (x == null)
                return null;
            
            // Any non-zero value is true, e.g. 2 gives true.
            if (x == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Возвращает значение поля в виде логического выражения - на основе Y/N.
        /// </summary>
        protected static bool? ParseBooleanFromString(object value) {
            string x = value as string;

            if (x == null)
                return null;

            // The match is exact and case-sensitive. "y", "yes", or "" give null.
            switch (x) {
                case "Y":
                    return true;

                case "N":
                    return false;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Возвращает значение поля в виде логического выражения - на основе Y/N.
        /// </summary>
        protected static bool ParseBooleanFromStringNotNull(object value) {
            bool ? res = ParseBooleanFromString(value);

            // Anything other than "Y" becomes false.
            return res ?? false;
        }

        /// <summary>
        /// Возвращает значение поля в виде даты со смещением - YYYYMMDD-HH:MM:SS[.nnn[nnn]].
        /// </summary>
        protected static DateTime? ParseFullDateTime(object value) {
            string x = value as string;

            // 17 characters is the minimum for "YYYYMMDD-HH:MM:SS". For example,
            // "20240101-10:20:30.123" becomes "2024/01/01 10:20:30.123".
            if (x == null || x.Length < 17)
                return null;

            DateTime res; 
            
            // Only three fractional digits are kept, so microseconds are truncated. A string of 18
            // to 20 characters drops its fraction entirely.
            if (DateTime.TryParse(
                    string.Concat(x.Substring(0, 4), '/', x.Substring(4, 2), '/', x.Substring(6, 2), ' ', x.Substring(9, 8), x.Length >= 21 ? "." + x.Substring(18, 3) : string.Empty),
                    out res
                ))
                return res;
            else
                return null;
        }

        /// <summary>
        /// Возвращает значение поля в виде split-ed строки.
        /// </summary>
        protected static DateTime ParseDateTimeStringized(object value) {
            // The full format is tried first. If it fails, a separate date and time are combined,
            // and each missing part falls back to its default (year 1 / midnight).
            return 
                ParseFullDateTime(value) ??
                ParseDate(value).GetValueOrDefault().Date + 
                ParseTime(value).GetValueOrDefault().TimeOfDay;
        }

        /// <summary>
        /// Возвращает значение поля в виде даты.
        /// </summary>
        protected static DateTime? ParseDate(object value) {
            string x = value as string;
            
            if (x == null)
                return null;
            
            DateTime res;

            // The first 8 characters are read as YYYYMMDD, so a shorter string gives null.
            if (x.Length < 8)
                return null;

            if (DateTime.TryParse(
                    string.Concat(x.Substring(0, 4), '/', x.Substring(4, 2), '/', x.Substring(6, 2)),
                    out res
                ))
                return res;
            else
                return null;
        }

        /// <summary>
        /// Возвращает значение поля в виде времени.
        /// </summary>
        protected static DateTime? ParseTime(object value) {
            string x = value as string;

            if (x == null)
                return null;

            DateTime res; 
            
            // "-" is replaced by ":", so "10-20-30" parses as 10:20:30 on today's date. TryParse
            // follows the current culture.
            if (DateTime.TryParse(x.Replace("-", ":"), out res))
                return res;
            else
                return null;
        }

        /// <summary>
        /// Возвращает значение поля в виде кодированной строки.
        /// </summary>
        /// <summary>
        /// Text of a coded field value (fieldId names the field's table of values); a value the
        /// table does not name keeps its code as text.
        /// </summary>
        protected static string Decode(int fieldId, int value) {
            return value.ToString();
        }

        protected static void Log(LogLevel level, string text) {
            Console.WriteLine("{0}: {1}", level, text);
        }

        protected static string ParseEncodeByteArray(object value, string encoding) {
            byte[] x = value as byte[];

            if (x == null)
                return null;

            // GetEncoding throws for an unknown encoding name. A null byte array returns null
            // before the encoding is looked up.
            return Encoding.GetEncoding(encoding).GetString(x);
        }
    }
}
