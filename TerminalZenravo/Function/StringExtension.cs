using System.IO;

namespace ModulSolution.Function
{
    /// <summary>
    /// Чтение файлов скриптов и контейнеров стратегий
    /// </summary>
    public static class StringExtension
    {
        public static byte[] ReadFile(string path)
        {
            return File.ReadAllBytes(path);
        }

        public static byte[] ReadScriptToByteArray(string path)
        {
            return File.ReadAllBytes(path);
        }
    }
}
