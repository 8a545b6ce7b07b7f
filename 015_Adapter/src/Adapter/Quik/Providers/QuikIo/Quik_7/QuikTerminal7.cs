namespace Adapter.Quik.Providers.QuikIo.Quik_7
{
    using System.IO;
    using Adapter.Model;
    using Adapter.Providers.QuikIo;
    using Adapter.StatusBar;
    using global::Quik.Providers.QuikIo.Quik_7;
    using StyleAndControls.Components.ViewModels;

    /// <summary>
    /// Представляет класс для работы с терминалом Quik #7.
    /// </summary>
    internal class QuikTerminal7 : AbstractEventHandlers
    {
        /// <summary>
        /// Представляет объект Lambda связи DLL и QUIK.
        /// </summary>
        private object msg;

        /// <summary>
        /// Получает или задает значение, определяющее наличие соединения с терминалом.
        /// </summary>
        public bool IsConnected;

        /// <summary>
        /// Ошибка?
        /// </summary>
        private int error;

        /// <summary>
        /// Представляет ключ пути размещения ресурсов DLL библиотек.
        /// </summary>
        public object Key;

        /// <summary>
        /// Представляет путь размещения ресурсов DLL библиотек.
        /// </summary>
        public object Path;

        /// <summary>
        /// Представляет длину сообщения транзакции.
        /// </summary>
        private int len;

        /// <summary>
        /// Представляет данные, которые необходимо отправить в терминал.
        /// </summary>
        private object data;

        /// <summary>
        /// Представляет флаг 64-битной версии.
        /// </summary>
        private bool _is64bit = false;

        /// <summary>
        /// The remaining fields have no comments and are not referenced by the constructor shown
        /// here; their meaning is not derivable from this file.
        /// </summary>
        private object EMsg;

        private uint EMsgSz;

        /// <summary>
        /// Holds a raw result code; comparing it against TRANS2QUIK_SUCCESS and the other constants
        /// is the only way to interpret it.
        /// </summary>
        private int rez;

        /// <summary>
        /// Initializes a new instance of the QuikTerminal7 class.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public QuikTerminal7(string key, Data data)
        {
        }
    }
}
