using System;
using BelbeNor;

namespace DralaTec.Model.Portfels
{
    /// <summary>
    /// Portfolio limits on open instruments. Because the class implements ISerializable, the
    /// formatter calls GetObjectData when writing and the (info, context) constructor when reading,
    /// instead of copying fields on its own.
    /// </summary>
    [Serializable]
    public class PortfelManageModel : ViewModelBase, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Учитывать акции в портфеле
        /// </summary>
        private bool _conssitPortfelShares;
        /// <summary>
        /// Учитывать фьючерсы в портфеле
        /// </summary>
        private bool _conssitPortfelFutures;
        /// <summary>
        /// Торгуемые инструменты
        /// </summary>
        private string _typeTorg;
        /// <summary>
        /// Количество торгуемых инструментов в портфеле
        /// </summary>
        private int _countInstrInPoz;
        /// <summary>
        /// Количество открытых заявок
        /// </summary>
        private int _countInstrOpenAll;
        /// <summary>
        /// Количество торгуемых инструментов в длинной поззиции
        /// </summary>
        private int _countInstrInPozLong;
        /// <summary>
        /// Количество торгуемых инструментов в короткой поззиции
        /// </summary>
        private int _countInstrInPozShort;

        /// <summary>
        /// Текущее количество инструментов в позиции
        /// </summary>
        private int _countInstrInPozCur;
        /// <summary>
        /// Текущее количество открытых заявок
        /// </summary>
        private int _countInstrOpenAllCur;
        /// <summary>
        /// Текущее количество инструментов в длинной поззиции
        /// </summary>
        private int _countInstrInPozLongCur;
        /// <summary>
        /// Текущее количество инструментов в короткой поззиции
        /// </summary>
        private int _countInstrInPozShortCur;

        /// <summary>
        /// Configured limits. Each one pairs by name with a Cur property below that holds the
        /// current count. All of them start at zero.
        /// </summary>
        public int CountInstrOpenAll { get { return _countInstrOpenAll; } set { _countInstrOpenAll = value; OnPropertyChanged(); } }
        public int CountInstrInPoz { get { return _countInstrInPoz; } set { _countInstrInPoz = value; OnPropertyChanged(); } }
        public int CountInstrInPozLong { get { return _countInstrInPozLong; } set { _countInstrInPozLong = value; OnPropertyChanged(); } }
        public int CountInstrInPozShort { get { return _countInstrInPozShort; } set { _countInstrInPozShort = value; OnPropertyChanged(); } }
        /// <summary>
        /// Current counts are kept apart from the limits, so changing one never changes the
        /// matching limit.
        /// </summary>
        public int CountInstrInPozCur { get { return _countInstrInPozCur; } set { _countInstrInPozCur = value; OnPropertyChanged(); } }
        public int CountInstrOpenAllCur { get { return _countInstrOpenAllCur; } set { _countInstrOpenAllCur = value; OnPropertyChanged(); } }
        public int CountInstrInPozLongCur { get { return _countInstrInPozLongCur; } set { _countInstrInPozLongCur = value; OnPropertyChanged(); } }
        public int CountInstrInPozShortCur { get { return _countInstrInPozShortCur; } set { _countInstrInPozShortCur = value; OnPropertyChanged(); } }
        /// <summary>
        /// Учитывать акции в портфеле
        /// </summary>
        public bool ConssitPortfelShares { get { return _conssitPortfelShares; } set { _conssitPortfelShares = value; OnPropertyChanged(); } }
        /// <summary>
        /// Учитывать фьючерсы в портфеле
        /// </summary>
        public bool ConssitPortfelFutures { get { return _conssitPortfelFutures; } set { _conssitPortfelFutures = value; OnPropertyChanged(); } }
        /// <summary>
        /// Торгуемые инструменты
        /// </summary>
        public string TypeTorg { get { return _typeTorg; } set { _typeTorg = value; OnPropertyChanged(); } }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }
        public PortfelManageModel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }
        public PortfelManageModel()
        {

        }



    }
}
