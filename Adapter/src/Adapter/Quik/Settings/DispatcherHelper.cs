using System.Windows.Threading;

namespace Adapter
{
    /// <summary>
    /// Диспетчер потока окон, запомненный при создании моделей настроек
    /// </summary>
    public static class DispatcherHelper
    {
        public static Dispatcher UIDispatcher { get; private set; }

        public static void Init()
        {
            if (UIDispatcher == null)
                UIDispatcher = Dispatcher.CurrentDispatcher;
        }
    }
}
