namespace ModulSolution.Model
{
    /// <summary>
    /// Стратегия-скрипт в списке стратегий терминала: файл и текст скрипта, пароль контейнера и
    /// условия, которые показывает список
    /// </summary>
    public partial class StratetgyItem
    {
        public string FileName { get; set; }
        public byte[] RobotByte { get; set; }

        /// <summary>
        /// Пароль контейнера (RsaCrypt)
        /// </summary>
        public string Password { get; set; }

        public string NameFolder { get; set; }
        public string ListConnectPair { get; set; }
        public string TradeEnd { get; set; }
        public string BindingAccount { get; set; }
        public string TradelListDescription { get; set; }
        public string LimitContrac { get; set; }
        public string PriceCut { get; set; }

        /// <summary>
        /// Параметры скрипта статистики с весами (форвард-тест)
        /// </summary>
        public System.Collections.Generic.List<BelbeNor.CommonSettings.Testing.UserParamModel> StratedyParameters { get; set; }
    }
}
