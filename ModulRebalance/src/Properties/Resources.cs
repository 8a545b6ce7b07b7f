namespace ModulRebalance.Properties
{
    /// <summary>
    /// Строки модуля ребалансировки
    /// </summary>
    public static class Resources
    {
        public static string TradeConnectionSettingsRobot_ShowParams_Баланс__также_используется_Эмулятором_ => "Баланс (также используется Эмулятором)";

        public static string WindowhandTransfer_ButtonAccept_Click_Заявка_на_перевод_средств_отправлена => "Заявка на перевод средств отправлена";

        public static string WindowhandTransfer_ButtonAccept_Click__Err_ => "Ошибка: ";
    }
}
