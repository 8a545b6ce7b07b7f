using System.Collections.Generic;

namespace BelbeNor.Models.Structure
{
    /// <summary>
    /// Инструмент портфеля хранилища; одинаковы инструменты с одним кодом класса и бумаги
    /// </summary>
    public class IDSCommon
    {
        public string ClassCode { get; set; }

        public string SecCode { get; set; }

        public string Info { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as IDSCommon;
            return other != null && other.ClassCode == ClassCode && other.SecCode == SecCode;
        }

        public override int GetHashCode()
        {
            return (ClassCode + SecCode).GetHashCode();
        }
    }

    /// <summary>
    /// Портфель хранилища: его инструменты
    /// </summary>
    public class Portfolio
    {
        public List<IDSCommon> SecureInstruments { get; } = new List<IDSCommon>();
    }
}

namespace InfoStructure.Service
{
    /// <summary>
    /// Списки для выбора в окнах хранилища
    /// </summary>
    public static class CollectionsForChoose
    {
        /// <summary>
        /// Коды классов, по которым фильтруются инструменты, каждый по разу
        /// </summary>
        public static HashSet<string> ClassCodeForCombox { get; } = new HashSet<string>();
    }
}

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
