using Adapter.Config;

namespace ModulVelvabexCo
{
    /// <summary>
    /// Число из текста поля: ConfigTermins.ConvertToDoubleMy в форме, в которой его вызывают окна модуля
    /// </summary>
    internal static class ConvertExtensions
    {
        public static double ConvertToDoubleMy(this string text)
        {
            return ConfigTermins.ConvertToDoubleMy(text);
        }
    }
}
