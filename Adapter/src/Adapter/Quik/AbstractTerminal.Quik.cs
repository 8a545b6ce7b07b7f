using Adapter.Quik;

namespace Adapter
{
    public abstract partial class AbstractTerminal
    {
        /// <summary>
        /// Подключение QUIK, если это оно
        /// </summary>
        public QuikClass CurrentQuik => this as QuikClass;
    }
}
