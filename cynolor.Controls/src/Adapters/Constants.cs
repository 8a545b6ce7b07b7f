/*
 * Holds the two service addresses that request classes read, as static values shared by the whole
 * process.
 */
namespace cynolor.Controls.Adapters
{
    public class Constants
    {
        private static string url;

        private static string updateUrl;

        /// <summary>
        /// Адреса сервиса: по умолчанию скрытые, настройка может указать другие.
        /// </summary>
        public static string Url { get => url; set => url = value; }

        public static string UpdateUrl { get => updateUrl; set => updateUrl = value; }

        public static string GetUrl()
        {
            return url;
        }

        public static string GetUrlUpdate()
        {
            return updateUrl;
        }

        /// <summary>
        /// Runs once before first use; an assignment through Url or UpdateUrl afterwards replaces
        /// what it set.
        /// </summary>
        static Constants()
        {
            url = StartupHelpers.Bootstrap2.lcuRkMbWU7(0);
            updateUrl = StartupHelpers.Bootstrap2.lcuRkMbWU7(54);
        }
    }
}
