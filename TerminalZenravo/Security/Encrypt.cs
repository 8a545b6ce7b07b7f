using cynolor.Controls.sourse;

namespace TerminalAdapterAndCore.Security
{
    /// <summary>
    /// Хеши учетных данных
    /// </summary>
    public static class Encrypt
    {
        /// <summary>
        /// Uid пользователя по его почте: хеш клиента сервера лицензий
        /// </summary>
        public static string GetHash(string text)
        {
            return HashHelper.ComputeHash(text);
        }
    }
}
