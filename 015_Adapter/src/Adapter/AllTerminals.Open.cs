using System.Linq;

namespace Adapter
{
    public partial class AllTerminals
    {
        /// <summary>
        /// Подключить неподключенные терминалы; первый подключенный терминал (null - если нет)
        /// </summary>
        public AbstractTerminal Open()
        {
            foreach (var terminal in Terminals.Where(t => !t.IsConnect))
                terminal.IsConnect = terminal.Connect();
            return Terminals.FirstOrDefault(t => t.IsConnect);
        }
    }
}
