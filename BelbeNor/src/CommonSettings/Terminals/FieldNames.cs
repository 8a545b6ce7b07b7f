namespace BelbeNor.CommonSettings.Terminals
{
    /// <summary>
    /// Имена записей TerminalSettngModel при сохранении
    /// </summary>
    internal static class FieldNames
    {
        public const string QuikSetting = "QuikSetting";
        public const string TrConSetting = "TrConSetting";
        public const string CgateSetting = "CgateSetting";
    }
}
