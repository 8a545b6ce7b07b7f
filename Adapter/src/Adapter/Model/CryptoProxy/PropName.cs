namespace Adapter.Model.CryptoProxy
{
    /// <summary>
    /// Имена свойств настроек прокси, под которыми модели сообщают об их изменении
    /// </summary>
    public static class PropName
    {
        /// <summary>
        /// Each value is the same text as its constant's name. A listener compares only the string,
        /// so renaming a constant changes nothing it receives, while editing a value breaks any
        /// match on the old text.
        /// </summary>
        public const string CryptoExchangeStatistic = "CryptoExchangeStatistic";
        public const string CryptoProxyExhangeSetting = "CryptoProxyExhangeSetting";
        public const string Error = "Error";
        /// <summary>
        /// Exchange and Exhange are separate keys with different values; raising one never
        /// satisfies a listener waiting for the other.
        /// </summary>
        public const string Exchange = "Exchange";
        public const string Exhange = "Exhange";
        public const string Frequency = "Frequency";
        public const string Ip = "Ip";
        public const string LastTimeUse = "LastTimeUse";
        public const string MyTask = "MyTask";
        public const string Name = "Name";
        public const string PeriodCheckIp = "PeriodCheckIp";
        public const string Port = "Port";
        public const string ProxyIp = "ProxyIp";
        public const string RequestInSecond = "RequestInSecond";
        public const string ReservIpPercnets = "ReservIpPercnets";
        public const string Result = "Result";
        public const string Speed = "Speed";
        public const string SpeedRequest = "SpeedRequest";
        public const string StatisticExchange = "StatisticExchange";
        public const string Succeses = "Succeses";
        public const string Text = "Text";
        public const string TimeAnswer = "TimeAnswer";
        public const string TimeAnswertDt = "TimeAnswertDt";
        public const string TimeAwait = "TimeAwait";
        public const string TimeRequest = "TimeRequest";
        public const string TimeRequestDt = "TimeRequestDt";
        public const string TypeIp = "TypeIp";
        public const string TypeRequest = "TypeRequest";
        public const string Use = "Use";
        public const string WhanAnswer = "WhanAnswer";
        public const string WhenRequest = "WhenRequest";
    }
}
