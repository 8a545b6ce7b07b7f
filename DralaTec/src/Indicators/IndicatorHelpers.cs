using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using BelbeNor.BaseClass;

namespace DralaTec.Indicators
{
    public static class Utils
    {
        /// <summary>
        /// Глубокая копия объекта через двоичную сериализацию
        /// </summary>
        public static T CloneUsingSerializate<T>(T source)
        {
            // A null source returns default(T) without touching the formatter.
            if (source == null)
                return default(T);
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                // Every object in the graph must be marked serializable, or Serialize throws.
                formatter.Serialize(stream, source);
                // The stream must be rewound, or Deserialize would start reading at the end.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }

    public static class Log
    {
        public static void WriteLine(string message)
        {
            Trace.WriteLine(message);
        }
    }

    public static class EtsHelper
    {
        /// <summary>
        /// Объемы свечей ряда
        /// </summary>
        public static List<double> GetVolume(ICandlesSeries seriesPrice)
        {
            // One volume per candle, in the same order as the candles.
            return seriesPrice.Candles.Select(c => c.Volume).ToList();
        }
    }
}
