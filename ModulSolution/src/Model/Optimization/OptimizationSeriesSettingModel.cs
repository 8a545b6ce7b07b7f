/*
 * Describes one setting of an optimization series: two symbol and class-code pairs, a timeframe
 * given as a period count plus a type, and a second timeframe to compress from. It follows the
 * same ISerializable pattern as OptimizationSeriesModel, with GetObjectData for writing and the
 * SerializationInfo constructor for reading. Symbol1 and Symbol2 return their backing fields,
 * while the remaining six getters return null for strings and 0 for integers.
 */
namespace ModulSolution.Model.Optimization
{
    using System;
    using BelbeNor;
    using System.Runtime.Serialization;
    using DralaTec.Model;

    /// <summary>
    /// Класс для настройки серии
    /// </summary>
    [Serializable]
    public class OptimizationSeriesSettingModel : ViewModelBase, ISerializable
    {
        private string _symbol1;

        private string _symbol2;

        private string _classCode1;

        private string _classCode2;

        /// <summary>
        /// Together with _timeFrameType this forms one timeframe, and _timeFramePeriodCompressFrom
        /// with _timeFrameTypeCompressFrom forms a second pair of the same shape.
        /// </summary>
        private int _timeFramePeriods;

        private string _timeFrameType;

        private int _timeFramePeriodCompressFrom;

        private string _timeFrameTypeCompressFrom;

        public string Symbol1
        {
            get
            {
                return this._symbol1;
            }

            set
            {
            }
        }

        public string Symbol2
        {
            get
            {
                return this._symbol2;
            }

            set
            {
            }
        }

        public string ClassCode1
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public string ClassCode2
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public int TimeFramePeriods
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public string TimeFrameType
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public int TimeFramePeriodCompressFrom
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public string TimeFrameTypeCompressFrom
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public OptimizationSeriesSettingModel(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Used for ordinary creation, while the SerializationInfo constructor above is the one a
        /// formatter invokes during deserialization.
        /// </summary>
        public OptimizationSeriesSettingModel()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
