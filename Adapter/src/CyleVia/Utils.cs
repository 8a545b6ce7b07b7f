/*
 * Provides extension lookups over lists of FAST templates, channels and connections, a FIX
 * timestamp formatter, and XML setting readers with defaults. Each lookup scans in list order and
 * returns the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CyleVia.Coding;
using CyleVia.Model.Connectivity;

namespace CyleVia
{
    public static class Utils
    {
        public static FastTemplate GetTemplate(this List<FastTemplate> tpls, string name)
        {
            foreach (var tpl in tpls)
                if (tpl.Name == name) return tpl;
            return null;
        }
        public static FastTemplate GetTemplate(this List<FastTemplate> tpls, int id)
        {
            foreach (var tpl in tpls)
                if (tpl.Id == id) return tpl;
            return null;
        }
        public static Channel GetChannel(this List<Channel> channels, string id)
        {
            foreach(var channel in channels)
                if (channel.ID == id)
                    return channel;
            return null;
        }
        /// <summary> Время в формате полей FIX (UTCTimestamp), например 20240305-14:07:09.123 </summary>
        public static string DateTimeToTagToStr(DateTime time)
        {
            // No time zone conversion is done; the DateTime is written as it stands, so a local
            // time comes out as local.
            return time.ToString("yyyyMMdd-HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary> Чтение значений настроек XML с подстановкой значения по умолчанию </summary>
        public static class XML
        {
            public static string DeserializeString(string value, string defaultValue)
            {
                // Both null and "" fall back to the default.
                return string.IsNullOrEmpty(value) ? defaultValue : value;
            }

            public static int DeserializeInteger(string value, int defaultValue)
            {
                int result;
                // Surrounding whitespace and a leading sign are accepted. Text such as "12a",
                // null, or a value beyond the int range gives the default.
                return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
            }
        }

        public static Model.Connectivity.Connection GetConnection(this List<Model.Connectivity.Connection> connections, string id)
        {
            // IDs are compared with ==, so matching is ordinal and case-sensitive.
            foreach (var connection in connections)
                if (connection.ID == id)
                    return connection;
            return null;
        }
    }
}
