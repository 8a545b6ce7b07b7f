namespace BelbeNor.Transaq
{
    /// <summary>
    /// Инструмент Transaq, доступный хранилищу: класс и код бумаги
    /// </summary>
    public class Instrument
    {
        public string SecClass { get; set; }

        public string SecCode { get; set; }
    }
}

namespace BelbeNor.Models.View
{
    /// <summary>
    /// Строка списка инструментов в окнах хранилища
    /// </summary>
    public class Item
    {
        public object Content { get; set; }

        public override string ToString()
        {
            return Content?.ToString() ?? "";
        }
    }
}
