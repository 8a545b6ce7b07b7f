using System.Windows;

namespace TerminalZenravo
{
    public partial class App : Application
    {
    }
}
