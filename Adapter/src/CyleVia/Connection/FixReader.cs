using System;

namespace CyleVia.Connection
{
    /// <summary>
    /// Выполняет чтение потока сообщения. Отделяет сообщения FIXML от FIX - сообщений. В обоих случаях сообщение
    /// выдаётся вызывающему в виде массива байтов с сообщением для RITS и результирующей строкой для FIX - сообщений
    /// или одной строкой для FIXML - сообщений.
    /// </summary>
    /// <remarks>
    /// Сообщение имеет вид IMCT35=FIX[Fixstring][SP][fix_data_length][SP]
    /// </remarks>
    internal partial class FixReader
    {

        /// <summary>
        /// Состояния декодирующего автомата
        /// </summary>
        public enum ParsingStates
        {
            /// <summary>
            /// The state machine starts here after Initiate and is expected to return here once a
            /// message has been delivered, so the next byte begins a new message.
            /// </summary>
            WAIT_FIX_STRING,                    // Ожидаем байт, отправляемый компьютером
            WAIT_FIX_SIZE,                      // Ожидаем размер всего сообщения
            /// <summary>
            /// Length digits are gathered across several calls, so the partial value must survive
            /// between bytes until the separator arrives.
            /// </summary>
            WAIT_NUMBER_OF_BYTES,               // Размер сообщения (в байтах) не вычислен, собираем и вычислйем
            /// <summary>
            /// Completion is decided by the byte count reaching the parsed length, not by any
            /// delimiter inside the data.
            /// </summary>
            WAIT_TRAILER                        // Собираем байты сообщения до достижения им размера "number_of_bytes"
        }
        /// <summary>
        /// Конфигурационные параметры
        /// </summary>
        private FixConnectorConfig _cfg;

        /// <summary>
        /// Входной поток сообщений
        /// </summary>
        private System.IO.Stream _stream;

        /// <summary>
        ///  Текущее декодированное сообщение пришедшее по каналу от терминала к серверу.  
        /// </summary>
        /// <remarks>Значение Item1 = 1 - FIX - сообщение, Item1 = 0 - FIXML-сообщение</remarks>
        private Tuple<int, string> _currentTuple;

        /// <summary>
        ///  Состояние анализатора.
        /// </summary>
        private FixReader.ParsingStates _state;

        /// <summary>
        ///  Число считанных байтов в текущем сообщении.
        /// </summary>
        private int _bytesCount;

        /// <summary>
        ///  Одиночный байт поля Checksum из сообщения
        /// </summary>
        private byte _checksum;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="config">Конфигурационные параметры</param>
        public FixReader(FixConnectorConfig config)
        {
            // The config is only stored, not copied, so later changes to the same object are seen
            // by this reader.
            _cfg = config;
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        public void Initiate()
        {
            // Must be called before the first NewByte; otherwise the state holds the enum's
            // default, which is the first member.
            _state = FixReader.ParsingStates.WAIT_FIX_STRING;
        }

        /// <summary>
        /// Добавление нового байта в поток FIX или FIXML - сообщения и генерация события в случае окончания передачи
        /// сообщения
        /// </summary>
        /// <param name="b">Байт, которым нужно дополнить сообщение</param>
        /// <param name="callback">Указатель на навешиваемый обработчик события приёма сообщения</param>
        public void NewByte(byte b, FixReader.FixMessageReceived callback)
        {
            switch (_state)
            {
                case FixReader.ParsingStates.WAIT_FIX_STRING:
                    // Ждем строку начала сообщения и пробел за ней
                    _buffer.Add(b);
                    var prefix = System.Text.Encoding.ASCII.GetBytes(_cfg.FixString + " ");
                    if (_buffer.Count >= prefix.Length && EndsWith(prefix))
                    {
                        _buffer.Clear();
                        _numberOfBytes = 0;
                        _state = FixReader.ParsingStates.WAIT_NUMBER_OF_BYTES;
                    }
                    break;
                case FixReader.ParsingStates.WAIT_FIX_SIZE:
                case FixReader.ParsingStates.WAIT_NUMBER_OF_BYTES:
                    // Десятичная длина сообщения до пробела
                    if (b == (byte)' ')
                    {
                        _bytesCount = 0;
                        _state = _numberOfBytes > 0 ? FixReader.ParsingStates.WAIT_TRAILER : FixReader.ParsingStates.WAIT_FIX_STRING;
                    }
                    else
                        _numberOfBytes = _numberOfBytes * 10 + (b - (byte)'0');
                    break;
                case FixReader.ParsingStates.WAIT_TRAILER:
                    _buffer.Add(b);
                    _bytesCount++;
                    if (_bytesCount == _numberOfBytes)
                    {
                        var data = _buffer.ToArray();
                        _buffer.Clear();
                        _state = FixReader.ParsingStates.WAIT_FIX_STRING;
                        if (callback != null)
                            callback(data);
                    }
                    break;
            }
        }

        /// <summary>
        /// Добавление байта потока; прочитанное сообщение уходит подписчикам OnFixMessageReceived
        /// </summary>
        public void AppendByte(byte b)
        {
            NewByte(b, OnFixMessageReceived);
        }

        private readonly System.Collections.Generic.List<byte> _buffer = new System.Collections.Generic.List<byte>();

        /// <summary>
        /// Длина текущего сообщения из его заголовка
        /// </summary>
        private int _numberOfBytes;

        private bool EndsWith(byte[] tail)
        {
            for (int i = 0; i < tail.Length; i++)
                if (_buffer[_buffer.Count - tail.Length + i] != tail[i])
                    return false;
            return true;
        }
 
        
    }
}
