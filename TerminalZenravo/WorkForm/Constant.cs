namespace TerminalZenravo.WorkForm
{
    /// <summary>
    /// Тексты окон настроек
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Письмо проверки почты уведомлений
        /// </summary>
        public const string TextMailRobotStatus = "<p>Почта уведомлений настроена: сюда будут приходить сообщения о работе роботов.</p>";
    }
}
