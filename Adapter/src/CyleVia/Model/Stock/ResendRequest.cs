using System;
using System.Xml.Serialization;

namespace CyleVia.Model.Stock{
    /// <summary>
    /// Класс Запрос на повторение сообщений. 
    /// </summary>
    public class ResendRequest{
        /// <summary>
        /// Both bounds are uint and default to 0. Nothing here checks that Begin is not greater
        /// than End.
        /// </summary>
        private DateTime? _updated;
        private uint _beginSequenceNumber;
        /// <summary>
        /// Zero is also the default, so an unset end cannot be told apart from an explicit 0.
        /// </summary>
        private uint _endSequenceNumber;

        /// <summary>
        /// Возвращает или задает дату и время получения запроса в рыночной подсистеме Срочного рынка 
        /// </summary>
        public DateTime? Updated {
            get { return _updated; }
            set { _updated = value; }
        }
        
        /// <summary>
        /// Возвращает или задает номер сообщения, с которого необходимо начать переотправку.
        /// </summary>
        public uint BeginSequenceNumber{
            get { return _beginSequenceNumber; }
            set { _beginSequenceNumber = value; }
        }
        
        /// <summary>
        /// Возвращает или задает номер сообщения, на котором необходимо закончить переотправку. 
        /// </summary>
        public uint EndSequenceNumber{
            get { return _endSequenceNumber; }
            set { _endSequenceNumber = value; }
        }
        
        /// <summary>
        /// Конструктор. Инициализация нового пустого запроса.
        /// </summary>
        public ResendRequest() { }
    }
}
