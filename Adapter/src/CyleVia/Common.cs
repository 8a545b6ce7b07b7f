using System;

namespace CyleVia.Common.MemberSerializer
{
    /// <summary>
    /// Поле, которое сохраняется при сериализации модели (Order - порядок, Transient - не сохранять)
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeAttribute : Attribute
    {
        public int Order { get; set; }

        public bool Transient { get; set; }
    }
}

namespace CyleVia.Model.Common
{
    public enum LogLevel
    {
        Info,
        Warning,
        Error
    }
}

namespace CyleVia.EFIX
{
    /// <summary>
    /// Справочники значений полей: тексты статусов торговой сессии
    /// </summary>
    public static class FixFields
    {
        public const int FID_STATUS_TEXT = 1368;
    }
}
