namespace BelbeNor.Common.Extensions
{
    /// <summary>
    /// Текст полей настроек в значения: пустой или неверный текст дает 0
    /// </summary>
    public static class MyConvertToType
    {
        public static int StringToInt(string value)
        {
            return int.TryParse(value, out var result) ? result : 0;
        }
    }
}
