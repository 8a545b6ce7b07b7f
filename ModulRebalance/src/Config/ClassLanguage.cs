namespace ModulRebalance.Config
{
    /// <summary>
    /// Строки окон модуля
    /// </summary>
    public static class ClassLanguage
    {
        public static class StatisticMoney
        {
            public const string ItemDelete = "Удалить выбранные счета?";
            public const string CheckIteem = "Выберите счет";
        }
    }

    public static class StringsTermins
    {
        public const string MessageBoxTitle = "Сообщение";
    }

    /// <summary>
    /// Папка картинок кнопок
    /// </summary>
    public static class ClassPathToResources
    {
        public const string BtnPath = "Images/";
    }
}
